/*
 * Fetches outlet data-sync settings from a headquarters web service and saves them through a
 * stored procedure, all inside the constructor. The decoded response's first row supplies an
 * Exception text and a nested data payload, and only a non-empty payload with no exception text is
 * decoded further. Only the first payload row is used: its fields are converted to typed values
 * and added to the list in the order they are passed on. That list is then saved, and the loop
 * breaks.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public class HQOutletDatasyncSettingProcess
    {
        public HQOutletDatasyncSettingProcess(string HQServerURL, string HQServerCRMId, string OutletServerCRMId, string outletDatabaseVersion, string HQServerCompanyId)
        {
            string url = HQServerURL + "/HQSService.svc/OutletDataSyncSetting";
            // The four identifiers are joined with slashes, so 10, 20, 1.5 and 3 give
            // "10/20/1.5/3".
            string Data = HQServerCRMId + "/" + OutletServerCRMId + "/" + outletDatabaseVersion + "/" + HQServerCompanyId;
            string responce = Calleria.DataSync.WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, url, Data, WebRequestProcess.RequestMethod.Get, "", null);
            DataTable resultdata = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(responce);
            // This assumes the response table has at least one row, because indexing row zero of
            // an empty table throws.
            string Exception = resultdata.Rows[0]["Exception"].ToString();
            string ret = resultdata.Rows[0]["data"].ToString();
            // Blank or whitespace-only data is turned into "[]", which makes the check below skip
            // saving.
            ret = !ret.Trim().Length.Equals(0) ? ret.Trim() : "[]";
            if (!ret.Trim().Equals("[]") && Exception.Trim().Length.Equals(0))
            {
                DataTable dtRes = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(ret);
                List<object> list = new List<object>();
                DataRow[] drRes = dtRes.Select();
                foreach (DataRow dr in drRes)
                {
                    int hods_id = Convert.ToInt32(dr["hods_id"].ToString());
                    long hods_crm_customer_id = Convert.ToInt64(dr["hods_crm_customer_id"].ToString());
                    string hods_base_url = dr["hods_base_url"].ToString();
                    int hods_interval_hour = Convert.ToInt32(dr["hods_interval_hour"].ToString());
                    int hods_interval_minute = Convert.ToInt32(dr["hods_interval_minute"].ToString());
                    int hods_interval_seconds = Convert.ToInt32(dr["hods_interval_seconds"].ToString());
                    int hods_datasync_max_records_count = Convert.ToInt32(dr["hods_datasync_max_records_count"].ToString());
                    // Convert.ToBoolean accepts only "True" or "False" text, ignoring case; any
                    // other value throws a FormatException, as the numeric conversions above do on
                    // non-numeric text.
                    bool hods_active = Convert.ToBoolean(dr["hods_active"].ToString());
                    list.Add(hods_id);
                    list.Add(hods_crm_customer_id);
                    list.Add(hods_base_url);
                    list.Add(hods_interval_hour);
                    list.Add(hods_interval_minute);
                    list.Add(hods_interval_seconds);
                    list.Add(hods_datasync_max_records_count);
                    list.Add(hods_active);
                    //actuall datasync setting saving
                    Calleria.Tools.Common.SQLCMD.executeStoreProcedure(ref list, "usp_hq_outlet_datasync_setting", 500);
                    break;
                }
            }
        }
    }
}
