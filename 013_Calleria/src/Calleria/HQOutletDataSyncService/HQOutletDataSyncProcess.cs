/*
 * Pulls or pushes table data between this outlet's database and an HQ web service, driven by rows
 * of hq_outlet_datasync_header for one HTTP method. For each header row, URL arguments are built
 * from configured scripts, then a POST header streams local rows to HQ in timestamp-ordered
 * batches, while a GET header fetches batches and saves them through saveGetData. The stored
 * last-received timestamp advances after each accepted batch, so later requests and queries resume
 * where the last one ended. When bs.hodh_id is set, failures are rethrown to the caller; otherwise
 * they are logged and processing moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    /// <summary>
    /// Has no state of its own; all the work runs inside the constructor, so building an instance
    /// performs one full sync pass.
    /// </summary>
    public class HQOutletDataSyncProcess
    {
        /// <summary>
        /// Runs the sync for every header row matching bs.hodh_uri_method (and bs.hodh_id when it
        /// is above zero). When GetDataCountOnly is true, the first GET header that returns a
        /// non-empty batch sets HQDataCount to that batch's row count and the constructor returns
        /// at once.
        /// </summary>
        public HQOutletDataSyncProcess(ref BaseSetting bs,bool GetDataCountOnly,out long HQDataCount)
        {
            // Reported in error messages: it is 0 if the failure happens before any header loop
            // starts and 1 afterwards, because the loop sets it but never increments it.
            int i = 0;
            // The out value stays 0 unless a GET header returns data in count-only mode.
            HQDataCount = 0;
            // These are declared outside the try so both catch blocks can put the last URL,
            // arguments and table name into their messages.
            string uri = "";
            string arguments = "";
            string hodh_table_name = "";
            string hodh_post_method_table_where_condition = "";
            string recivedData = "";
            string Exception = "";
            try
            {
                new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_" + bs.hodh_uri_method, "Process started");
                // Headers run in hodh_process_order; a positive bs.hodh_id narrows the run to that
                // single header, which also switches error handling to rethrowing.
                DataTable dt = SQLDT.dataTable("select * from hq_outlet_datasync_header with(nolock) where hodh_uri_method='" + bs.hodh_uri_method + "'" +
                    (bs.hodh_id > 0 ? " and hodh_id=" + bs.hodh_id : "") + " order by hodh_process_order"
                    , SQLConnection.getServerConnection(500));
                // With no matching header rows nothing is synced, but the completion log is still
                // written.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Named values that argument scripts can reference as $name; the list is
                        // rebuilt for each header so the timestamp entry starts from that header's
                        // stored value.
                        List<HQVariable> hqVariable = new List<HQVariable>();
                        hqVariable.Add(new HQVariable { Name = "hqservercrmcustomercode", Value = bs.HQServer_CRMCustomerId });
                        hqVariable.Add(new HQVariable { Name = "outletcrmcustomercode", Value = bs.RegistrationMaster_CRMCustomerId });
                        hqVariable.Add(new HQVariable { Name = "outletdatabaseversion", Value = bs.DatabaseVersion });
                        hqVariable.Add(new HQVariable { Name = "outletcompanyid", Value = bs.CompanyMaster_CompanyId });
                        hqVariable.Add(new HQVariable { Name = "hods_datasync_max_records_count", Value = bs.hods_datasync_max_records_count });
                        hqVariable.Add(new HQVariable { Name = "outletserversecureid", Value = bs.license_secureid });
                        int hodh_id = Convert.ToInt32(dr["hodh_id"].ToString());
                        hqVariable.Add(new HQVariable { Name = "hodh_id", Value = hodh_id });
                        string hodh_name = dr["hodh_name"].ToString();
                        int hodh_hq_server_data_sync_process_id = Convert.ToInt32(dr["hodh_hq_server_data_sync_process_id"].ToString());
                        hqVariable.Add(new HQVariable { Name = "hodh_hq_server_data_sync_process_id", Value = hodh_hq_server_data_sync_process_id });
                        int hodh_process_order = Convert.ToInt32(dr["hodh_process_order"].ToString());
                        string hodh_uri = dr["hodh_uri"].ToString();
                        string hodh_uri_method = dr["hodh_uri_method"].ToString();
                        hodh_table_name = dr["hodh_table_name"].ToString();
                        hodh_post_method_table_where_condition = dr["hodh_post_method_table_where_condition"].ToString();
                        string hodh_join_query_script = dr["hodh_join_query_script"].ToString();
                        // Only rows whose timestamp is above this value are sent (POST) or,
                        // through argument scripts, requested (GET).
                        Int64 hodh_last_recived_timestamp_value = Convert.ToInt64(dr["hodh_last_recived_timestamp_value"].ToString());
                        string hodh_procedure_name_for_data_save = dr["hodh_procedure_name_for_data_save"].ToString();
                        hqVariable.Add(new HQVariable { Name = "hodh_last_recived_timestamp_value", Value = hodh_last_recived_timestamp_value });
                        bool hodh_active = Convert.ToBoolean(dr["hodh_active"].ToString());
                        uri = bs.hods_base_url + "/HQSService.svc/" + hodh_uri;
                        // Counts GET batches for this header, used only in log lines.
                        int getResponceRecordNo = 0;
                        // Runs only for active headers and has no step, so every pass ends with
                        // continue (next GET batch), break or return.
                        for (i = 1; hodh_active; )
                        {
                            try
                            {
                                arguments = "";
                                // Arguments are rebuilt on every pass so a GET script that
                                // references $hodh_last_recived_timestamp_value picks up the value
                                // updated after the previous batch.
                                DataTable dtArgument = SQLDT.dataTable("select hodua_script from hq_outlet_datasync_url_argument where hodua_hodh_id=" + hodh_id + " order by hodua_order"
                                    , SQLConnection.getServerConnection(500));
                                if (dtArgument != null)
                                {
                                    foreach (DataRow drArgument in dtArgument.Rows)
                                    {
                                        Object argumentAccessVariable = null;
                                        string SQLCommand = drArgument["hodua_script"].ToString();
                                        foreach (var item in hqVariable)
                                        {
                                            // A script that is exactly one $name becomes that
                                            // variable's value with no database call.
                                            if (SQLCommand.Trim().Equals("$" + item.Name.Trim()))
                                            {
                                                argumentAccessVariable = SQLCommand.Replace("$" + item.Name.Trim(), item.Value.ToString());
                                                break;
                                            }
                                            // Otherwise each placeholder is substituted in turn,
                                            // and the result is later run as a scalar SQL query,
                                            // so a script like select x where
                                            // ts>$hodh_last_recived_timestamp_value is filled in
                                            // before execution.
                                            SQLCommand = SQLCommand.Replace("$" + item.Name.Trim(), item.Value.ToString());
                                        }
                                        if (argumentAccessVariable == null)
                                        {
                                            if (SQLCommand.Trim().Length > 0)
                                            {
                                                // Blank scripts are skipped, and a null result adds
                                                // nothing to the argument list.
                                                argumentAccessVariable = SQLCMD.executeScalar(SQLCommand, SQLConnection.getServerConnection(500));                                                   
                                            }
                                        }
                                        if (argumentAccessVariable != null)
                                        {
                                            // Values are joined with slashes, e.g. results 12 and
                                            // 500 give "12/500".
                                            arguments += (arguments.Trim().Length > 0 ? "/" : "") + argumentAccessVariable.ToString();
                                        }
                                    }
                                }
                                string json = "";
                                // Angle brackets in argument values are replaced with guillemet
                                // characters before the request; the unencoded form is kept for
                                // log messages.
                                string argumentsEncoded = arguments.Replace(">", "»").Replace("<", "«");
                                if (hodh_uri_method.ToLower().Equals("post"))
                                {
                                    // Takes the first timestamp (rowversion) column of the table
                                    // by column order; a table without one is rejected, because
                                    // batching depends on it.
                                    object hodh_timestamp_field = SQLCMD.executeScalar("select name from sys.columns where (type_name(system_type_id)='timestamp') and object_id=object_id('" + hodh_table_name + "') order by column_id", SQLConnection.getServerConnection(500)); hodh_timestamp_field = (hodh_timestamp_field == null ? "" : hodh_timestamp_field);
                                    if (hodh_timestamp_field.ToString().Length.Equals(0))
                                    {
                                        throw new Exception("Timestamp field is mandatory. Field not found in " + hodh_table_name);
                                    }
                                    List<object> spParameterList = new List<object>();
                                    spParameterList.Add("name");
                                    // Asks the helper procedure to return the table's
                                    // non-timestamp column names as one comma list, which becomes
                                    // the select list below.
                                    spParameterList.Add("from sys.columns where type_name(system_type_id)<>'timestamp' and object_id=object_id('" + hodh_table_name + "') order by column_id");
                                    Object hodh_table_coulmns = SQLCMD.executeStoreProcedure(ref spParameterList, "usp_get_field_value_collection_with_comma", 500);
                                    // Sends one batch per pass; a success reply moves the cutoff
                                    // forward and repeats, any other outcome ends the loop.
                                    while (true)
                                    {
                                        // Adding 0 turns the timestamp into a number so it can be
                                        // compared and ordered. Example: max records 500 and last
                                        // value 1000 select up to 500 rows above 1000 in ascending
                                        // order, also filtered by the optional join script and
                                        // where condition.
                                        string SQLCommand = "select top " + bs.hods_datasync_max_records_count + " " +
                                            hodh_table_coulmns + ", (" + hodh_timestamp_field + "+0) as timestampvalue from " + hodh_table_name +
                                            hodh_join_query_script +
                                            " where  (" + hodh_timestamp_field + "+0)>" + hodh_last_recived_timestamp_value +
                                            (hodh_post_method_table_where_condition.Trim().Length > 0 ? " and " : "") +
                                            hodh_post_method_table_where_condition +
                                            " order by (" + hodh_timestamp_field + "+0)";
                                        DataTable dtHQServerPostData = SQLDT.dataTable(SQLCommand, SQLConnection.getServerConnection(500));
                                        Int64 last_timestampvalue = 0;
                                        Int64 first_timestampvalue = 0;
                                        // TryParse leaves both values at 0 when the table is
                                        // empty, because Compute then returns DBNull.
                                        Int64.TryParse(dtHQServerPostData.Compute("min(timestampvalue)", string.Empty).ToString(), out first_timestampvalue);
                                        Int64.TryParse(dtHQServerPostData.Compute("max(timestampvalue)", string.Empty).ToString(), out last_timestampvalue);
                                        // Only the local copy is reset here; the stored header
                                        // value is not changed when no rows remain.
                                        if (dtHQServerPostData.Rows.Count.Equals(0))
                                        {
                                            hodh_last_recived_timestamp_value = 0;
                                            new Log().WriteHQOutletDataSyncInformationLog("OutletServerPostData", "Post Json URL : " + uri + "/" + arguments + Environment.NewLine +
                                                            "Table Name : " + hodh_table_name + Environment.NewLine +
                                                            " No records in outlet server.");
                                            break;
                                        }
                                        string jsonPostData = Convertion.DataTableToJsonWithJsonNet(dtHQServerPostData, new List<string> { "[,(", "],)" });
                                        // The order of these replacements matters: later ones act
                                        // on text produced by earlier ones, e.g. the slash added
                                        // in the first step is escaped again by the slash step.
                                        jsonPostData = jsonPostData.Replace("\\\\", "\\/");
                                        jsonPostData = jsonPostData.Replace("\\\"", "\\\\\"");
                                        jsonPostData = jsonPostData.Replace("/", "\\/");
                                        // Example: {"a":"x/y"} becomes {\"a\":\"x\/y\"}, which
                                        // then fits inside the quoted Data string built next.
                                        jsonPostData = jsonPostData.Replace("\"", "\\\"");
                                        // The whole table JSON is sent as one escaped string value
                                        // under the Data key, not as a nested object.
                                        jsonPostData = "{\"Data\":\"" + jsonPostData + "\"}";
                                        new Log().WriteHQOutletDataSyncTableData(hodh_table_name, SQLCommand, dtHQServerPostData.Rows.Count, first_timestampvalue, last_timestampvalue, jsonPostData);
                                        // Sent with the encoded arguments; the reply is expected
                                        // to hold a first row with data and exception fields,
                                        // which the next lines read without checking for an empty
                                        // table.
                                        json = WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, uri, argumentsEncoded, WebRequestProcess.RequestMethod.Post, jsonPostData);
                                        DataTable dtRecived = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(json);
                                        recivedData = dtRecived.Rows[0]["data"].ToString();
                                        Exception = dtRecived.Rows[0]["exception"]==null?"": dtRecived.Rows[0]["exception"].ToString();
                                        // A non-empty exception from HQ stops this header's
                                        // batching.
                                        if (Exception.Trim().Length > 0)
                                        {
                                            // In a single-header run the error is thrown, caught
                                            // by the catch below and wrapped again, then wrapped
                                            // once more by the outermost catch before reaching the
                                            // caller.
                                            if (bs.hodh_id > 0)
                                            {
                                                throw new Exception("DataRecivedFromHQ URL : " + uri + "/" + arguments + Environment.NewLine +
                                                    "Table Name : " + hodh_table_name + Environment.NewLine +
                                                    " Server responce exception is " + Exception + Environment.NewLine +
                                                    " Post Json Data : " + jsonPostData);
                                            }
                                            new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + uri + "/" + arguments + Environment.NewLine +
                                                "Table Name : " + hodh_table_name + Environment.NewLine +
                                                " Server responce exception is " + Exception + Environment.NewLine +
                                                " Post Json Data : " + jsonPostData);
                                            break;
                                        }   
                                        else if (recivedData.ToLower().Trim().Equals("success"))
                                        {
                                            // Only a reply of "success" (case and surrounding
                                            // spaces ignored) counts as accepted; the datetime
                                            // column list is handed to RecordUpdateInsert with the
                                            // commands.
                                            DataTable dtDatetimeColumn = SQLDT.dataTable("select type_name(system_type_id) as typename, name from sys.columns where  type_name(system_type_id)='datetime' and object_id=object_id('" + hodh_table_name + "')", SQLConnection.getServerConnection(500));
                                            // The only queued command stores the highest timestamp
                                            // just sent, so a failed or rejected batch leaves the
                                            // cutoff where it was and the same rows are sent again
                                            // next run.
                                            List<Tuple<string, List<Tuple<string, Object>>>> cmd = new List<Tuple<string, List<Tuple<string, Object>>>>();
                                            cmd.Add(new Tuple<string, List<Tuple<string, Object>>>(
                                                "update hq_outlet_datasync_header set hodh_datasync_date=getdate(), hodh_last_recived_timestamp_value=@hodh_last_recived_timestamp_value where hodh_id=" + hodh_id
                                                , new List<Tuple<string, object>>() { new Tuple<string, object>("@hodh_last_recived_timestamp_value", last_timestampvalue) }));
                                            // Nullable columns of the synced table, with
                                            // '@'-prefixed names, passed along with the datetime
                                            // columns for building parameters.
                                            DataTable dtcolumns = SQLDT.dataTable("select '@' + sysc.name as fieldname,sysc.system_type_id as typeid,syst.name as typename from sys.columns as sysc inner join sys.types as syst on syst.system_type_id = sysc.system_type_id where sysc.object_id = object_id(N'" + hodh_table_name + "') and sysc.is_nullable = 1"
                                            , SQLConnection.getServerConnection(500));
                                            HQOutletDatasyncCommon.RecordUpdateInsert(ref cmd, ref dtDatetimeColumn, ref dtcolumns, SQLConnection.getServerConnection(500));
                                            // Moving the local cutoff makes the next pass select
                                            // the rows after this batch, e.g. from above 1500
                                            // after a batch ending at 1500.
                                            hodh_last_recived_timestamp_value = last_timestampvalue;
                                            continue;
                                        }
                                        // Any reply other than an exception or "success" ends
                                        // batching without moving the stored cutoff.
                                        break;
                                    }
                                }
                                else if (hodh_uri_method.ToLower().Equals("get"))
                                {
                                    // A GET header sends one request per loop pass; the arguments
                                    // are what make each request ask for newer data.
                                    json = WebRequestProcess.WebAPIRequest(WebRequestProcess.contentType.Json, uri, argumentsEncoded, WebRequestProcess.RequestMethod.Get);
                                    DataTable dtRecived = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(json);
                                    recivedData = dtRecived.Rows[0]["data"].ToString();
                                    Exception = dtRecived.Rows[0]["exception"] == null ? "" : dtRecived.Rows[0]["exception"].ToString();
                                    new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + uri + "/" + arguments + Environment.NewLine +
                                                "Table Name : " + hodh_table_name);
                                    // An HQ exception is logged (or thrown in a single-header
                                    // run), and the break below then ends this header.
                                    if (Exception.Trim().Length > 0)
                                    {
                                        if (bs.hodh_id > 0)
                                        {
                                            throw new Exception("DataRecivedFromHQ URL : " + uri + "/" + arguments + Environment.NewLine +
                                                "Table Name : " + hodh_table_name + Environment.NewLine +
                                            " Server responce exception is " + Exception);
                                        }
                                        new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "URL : " + uri + "/" + arguments + Environment.NewLine +
                                            "Table Name : " + hodh_table_name + Environment.NewLine +
                                            " Server responce exception is " + Exception);
                                    }
                                    else if (!recivedData.Equals("[]"))
                                    {
                                        // Count-only mode reads the first table of the reply and
                                        // returns without saving, skipping the remaining headers
                                        // and the completion log.
                                        if (GetDataCountOnly)
                                        {
                                            DynamicJsonArray dynamicjsonArray = new DynamicJsonArray();
                                            List<System.Data.DataTable> tb_values = dynamicjsonArray.ToDatatable(recivedData);
                                            HQDataCount = tb_values[0].Rows.Count;
                                            return;
                                        }
                                        getResponceRecordNo++;
                                        new Log().WriteDataSyncInformationLog(hodh_table_name, "Batch Count " + getResponceRecordNo);
                                        try
                                        {
                                            // saveGetData stores the batch and returns its highest
                                            // timestamp; that value updates the variable that
                                            // argument scripts read, so the next request asks for
                                            // newer rows.
                                            Int64 timestampvalue = saveGetData(hodh_id, hodh_table_name, recivedData, hodh_procedure_name_for_data_save);
                                            if (timestampvalue > 0)
                                            {
                                                // A zero result leaves the variable unchanged.
                                                foreach (var item in hqVariable)
                                                {
                                                    if (item.Name.ToLower().Equals("hodh_last_recived_timestamp_value"))
                                                    {
                                                        item.Value = timestampvalue;break;
                                                    }
                                                }
                                            }
                                            new Log().WriteDataSyncInformationLog(hodh_table_name, "Batch Count " + getResponceRecordNo + " saved.", true);
                                            // Goes back to rebuild arguments and request the next
                                            // batch; batching ends when HQ returns "[]" or an
                                            // error.
                                            continue;
                                        }
                                        catch(Exception ex)
                                        {
                                            // getResponceRecordNo is already incremented before
                                            // the try, so in a single-header run a save failure is
                                            // rethrown; otherwise it is logged with the reply data
                                            // and the header ends at the break below.
                                            if (bs.hodh_id > 0)
                                            {
                                                if (getResponceRecordNo > 0)
                                                {
                                                    throw new Exception("HQOutletDataSyncSaveRecivedData Log write from HQOutletDataSyncProcess" +
                                                           Environment.NewLine + "Table name : " + hodh_table_name + ". URL : " + uri + "/" + arguments +
                                                           Environment.NewLine + "Responce Json Data : " + recivedData +
                                                           Environment.NewLine + "Responce Exception : " + Exception +
                                                           Environment.NewLine + "Exception " + ex.Message);                                                    
                                                }
                                            }
                                            else
                                            {
                                                new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSaveRecivedData", "Log write from HQOutletDataSyncProcess" +
                                                    Environment.NewLine + "Table name : " + hodh_table_name + ". URL : " + uri + "/" + arguments +
                                                    Environment.NewLine + "Responce Json Data : " + recivedData +
                                                    Environment.NewLine + "Responce Exception : " + Exception, ex);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An empty array means HQ has nothing newer; a
                                        // single-header run treats it as an error, while a full
                                        // run only logs it.
                                        if (bs.hodh_id > 0)
                                        {
                                            throw new Exception("DataRecivedFromHQ Recived Data : " + recivedData + "(New/Modified data not found in  " + hodh_table_name + " from HQ server.");
                                        }
                                        new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Recived Data : " + recivedData + "(New/Modified data not found in  " + hodh_table_name + " from HQ server.)", true);
                                    }
                                }
                                // A POST header finishes all its batches in the inner while loop,
                                // so the outer loop runs once for it.
                                break;
                            }
                            catch (Exception ex2)
                            {
                                // Errors from this header are rethrown in a single-header run;
                                // otherwise they are logged and the break moves on to the next
                                // header.
                                if (bs.hodh_id > 0)
                                {
                                    throw new Exception("HQOutletDataSyncProcess " + i + ", Method " + bs.hodh_uri_method + Environment.NewLine +
                                        "URL : " + uri + "/" + arguments + Environment.NewLine + "Table Name : " + hodh_table_name + Environment.NewLine + "Exception " + ex2.Message);
                                }
                                new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSettingCheck_" + bs.hodh_uri_method, "Log write from HQOutletDataSyncProcess " + i + Environment.NewLine + "URL : " + uri + "/" + arguments + Environment.NewLine + "Table Name : " + hodh_table_name, ex2);
                                break;
                            }                            
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-header try, such as reading the header table or
                // converting its columns, plus the wrapped errors rethrown in a single-header run.
                if (bs.hodh_id > 0)
                {
                    throw new Exception("HQOutletDataSyncProcess " + i + ", Method " + bs.hodh_uri_method + Environment.NewLine +
                        "URL : " + uri + "/" + arguments + Environment.NewLine + "Table Name : " + hodh_table_name + Environment.NewLine + "Exception " + ex.Message);
                }
                new Log().WriteHQOutletDataSyncLog("HQOutletDataSyncSettingCheck_" + bs.hodh_uri_method, "Log write from HQOutletDataSyncProcess " + i + Environment.NewLine + "URL : " + uri + "/" + arguments + Environment.NewLine + "Table Name : " + hodh_table_name, ex);
            }
            // Written after errors too, except when an exception is rethrown or count-only mode
            // returns early.
            new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_" + bs.hodh_uri_method, "Process completed",true);
        }
        /// <summary>
        /// Saves one received GET batch into hodh_table_name and returns the highest timestampvalue
        /// in it. A non-blank procedure name sends the rows as a table-valued parameter; otherwise
        /// rows are matched on the primary key and written through the shared update/insert
        /// helpers, together with the header's cutoff update.
        /// </summary>
        Int64 saveGetData(int hodh_id,string hodh_table_name, string responceData, string hodh_procedure_name_for_data_save)
        {
            string mailStr = string.Empty;
            // Records the last step reached so the rethrown error message shows where the
            // primary-key path failed.
            int i = 0;
            Int64 timestampvalue = 0;
            DataTable dt = new System.Data.DataTable();
            try
            {
                DynamicJsonArray dynamicjsonArray = new DynamicJsonArray();
                // The reply may parse into several tables; only the first is used.
                List<System.Data.DataTable> tb_values = dynamicjsonArray.ToDatatable(responceData);
                if (hodh_procedure_name_for_data_save.Trim().Length > 0)
                {
                    dt = tb_values[0];
                    dt.TableName = hodh_table_name;
                    // The max is taken before the timestampvalue column is removed, because
                    // neither the table type nor the target columns include it.
                    timestampvalue = Convert.ToInt64(dt.Compute("max(timestampvalue)", string.Empty));
                    dt.Columns.Remove("timestampvalue");
                    mailStr = "Datatable Column Names: " + string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    // Configured columns are dropped only when present in the data; the names are
                    // added to mailStr for the error message.
                    DataTable dtNotInclude = SQLDT.dataTable("select hodcrdo_column_name from hq_outlet_datasync_column_remove_datatable_object where hodcrdo_active=1 and hodcrdo_hodh_id=" + hodh_id, SQLConnection.getServerConnection(500));
                    mailStr += (mailStr.Trim().Length > 0 ? Environment.NewLine : "") + "Datatable Column Removed: ";
                    foreach (DataRow drNotIncude in dtNotInclude.Rows)
                    {
                        string columnName = drNotIncude["hodcrdo_column_name"].ToString();
                        if (dt.Columns.Contains(columnName))
                        {
                            mailStr = mailStr + (mailStr.Length > 0 ? "," : "") + columnName;
                            dt.Columns.Remove(columnName);
                        }
                    }
                    // Reads the type name of the procedure's table-typed parameter, taking the
                    // first by parameter order if there are several.
                    object spCMD = SQLCMD.executeScalar("select Type from " + "dbo.ufc_get_storedprocedure_parameters('" + hodh_procedure_name_for_data_save + "') where is_table_type=1 order by Param_order", SQLConnection.getServerConnection(500));
                    // Declaring an empty variable of that table type gives a DataTable with the
                    // exact column schema the procedure expects.
                    DataTable dtTableType = SQLDT.dataTable("declare @tabletype " + spCMD + "; select * from @tabletype", SQLConnection.getServerConnection(500));
                    // Columns coming back read-only are made writable.
                    foreach (DataColumn column in dtTableType.Columns)
                        column.ReadOnly = false;
                    string[] sameCoulmnsName = dtTableType.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    // Projects the received rows onto the table type's columns by name and order;
                    // every type column must exist in the received data or the projection throws.
                    dtTableType = new System.Data.DataView(dt).ToTable(false, sameCoulmnsName);
                    List<object> spParameter = new List<object>();
                    spParameter.Add(dtTableType);
                    // Unlike the primary-key path, this path does not queue an update of the
                    // header timestamp here.
                    SQLCMD.StoreProcedureReturnOutputWithException(hodh_procedure_name_for_data_save, spParameter, SQLConnection.getServerConnection(500));
                }
                else
                {
                    // Reads all table constraints and keeps the primary key entry for this table;
                    // its details field holds the key columns as a comma list.
                    i = 1; DataTable dtPrimaryKey = SQLDT.dataTable("usp_table_constraint_list", SQLConnection.getServerConnection(500)); i = 2; DataRow[] drPrimaryKey = dtPrimaryKey.Select("constraint_type='Primary key' and table_view='" + hodh_table_name + "'");
                    string[] primaryKeyfield = (drPrimaryKey.Length > 0 ? drPrimaryKey[0]["details"].ToString().Split(',') : null); string whereCondition = "";
                    // Without a primary key, received rows can't be matched to existing ones, so
                    // the batch is rejected.
                    if (primaryKeyfield == null)
                    {
                        new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Exception : Unable to save due to primary key is mandatory for data sync. Please add primary key for the table " + Environment.NewLine + "Recived Data : " + responceData, true);
                        throw new Exception("Primary key is mandatory for data sync. Please add primary key for the table " + hodh_table_name + ".");
                    }
                    else
                    {
                        i = 3; DataTable dtDatetimeColumn = SQLDT.dataTable("select type_name(system_type_id) as typename, name from sys.columns where  type_name(system_type_id)='datetime' and object_id=object_id('" + hodh_table_name + "')", SQLConnection.getServerConnection(500));
                        i = 4; List<object> spParameter = new List<object>();
                        spParameter.Add("name");
                        // Columns used for the upsert leave out timestamp, image and identity
                        // columns, which can't be written directly.
                        spParameter.Add("from sys.columns where (type_name(system_type_id) not in ('timestamp','image') and is_identity=0) and object_id=object_id('" + hodh_table_name + "') order by column_id");
                        Object columnnames = SQLCMD.executeStoreProcedure(ref spParameter, "usp_get_field_value_collection_with_comma", 500);

                        i = 5; dt = tb_values[0]; dt.TableName = hodh_table_name; new Log().WriteHQOutletDataSyncInformationLog("DataRecivedFromHQ", "Recived Data count " + dt.Rows.Count, true);
                        i = 6; timestampvalue = Convert.ToInt64(dt.Compute("max(timestampvalue)", string.Empty));
                        dt.Columns.Remove("timestampvalue");
                        // Keeps only writable columns from the received rows; a writable table
                        // column missing from the data makes this throw.
                        i = 7; DataTable dtIN = new DataView(dt).ToTable(false, columnnames.ToString().Split(','));
                        dtIN.TableName = hodh_table_name;
                        // Also used as the order by list for the existing rows.
                        i = 8; string concateField = string.Join(",", primaryKeyfield);
                        for (int j = 0; j < primaryKeyfield.Length; j++)
                        {
                            string pkfield = primaryKeyfield[j];
                            whereCondition += (whereCondition.Trim().Length > 0 ? " and " : "");
                            // Builds one IN list per key column from distinct received values,
                            // with single quotes doubled. Example: key id with values 3, 3, 5
                            // gives id in ('3','5'); for composite keys the lists are joined with
                            // and, so the select may return a superset of the matching rows.
                            whereCondition += pkfield + " in ('" + string.Join("','", (from row in dt.AsEnumerable()
                                                                                      group row by new { Value = row[pkfield] } into g
                                                                                      select g.OrderBy(r => r[pkfield]).First()).CopyToDataTable().Rows.Cast<DataRow>().Select(row => row[pkfield.Trim()].ToString().Replace("'", "''")).ToArray()) + "')";
                        }
                        i = 9; DataTable dtTableValue;
                        // Loads the existing rows that may match the received batch, for
                        // comparison by SplitUpdateInsertDataTable.
                        string selectCommand = "select " + columnnames + " from " + hodh_table_name + (whereCondition.Trim().Length > 0 ? " where " + whereCondition : "");
                        if (concateField.Trim().Length > 0) selectCommand += " order by " + concateField;
                        dtTableValue = SQLDT.dataTable(selectCommand, SQLConnection.getServerConnection(500));
                        dtTableValue.TableName = hodh_table_name; i = 10;
                        // Cloning the existing table's schema makes imported rows take the
                        // database column types; ImportRow copies values by column name.
                        DataTable dtINCopy = dtTableValue.Clone();
                        foreach (DataRow dlDraft in dtIN.Rows)
                        {
                            dtINCopy.ImportRow(dlDraft);
                        }
                        // Groups configured exclude columns by their exclude statement, one
                        // comma-joined field list per statement, for the split helper.
                        i = 11; DataTable dtNotInclude = SQLDT.dataTable("select hodsec_exclude_statement, stuff((select distinct ', ' + hodsec_field_name " +
                        " from hq_outlet_data_sync_exclude_column where hodsec_hodh_id=" + hodh_id + " and hodsec_exclude_statement=o.hodsec_exclude_statement for xml path('')),1,1,'') as hodsec_field_name from hq_outlet_data_sync_exclude_column o where o.hodsec_hodh_id=" + hodh_id +
                        " group by o.hodsec_exclude_statement", SQLConnection.getServerConnection(500));
                        i = 12; List<Tuple<string, List<Tuple<string, Object>>>> cmd = HQOutletDatasyncCommon.SplitUpdateInsertDataTable(ref dtINCopy, ref dtTableValue, ref primaryKeyfield, ref dtNotInclude);
                        // The header's cutoff update is queued after the data commands, so it is
                        // run by the same RecordUpdateInsert call.
                        i = 13; cmd.Add(new Tuple<string, List<Tuple<string, Object>>>("update hq_outlet_datasync_header set hodh_datasync_date=getdate(), hodh_last_recived_timestamp_value=@hodh_last_recived_timestamp_value where hodh_id=" + hodh_id
                            , new List<Tuple<string, object>>() { new Tuple<string, object>("@hodh_last_recived_timestamp_value", timestampvalue) }));
                        i = 14; DataTable dtcolumns = SQLDT.dataTable("select '@' + sysc.name as fieldname,sysc.system_type_id as typeid,syst.name as typename from sys.columns as sysc inner join sys.types as syst on syst.system_type_id = sysc.system_type_id where sysc.object_id = object_id(N'" + hodh_table_name + "') and sysc.is_nullable = 1"
                        , SQLConnection.getServerConnection(500));
                        // The datetime and nullable column lists are passed along so the helper
                        // can prepare parameters for the queued commands.
                        HQOutletDatasyncCommon.RecordUpdateInsert(ref cmd, ref dtDatetimeColumn, ref dtcolumns, SQLConnection.getServerConnection(500));
                        i = 15;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure with the step number and, in the procedure path, the column
                // lists gathered in mailStr.
                throw new Exception("Line Number " + i + Environment.NewLine + ex.Message + (mailStr.Equals(string.Empty) ? "" : Environment.NewLine + mailStr));
            }
            // Returns 0 only if no branch set it; both save paths compute it from the batch.
            return timestampvalue;
        }        
    }
}
