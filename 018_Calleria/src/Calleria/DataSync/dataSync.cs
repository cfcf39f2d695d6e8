/*
 * Runs one data-sync pass as a side effect of construction. It picks the direction filter ("in" or
 * "out") and the server-type filter ("WO" for webOrder) from the enums, reads the INI settings,
 * and gets the two connection strings. It then hands all of them to either outBound.sync or
 * inBound.sync. While the pass runs, the optional status row's Status is true. It is reset to
 * false in finally, with AcceptChanges each time so the flag never shows as a pending change.
 * Errors are logged, not thrown.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using GarreDor.Utilities;
using System.Drawing.Imaging;
using Calleria.Tools;
using Calleria.Tools.Common;
using GarreDor.Common;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;

namespace Calleria.DataSync
{
    public class dataSync
    {
        public enum DataSyncProcess { webOrder = 0 }

        public enum InOutBound { inBound = 0, outBound = 1 }

        /// <summary>
        /// ls_SQLCon comes from getServerConnection and rs_SQLCon from getWOServerConnection, and
        /// both are passed to the sync in that order.
        /// </summary>
        private string ls_SQLCon;
        private string rs_SQLCon;

        private Log pvlog = new Log();

        /// <summary>
        /// These filters stay empty for any enum value that the constructor does not map.
        /// </summary>
        private string filter_Dstl_SyncBound = "";
        private string filter_Dstl_Server_Type = "";

        private InOutBound _InOutBound;
        private DataSyncProcess _DataSyncProcess;

        RichTextBox rtb_Log = new RichTextBox();
        ProgressBar pbar = new ProgressBar();

        public dataSync(DataRow drSE, long DataSyncTableListId, InOutBound iob, DataSyncProcess dsp, RichTextBox rtb, ProgressBar pBar, int everySyncOutBoundGetRecordCount, bool isManualSync)
        {
            try
            {
                if (drSE != null)
                {
                    drSE["Status"] = true;
                    drSE.AcceptChanges();
                }

                filter_Dstl_SyncBound = "";
                filter_Dstl_Server_Type = "";

                _InOutBound = iob;
                _DataSyncProcess = dsp;

                if (_DataSyncProcess == DataSyncProcess.webOrder)
                {
                    filter_Dstl_Server_Type = "WO";
                }
                
                if (_InOutBound == InOutBound.outBound)
                {
                    filter_Dstl_SyncBound = "out";
                }
                else if (_InOutBound == InOutBound.inBound)
                {
                    filter_Dstl_SyncBound = "in";
                }

                // Without a supplied log box or progress bar, unattached default controls stand in,
                // but sync itself and the error log in catch receive the original arguments.
                if (rtb != null)
                {
                    rtb_Log = rtb;
                }

                if (pBar != null)
                {
                    pbar = pBar;
                }

                GlobalVariables.ReadINI();

                ls_SQLCon = Calleria.Tools.Common.SQLConnection.getServerConnection(5000, "");
                rs_SQLCon = Calleria.Tools.Common.SQLConnection.getWOServerConnection(5000, "");

                if (_InOutBound == InOutBound.outBound)
                {
                    outBound.sync(ls_SQLCon, rs_SQLCon, rtb, pBar, DataSyncTableListId, filter_Dstl_SyncBound, filter_Dstl_Server_Type, everySyncOutBoundGetRecordCount, isManualSync);
                }
                else if (_InOutBound == InOutBound.inBound)
                {
                    inBound.sync(ls_SQLCon, rs_SQLCon, rtb, pBar, DataSyncTableListId, filter_Dstl_SyncBound, filter_Dstl_Server_Type);
                }
            }
            catch (Exception ex)
            {
                // Exceptions stop here, so a caller cannot tell from the constructor whether the
                // sync succeeded. Without a log box the error goes to the data-sync log file.
                dataSyncExecuteLog.write("DataSyncClass", rtb, "", false, ex);
            }
            finally
            {
                // This runs whether or not the sync threw, so Status goes back to false either
                // way.
                if (drSE != null)
                {
                    drSE["Status"] = false;
                    drSE.AcceptChanges();
                }
            }
        }
    }
}
