/*
 * Holds process-wide static settings for the distribution screens, plus one save routine. SaveData
 * turns a document number and context values into stored-procedure parameters, placing the number
 * according to GlobalProcessbaseOn. It then runs dbo.SaveBillDistributionData and reads the JSON
 * reply. Any exception is shown as a warning and logged, so callers only ever get true or false
 * back.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using GarreDor.Common;
using System.Data.SqlClient;
using System.Windows;

namespace DistributionProcess
{
    public static class Commonvariable
    {
        public static int MaxProcessId = 0;
        public static int MinProcessId = 0;
        public static int MinTimeDelay = 0;
        public static int LorryProfileID = 0;


        public static string GlobalProcessbaseOn = "P";

        // ------- Common setting -----------
        public static bool BlnAllinOnePC = false;
        public static bool SkipLocalPacking = false;
        public static bool AutoPrint = false;
        public static int BeforePackingProcess = 0;
        public static int BillDate = 0;
        // ------- Common setting -----------
        public static bool SaveData(string Mode, string DocNo, string userName, string Companyid, string GlobalGodownId, string GlobalDepartmentID, string Dispatchid = "0")
        {
            // Stays false unless the reply parses and its result entry is exactly Success; every
            // other path, including a caught exception, returns false.
            bool bResponse = false;
            string strresult = "";
            string User = userName;
            try
            {
                List<KeyValuePair> normal = new List<KeyValuePair>();
                // Both parameters are always added, and the unused one is passed as 0. For
                // example, with base "P" and DocNo "105", @SeqNo is 0 and @PackSlipNo is "105".
                if (GlobalProcessbaseOn == "P")
                {
                    normal.Add(new KeyValuePair("@SeqNo", 0));
                    normal.Add(new KeyValuePair("@PackSlipNo", DocNo));
                }
                else
                {
                    normal.Add(new KeyValuePair("@SeqNo", DocNo));
                    normal.Add(new KeyValuePair("@PackSlipNo", 0));
                }
                normal.Add(new KeyValuePair("@companycode", Companyid));
                normal.Add(new KeyValuePair("@tranyear", GlobalVariables.TranYear));
                normal.Add(new KeyValuePair("@GodownId", GlobalGodownId));
                normal.Add(new KeyValuePair("@ProcessID", GlobalDepartmentID));
                normal.Add(new KeyValuePair("@UserID", User));
                normal.Add(new KeyValuePair("@BaseOn", GlobalProcessbaseOn));
                normal.Add(new KeyValuePair("@TranMode", Mode));
                normal.Add(new KeyValuePair("@Dispatch", Dispatchid));

                DatabaseUtil objDBUtil = new DatabaseUtil();
                // The value returned for @returnresult is converted to a string and parsed as a
                // JSON object on the next line.
                strresult = objDBUtil.ExecuteNonQueryProcedure("dbo.SaveBillDistributionData", normal, null, "@returnresult").ToString();
                var person = JsonConvert.DeserializeObject<Dictionary<string, object>>((strresult).ToString());
                if (person != null)
                {
                    // If the reply has no result key, the dictionary indexer throws; the catch
                    // turns that into a warning and a false return.
                    if (person["result"].ToString().Equals("Success"))
                        bResponse = true;

                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
            return bResponse;
        }

    }
}
