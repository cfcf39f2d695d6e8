/*
 * Runs one pass of data sync between this outlet server and an HQ web service, for the header rows
 * in hq_outlet_datasync_header that match the method in bs (and one hodh_id when it is set). For
 * "post" rows, changed rows are read from a local table in batches ordered by its timestamp
 * column, wrapped as JSON and sent, and the header's stored timestamp moves forward after each
 * accepted batch. For "get" rows, batches are fetched from HQ and handed to saveGetData, which
 * writes them through a configured stored procedure or through primary-key based update/insert
 * statements. After each save, the returned timestamp is fed back into the URL arguments of the
 * next request. When bs.hodh_id is set, failures are thrown to the caller; otherwise they are
 * logged and the pass moves on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calleria.DataSync;
using Calleria.Tools.Common;


namespace Calleria.HQOutletDataSyncService
{
    /// <summary>
    /// All the work happens in the constructor, so creating an instance runs a full sync pass;
    /// saveGetData is its only helper.
    /// </summary>
    public class HQOutletDataSyncProcess
    {
        /// <summary>
        /// GetDataCountOnly turns a GET pass into a probe: the first non-empty response sets
        /// HQDataCount to its row count, and the constructor returns at once without saving
        /// anything. HQDataCount stays 0 in every other case, including POST passes.
        /// </summary>
        public HQOutletDataSyncProcess(ref BaseSetting bs, Boolean GetDataCountOnly, out Int64 HQDataCount)
        {
            // i is set to 1 by the inner for loop and never changes after that, so error messages
            // always report 0 or 1.
            int i = 0;
            HQDataCount = 0;
            string v_url = "";
            string v_uri = "";
            string v_url_argument = "";
            string v_table_name = "";
            string v_result = "";
            string v_Exception = "";
            try
            {
                new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_" + bs.hodh_uri_method, "Process started", false);
                // Rows are processed in hodh_process_order, so a header that depends on data from
                // another header must have a higher order value; a positive bs.hodh_id limits the
                // pass to that single header.
                DataTable v_dt = SQLDT.dataTable("select * from hq_outlet_datasync_header with(nolock) where hodh_uri_method='" + bs.hodh_uri_method + "'" + (bs.hodh_id > 0 ? " and hodh_id=" + bs.hodh_id : "") + " order by hodh_process_order", SQLConnection.getServerConnection(500));
                if (v_dt.Rows.Count > 0)//Data found in master table
                {
                    foreach (DataRow v_drMaster in v_dt.Rows)//Loop Each Table Data Sync
                    {
                        // The variable list is rebuilt for each header row; its names, prefixed
                        // with "$", are the placeholders that hq_outlet_datasync_url_argument
                        // scripts may contain.
                        List<HQVariable> variableMaster = new List<HQVariable>();
                        variableMaster.Add(new HQVariable() { Name = "hqservercrmcustomercode", Value = bs.HQServer_CRMCustomerId });
                        variableMaster.Add(new HQVariable() { Name = "outletcrmcustomercode", Value = bs.RegistrationMaster_CRMCustomerId });
                        variableMaster.Add(new HQVariable() { Name = "outletdatabaseversion", Value = bs.DatabaseVersion });
                        variableMaster.Add(new HQVariable() { Name = "outletcompanyid", Value = bs.CompanyMaster_CompanyId });
                        variableMaster.Add(new HQVariable() { Name = "hods_datasync_max_records_count", Value = bs.hods_datasync_max_records_count });
                        variableMaster.Add(new HQVariable() { Name = "outletserversecureid", Value = bs.license_secureid });
                        Int32 v_hodh_id = Convert.ToInt32(v_drMaster["hodh_id"].ToString());
                        variableMaster.Add(new HQVariable() { Name = "hodh_id", Value = v_hodh_id });
                        string v_hodh_name = v_drMaster["hodh_name"].ToString();
                        Int32 v_hodh_hq_server_data_sync_process_id = Convert.ToInt32(v_drMaster["hodh_hq_server_data_sync_process_id"].ToString());
                        variableMaster.Add(new HQVariable() { Name = "hodh_hq_server_data_sync_process_id", Value = v_hodh_hq_server_data_sync_process_id });
                        Int32 v_hodh_process_order = Convert.ToInt32(v_drMaster["hodh_process_order"].ToString());
                        v_uri = v_drMaster["hodh_uri"].ToString();
                        string v_hodh_uri_method = v_drMaster["hodh_uri_method"].ToString();
                        v_table_name = v_drMaster["hodh_table_name"].ToString();
                        string v_hodh_post_method_table_where_condition = v_drMaster["hodh_post_method_table_where_condition"].ToString();
                        string v_hodh_join_query_script = v_drMaster["hodh_join_query_script"].ToString();
                        Int64 v_hodh_last_recived_timestamp_value = Convert.ToInt64(v_drMaster["hodh_last_recived_timestamp_value"].ToString());
                        string v_hodh_procedure_name_for_data_save = v_drMaster["hodh_procedure_name_for_data_save"].ToString();
                        // This starting value is the one saveGetData's results overwrite later,
                        // which lets each GET request ask only for data newer than the last saved
                        // batch.
                        variableMaster.Add(new HQVariable() { Name = "hodh_last_recived_timestamp_value", Value = v_hodh_last_recived_timestamp_value });
                        Boolean v_hodh_active = Convert.ToBoolean(v_drMaster["hodh_active"].ToString());
                        // The base URL is combined with the fixed service path and the header's
                        // URI; the URL arguments are sent separately as the request's parameter
                        // part.
                        v_url = bs.hods_base_url + "/HQSService.svc/" + v_uri;

                        Int32 data_save_count = 0;
                        // This loop runs only for active headers and ends through a break. GET's
                        // continue after a successful save starts it again, so batches keep being
                        // fetched and saved until HQ returns "[]" or an error happens.
                        for (i = 1; v_hodh_active == true;)
                        {//i.e if true data found loop will execute
                            try
                            {
                                v_url_argument = "";
                                // Arguments are re-read and re-evaluated on every pass of the
                                // loop, so a script that uses $hodh_last_recived_timestamp_value
                                // sees the value that the last save stored.
                                DataTable v_dtAgument = SQLDT.dataTable("select hodua_script from hq_outlet_datasync_url_argument where hodua_hodh_id=" + v_hodh_id.ToString() + " order by hodua_order", SQLConnection.getServerConnection(500));
                                foreach (DataRow v_drArgument in v_dtAgument.Rows)
                                {
                                    object v_serverexecutescalar = null;
                                    string v_serverexecutescalar_script = v_drArgument["hodua_script"].ToString();
                                    // A script that is exactly one placeholder takes that
                                    // variable's value directly, with no SQL run. Any other script
                                    // has all placeholders replaced and is then executed as a
                                    // scalar query. Replacement follows list order, so earlier
                                    // variables are substituted before later ones are checked for
                                    // an exact match.
                                    foreach (HQVariable variable in variableMaster)
                                    {
                                        if (v_serverexecutescalar_script.Trim().Equals("$" + variable.Name.Trim()))
                                        {
                                            v_serverexecutescalar = v_serverexecutescalar_script.Replace("$" + variable.Name.Trim(), variable.Value.ToString());
                                            break;
                                        }
                                        else
                                        {
                                            v_serverexecutescalar_script = v_serverexecutescalar_script.Replace("$" + variable.Name.Trim(), variable.Value.ToString());
                                        }
                                    }
                                    // Blank scripts are skipped. A query that returns null adds
                                    // nothing, so the argument count can be smaller than the
                                    // number of script rows.
                                    if (v_serverexecutescalar == null && v_serverexecutescalar_script.Trim().Length > 0)
                                    {
                                        v_serverexecutescalar = SQLCMD.executeScalar(v_serverexecutescalar_script, SQLConnection.getServerConnection(500));
                                    }
                                    // Results are joined with "/". For example, a company id of 7
                                    // followed by a query that returns 120 gives "7/120".
                                    if (v_serverexecutescalar != null)
                                        v_url_argument = v_url_argument + (v_url_argument.Trim().Length > 0 ? "/" : "") + v_serverexecutescalar.ToString();
                                }

                                string v_recivedData = "";

                                // Angle brackets in the argument string are swapped for other
                                // characters before it is sent; v_url_argument itself keeps the
                                // originals, and the log messages use that form.
                                string v_url_and_paramater = v_url_argument.Replace(">", "»").Replace("<", "«");
                                if (v_hodh_uri_method.ToLower().Equals("post"))
                                {//if hodh_uri_method = POST : Get data from database and send to HQ server
                                    // The table's first timestamp column by column_id is what
                                    // drives batching and the stored high-water mark. A table
                                    // without one stops the POST for this header with an
                                    // exception.
                                    Object v_timestamp_column = SQLCMD.executeScalar("select name from sys.columns where (type_name(system_type_id)='timestamp') and object_id=object_id('" + v_table_name + "') order by column_id", SQLConnection.getServerConnection(500));
                                    v_timestamp_column = v_timestamp_column == null ? "" : v_timestamp_column;
                                    if (v_timestamp_column.ToString().Length.Equals(0))
                                        throw new Exception("Timestamp field is mandatory. Field not found in " + v_table_name);
                                    List<object> para = null;
                                    para = new List<object>();
                                    para.Add("name");
                                    // The helper procedure gets a column name and a from/where
                                    // tail, and returns the matching values as one comma-separated
                                    // list: here, every non-timestamp column of the table.
                                    para.Add("from sys.columns where type_name(system_type_id)<>'timestamp' and object_id=object_id('" + v_table_name + "') order by column_id");

                                    Object v_fields = SQLCMD.executeStoreProcedure(ref para, "usp_get_field_value_collection_with_comma");
                                    // Sending starts from the value stored in the header, so rows
                                    // already accepted by HQ in earlier runs are not sent again.
                                    Int64 v_hodh_last_send_timestamp_value = v_hodh_last_recived_timestamp_value;

                                    // Each pass sends one batch. The loop ends when no newer rows
                                    // remain, when HQ reports an exception, or when the result is
                                    // anything other than "success".
                                    while (true)
                                    {
                                        // Adding 0 lets the timestamp be compared with and ordered
                                        // by the stored number. Taking the top N rows in timestamp
                                        // order means each batch continues exactly where the
                                        // previous one ended. The join script is appended right
                                        // after the table name and the optional condition is
                                        // joined with "and".
                                        string v_selectScript = "select top " + bs.hods_datasync_max_records_count + " " + v_fields + ", (" + v_timestamp_column + "+0) as timestampvalue from " + v_table_name + v_hodh_join_query_script + " where  (" + v_timestamp_column + "+0)>" + v_hodh_last_send_timestamp_value +
                                        (v_hodh_post_method_table_where_condition.Trim().Length > 0 ? " and " : "") + v_hodh_post_method_table_where_condition + " order by (" + v_timestamp_column + "+0)";
                                        DataTable v_dt6 = SQLDT.dataTable(v_selectScript, SQLConnection.getServerConnection(500));
                                        Int64 v_minvalue_of_timestampvalue = 0;
                                        Int64 v_maxvalue_of_timestampvalue = 0;
                                        // Compute on an empty table yields DBNull, whose text
                                        // fails to parse, so both values stay 0 in that case. They
                                        // are computed before the empty check for that reason.
                                        Int64.TryParse(v_dt6.Compute("max(timestampvalue)", String.Empty).ToString(), out v_maxvalue_of_timestampvalue);
                                        Int64.TryParse(v_dt6.Compute("min(timestampvalue)", String.Empty).ToString(), out v_minvalue_of_timestampvalue);
                                        if (v_dt6.Rows.Count.Equals(0))
                                        {
                                            v_hodh_last_send_timestamp_value = 0;
                                            new Log().WriteHQOutletDataSyncInformationLog("OutletServerPostData", "Post Json URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + " No records in outlet server.", false);
                                            break;
                                        }

                                        // The serialized table is embedded as a string value, so
                                        // the replacements escape it step by step. Each step works
                                        // on the output of the previous one, so their order
                                        // changes the result: a plain {"a":"x"} becomes
                                        // {\"a\":\"x\"} by the last step.
                                        string v_DataTableToJsonWithJsonNet = Convertion.DataTableToJsonWithJsonNet(v_dt6, new List<string> { "[,(", "],)" });
                                        v_DataTableToJsonWithJsonNet = v_DataTableToJsonWithJsonNet.Replace("\\\\", "\\/");
                                        v_DataTableToJsonWithJsonNet = v_DataTableToJsonWithJsonNet.Replace("\\\"", "\\\\\"");
                                        v_DataTableToJsonWithJsonNet = v_DataTableToJsonWithJsonNet.Replace("/", "\\/");
                                        v_DataTableToJsonWithJsonNet = v_DataTableToJsonWithJsonNet.Replace("\"", @"\""");
                                        // The request body is a single JSON object whose Data
                                        // property holds the escaped table text.
                                        v_DataTableToJsonWithJsonNet = "{\"Data\":\"" + v_DataTableToJsonWithJsonNet + "\"}";

                                        new Log().WriteHQOutletDataSyncTableData(v_table_name, v_selectScript, v_dt6.Rows.Count, v_minvalue_of_timestampvalue, v_maxvalue_of_timestampvalue, v_DataTableToJsonWithJsonNet);
                                        v_recivedData = WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, v_url, v_url_and_paramater, WebRequestProcess.RequestMethod.Post, v_DataTableToJsonWithJsonNet);
                                        DataTable dts = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(v_recivedData);
                                        // The response must parse to at least one row with "data"
                                        // and "exception" columns. Otherwise the indexing throws
                                        // and the inner catch handles it.
                                        v_result = dts.Rows[0]["data"].ToString();
                                        v_Exception = dts.Rows[0]["exception"] == null ? "" : dts.Rows[0]["exception"].ToString();
                                        // An exception reported by HQ stops this header's posting
                                        // without moving the stored timestamp, so the same rows
                                        // are sent again on the next pass.
                                        if (v_Exception.Trim().Length > 0)
                                        {
                                            if (bs.hodh_id > 0)
                                                throw new Exception("DataRecivedFromHQ URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + " Server responce exception is " + v_Exception + System.Environment.NewLine + " Post Json Data : " + v_DataTableToJsonWithJsonNet);
                                            else
                                                new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + " Server responce exception is " + v_Exception + System.Environment.NewLine + " Post Json Data : " + v_DataTableToJsonWithJsonNet, false);
                                            break;
                                        }
                                        // Only a "success" reply advances the header. Any other
                                        // reply ends the loop, leaving the timestamp where it was.
                                        if (v_result.ToLower().Trim().Equals("success"))
                                        {
                                            DataTable v_dt9 = SQLDT.dataTable("select type_name(system_type_id) as typename, name from sys.columns where  type_name(system_type_id)='datetime' and object_id=object_id('" + v_table_name + "')", SQLConnection.getServerConnection(500));
                                            List<Tuple<string, List<Tuple<string, object>>>> recordToUpdate_ = new List<Tuple<string, List<Tuple<string, object>>>>();
                                            // The header row is updated through a parameterised
                                            // statement that stores this batch's highest timestamp
                                            // and the sync time. It runs via RecordUpdateInsert,
                                            // which also receives the table's datetime and
                                            // nullable column lists.
                                            recordToUpdate_.Add(new Tuple<string, List<Tuple<string, object>>>("update hq_outlet_datasync_header set hodh_datasync_date=getdate(), hodh_last_recived_timestamp_value=@hodh_last_recived_timestamp_value where hodh_id=" + v_hodh_id, new List<Tuple<string, object>> { new Tuple<string, object>("@hodh_last_recived_timestamp_value", v_maxvalue_of_timestampvalue) }));
                                            DataTable vdt1_ = SQLDT.dataTable("select '@' + sysc.name as fieldname,sysc.system_type_id as typeid,syst.name as typename from sys.columns as sysc inner join sys.types as syst on syst.system_type_id = sysc.system_type_id where sysc.object_id = object_id(N'" + v_table_name + "') and sysc.is_nullable = 1", SQLConnection.getServerConnection(500));
                                            HQOutletDatasyncCommon.RecordUpdateInsert(ref recordToUpdate_, ref v_dt9, ref vdt1_, SQLConnection.getServerConnection(500));
                                            // The next select starts after this batch's highest
                                            // timestamp; for example, after sending rows 101 to
                                            // 150 the next query asks for values above 150.
                                            v_hodh_last_send_timestamp_value = v_maxvalue_of_timestampvalue;
                                        }
                                        else
                                            break;
                                    }
                                }
                                else if (v_hodh_uri_method.ToLower().Equals("get"))
                                {//if hodh_uri_method = GET : Get data from HQ
                                    // A GET request carries no body; the arguments alone select
                                    // what HQ returns.
                                    v_recivedData = WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, v_url, v_url_and_paramater, WebRequestProcess.RequestMethod.Get);
                                    DataTable dts = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(v_recivedData);
                                    v_result = dts.Rows[0]["data"].ToString();
                                    v_Exception = dts.Rows[0]["exception"] == null ? "" : dts.Rows[0]["exception"].ToString();
                                    new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name, false);
                                    // With a single header the HQ error is thrown. In batch mode
                                    // it is only logged, and the break below then moves on to the
                                    // next header.
                                    if (v_Exception.Trim().Length > 0)
                                    {
                                        if (bs.hodh_id > 0)
                                            throw new Exception("DataRecivedFromHQ URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + " Server responce exception is " + v_Exception);
                                        else
                                            new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + " Server responce exception is " + v_Exception, false);
                                    }
                                    else if (!v_result.Equals("[]"))
                                    {
                                        // In count-only mode the response is parsed but not saved,
                                        // and the constructor returns here. Later headers are not
                                        // visited and the completion log is not written.
                                        if (GetDataCountOnly)
                                        {
                                            List<DataTable> v_list = new DynamicJsonArray().ToDatatable(v_result);
                                            HQDataCount = v_list[0].Rows.Count;
                                            return;
                                        }
                                        else
                                        {
                                            // data_save_count counts batches for this header only;
                                            // it appears in the per-batch log lines.
                                            data_save_count = data_save_count + 1;
                                            new Log().WriteDataSyncInformationLog(v_table_name, "Batch Count " + data_save_count, false);
                                            try
                                            {
                                                // saveGetData returns the highest timestamp in the
                                                // batch it saved. A value of 0 leaves the
                                                // placeholder unchanged, so the next request uses
                                                // the same arguments.
                                                Int64 _hodh_last_recived_timestamp_value = saveGetData(v_hodh_id, v_table_name, v_result, v_hodh_procedure_name_for_data_save);
                                                if (_hodh_last_recived_timestamp_value > 0)
                                                {
                                                    foreach (HQVariable v in variableMaster)
                                                    {
                                                        if (v.Name.ToLower().Equals("hodh_last_recived_timestamp_value"))
                                                        {
                                                            v.Value = _hodh_last_recived_timestamp_value;
                                                            break;
                                                        }
                                                    }
                                                }
                                                new Log().WriteDataSyncInformationLog(v_table_name, "Batch Count " + data_save_count + " saved.", true);
                                                // After a successful save, continue goes back to the
                                                // top of the for loop to request the next batch with
                                                // the updated arguments, skipping the break below.
                                                continue;
                                            }
                                            catch (Exception ex)
                                            {
                                                // With a single header a save failure is thrown with
                                                // the response data. In batch mode it is logged and
                                                // control falls through to the break, ending this
                                                // header after the failed batch.
                                                if (bs.hodh_id > 0)
                                                {
                                                    if (data_save_count > 0)
                                                        throw new Exception("HQOutletDataSyncSaveRecivedData Log write from HQOutletDataSyncProcess" + System.Environment.NewLine + "Table name : " + v_table_name + ". URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Responce Json Data : " + v_result + System.Environment.NewLine + "Responce Exception : " + v_Exception + System.Environment.NewLine + "Exception " + ex.Message);
                                                }
                                                else
                                                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSaveRecivedData", "Log write from HQOutletDataSyncProcess" + System.Environment.NewLine + "Table name : " + v_table_name + ". URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Responce Json Data : " + v_result + System.Environment.NewLine + "Responce Exception : " + v_Exception, ex);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An empty "[]" reply ends the loop normally. With a
                                        // single header this still throws, so the caller learns
                                        // that HQ had no new or changed data.
                                        if (bs.hodh_id > 0)
                                            throw new Exception("DataRecivedFromHQ Recived Data : " + v_result + "(New/Modified data not found in  " + v_table_name + " from HQ server.");
                                        else
                                            new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Recived Data : " + v_result + "(New/Modified data not found in  " + v_table_name + " from HQ server.)", true);
                                    }
                                }
                                // Every path that does not continue or return ends here, so POST
                                // headers and GET headers without more data run the loop body
                                // once.
                                break;
                            }
                            catch (Exception ex)
                            {
                                // With a single header the error is rethrown and then wrapped
                                // again by the outer catch. In batch mode it is logged and the
                                // next header row is processed.
                                if (bs.hodh_id > 0)
                                    throw new Exception("HQOutletDataSyncProcess " + i + ", Method " + bs.hodh_uri_method + System.Environment.NewLine + "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + "Exception " + ex.Message);
                                else
                                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSettingCheck_" + bs.hodh_uri_method, "Log write from HQOutletDataSyncProcess " + i + System.Environment.NewLine + "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name, ex);
                                // This break makes a failed header give up for this pass instead
                                // of retrying in a loop.
                                break;
                            }
                        }//Loop Each Table Data Sync
                    }//Loop Each Table Data Sync
                }//Data found in master table
            }
            catch (Exception ex)
            {
                // This catch covers the header query and anything rethrown from inside the loop.
                // In batch mode any remaining header rows are skipped, but the completion log
                // below is still written.
                if (bs.hodh_id > 0)
                    throw new Exception("HQOutletDataSyncProcess " + i + ", Method " + bs.hodh_uri_method + System.Environment.NewLine + "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name + System.Environment.NewLine + "Exception " + ex.Message);
                else
                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSettingCheck_" + bs.hodh_uri_method, "Log write from HQOutletDataSyncProcess " + i + System.Environment.NewLine + "URL : " + v_url + "/" + v_url_argument + System.Environment.NewLine + "Table Name : " + v_table_name, ex);
            }
            // This line is reached after every pass that does not throw, except the early return
            // in count-only mode.
            new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_" + bs.hodh_uri_method, "Process completed", true);
        }

        /// <summary>
        /// Saves one GET batch and returns the highest timestampvalue in it. When a procedure name
        /// is configured, the batch goes to that procedure as a table parameter. Otherwise it is
        /// matched against existing rows by primary key and written as update/insert statements,
        /// together with the header update.
        /// </summary>
        private Int64 saveGetData(Int32 hodh_id, string hodh_table_name, string responceData, string hodh_procedure_name_for_data_save)
        {
            string v_variable_details = string.Empty;
            Int32 v_linenumber = 0;
            Int64 v_hodh_last_recived_timestamp_value = 0;
            DataTable v_dt = new DataTable();
            try
            {
                // Only the first table of the parsed response is used in both branches.
                List<DataTable> v_list = new DynamicJsonArray().ToDatatable(responceData);
                if (hodh_procedure_name_for_data_save.Trim().Length > 0)
                {
                    v_dt = v_list[0];
                    v_dt.TableName = hodh_table_name;
                    // The maximum is read before the timestampvalue column is removed, because the
                    // table's own columns are matched by name later and would not include it.
                    v_hodh_last_recived_timestamp_value = Convert.ToInt64(v_dt.Compute("max(timestampvalue)", String.Empty));
                    v_dt.Columns.Remove("timestampvalue");
                    v_variable_details = "Datatable Column Names: " + String.Join(",", v_dt.Columns);
                    // Columns listed as active in
                    // hq_outlet_datasync_column_remove_datatable_object for this header are
                    // dropped; names that the batch does not contain are ignored.
                    DataTable v_dt9 = SQLDT.dataTable("select hodcrdo_column_name from hq_outlet_datasync_column_remove_datatable_object where hodcrdo_active=1 and hodcrdo_hodh_id=" + hodh_id, SQLConnection.getServerConnection(500));
                    // v_variable_details builds up the column lists so that they appear in the
                    // exception message if a later step fails.
                    v_variable_details = v_variable_details + (v_variable_details.Trim().Length > 0 ? System.Environment.NewLine : "") + "Datatable Column Removed: ";
                    foreach (DataRow v_dtr in v_dt9.Rows)
                    {
                        string column_name = v_dtr["hodcrdo_column_name"].ToString();
                        if (v_dt.Columns.Contains(column_name))
                        {
                            v_variable_details = v_variable_details + (v_variable_details.Length > 0 ? "," : "") + column_name;
                            v_dt.Columns.Remove(column_name);
                        }
                    }

                    // The type of the procedure's first table-valued parameter, by Param_order, is
                    // looked up. Declaring a variable of that type and selecting from it gives an
                    // empty table with the type's columns in the right order.
                    Object type = SQLCMD.executeScalar("select Type from dbo.ufc_get_storedprocedure_parameters('" + hodh_procedure_name_for_data_save + "') where is_table_type=1 order by Param_order", SQLConnection.getServerConnection(500));
                    DataTable tabletype = SQLDT.dataTable("declare @tabletype " + type + "; select * from @tabletype", SQLConnection.getServerConnection(500));
                    foreach (DataColumn dc in tabletype.Columns)
                    {
                        dc.ReadOnly = false;
                    }
                    string[] columns = tabletype.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    // The batch is projected onto the table type's column names in that order. A
                    // column the type needs but the batch lacks makes ToTable throw, and the error
                    // is reported through the catch below.
                    tabletype = new DataView(v_dt).ToTable(false, columns);
                    List<object> procedureParameters = new List<object>();
                    procedureParameters.Add(tabletype);
                    // The procedure's output is not examined here; only an exception from the call
                    // counts as a failure.
                    Tuple<object, object> v_result = SQLCMD.StoreProcedureReturnOutputWithException(hodh_procedure_name_for_data_save, procedureParameters, SQLConnection.getServerConnection(500));
                }
                else
                {
                    // v_linenumber records the last step reached, so the wrapped exception shows
                    // where saving stopped.
                    v_linenumber = 1;
                    DataTable v_dt5 = SQLDT.dataTable("usp_table_constraint_list", SQLConnection.getServerConnection(500));
                    v_linenumber = 2;
                    DataRow[] v_dr2 = v_dt5.Select("constraint_type='Primary key' and table_view='" + hodh_table_name + "'");
                    // The primary key columns come from the comma-separated details of the table's
                    // primary-key constraint row. The match on table_view uses the exact table
                    // name.
                    string[] v_cust_split_fields = v_dr2.Length <= 0 ? null : v_dr2[0]["details"].ToString().Split(',');
                    string v_where_condition = "";
                    // Without a primary key, existing rows cannot be matched, so the batch is
                    // logged and rejected.
                    if (v_cust_split_fields == null)
                    {
                        new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Exception : Unable to save due to primary key is mandatory for data sync. Please add primary key for the table " + System.Environment.NewLine + "Recived Data : " + responceData, true);
                        throw new Exception("Primary key is mandatory for data sync. Please add primary key for the table " + hodh_table_name + ".");
                    }

                    v_linenumber = 3;
                    DataTable v_dt8 = SQLDT.dataTable("select type_name(system_type_id) as typename, name from sys.columns where  type_name(system_type_id)='datetime' and object_id=object_id('" + hodh_table_name + "')", SQLConnection.getServerConnection(500));

                    v_linenumber = 4;
                    List<object> para2 = null;
                    para2 = new List<object>();
                    para2.Add("name");
                    // The copy and comparison columns leave out timestamp, image and identity
                    // columns, so those values from HQ are never written.
                    para2.Add("from sys.columns where (type_name(system_type_id) not in ('timestamp','image') and is_identity=0) and object_id=object_id('" + hodh_table_name + "') order by column_id");
                    Object v_fields = SQLCMD.executeStoreProcedure(ref para2, "usp_get_field_value_collection_with_comma");

                    v_linenumber = 5;
                    v_dt = v_list[0];
                    v_dt.TableName = hodh_table_name;
                    new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Recived Data count " + v_dt.Rows.Count, true);

                    v_linenumber = 6;
                    // As in the procedure branch, the maximum is captured before the column is
                    // dropped.
                    v_hodh_last_recived_timestamp_value = Convert.ToInt64(v_dt.Compute("max(timestampvalue)", String.Empty));
                    v_dt.Columns.Remove("timestampvalue");

                    v_linenumber = 7;
                    // v_dt3 holds only the writable columns, in the target table's column order.
                    DataTable v_dt3 = new DataView(v_dt).ToTable(false, v_fields.ToString().Split(','));
                    v_dt3.TableName = hodh_table_name;

                    v_linenumber = 8;
                    string v_order_by = String.Join(",", v_cust_split_fields);
                    // Each key column gets its own IN list of the distinct batch values, joined
                    // with "and". Keys 3, 5, 3 in column id give id in ('3','5'). For a two-column
                    // key, a row matches when each of its key values appears somewhere in the
                    // batch.
                    foreach (string s in v_cust_split_fields)
                    {
                        string pkfield = s;
                        v_where_condition += v_where_condition.Trim().Length > 0 ? " and " : "";
                        // Grouping by the key value and taking the first row of each group removes
                        // duplicate values from the IN list.
                        DataTable v_dt2 = v_dt.AsEnumerable().GroupBy(r => new { PK = r[pkfield] }).Select(g => g.OrderBy(r => r[pkfield]).First()).CopyToDataTable();
                        // Values are quoted as text, with embedded single quotes doubled.
                        string[] inClause = v_dt2.Rows.Cast<DataRow>().Select(row => row[pkfield.Trim()].ToString().Replace("'", "''")).ToArray();
                        v_where_condition += pkfield + " in ('" + String.Join("','", inClause) + "')";
                    }

                    v_linenumber = 9;
                    // The existing rows that match the batch keys are read with the same column
                    // list, ordered by the key columns.
                    string v_selectScript = "select " + v_fields + " from " + hodh_table_name + (v_where_condition.Trim().Length > 0 ? " where " + v_where_condition : "") + (v_order_by.Trim().Length > 0 ? " order by " + v_order_by : "");
                    DataTable v_dt4 = SQLDT.dataTable(v_selectScript, SQLConnection.getServerConnection(500));
                    v_dt4.TableName = hodh_table_name;

                    v_linenumber = 10;
                    // Cloning the existing table's schema and importing the incoming rows gives
                    // both tables the same column types for the comparison that follows.
                    DataTable v_dt6 = v_dt4.Clone();
                    foreach (DataRow dr in v_dt3.Rows)
                    {
                        v_dt6.ImportRow(dr);
                    }

                    v_linenumber = 11;
                    // Exclusion settings are grouped by statement. For each statement, STUFF with
                    // FOR XML PATH joins its field names with ", " and drops the leading comma.
                    DataTable v_dt7 = SQLDT.dataTable("select hodsec_exclude_statement, stuff((select distinct ', ' + hodsec_field_name  from hq_outlet_data_sync_exclude_column where hodsec_hodh_id=" + hodh_id + " and hodsec_exclude_statement=o.hodsec_exclude_statement for xml path('')),1,1,'') as hodsec_field_name from hq_outlet_data_sync_exclude_column o where o.hodsec_hodh_id=" + hodh_id + " group by o.hodsec_exclude_statement", SQLConnection.getServerConnection(500));
                    v_linenumber = 12;
                    // The incoming and existing tables, the key columns and the exclusions are
                    // passed together, and a list of SQL statements with their parameter values
                    // comes back.
                    List<Tuple<string, List<Tuple<string, object>>>> recordToUpdate = HQOutletDatasyncCommon.SplitUpdateInsertDataTable(ref v_dt6, ref v_dt4, ref v_cust_split_fields, ref v_dt7);
                    v_linenumber = 13;
                    // The header update is appended last, so it is sent in the same call as the
                    // row statements and stores this batch's highest timestamp.
                    recordToUpdate.Add(new Tuple<string, List<Tuple<string, object>>>("update hq_outlet_datasync_header set hodh_datasync_date=getdate(), hodh_last_recived_timestamp_value=@hodh_last_recived_timestamp_value where hodh_id=" + hodh_id, new List<Tuple<string, object>> { new Tuple<string, object>("@hodh_last_recived_timestamp_value", v_hodh_last_recived_timestamp_value) }));
                    v_linenumber = 14;
                    // The nullable columns are listed with an "@" prefix so that they match the
                    // parameter names used in the generated statements.
                    DataTable vdt1 = SQLDT.dataTable("select '@' + sysc.name as fieldname,sysc.system_type_id as typeid,syst.name as typename from sys.columns as sysc inner join sys.types as syst on syst.system_type_id = sysc.system_type_id where sysc.object_id = object_id(N'" + hodh_table_name + "') and sysc.is_nullable = 1", SQLConnection.getServerConnection(500));
                    HQOutletDatasyncCommon.RecordUpdateInsert(ref recordToUpdate, ref v_dt8, ref vdt1, SQLConnection.getServerConnection(500));
                    v_linenumber = 15;
                }
            }
            catch (Exception ex)
            {
                // Every failure in either branch is rethrown with the last step number and, in the
                // procedure branch, the column details. The constructor then decides whether to
                // log it or throw it further.
                throw new Exception("Line Number " + v_linenumber + System.Environment.NewLine + ex.Message + (v_variable_details.Equals(string.Empty) ? "" : System.Environment.NewLine + v_variable_details));
            }
            // The constructor treats 0 as "no new timestamp" and keeps its previous placeholder
            // value.
            return v_hodh_last_recived_timestamp_value;
        }
    }
}
