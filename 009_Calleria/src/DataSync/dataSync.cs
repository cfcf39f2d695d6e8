/*
 * Runs one synchronisation pass between the main database and the web-order database, inbound or
 * outbound, entirely from the constructor. The constructor marks a caller-supplied status row as
 * busy and turns the two enums into text filters. It then reads settings, builds both connection
 * strings and hands everything to outBound.sync or inBound.sync. The status row is reset in
 * finally, so it is cleared whether the pass succeeds or fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CalleriaSoft.Common;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public class dataSync
    {
        public enum InOutBound { inBound, outBound };
        public enum DataSyncProcess { webOrder };

        string ls_SQLCon;
        string rs_SQLCon;
        private InOutBound _InOutBound;
        private DataSyncProcess _DataSyncProcess;
        Log pvlog = new Log();
        String filter_Dstl_SyncBound = "";
        String filter_Dstl_Server_Type = "";
        RichTextBox rtb_Log = new RichTextBox();
  ProgressBar pbar=new ProgressBar();
        /// <summary>
        /// Runs the whole synchronisation inside the constructor. Any failure is logged to the
        /// screen (without one, to the data-sync log file) and not rethrown.
        /// </summary>
        public dataSync(DataRow drSE, Int64 DataSyncTableListId, InOutBound iob, DataSyncProcess dsp, RichTextBox rtb, ProgressBar pBar,
             Int32 everySyncOutBoundGetRecordCount,
            Boolean isManualSync)
        {
            try
            {
                if (drSE != null)
                {
                    // AcceptChanges straight after the edit means the flag change does not leave
                    // the row in the Modified state.
                    drSE["Status"] = true;
                    drSE.AcceptChanges();
                }

                filter_Dstl_SyncBound = "";
                filter_Dstl_Server_Type = "";

                _InOutBound = iob;
                _DataSyncProcess = dsp;

                // webOrder is the only process value, so the server-type filter is always "WO".
                // outBound maps to "out" and inBound to "in".
                if (_DataSyncProcess == DataSyncProcess.webOrder)
                    filter_Dstl_Server_Type = "WO";

                if (_InOutBound == InOutBound.outBound)
                    filter_Dstl_SyncBound = "out";
                else if (_InOutBound == InOutBound.inBound)
                    filter_Dstl_SyncBound = "in";

                // The log box falls back to a fresh control when none is given. The sync calls and
                // the error log in catch get the original arguments, which may be null.
                if (rtb != null) rtb_Log = rtb;
                 if (pBar != null) pbar = pBar;
                GlobalVariables.ReadINI();
                ls_SQLCon = SQLConnection.getServerConnection(5000);
                rs_SQLCon = SQLConnection.getWOServerConnection(5000);

                if (_InOutBound == InOutBound.outBound)
                {
                    // Only the outbound path receives the per-pass record count and the
                    // manual-sync flag.
                    outBound.sync(ls_SQLCon, rs_SQLCon, rtb, pBar,
                        DataSyncTableListId, filter_Dstl_SyncBound, filter_Dstl_Server_Type, everySyncOutBoundGetRecordCount,
                            isManualSync);
                }
                else if (_InOutBound == InOutBound.inBound)
                {
                    inBound.sync(ls_SQLCon, rs_SQLCon, rtb, pBar,
                        DataSyncTableListId, filter_Dstl_SyncBound, filter_Dstl_Server_Type);
                }
            }
            catch (Exception ex)
            {
                dataSyncExecuteLog.write("DataSyncClass", rtb, "", false, ex);
            }
            finally
            {
                if (drSE != null)
                {
                    // This runs even after a logged failure, so a failed pass still clears the
                    // status flag.
                    drSE["Status"] = false;
                    drSE.AcceptChanges();
                }
            }
        }
    }
}
