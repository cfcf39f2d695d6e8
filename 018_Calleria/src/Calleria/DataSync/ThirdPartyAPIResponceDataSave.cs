/*
 * Takes a third-party API JSON response, logs it and, when saving is enabled, reshapes it into
 * configured DataTables before saving online sales orders. The constructor runs the whole
 * pipeline. It loads the active company and financial year into global variables and keeps only
 * the part of the response after a tag. It then reads the field-list and group-tag configuration
 * for the API and request head and turns the JSON into tables. Next it clones, orders and
 * de-duplicates those tables, adds computed columns and renames response keys to field names.
 * Finally it hands the tables to saveOnlineSalesOrders, which saves the doctor, the customer, the
 * order and the delivery address for each order header. All the private methods read the fields
 * set in the constructor, so they are only valid after the configuration tables have been loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Linq;
using Calleria.Tools.Common;
using GarreDor.Common;

namespace Calleria.DataSync
{
    /// <summary>
    /// Does all of its work inside the constructor; an instance holds the configuration and
    /// response for one API request head, and nothing else is exposed besides construction.
    /// </summary>
    public class ThirdPartyAPIResponceDataSave
    {
        /// <summary>
        /// Shared log used by saveSalesOrder and the cleanup methods; some error paths create a
        /// fresh Log instead.
        /// </summary>
        Log _log;
        /// <summary>
        /// One row per group tag, pairing a response array name (GroupTag) with a save-process name
        /// (SaveProcessTag), in a3spfl_group_tag_order order; this order decides the order of the
        /// tables that get saved.
        /// </summary>
        DataTable dt_save_process_grouptag;
        /// <summary>
        /// Field-list rows for this API and request head; AdditionalColumnAddInDataTable filters
        /// them per table by a3spfl_responce_data_details_group_tag to decide which columns to add
        /// or rename.
        /// </summary>
        DataTable dt_save_process_field_list;
        int _apiId;
        string _apiName;
        int _apiRequestHeadId;
        string _requestName;
        string _getDataAfterTagName;
        /// <summary>
        /// After construction this holds only the part of the response after _getDataAfterTagName;
        /// that trimmed text is what is logged and converted to tables.
        /// </summary>
        string _responceData;
        bool _SaveProcess = false;
        /// <summary>
        /// Column name that identifies one order across the header, detail, customer and delivery
        /// tables; every per-order Select, GroupBy and duplicate check filters on it.
        /// </summary>
        string _SaveResponceDataUniqueKeyName;
        /// <summary>
        /// When greater than zero, saveOnlineSalesOrders stamps _OutletCompanyID as companyid on
        /// every header and detail row instead of using outlet_id or detail companies.
        /// </summary>
        long _OutletRegisteredHQID = 0;
        int _OutletCompanyID = 0;
        

        /// <summary>
        /// All work happens here, so any exception from configuration loading, JSON conversion or
        /// column processing surfaces from the constructor; with SaveProcess false it only loads
        /// company data, trims and logs the response.
        /// </summary>
        public ThirdPartyAPIResponceDataSave(int apiId, string apiName, int apiRequestHeadId, string requestName, string responceData, bool SaveProcess,  string SaveResponceDataUniqueKeyName, string getDataAfterTagName,string SaveProcessName)
        {
            _log = new Log();
            dt_save_process_grouptag = new DataTable();
            dt_save_process_field_list = new DataTable();
            _apiId = apiId;
            _apiName = apiName;
            _apiRequestHeadId = apiRequestHeadId;
            _getDataAfterTagName = getDataAfterTagName;
            _requestName = requestName;
            _responceData = responceData;
            _SaveProcess = SaveProcess;
            _SaveResponceDataUniqueKeyName = SaveResponceDataUniqueKeyName;
            _OutletRegisteredHQID = 0;
            _OutletCompanyID = 0;
            // Because of top 1 ordered by cmp_id, the loop runs at most once and takes the lowest
            // active company; with no active company both outlet fields stay 0 and
            // GlobalVariables.companyCode is left unchanged.
            DataTable dtCompany = SQLDT.dataTable("Select top 1 cmp_id, cmp_outlet_registered_id from company_master with(nolock) where cmp_activemode=1 order by cmp_id", SQLConnection.getServerConnection());
            foreach (DataRow dr in dtCompany.Rows)
            {
                _OutletCompanyID = Convert.ToInt32(dr["cmp_id"].ToString());
                // Must be set before the financial-year query below, which concatenates
                // GlobalVariables.companyCode into its filter.
                GarreDor.Common.GlobalVariables.companyCode = _OutletCompanyID;
                _OutletRegisteredHQID = Convert.ToInt64(dr["cmp_outlet_registered_id"].ToString());
            }
            GarreDor.Common.GlobalVariables.TranYear = SQLCMD.getFieldValue("Select top 1 fyd_tranyear from FinancialYear_details where fyd_isdefault=1 and fyd_CompanyID=" + GarreDor.Common.GlobalVariables.companyCode.ToString() + " order by fyd_enddate desc", SQLConnection.getServerConnection()).ToString();
            // The raw parameter, not the field, is passed in, so the field ends up holding the
            // trimmed response that the rest of the pipeline uses.
            _responceData = Convertion.getJsonDataAfterTagName(responceData, getDataAfterTagName);

            // Logging failures are swallowed so that a problem writing the post-data log cannot
            // stop the response from being saved.
            try
            {
                Log writenLog = new Log();
                writenLog.Write3rdPartyPostData(apiName, requestName, _responceData);
            }
            catch
            {
            }
            if (_SaveProcess)
            {
                // apiId and apiRequestHeadId are integers, so the concatenated filter always holds
                // plain numbers.
                dt_save_process_field_list = SQLDT.dataTable(ThirdPartyAPISync.getSelectQuery_save_process_field_list() + @" where a3spfl_a3s_id=" + apiId + " and a3spfl_a3sph_id=" + apiRequestHeadId, SQLConnection.getServerConnection());
                // The group by collapses field rows to one row per group tag, order and save tag;
                // ordering by a3spfl_group_tag_order fixes the sequence in which tables enter
                // jsonDTOrderList.
                dt_save_process_grouptag = SQLDT.dataTable(@"select a3spfl_responce_data_details_group_tag as GroupTag, a3spfl_save_process_tag as SaveProcessTag from api_3Party_save_process_field_list where a3spfl_a3s_id=" + apiId + " and a3spfl_a3sph_id=" + apiRequestHeadId + " group by a3spfl_responce_data_details_group_tag, a3spfl_group_tag_order, a3spfl_save_process_tag order by a3spfl_group_tag_order", SQLConnection.getServerConnection());

                // Yields one table per JSON array, each with a jsonArrayName; later steps match
                // tables to configuration by that name, ignoring case.
                List<listJsonDataTable> jsonDTOrder = new CalleriaJson().JsonToDataTable(_responceData, _SaveResponceDataUniqueKeyName);

                // Each clone-config row names a parent array, a child array name and a child
                // save-process tag, letting one response array feed two save processes.
                DataTable dtClone=SQLDT.dataTable(@"select  * from api_3Party_clone_table_config where a3ctc_a3s_id=" + apiId + " and a3ctc_a3sph_id=" + apiRequestHeadId, SQLConnection.getServerConnection());
                

                // For every clone row, the first table whose array name matches the parent tag is
                // deep-copied with Copy() and appended under the child names. For example, parent
                // "items" with child "itemsSummary" adds a second, independent table holding the
                // same rows.
                foreach (DataRow dr in dtClone.Rows)
                {
                    foreach (listJsonDataTable jsonDT in jsonDTOrder)
                    {
                        listJsonDataTable jsonDTOrderTemp = jsonDT;
                        if (jsonDTOrderTemp.jsonArrayName.ToLower().Equals(dr["a3ctc_parent_array_tag_name"].ToString().ToLower()))
                        {
                            listJsonDataTable jsonDTTemp;
                            jsonDTTemp = new listJsonDataTable();
                            jsonDTTemp.jsonData = jsonDTOrderTemp.jsonData.Copy();
                            jsonDTTemp.jsonData.TableName = dr["a3ctc_child_save_process_tag"].ToString();
                            jsonDTTemp.jsonArrayName = dr["a3ctc_child_array_tag_name"].ToString();
                            // Adding to jsonDTOrder while it is being enumerated is only possible
                            // because the break right after it ends the inner foreach before the
                            // enumerator advances; a List throws InvalidOperationException if
                            // enumeration continues after a change.
                            jsonDTOrder.Add(jsonDTTemp);
                            break;
                        }
                    }
                }
                // Holds only the tables that a group tag names, in group-tag order; response
                // arrays with no group tag are dropped here and never saved.
                List<listJsonDataTable> jsonDTOrderList = new List<listJsonDataTable>();
                foreach (DataRow dr in dt_save_process_grouptag.Rows)
                {
                    string GroupTag;
                    string SaveProcessTag;
                    GroupTag = dr["GroupTag"].ToString();
                    SaveProcessTag = dr["SaveProcessTag"].ToString();
                    foreach (listJsonDataTable jsonDT in jsonDTOrder)
                    {
                        listJsonDataTable jsonDTOrderTemp = jsonDT;
                        if (jsonDTOrderTemp.jsonArrayName.ToLower().Equals(GroupTag.ToLower()))
                        {
                            listJsonDataTable jsonDTTemp;
                            jsonDTTemp = new listJsonDataTable();
                            // This is the same DataTable instance, not a copy, so setting
                            // TableName also changes the table in jsonDTOrder; if two group rows
                            // share a GroupTag, both entries point at one table and the later
                            // SaveProcessTag wins as its name.
                            jsonDTTemp.jsonData = jsonDTOrderTemp.jsonData;
                            jsonDTTemp.jsonData.TableName = SaveProcessTag;
                            jsonDTTemp.jsonArrayName = jsonDTOrderTemp.jsonArrayName;
                            jsonDTOrderList.Add(jsonDTTemp);
                            break;
                        }
                    }
                }
                // For each clone-config row, tables in the ordered list whose array name equals
                // the parent tag are cut down to one row per unique-key value.
                foreach (DataRow dr in dtClone.Rows)
                {
                    foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                    {
                        listJsonDataTable jsonDTOrderTemp = jsonDT;
                        if (jsonDTOrderTemp.jsonArrayName.ToLower().Equals(dr["a3ctc_parent_array_tag_name"].ToString().ToLower()))
                        {
                            // Field<string> requires the unique-key column to hold strings; any
                            // other column type makes the cast throw.
                            var grList = jsonDTOrderTemp.jsonData.AsEnumerable()
                           .GroupBy(row => row.Field<string>(_SaveResponceDataUniqueKeyName))
                           .Select(grp => new { TeamID = grp.Key, Count = grp.Count() });
                            // Clone() copies the schema and table name without the rows, so dtTemp
                            // keeps the save-process TableName that saveOnlineSalesOrders later
                            // matches on.
                            DataTable dtTemp = jsonDTOrderTemp.jsonData.Clone();
                            foreach (var item in grList)
                            {
                                // Takes the first row for each key, doubling quotes for the Select
                                // expression and filtering on an empty string when the key is
                                // null. For example, rows with keys A, A, B leave the first A row
                                // and the B row.
                                DataRow drFiltered = jsonDTOrderTemp.jsonData.Select(_SaveResponceDataUniqueKeyName + "='" + (item.TeamID ?? "").Replace("'", "''") + "'").CopyToDataTable().Rows[0];
                                dtTemp.Rows.Add(drFiltered.ItemArray);
                            }
                            jsonDTOrderTemp.jsonData = dtTemp.Copy();
                        }
                    }
                }

                // Must run before saveOnlineSalesOrders, which relies on the renamed field columns
                // (companyid, doctor_id and so on) and on the unique-key column existing in every
                // table.
                AdditionalColumnAddInDataTable(jsonDTOrderList, _SaveResponceDataUniqueKeyName);

                // The save-process name is compared ignoring case; any other name leaves the
                // prepared tables unsaved.
                if (SaveProcessName.ToLower().Equals("salesorder"))
                {
                    saveOnlineSalesOrders(jsonDTOrderList);
                }
            }
        }

        

        

        /// <summary>
        /// Works in four passes over every table. First it adds computed columns for field rows
        /// with no response key name. Then it copies the unique-key column into Temp_&lt;key&gt;,
        /// renames response-key columns to their configured field names, and finally restores the
        /// unique-key column from the temp copy. The temp copy is what keeps the key column present
        /// even when a field row renames the key column itself.
        /// </summary>
        private void AdditionalColumnAddInDataTable(List<listJsonDataTable> jsonDTOrderList, string SaveResponceDataUniqueKeyName)
        {
                string jsonColValue;
                string dataType;
                string responceDataKeyname;
                string fieldName;
                string ifEmptyDefaultValue;
                string ColumnName;
                string scriptGetValue="";
                foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                {
                    listJsonDataTable jsonDTOrderTemp = jsonDT;
                    DataRow[] drSaveProcessArray;
                    // Field rows are matched to a table by its jsonArrayName, which is the group
                    // tag, not by its TableName.
                    drSaveProcessArray = dt_save_process_field_list.Select(@"a3spfl_responce_data_details_group_tag='" + jsonDTOrderTemp.jsonArrayName + "'");
                    // rowIndex numbers rows within each run of consecutive rows sharing a key and
                    // restarts when the key changes. For example, keys A, A, B, A get 1, 2, 1, 1,
                    // because rows are not regrouped first.
                    int rowIndex = 0;
                    string preID="";
                    // A table with no columns means the array was missing or empty; the exception
                    // escapes the constructor and nothing is saved.
                    if (jsonDTOrderTemp.jsonData.Columns.Count.Equals(0))
                    {
                        throw new Exception("Responce data is empty.");
                    }
                    foreach (DataRow dr_data in jsonDTOrderTemp.jsonData.Rows)
                    {
                        // preID starts empty, so the first row always resets the counter unless
                        // its key is itself empty.
                        if(!preID.Equals(dr_data[SaveResponceDataUniqueKeyName].ToString()))
                        {
                            rowIndex = 0;
                        }
                        rowIndex = rowIndex + 1;
                        foreach (DataRow dr_savedata in drSaveProcessArray)
                        {
                            jsonColValue = "";
                            dataType = dr_savedata["a3spfl_data_type"].ToString().ToLower();
                            scriptGetValue=dr_savedata["a3spfl_get_queryresult_value"].ToString();
                            responceDataKeyname = dr_savedata["a3spfl_responce_data_keyname"].ToString();
                            fieldName = dr_savedata["a3spfl_field_name"].ToString().ToLower();
                            ifEmptyDefaultValue=dr_savedata["a3spfl_ifvalue_isempty_defaultvalue"].ToString();
                            // Only field rows with an empty response key name create new columns
                            // here; rows with a key name are handled by the rename pass further
                            // down.
                            if (responceDataKeyname.Length.Equals(0))
                            {
                                ColumnName = fieldName;
                                // The new column is named by the lowercased field name, and the
                                // value assigned below uses the same lowercased name.
                                SQLDT.addDataColumn(jsonDTOrderTemp.jsonData, fieldName, ColumnName);
                                if (scriptGetValue.Trim().Length > 0)
                                {
                                    // The literal script "rowid", in any case, yields the
                                    // per-order row counter instead of running a query.
                                    if(scriptGetValue.ToLower().Equals("rowid"))
                                    {
                                        jsonColValue = rowIndex.ToString();
                                    }
                                    else
                                    {
                                        // Other scripts run as SQL with @column placeholders
                                        // filled from the current row, including columns added by
                                        // earlier field rows, so the order of field rows decides
                                        // which computed values a script can see.
                                        jsonColValue = executeQueryString(scriptGetValue, dr_data, ifEmptyDefaultValue);
                                    }
                                }
                                else
                                {
                                    // With no script, the configured default is stored even when
                                    // it is empty.
                                    jsonColValue = ifEmptyDefaultValue;
                                }
                                dr_data[fieldName] = jsonColValue;
                            }
                        }
                    // Updated only after all field rows are processed, so the counter compares
                    // each row with the one before it.
                    preID=dr_data[SaveResponceDataUniqueKeyName].ToString();
                    }
                }
                foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                {
                    listJsonDataTable jsonDTOrderTemp = jsonDT;
                    // DataColumnCollection.Contains ignores case here, so lowercasing the key name
                    // does not stop it from finding a differently cased column.
                    if (jsonDTOrderTemp.jsonData.Columns.Contains(SaveResponceDataUniqueKeyName.ToLower()))
                    {
                        foreach (DataColumn dc in jsonDTOrderTemp.jsonData.Columns)
                        {
                            if (dc.ColumnName.ToLower().Equals(SaveResponceDataUniqueKeyName.ToLower()))
                            {
                                // The copy is always a string column holding the key's text, so it
                                // can stand in for the key after the rename pass.
                                jsonDTOrderTemp.jsonData.Columns.Add("Temp_" + SaveResponceDataUniqueKeyName, typeof(string));
                                foreach (DataRow dr_data in jsonDTOrderTemp.jsonData.Rows)
                                {
                                    dr_data["Temp_" + SaveResponceDataUniqueKeyName] = dr_data[SaveResponceDataUniqueKeyName].ToString();
                                }
                                jsonDTOrderTemp.jsonData.AcceptChanges();
                                // Columns.Add changed the collection being enumerated, so the loop
                                // must stop here; continuing would throw.
                                break;
                            }
                        }
                    }
                }
                foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                {
                    listJsonDataTable jsonDTOrderTemp = jsonDT;
                    DataRow[] drSaveProcessArray;
                    drSaveProcessArray = dt_save_process_field_list.Select(@"a3spfl_responce_data_details_group_tag='" + jsonDTOrderTemp.jsonArrayName + "'");
                    
                    foreach (DataRow dr_savedata in drSaveProcessArray)
                    {
                        responceDataKeyname = dr_savedata["a3spfl_responce_data_keyname"].ToString();
                        fieldName = dr_savedata["a3spfl_field_name"].ToString().ToLower();
                        // Only field rows that map a response key to a field name take part;
                        // computed columns were already named in the first pass.
                        if (responceDataKeyname.Length > 0)
                        {
                            foreach (DataColumn dc in jsonDTOrderTemp.jsonData.Columns)
                            {
                                // A rename only happens while no column already carries the field
                                // name, so after the first match later columns are never renamed
                                // into a duplicate. For example, the column ord_no becomes
                                // weborderno when that field row lists ord_no as its key.
                                if (!jsonDTOrderTemp.jsonData.Columns.Contains(fieldName.ToLower()))
                                {
                                    if (dc.ColumnName.ToLower().Equals(responceDataKeyname.ToLower()))
                                    {
                                        dc.ColumnName = fieldName;
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                {
                    listJsonDataTable jsonDTOrderTemp = jsonDT;
                    // Only tables that received a Temp_ copy in the second pass are considered
                    // here.
                    if (jsonDTOrderTemp.jsonData.Columns.Contains("temp_" + SaveResponceDataUniqueKeyName.ToLower()))
                    {
                        foreach (DataColumn dc in jsonDTOrderTemp.jsonData.Columns)
                        {
                            if (dc.ColumnName.ToLower().Equals("temp_" + SaveResponceDataUniqueKeyName.ToLower()))
                            {
                                // If the key column survived the renames, the temp copy is
                                // removed; if a field row renamed the key away, the temp copy
                                // takes the original key name, so the key column exists in every
                                // table afterwards.
                                if (jsonDTOrderTemp.jsonData.Columns.Contains(SaveResponceDataUniqueKeyName.ToLower()))
                                {
                                    // Removing a column while enumerating Columns is only followed
                                    // by the break below, which ends the loop before the
                                    // enumerator moves on.
                                    jsonDTOrderTemp.jsonData.Columns.Remove(dc);
                                }
                                else {
                                    dc.ColumnName = SaveResponceDataUniqueKeyName;
                                }
                                break;
                            }
                        }
                    }
                }
            }

        private string executeQueryString(string script, DataRow datarow, string ifEmptyDefaultValue)
        {
            foreach (DataColumn dc in datarow.Table.Columns)
            {
                script = script.Replace("@" + dc.ColumnName, datarow[dc.ColumnName].ToString().Replace("'", "''"));
            }
            string retValue;
            retValue = SQLCMD.getFieldValue(script, SQLConnection.getServerConnection());
            if (retValue.Equals(""))
            {
                retValue = ifEmptyDefaultValue;
            }
            return retValue;
        }
        /// <summary>
        /// Reads the parameter list of usp_save_online_customer from sys.parameters and binds each
        /// input parameter to the row column named after it without the "@". A missing column is
        /// bound as an empty string. The output parameter is added as an int, and its value is
        /// returned as the customer code that the order header is saved against.
        /// </summary>
        private int saveCustomer(DataRow drCustomerData, ref ExceptionData _ExceptionData)
        {
            // The flag is cleared at the start, so a successful save leaves the shared
            // ExceptionData marked as not failed.
            _ExceptionData.Exception = false;
            int customerCode = 0;
            try
            {
                DataTable dtPars = SQLDT.dataTable("select is_Output, name as Parameter_name, type_name(user_type_id) as Type,  max_length as Length, case when type_name(system_type_id) = 'uniqueidentifier' then precision else OdbcPrec(system_type_id, max_length, precision) end as Prec, OdbcScale(system_type_id, scale) as Scale, parameter_id as Param_order, convert(sysname, case when system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters where object_id = object_id('usp_save_online_customer')", SQLConnection.getServerConnection());
                System.Data.SqlClient.SqlConnection sqlCon = SQLConnection.Open(SQLConnection.getServerConnection());
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlCon;
                myCommand.CommandText = "usp_save_online_customer";
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                string returnParaName = "";
                string columData = "";
                foreach (DataRow dr in dtPars.Rows)
                {
                    string ParameterName;
                    string ParameterType;
                    bool IsOutputParameter;
                    ParameterName = dr["Parameter_name"].ToString();
                    ParameterType = dr["Type"].ToString();
                    IsOutputParameter = Convert.ToBoolean(dr["is_Output"].ToString());
                    string columName = (ParameterName.Replace("@", ""));
                    if (IsOutputParameter.Equals(false))
                    {
                        if (columData.Trim().Length > 0)
                        {
                            columData = columData + ",";
                        }
                        // Contains ignores case, so the stored procedure's parameter names only
                        // need to match the row's columns by spelling.
                        if (drCustomerData.Table.Columns.Contains(columName))
                        {
                            myCommand.Parameters.AddWithValue(ParameterName, drCustomerData[columName]);
                            columData = columData + "'" + drCustomerData[columName].ToString() + "'";
                        }
                        else {
                            myCommand.Parameters.AddWithValue(ParameterName, "");
                            columData = columData + "''";
                        }
                    }
                    else
                    {
                        // Output parameters are not bound in the loop; their name is remembered so
                        // a fresh Int output can be added after all inputs.
                        returnParaName = ParameterName;
                    }
                }
                System.Data.SqlClient.SqlParameter myparameter = myCommand.Parameters.Add(returnParaName, System.Data.SqlDbType.Int);
                myparameter.Direction = System.Data.ParameterDirection.Output;
                myCommand.ExecuteNonQuery();
                // If the procedure leaves the output null, Convert.ToInt32 throws on DBNull and
                // the catch below records and rethrows it.
                customerCode = Convert.ToInt32(myparameter.Value);
                myCommand.Dispose();
                SQLConnection.Close(sqlCon);
            }
            catch (Exception ex)
            {
                _ExceptionData.Exception = true;
                _ExceptionData.ExceptionMessage = ExceptionTrace.Trace(ex);
                _ExceptionData.Message = ex.Message;
                // ExceptionMessage already holds the full trace, because throw ex starts a new
                // stack trace at this point.
                throw (ex);
            }
            return customerCode;
        }

        /// <summary>
        /// Returns 0 without touching the database unless the company id and API id parse to
        /// non-zero integers and both the doctor code and name are non-empty; the caller then saves
        /// the order with doctor code 0. Otherwise it calls saveDocterDetails and reads a JSON
        /// reply from the output parameter. A non-empty Message in that reply becomes an exception.
        /// </summary>
        private int saveDoctor(string dr_companyid, string dr_web_api_id, string dr_web_doctor_code, string dr_name, ref ExceptionData _ExceptionData)
        {
            _ExceptionData.Exception = false;
            string message = "";
            int drcode = 0;
            try
            {
                int intdrcompanyid = 0;
                int intdr_web_api_id = 0;
                // TryParse leaves 0 for text such as "abc", which makes the guard below return 0.
                Int32.TryParse(dr_companyid, out intdrcompanyid);
                Int32.TryParse(dr_web_api_id, out intdr_web_api_id);
                dr_web_doctor_code = dr_web_doctor_code == null ? "" : dr_web_doctor_code;
                dr_name = dr_name == null ? "" : dr_name;
                if (intdrcompanyid.Equals(0)) { return 0; }
                if (intdr_web_api_id.Equals(0)) { return 0; }
                if (dr_web_doctor_code.Equals("")) { return 0; }
                if (dr_name.Equals("")){return 0;}
                DataTable dtPars = SQLDT.dataTable("select is_Output, name as Parameter_name, type_name(user_type_id) as Type,  max_length as Length, case when type_name(system_type_id) = 'uniqueidentifier' then precision else OdbcPrec(system_type_id, max_length, precision) end as Prec, OdbcScale(system_type_id, scale) as Scale, parameter_id as Param_order, convert(sysname, case when system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters where object_id = object_id('saveDocterDetails')", SQLConnection.getServerConnection());
                System.Data.SqlClient.SqlConnection sqlCon = SQLConnection.Open(SQLConnection.getServerConnection());
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlCon;
                myCommand.CommandText = "saveDocterDetails";
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                string returnParaName = "";
                string columData = "";
                foreach (DataRow dr in dtPars.Rows)
                {
                    string ParameterName;
                    string ParameterType;
                    bool IsOutputParameter;
                    ParameterName = dr["Parameter_name"].ToString();
                    ParameterType = dr["Type"].ToString();
                    IsOutputParameter = Convert.ToBoolean(dr["is_Output"].ToString());
                    // The name is lowercased so the fixed mapping below matches however the
                    // procedure's parameters are cased.
                    string columName = (ParameterName.Replace("@", "").ToLower());
                    if (IsOutputParameter.Equals(false))
                    {
                        object val = null;
                        if (columName.Equals("dr_companyid")) { val = dr_companyid; }
                        else if (columName.Equals("dr_web_api_id")) { val = dr_web_api_id; }
                        else if (columName.Equals("dr_web_doctor_code")) { val = dr_web_doctor_code; }
                        else if (columName.Equals("dr_name")) { val = dr_name; }
                        else if (columName.Equals("isdefault")) { val = 0; }
                        // Parameters with no mapped value get a type-based default from
                        // SQLStoredProcedure.getDefaultValue rather than null.
                        val = val == null ? SQLStoredProcedure.getDefaultValue(ParameterType) : val;
                        myCommand.Parameters.AddWithValue(ParameterName, val);
                        columData = columData + (columData.Trim().Length > 0 ? "," : "") + (val == null ? "''" : ("'" + val + "'"));
                    }
                    else
                    {
                        returnParaName = ParameterName;
                    }
                }
                // The output is a VarChar(4000) holding JSON, not a plain code, so the reply can
                // carry both a message and a drcode.
                System.Data.SqlClient.SqlParameter myparameter = myCommand.Parameters.Add(returnParaName, System.Data.SqlDbType.VarChar, 4000);
                myparameter.Direction = System.Data.ParameterDirection.Output;
                myCommand.ExecuteNonQuery();
                // Reading Rows[0] requires the JSON to produce at least one row with a Message
                // column; otherwise indexing throws into the catch.
                DataTable dtret = Convertion.jsonToDataTable(myparameter.Value.ToString());
                myCommand.Dispose();
                SQLConnection.Close(sqlCon);
                message = dtret.Rows[0]["Message"].ToString();
                if (dtret.Columns.Contains("drcode"))
                {
                    drcode = Convert.ToInt32(dtret.Rows[0]["drcode"].ToString());
                }
                // A non-empty message means the procedure rejected the doctor; the flag is set
                // before throwing so the catch can tell this case from an unexpected failure.
                if (message.Trim().Length > 0)
                {
                    _ExceptionData.Exception = true;
                    throw new Exception(message);
                }
            }
            catch (Exception ex)
            {
                // For a rejection, the procedure's message is stored in both fields; for any other
                // exception, the trace and exception text are stored.
                _ExceptionData.ExceptionMessage = _ExceptionData.Exception ? message : ExceptionTrace.Trace(ex);
                _ExceptionData.Message = _ExceptionData.Exception ? message : ex.Message;
                _ExceptionData.Exception = true;
                throw (ex);
            }
            return drcode;
        }

        /// <summary>
        /// Saves one order header with its detail rows, or reports it as a duplicate if the web
        /// order number is already in salesorder_header or salesorder_cancel. It never rethrows:
        /// failures are written into _ExceptionData, which the caller must check. A partially
        /// created order is removed with revertSalesOrder. The return value is the order sequence
        /// number, or the existing one for a duplicate.
        /// </summary>
        private long saveSalesOrder(int customerCode, DataRow drSalesOrderHeader, DataRow[] drSalesOrderDetail, ref ExceptionData _ExceptionData)
        {
            long orderCode = 0;
            try
            {
                bool isOrderCanceled = false;
                // The duplicate check uses the latest unsubmitted financial year by start date,
                // while the saved header's TranYear is taken from the company's default year
                // further down.
                string tranYear = SQLCMD.getFieldValue("select top 1 fyd_tranyear from FinancialYear_details with(nolock) where fyd_issubmitted=0 order by fyd_startdate desc", SQLConnection.getServerConnection());
                string confValue = SQLCMD.getFieldValue("select conf_value from configuration with(nolock) where conf_role_id=1 and conf_name='WOQtyConverttoStrip'", SQLConnection.getServerConnection());
                int originalQtyValue = 0;
                // Strip conversion applies only when the setting parses to exactly 1; an empty or
                // non-numeric value gives 0 and turns it off.
                int.TryParse(confValue, out originalQtyValue);
                string comCode = drSalesOrderHeader["companyid"].ToString();
                // Convert.ToInt32 throws for a non-numeric companyid, which ends up as a recorded
                // failure in the catch.
                confValue = SQLCMD.getFieldValue("select conf_value from configuration with(nolock) where conf_role_id=1 and conf_name='SOConvertBatchWise' and conf_company_id=" + Convert.ToInt32(comCode), SQLConnection.getServerConnection());
                int SOBatchwise = 0;
                int.TryParse(confValue, out SOBatchwise);
                string webOrderNumber = "";
                string CompancyCode = "";
                string OnlineOrderNumber = "";
                string tmp = "";
                CompancyCode = drSalesOrderHeader["companyid"].ToString();
                OnlineOrderNumber = drSalesOrderHeader[_SaveResponceDataUniqueKeyName].ToString();
                // Quotes are doubled because both values are concatenated into the duplicate-check
                // queries.
                string sqlOrderNumber = OnlineOrderNumber.Replace("'", "''");
                string sqlCompancyCode = CompancyCode.Replace("'", "''");
                DataTable dt = SQLDT.dataTable("select isnull(soh_seqno,0) as soh_seqno, isnull(soh_weborderno,'') as soh_weborderno from salesorder_header with(nolock) where soh_weborderno='" + sqlOrderNumber + "' and soh_webapiid=" + _apiId + " and soh_companyid='" + sqlCompancyCode + "' and soh_tranyear='" + tranYear + "'", SQLConnection.getServerConnection());
                // Any matching header row marks the order as already saved and keeps its sequence
                // number and web order number for the duplicate message.
                foreach (DataRow dr in dt.Rows)
                {
                    orderCode = Convert.ToInt64(dr["soh_seqno"].ToString());
                    webOrderNumber = dr["soh_weborderno"].ToString();
                    SQLCMD.executeNonQuery("update salesorder_header set soh_weborderno=soh_weborderno where soh_weborderno='" + sqlOrderNumber + "' and soh_webapiid=" + _apiId + " and soh_companyid='" + sqlCompancyCode + "' and soh_tranyear='" + tranYear + "'", SQLConnection.getServerConnection(), 50);
                }
                isOrderCanceled = false;
                // Only orders not found among live headers are looked up in the cancel table, and
                // a match there marks the order as cancelled.
                if (orderCode == 0)
                {
                    dt = SQLDT.dataTable("select isnull(soc_soh_seqno,0) as soh_seqno, isnull(soc_soh_weborderno,'') as soh_weborderno from salesorder_cancel with(nolock) where soc_soh_weborderno='" + sqlOrderNumber + "' and soc_soh_webapiid=" + _apiId + " and soc_soh_companyid='" + sqlCompancyCode + "' and soc_soh_tranyear='" + tranYear + "'", SQLConnection.getServerConnection());
                    foreach (DataRow dr in dt.Rows)
                    {
                        isOrderCanceled = true;
                        orderCode = Convert.ToInt64(dr["soh_seqno"].ToString());
                        webOrderNumber = dr["soh_weborderno"].ToString();
                    }
                }
                // Cleared here so that a flag left by the doctor or customer saves does not make
                // this order look failed.
                _ExceptionData.Exception = false;
                // A zero code means no live or cancelled order exists, so a new one is built; any
                // other value takes the duplicate branch.
                if (orderCode == 0)
                {
                    TransactionHeaderData header = new TransactionHeaderData();
                    ObservableCollection<TransactionData> OC = new ObservableCollection<TransactionData>();
                    SaveData saveData = new SaveData(1);
                    // Header properties are filled by matching column names case-insensitively;
                    // columns with other names are ignored.
                    foreach (DataColumn dc in drSalesOrderHeader.Table.Columns)
                    {
                        tmp = drSalesOrderHeader[dc.ColumnName].ToString();
                        if (dc.ColumnName.ToLower().Equals("code"))
                        {
                            int intCustomerCode = 0;
                            int.TryParse(tmp ?? "", out intCustomerCode);
                            // The code column must name an existing customer_master row; a missing
                            // row becomes 0, and the order is rejected as an invalid customer.
                            object objCode = SQLCMD.executeScalar("select cus_code from customer_master with(nolock) where cus_code=" + intCustomerCode, SQLConnection.getServerConnection());
                            objCode = objCode == null ? 0 : objCode;
                            int.TryParse(objCode.ToString(), out intCustomerCode);
                            if (intCustomerCode.Equals(0)) { throw new Exception("Invalid customer code received " + intCustomerCode); }
                            header.Code = intCustomerCode;
                        }
                        else if (dc.ColumnName.ToLower().Equals("remarks"))
                        {
                            header.Remarks = tmp;
                        }
                        else if (dc.ColumnName.ToLower().Equals("billdate"))
                        {
                            header.BillDate = tmp;
                        }
                        else if (dc.ColumnName.ToLower().Equals("drname"))
                        {
                            header.DrName = tmp;
                        }
                        else if (dc.ColumnName.ToLower().Equals("doctor_master_dr_code"))
                        {
                            // An empty or null doctor code becomes 0, so orders without a doctor
                            // still convert.
                            tmp = tmp == null ? "0" : tmp.Trim().Equals("") ? "0" : tmp;
                            header.DrCode = Convert.ToInt32(tmp);
                        }
                        else if (dc.ColumnName.ToLower().Equals("weborderno"))
                        {
                            header.Weborderno = tmp;
                            _ExceptionData.APIOrderNumber = header.Weborderno;
                        }
                        else if (dc.ColumnName.ToLower().Equals("weborderapiid"))
                        {
                            header.WeborderAPIId = Convert.ToInt32(tmp);
                        }
                        else if (dc.ColumnName.ToLower().Equals("weborderdate"))
                        {
                            header.webOrderDate = DateString.validate(tmp);
                        }
                        else if (dc.ColumnName.ToLower().Equals("companyid"))
                        {
                            int ComCode = Convert.ToInt32(tmp);
                            header.CompanyCode = ComCode;
                            // The header's financial year is the latest default year for the
                            // order's company.
                            header.TranYear = SQLCMD.getFieldValue("select top 1 max(fyd_tranyear) from FinancialYear_details with(nolock) where fyd_IsDefault=1 and fyd_CompanyID=" + ComCode + "  group by fyd_enddate order by fyd_enddate desc", SQLConnection.getServerConnection());
                            _ExceptionData.CompayCode = header.CompanyCode.ToString();
                        }
                    }
                    // A customer code returned by saveCustomer overrides the code column, but a
                    // code column on the header is still validated first.
                    if (customerCode > 0)
                    {
                        header.Code = customerCode;
                    }
                    _ExceptionData.APICustomerCode = header.Code.ToString();
                    // Serial numbers start at 1 and follow the order of the detail rows passed in.
                    int rowSerial = 0;
                    foreach (DataRow dr in drSalesOrderDetail)
                    {
                        int baseunit = 1;
                        TransactionData dataTransaction = new TransactionData();
                        rowSerial++;
                        // Batch-wise mode resolves each line to a stock batch by barcode or batch
                        // code and checks the product, quantity and stock before saving it.
                        if (SOBatchwise.Equals(1))
                        {
                            dataTransaction.BatchCode = 0;
                            dataTransaction.ProductCode = 0;
                            dataTransaction.Qty = "0";
                            foreach (DataColumn dc in dr.Table.Columns)
                            {
                                tmp = dr[dc.ColumnName].ToString();
                                if (dc.ColumnName.ToLower().Equals("barcode"))
                                {
                                    dataTransaction.Barcode = tmp;
                                }
                                else if (dc.ColumnName.ToLower().Equals("batchcode"))
                                {
                                    dataTransaction.BatchCode = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("productcode"))
                                {
                                    dataTransaction.ProductCode = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("qty"))
                                {
                                    dataTransaction.Qty = tmp;
                                }
                                else if (dc.ColumnName.ToLower().Equals("companyid"))
                                {
                                    dataTransaction.CompanyCode = Convert.ToInt32(tmp);
                                }
                            }
                            DataTable dtBatchid = null;
                            // A null barcode or a barcode of "0" counts as no barcode, which sends
                            // the lookup to the batch code instead.
                            dataTransaction.Barcode = dataTransaction.Barcode == null ? "" : dataTransaction.Barcode.Trim().Equals("0") ? "" : dataTransaction.Barcode;
                            _ExceptionData.BarCode = dataTransaction.Barcode;
                            _ExceptionData.BatchId = dataTransaction.BatchCode.ToString();
                            _ExceptionData.OrderProductCode = dataTransaction.ProductCode.ToString();
                            _ExceptionData.CompayCode = dataTransaction.CompanyCode.ToString();
                            // The ordered product must exist in product_master before any batch
                            // lookup.
                            object objProductName = SQLCMD.executeScalar("select prod_name from product_master with(nolock) where prod_code=" + dataTransaction.ProductCode, SQLConnection.getServerConnection());
                            if (objProductName == null)
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Invalid item code [ " + dataTransaction.ProductCode + " ]";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            _ExceptionData.OrderProductName = objProductName.ToString();
                            // A barcode takes precedence over a batch code; when there is neither,
                            // dtBatchid stays null and the line is rejected below.
                            if (!dataTransaction.Barcode.Equals(""))
                            {
                                dtBatchid = SQLDT.dataTable("select top 1 bm.*, pm.prod_name, pm.prod_code from barcode_print_detail as bpd with(nolock) inner join batch_master as bm with(nolock) on bm.bat_batchid=bpd.bpd_batchid and bm.bat_companyid=bpd.bpd_bat_companyid inner join product_master as pm with(nolock) on pm.prod_code=bm.bat_prodcode where bpd.bpd_bat_companyid=" + dataTransaction.CompanyCode + " and bpd.bpd_barcode='" + dataTransaction.Barcode.Replace("'", "''") + "'", SQLConnection.getServerConnection());
                            }
                            else if (dataTransaction.BatchCode > 0)
                            {
                                dtBatchid = SQLDT.dataTable("select top 1 bm.*, pm.prod_name, pm.prod_code from batch_master as bm with(nolock) inner join product_master as pm with(nolock) on pm.prod_code=bm.bat_prodcode where bm.bat_batchid=" + dataTransaction.BatchCode + " and bm.bat_prodcode=" + dataTransaction.ProductCode + " and bm.bat_companyid=" + dataTransaction.CompanyCode, SQLConnection.getServerConnection());
                            }
                            // Replaces any earlier message with this prefix; each check below
                            // appends its own detail to it.
                            _ExceptionData.ExceptionMessage = "You have configuration enable for [Sales order convert for batch wise].  Please check the following details :-";
                            if (dtBatchid == null)
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "[ dtBatchid ] object is null. This is calleria error please call to calleria.";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            if (dtBatchid.Rows.Count.Equals(0))
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Records not found in " + (!dataTransaction.Barcode.Equals("") ? "barcode detail row filter for company code [ " + dataTransaction.CompanyCode + " ] and barcode value [ " + dataTransaction.Barcode + " ]." : "batch detail row filter for company code [ " + dataTransaction.CompanyCode + " ] and batch code [ " + dataTransaction.BatchCode + " ].");
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            DataRow dbidrow = dtBatchid.Rows[0];
                            string strBatchNumber = dbidrow["bat_batchno"].ToString();
                            double qtyOrder = 0;
                            // A quantity that does not parse becomes 0 and fails the zero-quantity
                            // check below.
                            double.TryParse(dataTransaction.Qty, out qtyOrder);
                            double currentStock = 0;
                            double.TryParse(dbidrow["bat_qty"].ToString(), out currentStock);
                            baseunit = Convert.ToInt32(dbidrow["bat_baseunit"].ToString());
                            dataTransaction.BatchCode = Convert.ToInt32(dbidrow["bat_batchid"].ToString());
                            int batchProductCode = Convert.ToInt32(dbidrow["bat_prodcode"].ToString());
                            string batchProductName = dbidrow["prod_name"].ToString();
                            _ExceptionData.OrderQty = qtyOrder.ToString();
                            _ExceptionData.AvailabelQty = currentStock.ToString();
                            // With strip conversion on, the reported available quantity is stock
                            // divided by the base unit; for example, stock 100 with base unit 10
                            // reports 10.
                            if (originalQtyValue.Equals(1))
                            {
                                _ExceptionData.AvailabelQty = (currentStock / baseunit).ToString();
                            }
                            _ExceptionData.BatchNumber = strBatchNumber;
                            _ExceptionData.BatchProductName = batchProductName;
                            _ExceptionData.BatchProductCode = batchProductCode.ToString();
                            // The batch found by barcode or batch code must belong to the ordered
                            // product.
                            if (!dataTransaction.ProductCode.Equals(batchProductCode))
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Item code mismatch. Your order item code [ " + dataTransaction.ProductCode + " ], item name [ " + objProductName.ToString() + " ], Barcode value [ " + dataTransaction.Barcode + " ]. Barcode item code  [ " + batchProductCode + " ], item name [ " + batchProductName + " ] and batch number is [ " + strBatchNumber + " ].";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            // Anything below 1, including fractions such as 0.5, counts as a zero
                            // quantity.
                            if (qtyOrder < 1)
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Your order item code [ " + dataTransaction.ProductCode + " ] order qty is zero.";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            if (currentStock < 1)
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Stock not found seleted batch. Your order item code [ " + dataTransaction.ProductCode + " ], item name [ " + objProductName.ToString() + " ], Barcode value [ " + dataTransaction.Barcode + " ]. Barcode item code  [ " + batchProductCode + " ], item name [ " + batchProductName + " ] and batch number is [ " + strBatchNumber + " ].";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            // With strip conversion, the order quantity is scaled to base units
                            // before comparing it with stock. For example, qty 3 with base unit 10
                            // becomes 30; against stock 25 it fails, and the message shows 3 and
                            // 2.5.
                            if (originalQtyValue.Equals(1))
                            {
                                qtyOrder = Convert.ToDouble(dataTransaction.Qty) * baseunit;
                            }
                            if (currentStock < qtyOrder)
                            {
                                if (originalQtyValue.Equals(1))
                                {
                                    qtyOrder = qtyOrder / baseunit;
                                    currentStock = currentStock / baseunit;
                                }
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Stock not available for item code [ " + dataTransaction.ProductCode + " ] order qty [ " + qtyOrder + " ] batch current stock [ " + currentStock + " ].";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            // Rates, MRP and tax come from the batch row rather than from the
                            // response; free, purchase and S rates are set to 0.
                            dataTransaction.Free = "0";
                            dataTransaction.PRate = 0;
                            dataTransaction.Rate = Convert.ToDecimal(dbidrow["bat_salerate"].ToString());
                            dataTransaction.SRate = 0;
                            dataTransaction.MRPRate = Convert.ToDecimal(dbidrow["bat_mrp"].ToString());
                            dataTransaction.Sno = rowSerial;
                            dataTransaction.RowSerial = rowSerial;
                            dataTransaction.BaseUnit = baseunit;
                            // The tax value is read as a decimal first, so a text value such as
                            // "12.00" converts to 12.
                            dataTransaction.TaxCode = Convert.ToInt32(Convert.ToDecimal(dbidrow["bat_saltax"].ToString()));
                            dataTransaction.CompanyCode = Convert.ToInt32(dbidrow["bat_companyid"].ToString());
                        }
                        else
                        {
                            // In non-batch mode, line fields come straight from the detail
                            // columns, matched by name ignoring case.
                            Boolean snoColumn = false;
                            Boolean rowSerialColumn = false;
                            foreach (DataColumn dc in dr.Table.Columns)
                            {
                                tmp = dr[dc.ColumnName].ToString();
                                if (dc.ColumnName.ToLower().Equals("productcode"))
                                {
                                    dataTransaction.ProductCode = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("qty"))
                                {
                                    dataTransaction.Qty = tmp;
                                }
                                else if (dc.ColumnName.ToLower().Equals("free"))
                                {
                                    dataTransaction.Free = tmp;
                                }
                                else if (dc.ColumnName.ToLower().Equals("prate"))
                                {
                                    dataTransaction.PRate = Convert.ToDecimal(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("rate"))
                                {
                                    dataTransaction.Rate = Convert.ToDecimal(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("srate"))
                                {
                                    dataTransaction.SRate = Convert.ToDecimal(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("mrprate"))
                                {
                                    dataTransaction.MRPRate = Convert.ToDecimal(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("sno"))
                                {
                                    snoColumn = true;
                                    dataTransaction.Sno = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("rowserial"))
                                {
                                    rowSerialColumn = false;
                                    dataTransaction.RowSerial = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("baseunit"))
                                {
                                    dataTransaction.BaseUnit = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("taxcode"))
                                {
                                    dataTransaction.TaxCode = Convert.ToInt32(tmp);
                                }
                                else if (dc.ColumnName.ToLower().Equals("companyid"))
                                {
                                    dataTransaction.CompanyCode = Convert.ToInt32(tmp);
                                }
                            }
                            // Without an sno column, the line's position in the detail rows is
                            // used as its serial number.
                            if (!snoColumn)
                            {
                                dataTransaction.Sno = rowSerial;
                            }
                            if (!rowSerialColumn)
                            {
                                dataTransaction.RowSerial = rowSerial;
                            }
                            // No stock check happens in this mode, so the available quantity is
                            // reported as NA.
                            _ExceptionData.AvailabelQty = "NA";
                            _ExceptionData.OrderQty = dataTransaction.Qty;
                            _ExceptionData.BarCode = dataTransaction.Barcode;
                            _ExceptionData.BatchId = dataTransaction.BatchCode.ToString();
                            _ExceptionData.CompayCode = dataTransaction.CompanyCode.ToString();
                            _ExceptionData.OrderProductCode = dataTransaction.ProductCode.ToString();
                            // The product must exist; its base unit is only needed when strip
                            // conversion is on.
                            DataTable dtChk = SQLDT.dataTable("select prod_name, prod_baseunit from product_master with(nolock) where prod_code=" + dataTransaction.ProductCode, SQLConnection.getServerConnection());
                            if (dtChk.Rows.Count.Equals(0))
                            {
                                _ExceptionData.Exception = true;
                                _ExceptionData.Message = "Invalid item code [ " + dataTransaction.ProductCode + " ]";
                                _ExceptionData.ExceptionMessage = _ExceptionData.ExceptionMessage + _ExceptionData.Message;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                            _ExceptionData.OrderProductName = dtChk.Rows[0]["prod_name"].ToString();
                            if (originalQtyValue.Equals(1))
                            {
                                string ProductBaseUnitTemp;
                                ProductBaseUnitTemp = dtChk.Rows[0]["prod_baseunit"].ToString();
                                // An empty product base unit is treated as 1, so the quantity and
                                // rate stay unchanged.
                                if (ProductBaseUnitTemp.Trim().Length.Equals(0))
                                {
                                    ProductBaseUnitTemp = "1";
                                }
                                baseunit = Convert.ToInt32(ProductBaseUnitTemp);
                                dataTransaction.BaseUnit = baseunit;
                            }
                        }
                        // In both modes the stored quantity is scaled to base units and the rate
                        // per base unit is divided; for example, qty 2, base unit 10 and rate 50
                        // become qty 20 and rate 5.
                        if (originalQtyValue.Equals(1))
                        {
                            dataTransaction.Qty = (Convert.ToDouble(dataTransaction.Qty) * baseunit).ToString();
                            dataTransaction.Rate = dataTransaction.Rate / baseunit;
                        }
                        // Each line is saved as it is built, and orderCode is refreshed from
                        // header.Seqno after every line so that the catch can revert a partly
                        // saved order.
                        saveData.SaveCurrentRow(13, header, dataTransaction, true, true);
                        OC.Add(dataTransaction);
                        orderCode = header.Seqno;
                    }
                    // Totals are computed over all collected lines before the full transaction is
                    // saved.
                    saveData.CalculateTotal(13, header, OC, true, true, false);
                    saveData.SaveTransaction(13, header, OC, true);
                    orderCode = header.Seqno;
                    // Once the order is saved, earlier failure-log entries for this web order
                    // number are removed.
                    deleteSalesOrderLogData(orderCode);
                }
                else
                {
                    // Marking a duplicate as an exception lets the caller log it. DuplicateOrder
                    // stops the catch from reverting the existing order and stops the caller from
                    // rethrowing.
                    _ExceptionData.DuplicateOrder = true;
                    _ExceptionData.Exception = true;
                    if (isOrderCanceled)
                    {
                        _ExceptionData.ExceptionMessage = DateTime.Now + ", Online order number " + webOrderNumber + " already canceled in dalriria.";
                    }
                    else
                    {
                        _ExceptionData.ExceptionMessage = DateTime.Now + ", Duplicate online order number " + webOrderNumber + " not allowed.";
                    }
                    _ExceptionData.Message = _ExceptionData.ExceptionMessage;
                    _log.Write3rdPartyAPISyncInformationLog(_apiName, _requestName, DateTime.Now + ", Order number " + webOrderNumber + " already saved.", true, true);
                }
            }
            catch (Exception ex)
            {
                // Keeps the specific message already recorded by a validation step instead of
                // overwriting it with the raw trace.
                if (!_ExceptionData.Exception)
                {
                    _ExceptionData.Exception = true;
                    _ExceptionData.ExceptionMessage = ExceptionTrace.Trace(ex);
                    _ExceptionData.Message = ex.Message;
                }
                // Only an order created during this call is reverted; a duplicate's orderCode is
                // the existing order and is guarded by DuplicateOrder.
                if (orderCode > 0 && !_ExceptionData.DuplicateOrder)
                {
                    revertSalesOrder(orderCode);
                }
            }
            return orderCode;
        }

        /// <summary>
        /// Deletes online_order_save_log entries whose API id and order number match the header
        /// with this sequence number and soh_billmode 0; any failure is only logged.
        /// </summary>
        private void deleteSalesOrderLogData(Int64 OrderSeqNo)
        {
            try
            {
                List<string> strBeginCommit = new List<string>();
                strBeginCommit.Add("delete oosl from online_order_save_log as oosl inner join salesorder_header as soh with(nolock) on soh.soh_billmode=0 and soh.soh_webapiid=oosl.oosl_api_id and soh.soh_weborderno=oosl.oosl_order_no and soh.soh_seqno=" + OrderSeqNo);
                SQLCMD.executeQueryBeginCommit(strBeginCommit, SQLConnection.getServerConnection());
            }
            catch (Exception ex)
            {
                _log.Write3rdPartyAPISyncLog(_apiName, _requestName, ex);
            }
        }

        /// <summary>
        /// Deletes the detail lines and then the header for this sequence number, in one batch,
        /// only when the header has soh_billmode 1; any failure is only logged, so the caller never
        /// sees it.
        /// </summary>
        private void revertSalesOrder(Int64 OrderSeqNo)
        {
            try
            {
                System.Text.StringBuilder strBegin = new System.Text.StringBuilder();
                strBegin.AppendLine("if exists (select * from salesorder_header where soh_billmode=1 and soh_seqno=" + OrderSeqNo + ")");
                strBegin.AppendLine("begin");
                strBegin.AppendLine("delete from salesorder_detail where sod_seqno=" + OrderSeqNo);
                strBegin.AppendLine("delete from salesorder_header where soh_seqno=" + OrderSeqNo);
                strBegin.AppendLine("end");
                SQLCMD.executeQueryBeginCommit(new List<string> { strBegin.ToString() }, SQLConnection.getServerConnection());
            }
            catch (Exception ex)
            {
                _log.Write3rdPartyAPISyncLog(_apiName, _requestName, ex);
            }
        }

        /// <summary>
        /// Binds each input parameter of usp_save_online_delivery_customer_address to the delivery
        /// row column with the same name, using an empty string when the column is missing, and
        /// runs it. There is no output parameter; failures are recorded and rethrown to the caller.
        /// </summary>
        private void saveDeliveryAddress(DataRow drDeliveryData, ref ExceptionData _ExceptionData)
        {
            
            _ExceptionData.Exception = false;
            try
            {
                DataTable dtPars = SQLDT.dataTable("select is_Output, name as Parameter_name, type_name(user_type_id) as Type,  max_length as Length, case when type_name(system_type_id) = 'uniqueidentifier' then precision else OdbcPrec(system_type_id, max_length, precision) end as Prec, OdbcScale(system_type_id, scale) as Scale, parameter_id as Param_order, convert(sysname, case when system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters where object_id = object_id('usp_save_online_delivery_customer_address')", SQLConnection.getServerConnection());
                System.Data.SqlClient.SqlConnection sqlCon = SQLConnection.Open(SQLConnection.getServerConnection());
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlCon;
                myCommand.CommandText = "usp_save_online_delivery_customer_address";
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                string columData = "";
                foreach (DataRow dr in dtPars.Rows)
                {
                    string ParameterName;
                    string ParameterType;
                    bool IsOutputParameter;
                    ParameterName = dr["Parameter_name"].ToString();
                    ParameterType = dr["Type"].ToString();
                    IsOutputParameter = Convert.ToBoolean(dr["is_Output"].ToString());
                    string columName = (ParameterName.Replace("@", ""));
                    if (IsOutputParameter.Equals(false))
                    {
                        if (columData.Trim().Length > 0)
                        {
                            columData = columData + ",";
                        }
                        if (drDeliveryData.Table.Columns.Contains(columName))
                        {
                            // The raw cell value is passed, so a DBNull cell is sent to the
                            // procedure as a database null rather than as an empty string.
                            var val = drDeliveryData[columName];
                            myCommand.Parameters.AddWithValue(ParameterName, val);
                            columData = columData + "'" + val + "'";
                        }
                        else {
                            myCommand.Parameters.AddWithValue(ParameterName,"");
                            columData = columData + "''";
                        }
                    }
                }
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                SQLConnection.Close(sqlCon);
            }
            catch (Exception ex)
            {
                _ExceptionData.ExceptionMessage = ExceptionTrace.Trace(ex);
                _ExceptionData.Message = ex.Message;
                _ExceptionData.Exception = true;
                throw (ex);
            }
        }

        



        /// <summary>
        /// Saves every order header in the prepared tables. It first picks the customer, header,
        /// detail and delivery tables by TableName and adds the columns it will write. It then
        /// gives every header and detail a companyid and saves the doctor, customer, order and
        /// delivery address for each header. Each failure is logged through
        /// usp_online_order_save_log, and an order's failure stops the run unless the configuration
        /// says to continue.
        /// </summary>
        private void saveOnlineSalesOrders(List<listJsonDataTable> jsonDTOrderList)
        {
            string strSavedOrderNumbers = "";
            string strOrderNumber = "";
            string strOutletCode = "";
            
                // An empty setting counts as "0"; with "0", a failed non-duplicate order rethrows
                // and stops the remaining orders, while any other value lets the loop go on.
                string strShowErrorMessageInApplication = SQLCMD.getFieldValue("select conf_value from configuration with(nolock) where conf_role_id=1 and conf_name='WODont_blocked_online_orders_in_queue'", SQLConnection.getServerConnection());
                strShowErrorMessageInApplication = strShowErrorMessageInApplication.Equals("") ? "0" : strShowErrorMessageInApplication;
                DataTable dtCustomer = null;
                DataTable dtOrderHdr = null;
                DataTable dtOrderDtl = null;
                DataTable dtDeliveryLocation = null;
                foreach (listJsonDataTable jsonDT in jsonDTOrderList)
                {
                    // Tables are matched by the SaveProcessTag assigned as TableName, ignoring
                    // case; if two tables carry the same name, the last one wins.
                    if (jsonDT.jsonData.TableName.ToLower().Equals("CustomerMaster".ToString().ToLower()))
                    {
                        dtCustomer = jsonDT.jsonData;
                    }
                    else if (jsonDT.jsonData.TableName.ToLower().Equals("SalesOrderHdr".ToString().ToLower()))
                    {
                        dtOrderHdr = jsonDT.jsonData;
                    }
                    else if (jsonDT.jsonData.TableName.ToLower().Equals("SalesOrderDtl".ToString().ToLower()))
                    {
                        dtOrderDtl = jsonDT.jsonData;
                    }
                    else if (jsonDT.jsonData.TableName.ToLower().Equals("DeliveryAdd".ToString().ToLower()))
                    {
                        dtDeliveryLocation = jsonDT.jsonData;
                    }
                }
                DataView dtviewOrder = new DataView(dtOrderDtl);
                // With no detail rows there is nothing to save, and the method returns without
                // logging.
                if(dtviewOrder.Count.Equals(0))
                {
                    return;
                }
                // Columns that later steps assign are added when missing, so writes such as
                // doctor_master_dr_code on a header row cannot fail for lack of a column.
                if(!dtOrderHdr.Columns.Contains("outlet_id"))
                {
                    DataColumn dcColumn = new DataColumn();
                    dcColumn.DataType = typeof(int);
                    dcColumn.ColumnName = "outlet_id";
                    dtOrderHdr.Columns.Add(dcColumn);
                }
                if (!dtOrderHdr.Columns.Contains("doctor_master_dr_code"))
                {
                    DataColumn dcColumn = new DataColumn();
                    dcColumn.DataType = typeof(int);
                    dcColumn.ColumnName = "doctor_master_dr_code";
                    dtOrderHdr.Columns.Add(dcColumn);
                }
                if (!dtOrderHdr.Columns.Contains("doctor_id"))
                {
                    DataColumn dcColumn = new DataColumn();
                    dcColumn.DataType = typeof(int);
                    dcColumn.ColumnName = "doctor_id";
                    dtOrderHdr.Columns.Add(dcColumn);
                }
                if (!dtOrderHdr.Columns.Contains("doctor_name"))
                {
                    DataColumn dcColumn = new DataColumn();
                    dcColumn.DataType = typeof(string);
                    dcColumn.ColumnName = "doctor_name";
                    dtOrderHdr.Columns.Add(dcColumn);
                }
                if (dtCustomer != null)
                {
                    if (!dtCustomer.Columns.Contains("companyid"))
                    {
                        DataColumn dcColumn = new DataColumn();
                        dcColumn.DataType = typeof(int);
                        dcColumn.ColumnName = "companyid";
                        dtCustomer.Columns.Add(dcColumn);
                    }
                    if (!dtCustomer.Columns.Contains("doctor_code"))
                    {
                        DataColumn dcColumn = new DataColumn();
                        dcColumn.DataType = typeof(int);
                        dcColumn.ColumnName = "doctor_code";
                        dtCustomer.Columns.Add(dcColumn);
                    }
                }
                bool CompanyAlreadyAdded = false;
                // With a registered HQ id, every header and its detail rows get the outlet company
                // id, whatever outlet_id says.
                if (_OutletRegisteredHQID > 0)
                {
                    // An empty filter returns all header rows.
                    DataRow[] drOrderh = dtOrderHdr.Select("");
                    if (drOrderh.Length > 0)
                    {
                        foreach (DataRow drh in drOrderh)
                        {
                            strOrderNumber = drh[_SaveResponceDataUniqueKeyName].ToString();
                            drh["companyid"] = _OutletCompanyID;
                            DataRow[] drD = dtOrderDtl.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                            foreach (DataRow drd in drD)
                            {
                                drd["companyid"] = _OutletCompanyID;
                            }
                            CompanyAlreadyAdded = true;
                        }
                        dtOrderHdr.AcceptChanges();
                        dtOrderDtl.AcceptChanges();
                    }
                }
                else 
                {
                    // Otherwise only headers with a positive outlet_id are stamped with it as
                    // companyid, together with their detail rows; headers whose outlet_id is null
                    // or 0 are not selected.
                    DataRow[] drOrderh = dtOrderHdr.Select("outlet_id>0");
                    if (drOrderh.Length > 0)
                    {
                        foreach (DataRow drh in drOrderh)
                        {
                            strOutletCode = drh["outlet_id"].ToString();
                            strOrderNumber = drh[_SaveResponceDataUniqueKeyName].ToString();
                            drh["companyid"] = strOutletCode;
                            DataRow[] drD = dtOrderDtl.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                            foreach (DataRow drd in drD)
                            {
                                drd["companyid"] = strOutletCode;
                            }
                            CompanyAlreadyAdded = true;
                        }
                        dtOrderHdr.AcceptChanges();
                        dtOrderDtl.AcceptChanges();
                    }
                }
                // When no header was stamped, companies come from the detail rows. If one order's
                // details span two companies, the header is duplicated. For example, order A with
                // detail companies 1 and 2 and an empty header companyid first gets 1, and then a
                // copy of the header is added with 2.
                if (!CompanyAlreadyAdded)
                {
                    DataView dv = new DataView(dtOrderDtl);
                    // Distinct pairs of companyid and unique key, so each company of each order is
                    // handled once.
                    DataTable dt = dv.ToTable(true, "companyid", _SaveResponceDataUniqueKeyName);
                    foreach (DataRow drd in dt.Rows)
                    {
                        strOutletCode = drd["companyid"].ToString();
                        strOrderNumber = drd[_SaveResponceDataUniqueKeyName].ToString();
                        DataRow[] drh = dtOrderHdr.Select("isnull(companyid,0)=0 and " + _SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                        if (drh.Length.Equals(0))
                        {
                            DataTable dttmp;
                            // No unassigned header is left for this order, so an existing header
                            // row is copied with the other company; one header row is then saved
                            // per company.
                            dttmp = dtOrderHdr.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'").CopyToDataTable();
                            dttmp.Rows[0]["companyid"] = strOutletCode;
                            dtOrderHdr.Rows.Add(dttmp.Rows[0].ItemArray);
                        }
                        else
                        {
                            drh[0]["companyid"] = strOutletCode;
                        }
                    }
                }
                dtOrderHdr.AcceptChanges();
                Int64 OrderSeqNo = 0;
                ExceptionData _ExceptionData = new ExceptionData();
                // Each header row is processed with its own ExceptionData, so one order's flags
                // never carry over to the next.
                foreach (DataRow drh in dtOrderHdr.Rows)
                {
                    _ExceptionData = new ExceptionData();
                    // The header is serialized before the try so that the failure log always has
                    // the order data.
                    _ExceptionData.APIOrderData = Convertion.DataRowToJsonWithJsonNet(drh,"");
                    try
                    {
                        _ExceptionData.API_Id = _apiId.ToString();
                        strOrderNumber = drh[_SaveResponceDataUniqueKeyName].ToString();
                        _ExceptionData.APIOrderNumber = strOrderNumber;
                        bool isEmptyData = false;
                        DataRow[] drsdt = null;
                        // Details are filtered by company as well as by order number, so each
                        // header row copied for a company gets only that company's lines.
                        if (dtOrderDtl.Columns.Contains("companyid") && dtOrderHdr.Columns.Contains("companyid"))
                        {
                            drsdt = dtOrderDtl.Select("companyid=" + Convert.ToInt32(drh["companyid"].ToString()) + " and " + _SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                        }
                        else { drsdt = dtOrderDtl.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'"); }
                        // When the detail table carries EmptyDataFound, the order is rejected if
                        // it has no matching detail rows or the first row's flag is true.
                        if (dtOrderDtl.Columns.Contains("EmptyDataFound"))
                        {
                            isEmptyData = true;
                            if (drsdt.Length > 0) { isEmptyData = Convert.ToBoolean(drsdt[0]["EmptyDataFound"].ToString()); }
                            if (isEmptyData)
                            {
                                _ExceptionData.ExceptionMessage = "Order item detail is empty.";
                                _ExceptionData.Message = _ExceptionData.ExceptionMessage;
                                _ExceptionData.Exception = true;
                                throw new Exception(_ExceptionData.ExceptionMessage);
                            }
                        }
                        DataRow[] drct = null;
                        if (dtCustomer != null)
                        {
                            drct = dtCustomer.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                            // The same empty-data rule applies to the customer rows of the order.
                            if (dtCustomer.Columns.Contains("EmptyDataFound"))
                            {
                                isEmptyData = true;
                                if (drct.Length > 0) { isEmptyData = Convert.ToBoolean(drct[0]["EmptyDataFound"].ToString()); }
                                if (isEmptyData)
                                {
                                    _ExceptionData.ExceptionMessage = "Customer detail is empty.";
                                    _ExceptionData.Message = _ExceptionData.ExceptionMessage;
                                    _ExceptionData.Exception = true;
                                    throw new Exception(_ExceptionData.ExceptionMessage);
                                }
                            }
                        }

                        int drcode = 0;
                        // The doctor is saved first, and its code is written back to the header so
                        // that saveSalesOrder reads it from doctor_master_dr_code.
                        drcode = saveDoctor(drh["companyid"].ToString(), drh["WeborderAPIId"].ToString(), drh["doctor_id"].ToString(), drh["doctor_name"].ToString(), ref _ExceptionData);
                        drh["doctor_master_dr_code"] = drcode;
                        int customerCode = 0;
                        if (drct != null)
                        {
                            // Each customer row gets the header's company and the doctor code
                            // before saving; with several rows, the code from the last one is used
                            // for the order.
                            foreach (DataRow drct1 in drct)
                            {
                                drct1["companyid"] = drh["companyid"].ToString();
                                drct1["doctor_code"] = drcode;
                                drct1.AcceptChanges();
                                customerCode = saveCustomer(drct1, ref _ExceptionData);
                                _ExceptionData.CustomerMasterSaved = true;
                            }
                        }
                        // saveSalesOrder does not rethrow; success or failure is read from
                        // _ExceptionData.Exception right after it.
                        OrderSeqNo = saveSalesOrder(customerCode, drh, drsdt, ref _ExceptionData);
                        if (!_ExceptionData.Exception)
                        {
                            _ExceptionData.OrderSaved = true;
                            strSavedOrderNumbers = strSavedOrderNumbers + (strSavedOrderNumbers.Trim().Length > 0 ? "," : "") + strOrderNumber;
                            if (dtDeliveryLocation != null)
                            {
                                DataRow[] drDelivery = dtDeliveryLocation.Select(_SaveResponceDataUniqueKeyName + "='" + strOrderNumber.Replace("'", "''") + "'");
                                // Only the first delivery row for the order is saved, and only
                                // after the order itself saved without error.
                                saveDeliveryAddress(drDelivery[0], ref _ExceptionData);
                                _ExceptionData.DeliveryAddressSave = true;
                            }
                        }
                        else
                        {
                            if (_ExceptionData.DuplicateOrder)
                            {
                                // Duplicates are added to the saved list with a marker, then
                                // thrown into the catch so that they are logged like other
                                // failures.
                                strSavedOrderNumbers = strSavedOrderNumbers + (strSavedOrderNumbers.Trim().Length > 0 ? "," : "") + strOrderNumber + " [Duplicate Order]";
                            }
                            throw new Exception(_ExceptionData.ExceptionMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Keeps a specific message already set by a save step; only unexpected
                        // exceptions fall back to the raw trace.
                        if (!_ExceptionData.Exception)
                        {
                            _ExceptionData.ExceptionMessage = ExceptionTrace.Trace(ex);
                            _ExceptionData.Message = ex.Message;
                        }
                        _ExceptionData.Exception = true;
                        string ExceptionJson = _ExceptionData.generateJSON();
                        try
                        {

                            // Sends the API id, order number, order JSON and exception JSON to the
                            // log procedure, with quotes doubled in both JSON values.
                            List<object> lstOeder = new List<object>();
                            lstOeder.Add(_ExceptionData.API_Id);
                            lstOeder.Add(_ExceptionData.APIOrderNumber);
                            lstOeder.Add(_ExceptionData.APIOrderData.Replace("'","''"));
                            lstOeder.Add(ExceptionJson.Replace("'", "''"));
                            SQLCMD.executeStoreProcedure(ref lstOeder, "usp_online_order_save_log");
                        }
                        catch (Exception ex1)
                        {
                            // A failure to write the order log is itself only logged, so it never
                            // hides the order's own error.
                            new Log().Write3rdPartyAPISyncLog(_apiName, _requestName, new Exception(ex1.Message));
                        }
                        // Rethrowing ends the loop over headers; duplicates never rethrow,
                        // whatever the setting.
                        if (strShowErrorMessageInApplication.Equals("0")&& !_ExceptionData.DuplicateOrder)
                        {
                            throw new Exception(_ExceptionData.ExceptionMessage);
                        }
                        
                        
                    }
                    finally
                    {
                        // The finally runs after every header, so the cumulative list is logged
                        // again each time; for example, saving A and then B logs "A" and then
                        // "A,B".
                        if (strSavedOrderNumbers.Trim().Length > 0)
                        {
                            new Log().Write3rdPartyAPISyncInformationLog(_apiName, _requestName + "_Recived_data", DateTime.Now + " : Saved Order Number " + strSavedOrderNumbers + Environment.NewLine + "Responce data" + Environment.NewLine + _responceData + Environment.NewLine + "*************************************************************************", true, false);
                        }
                    }
                }
        }
        
    }
}
