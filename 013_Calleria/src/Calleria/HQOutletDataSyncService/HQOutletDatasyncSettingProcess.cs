/*
 * Fetches the outlet data sync settings from the HQ server and stores the first returned row
 * locally through the usp_hq_outlet_datasync_setting stored procedure, all inside the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public class HQOutletDatasyncSettingProcess
    {
        /// <summary>
        /// Nothing is returned or kept on the object, so callers read the stored row back from
        /// their own table. Request and conversion errors propagate to the caller.
        /// </summary>
        public HQOutletDatasyncSettingProcess(string HQServerURL, string HQServerCRMId, string OutletServerCRMId, string outletDatabaseVersion, string HQServerCompanyId)
        {
            string sURI = HQServerURL + "/HQSService.svc/OutletDataSyncSetting";
            // The four arguments become path segments in this order. Example: 4512, 301, 12.5 and
            // 1 give 4512/301/12.5/1.
            string param = HQServerCRMId + "/" + OutletServerCRMId + "/" + outletDatabaseVersion + "/" + HQServerCompanyId;

            string RequestString = Calleria.DataSync.WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, sURI, param, WebRequestProcess.RequestMethod.Get, "", null);
            
            DataTable dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(RequestString);
            // The reply must hold Exception and data columns in its first row; a reply with no
            // rows throws here.
            string exeption = dt.Rows[0]["Exception"].ToString();
            string data = dt.Rows[0]["data"].ToString();

            // An empty data value, an empty array or non-blank exception text stores nothing and
            // raises no error.
            data = (data.Trim().Length.Equals(0) ? "[]" : data.Trim());
            if (!data.Equals("[]"))
            {
                if (exeption.Trim().Length.Equals(0))
                {
                    DataTable dataDatatable = Calleria.DataSync.Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(data);

                    List<object> objQueryArrays = new List<object>();
                    DataRow[] rows = dataDatatable.Select("");
                    foreach (DataRow row in rows)
                    {
                        //Get Data
                        Int32 hods_id = Convert.ToInt32(row["hods_id"].ToString());
                        Int64 hods_crm_customer_id = Convert.ToInt64(row["hods_crm_customer_id"].ToString());
                        String hods_base_url = row["hods_base_url"].ToString();
                        Int32 hods_interval_hour = Convert.ToInt32(row["hods_interval_hour"].ToString());
                        Int32 hods_interval_minute = Convert.ToInt32(row["hods_interval_minute"].ToString());
                        Int32 hods_interval_seconds = Convert.ToInt32(row["hods_interval_seconds"].ToString());
                        Int32 hods_datasync_max_records_count = Convert.ToInt32(row["hods_datasync_max_records_count"].ToString());
                        Boolean hods_active = Convert.ToBoolean(row["hods_active"].ToString());

                        // The eight values go to the procedure as one list in this fixed order.
                        objQueryArrays.Add(hods_id);
                        objQueryArrays.Add(hods_crm_customer_id);
                        objQueryArrays.Add(hods_base_url);
                        objQueryArrays.Add(hods_interval_hour);
                        objQueryArrays.Add(hods_interval_minute);
                        objQueryArrays.Add(hods_interval_seconds);
                        objQueryArrays.Add(hods_datasync_max_records_count);
                        objQueryArrays.Add(hods_active);

                        //Set data in database
                        SQLCMD.executeStoreProcedure(ref objQueryArrays, "usp_hq_outlet_datasync_setting", 500);
                        // Only the first settings row is stored; the loop stops after it.
                        break;
                    }
                }
            }
        }
    }
}
