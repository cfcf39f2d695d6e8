/*
 * Copies new and changed rows for one configured table from the database behind ls_scsb to the one
 * behind rs_scsb, driven by rows in DataSync_Table_List and DataSync_Field_List. outBound.sync
 * reads the table's settings and selects source rows whose timestamp value is above the stored
 * Dstl_LastTSValue. It renames their columns to destination names through FieldNameReplace and
 * dataSyncFieldList, and splits them into key batches. Each batch is compared with the matching
 * destination rows, turned into inserts, updates or deletes in a DataTable, written through a
 * SqlCommandBuilder inside a transaction, and then its highest timestamp value is saved back to
 * DataSync_Table_List. Progress goes through dataSyncExecuteLog to a RichTextBox or a shared Log,
 * and any exception ends the pass and is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Calleria.Tools.Common;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Calleria.DataSync
{
    /// <summary>
    /// Holds the outbound pass: sync is the entry point, and the private helpers build SQL and
    /// DataTable filter text, run per-row scripts and fill reset values.
    /// </summary>
    static class outBound
    {
        /// <summary>
        /// Runs one outbound pass for the settings row DataSyncTableListId, used only when its
        /// Dstl_SyncBound equals filter_Dstl_SyncBound and its Dstl_Server_Type is 'All' or
        /// filter_Dstl_Server_Type. rtb_Log and pbar may be null. everySyncOutBoundGetRecordCount
        /// sets the top limit of the source query and the batch size, and isManualSync lifts the
        /// limit for T and V sources. Exceptions are logged, not rethrown, so the caller sees no
        /// difference between failure and success.
        /// </summary>
        public static void sync(string ls_scsb, string rs_scsb, RichTextBox rtb_Log, ProgressBar pbar
                                , long DataSyncTableListId, string filter_Dstl_SyncBound, string filter_Dstl_Server_Type
                                , int everySyncOutBoundGetRecordCount, bool isManualSync)
        {
            // Used as the log label in the outer catch; it keeps this default until the settings
            // row is read, so earlier errors are logged under it.
            string tableDescription = "outBoundsync";
            // Declared outside the try so the finally can close whichever connection the batch or
            // timestamp writes opened last.
            SqlConnection scon=null;
            try
            {
                // Single quotes are doubled so the two filter values stay inside their SQL string
                // literals; DataSyncTableListId is a long and is added unquoted.
                string safeSyncBound = (filter_Dstl_SyncBound ?? "").Replace("'", "''");
                string safeServerType = (filter_Dstl_Server_Type ?? "").Replace("'", "''");
                // isnull turns a missing Dstl_LastTSValue into 0, so the first run selects every
                // row whose timestamp value is above 0.
                DataTable dt_DataSync_Table_List = SQLDT.dataTable("select Dstl_Id, Dstl_Description, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order, Dstl_Source_Query_ViewName, Dstl_SyncBound, Dstl_Server_Type, isnull(Dstl_LastTSValue,0) as Dstl_LastTSValue, Dstl_AfterSync_RowDelete_RemoteServer, Dstl_Sync_NewRecords_Only, Dstl_Sync_DeleteAndInsert, Dstl_Sync_RecordDelete_Only, Dstl_Last_DataSync_Date, Dstl_IB_Found_MaxValue_Setting, Dstl_IB_Found_Child_Table, dstl_source_query_view_where, dstl_duplicate_key_validation, dstl_source_sql_type, dstl_source_usp_usf_argument from DataSync_Table_List where Dstl_Id=" + DataSyncTableListId + @" and Dstl_SyncBound='" + safeSyncBound + @"' and Dstl_Server_Type in('All','" + safeServerType + @"') order by Dstl_Order", ls_scsb, 5000);

                // Columns are made writable because Dstl_LastTSValue and Dstl_Last_DataSync_Date
                // are set on the loaded row later and found again through GetChanges.
                foreach (DataColumn dc in dt_DataSync_Table_List.Columns)
                {
                    dc.ReadOnly = false;
                }
                int Dstl_Id = 0;
                string Dstl_Destination_Tablename = "", Dstl_Both_Timestamp_Fieldname = "";
                string Dstl_Both_UniqueValue_Fieldname = "";
                int Dstl_Order = 0;
                string Dstl_Source_Query_ViewName = "";
                string Dstl_SourceQueryViewWhereStatement = "";
                string Dstl_SourceSQLUSPUSFArgument = "";
                string Dstl_SyncBound = "";
                string Dstl_Server_Type = "";
                long Dstl_LastTSValue = 0;
                string Dstl_AfterSync_RowDelete_RemoteServer = "";
                bool Dstl_Sync_NewRecords_Only = false;
                bool Dstl_Sync_DeleteAndInsert = false;
                bool Dstl_Sync_RecordDelete_Only = false;
                string Dstl_Description = "";
                bool dstl_ib_found_maxvalue_setting = false;
                bool dstl_ib_found_child_table = false;
                string Dstl_source_sql_type = "";
                tableDescription = "outBoundsync";

                // Only the first row is used. With no matching row, indexing Rows[0] throws and
                // the outer catch logs it under the default description.
                DataRow dslt = dt_DataSync_Table_List.Rows[0];
                if (dslt.ItemArray.Length > 0)
                {
                    Dstl_Id = Convert.ToInt32(dslt["Dstl_Id"].ToString());
                    Dstl_Destination_Tablename = dslt["Dstl_Destination_Tablename"].ToString();
                    Dstl_Both_Timestamp_Fieldname = dslt["Dstl_Both_Timestamp_Fieldname"].ToString();
                    Dstl_Both_UniqueValue_Fieldname = dslt["Dstl_Both_UniqueValue_Fieldname"].ToString();
                    Dstl_Order = Convert.ToInt32(dslt["Dstl_Order"].ToString());
                    Dstl_Source_Query_ViewName = dslt["Dstl_Source_Query_ViewName"].ToString();
                    Dstl_SourceQueryViewWhereStatement = dslt["dstl_source_query_view_where"].ToString();
                    Dstl_SourceSQLUSPUSFArgument = dslt["dstl_source_usp_usf_argument"].ToString();
                    Dstl_SyncBound = dslt["Dstl_SyncBound"].ToString();
                    Dstl_Server_Type = dslt["Dstl_Server_Type"].ToString();
                    Dstl_LastTSValue = Convert.ToInt64(dslt["Dstl_LastTSValue"].ToString());
                    Dstl_AfterSync_RowDelete_RemoteServer = dslt["Dstl_AfterSync_RowDelete_RemoteServer"].ToString();
                    // The flags go through ToString before Convert.ToBoolean, so each flag column
                    // needs a stored value: DBNull gives an empty string, which Convert.ToBoolean
                    // rejects.
                    Dstl_Sync_NewRecords_Only = Convert.ToBoolean(dslt["Dstl_Sync_NewRecords_Only"].ToString());
                    Dstl_Sync_DeleteAndInsert = Convert.ToBoolean(dslt["Dstl_Sync_DeleteAndInsert"].ToString());
                    Dstl_Sync_RecordDelete_Only = Convert.ToBoolean(dslt["Dstl_Sync_RecordDelete_Only"].ToString());
                    Dstl_Description = dslt["Dstl_Description"].ToString();
                    // From here on, errors are logged under the table's own description.
                    tableDescription = Dstl_Description;
                    dstl_ib_found_maxvalue_setting = Convert.ToBoolean(dslt["Dstl_IB_Found_MaxValue_Setting"].ToString());
                    dstl_ib_found_child_table = Convert.ToBoolean(dslt["Dstl_IB_Found_Child_Table"].ToString());
                    Dstl_source_sql_type = dslt["dstl_source_sql_type"].ToString();

                }

                // Any one empty name stops the pass before data is read; the three checks only
                // differ in which setting the message names.
                if (Dstl_Destination_Tablename.Equals("") && Dstl_Both_Timestamp_Fieldname.Equals(""))
                {
                    throw new Exception("Table Name and Timestamp Field Name is empty. Unable to continue all data sync process");
                }
                if (Dstl_Destination_Tablename.Equals(""))
                {
                    throw new Exception("Table Name is empty. Unable to continue all data sync process");
                }
                if (Dstl_Both_Timestamp_Fieldname.Equals(""))
                {
                    throw new Exception("Timestamp Field Name is empty. Unable to continue all data sync process");
                }

                //Get DataSync_Field_List
                DataTable dt_DataSync_Field_List_dstl = SQLDT.dataTable(@"select Dsfl_dstl_id, Dsfl_source_fieldname, Dsfl_destination_fieldname, Dsfl_newrecord_reset, Dsfl_newrecord_defaultvalue, dsfl_generate_xml, Dsfl_generate_binary, Dsfl_generate_binary_type, dsfl_execute_script from DataSync_Field_List where Dsfl_table_prefix='dstl' and Dsfl_dstl_id=" + Dstl_Id + @" order by Dsfl_source_fieldname", ls_scsb, 5000);
                //Get DataSync_Field_List - source field as string value for select query
                string Dsfl_source_fieldname = dataSyncFieldList.get(dt_DataSync_Field_List_dstl, dataSyncFieldList.getFieldName.source);
                // The stored value is the highest timestamp value of the last batch written, so
                // with a stored 500 only rows above 500 are read. The same field+0 expression is
                // used in the filter, the select list and the ordering, so the value compared,
                // stored and sorted is the same one.
                string sourceFilter = " where (" + Dstl_Both_Timestamp_Fieldname + "+0) >" + Dstl_LastTSValue;
                if(Dstl_SourceQueryViewWhereStatement.Trim().Length>0)
                {
                    // sourceFilter is never empty at this point, so the extra condition is always
                    // joined with and; it is appended as written and must be valid SQL.
                    sourceFilter += (sourceFilter.Trim().Length > 0 ? " and " : " where ") + Dstl_SourceQueryViewWhereStatement;
                }
                // A count of 0 becomes 100; a negative count passes through here and reaches
                // getPrimaryKeyFieldValueCollection unchanged.
                if (everySyncOutBoundGetRecordCount.Equals(0))
                { everySyncOutBoundGetRecordCount = 100; }
                //Get source data using select query
                DataTable dt_Source = new DataTable();
                string tstr = "";
                // dstl_source_sql_type picks the read: T and V select from
                // Dstl_Source_Query_ViewName directly, F calls it with arguments in a FROM clause,
                // P runs it as a batch with arguments. Any other value leaves dt_Source empty and
                // the pass ends with the already-transferred message.
                if (Dstl_source_sql_type.Trim().ToUpper().Equals("T") || Dstl_source_sql_type.Trim().ToUpper().Equals("V"))
                {
                    // Rows are ordered by timestamp value, so the top limit takes the lowest
                    // pending values and later runs continue above the stored maximum.
                    tstr = @"select top " + everySyncOutBoundGetRecordCount + " " + Dsfl_source_fieldname + @"," + Dstl_Both_Timestamp_Fieldname + @"+0 as timestampvalue from " + Dstl_Source_Query_ViewName + sourceFilter + @" order by (" + Dstl_Both_Timestamp_Fieldname + @"+0)";
                    if (isManualSync)
                    {
                        // A manual sync reads every pending row at once; the rows are still split
                        // into batches of everySyncOutBoundGetRecordCount below.
                        tstr = @"select " + Dsfl_source_fieldname + @"," + Dstl_Both_Timestamp_Fieldname + @"+0 as timestampvalue from " + Dstl_Source_Query_ViewName + sourceFilter + @" order by (" + Dstl_Both_Timestamp_Fieldname + @"+0)";
                    }
                    dt_Source = SQLDT.dataTable(tstr, ls_scsb, 5000);
                }
                else
                {
                    // A placeholder is replaced only when a comma-separated argument equals it
                    // exactly. For #Dstl_LastTSValue,#everySyncOutBoundGetRecordCount with a
                    // stored value of 500 and a count of 100, newarg becomes 500,100; a space
                    // after the comma stops the second match.
                    string[] arguments = Dstl_SourceSQLUSPUSFArgument.Split(',');
                    string newarg = string.Join(",", arguments);
                    foreach (string argument in arguments)
                    {
                        if (argument.Equals("#Dstl_LastTSValue"))
                        { newarg = newarg.Replace("#Dstl_LastTSValue", Dstl_LastTSValue.ToString()); }
                        if (argument.Equals("#everySyncOutBoundGetRecordCount"))
                        { newarg = newarg.Replace("#everySyncOutBoundGetRecordCount", everySyncOutBoundGetRecordCount.ToString()); }
                    }
                    if (Dstl_source_sql_type.Trim().ToUpper().Equals("F"))
                    {
                        // The function result is filtered and ordered like a table, so the
                        // stored-timestamp filter and the top limit apply here too.
                        tstr = @"select top " + everySyncOutBoundGetRecordCount + " " + Dsfl_source_fieldname + @"," + Dstl_Both_Timestamp_Fieldname + @"+0 as timestampvalue from dbo." + Dstl_Source_Query_ViewName + "(" + newarg + ")" + sourceFilter + @" order by (" + Dstl_Both_Timestamp_Fieldname + @"+0)";
                        dt_Source = SQLDT.dataTable(tstr, ls_scsb, 5000);
                    }
                    else if (Dstl_source_sql_type.Trim().ToUpper().Equals("P"))
                    {
                        // The procedure text runs as given, without the timestamp filter, top
                        // limit or ordering; the procedure gets its limits only through the
                        // substituted arguments.
                        tstr = Dstl_Source_Query_ViewName + @" " + newarg;
                        DataTable dTable = SQLDT.dataTable(tstr, ls_scsb, 5000);
                        DataView dtView = new DataView(dTable);
                        string field = Dsfl_source_fieldname + "," + Dstl_Both_Timestamp_Fieldname;
                        // ToTable keeps only the named source columns and the timestamp column, so
                        // each entry in the source field list must be a plain column name of the
                        // procedure result.
                        dt_Source = dtView.ToTable(false, field.Split(','));
                        // Renaming to timestampvalue lets the rest of the pass treat procedure
                        // results like the other source kinds.
                        dt_Source.Columns[Dstl_Both_Timestamp_Fieldname].ColumnName = "timestampvalue";
                    }
                }
                // An empty result, including one from an unrecognised source kind, goes straight
                // to the already-transferred message and leaves Dstl_LastTSValue unchanged.
                if (dt_Source.Rows.Count > 0)
                {
                    //Changed Field Headers sorce to Destination
                    DataTable dt_source_convert = FieldNameReplace.sourceFieldNameConvertToDestinationFieldName(dt_DataSync_Field_List_dstl, dt_Source);

                    //Get DataSync_Field_List - destination field as string value for select query
                    string Dsfl_destination_fieldname = dataSyncFieldList.get(dt_DataSync_Field_List_dstl, dataSyncFieldList.getFieldName.destination);
                    // The key clauses name columns of dt_Source but are used on dt_source_convert
                    // and in the destination query, so the unique-value fields need the same name
                    // on both sides.
                    List<string> PKFieldValueCollection = new List<string>();
                    // Each entry is a where clause covering one batch of key values, for example
                    // "Id in (1,2,3)". Rows left over after the last full batch get an entry of
                    // their own.
                    PKFieldValueCollection = getPrimaryKeyFieldValueCollection(dt_Source, Dstl_Both_UniqueValue_Fieldname, everySyncOutBoundGetRecordCount);
                    if (Dstl_Sync_DeleteAndInsert && PKFieldValueCollection.Count.Equals(0))
                    { PKFieldValueCollection.Add("0"); }

                    dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "Started " + Dstl_Description + " Data outbound Process", false, null);
                    
                    long CheckingTotalRecords = dt_Source.Rows.Count;
                    long ProcessingTotalRecords = PKFieldValueCollection.Count;
                    
                    // Each pass of this loop handles one key batch end to end: read the
                    // destination rows, work out the changes, write them, then store the batch's
                    // highest timestamp value. A failure throws out of the loop, so later batches
                    // wait for the next run.
                    for (int p = 0; p < PKFieldValueCollection.Count; p++)
                    {
                        string filter_source_fields = "";
                        if (PKFieldValueCollection.Count > 0)
                        {
                            // with(nolock) reads the destination rows without waiting on locks.
                            // This select text is reused as the adapter's SelectCommand, so its
                            // column list also shapes the generated write commands.
                            filter_source_fields = "select " + Dsfl_destination_fieldname + " from " + Dstl_Destination_Tablename + @" with(nolock) where " + PKFieldValueCollection[p];
                        }
                        else
                        {
                            filter_source_fields = "select " + Dsfl_destination_fieldname + " from " + Dstl_Destination_Tablename + @" with(nolock)";
                        }

                        // dt_destination is read from rs_scsb and later becomes the table that
                        // collects inserts, updates and deletes.
                        DataTable dt_destination = SQLDT.dataTable(filter_source_fields, rs_scsb, 5000);

                        DataTable dtFilter_Dt_Destination_FilterData;
                        if (Dstl_Sync_DeleteAndInsert)
                        {
                            // Delete-and-insert takes a copy of the whole source when the clause is
                            // "0", because "0" cannot be used as a DataTable filter. Otherwise it
                            // takes only this batch's rows.
                            dtFilter_Dt_Destination_FilterData = PKFieldValueCollection[p].Equals("0") ? dt_source_convert.Copy() : dt_source_convert.Select(PKFieldValueCollection[p]).CopyToDataTable();
                        }
                        else
                        {
                            // Select applies the clause as a DataTable filter expression, where in
                            // lists and doubled quotes work as in SQL.
                            dtFilter_Dt_Destination_FilterData = dt_source_convert.Select(PKFieldValueCollection[p]).CopyToDataTable();
                        }
                        //MaxValue - store the changes timestampfield data and using this value update the tables last changes field
                        long MaxValue = Convert.ToInt64(dtFilter_Dt_Destination_FilterData.Compute("max(timestampvalue)", string.Empty));
                        // The timestamp column is dropped after its maximum is read so the batch
                        // has the destination's columns; Except and the row copies below work by
                        // column position.
                        dtFilter_Dt_Destination_FilterData.Columns.Remove("timestampvalue");
                        
                        // For each XML field, every batch row gets its destination column filled
                        // from dsfl_execute_script, run against ls_scsb with that row's values as
                        // parameters.
                        DataRow[] dr_Generate_XML_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
                        if (dr_Generate_XML_Data.Length > 0)
                        {
                            foreach (DataRow dr_field in dr_Generate_XML_Data)
                            {
                                string dsfl_destination_fieldname = dr_field["dsfl_destination_fieldname"].ToString();
                                string dsfl_execute_script = dr_field["dsfl_execute_script"].ToString();
                                foreach (DataRow dr_row in dtFilter_Dt_Destination_FilterData.Rows)
                                {
                                    List<SqlParameter> scriptParameters = new List<SqlParameter>();
                                    foreach (DataColumn dc in dtFilter_Dt_Destination_FilterData.Columns)
                                    {
                                        // A column becomes a parameter when the script text
                                        // contains @ plus its name. The match is on plain text, so
                                        // a script using @IdType also receives @Id when a column
                                        // Id exists.
                                        string parameterName = "@" + dc.ColumnName;
                                        if (dsfl_execute_script.Contains(parameterName))
                                        {
                                            scriptParameters.Add(new SqlParameter(parameterName, dr_row[dc.ColumnName] ?? DBNull.Value));
                                        }
                                    }
                                    // With no matching parameter the script is not run and the
                                    // column keeps its empty value.
                                    if (scriptParameters.Count > 0)
                                    {
                                        DataTable dt_generate_xml = getScriptDataTable(dsfl_execute_script, scriptParameters, ls_scsb);
                                        dr_row[dsfl_destination_fieldname] = Convertion.DatatableToXML(dt_generate_xml);
                                    }
                                }
                            }
                        }

                        // dtFilter_Source_Data is the same table object as dt_destination, not a
                        // copy, so every change below lands in the destination rows the adapter
                        // writes.
                        DataTable dtFilter_Source_Data = dt_destination;
                        if (Dstl_Sync_DeleteAndInsert)
                        {
                            // Both delete modes mark every destination row of the batch as
                            // deleted; in delete-and-insert mode the pending rows are then added
                            // back as new rows.
                            foreach (DataRow drFilter_Source_Data in dtFilter_Source_Data.Rows)
                            {
                                drFilter_Source_Data.Delete();
                            }
                        }
                        else
                        {
                            if (Dstl_Sync_RecordDelete_Only)
                            {
                                foreach (DataRow drFilter_Source_Data in dtFilter_Source_Data.Rows)
                                {
                                    drFilter_Source_Data.Delete();
                                }
                            }
                        }
                        dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "Geting Changed Records Process", false, null);
                        DataTable dtCheckingDataPending = new DataTable();

                        try
                        {
                            // DataRowComparer.Default compares all column values in order, so a
                            // batch row already present unchanged in the destination drops out and
                            // only new or differing rows stay pending. CopyToDataTable throws when
                            // nothing stays, which leads to the else branch below.
                            dtCheckingDataPending = dtFilter_Dt_Destination_FilterData.AsEnumerable().Except(dtFilter_Source_Data.AsEnumerable(), System.Data.DataRowComparer.Default).CopyToDataTable();
                        }
                        catch (Exception ex)
                        {
                            // Except throws when the destination holds deleted rows. In the delete
                            // modes every source row then counts as pending. The check looks for
                            // deleted rows in the destination table.
                            if (dtFilter_Source_Data.AsEnumerable().Any(r => r.RowState == DataRowState.Deleted))
                            {
                                dtCheckingDataPending = dtFilter_Dt_Destination_FilterData.Copy();
                            }
                            else
                            {
                                // Reached when no row differs and nothing is marked deleted: the
                                // pending table becomes an empty clone, the row loop does nothing
                                // and GetChanges below returns null.
                                dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "No Records", true, null);
                                dtCheckingDataPending = dtFilter_Source_Data.Clone();
                            }
                        }

                        //Showing Process Bar
                        if (pbar != null)
                        {
                            // The bar runs from 1 to the pending count and moves one step per
                            // processed row.
                            pbar.Maximum = dtCheckingDataPending.Rows.Count;
                            pbar.Minimum = 1;
                            pbar.Value = 1;
                        }

                        //Very important settings - Sync Different Process
                        if (dtCheckingDataPending.Rows.Count > 0)
                        {
                            dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "Recourd Found. Started Update/Insert Records Process", false, null);
                        }
                        // The mode flags are checked in order: RecordDelete_Only first, then
                        // DeleteAndInsert, otherwise update-or-insert by key.
                        foreach (DataRow drSource_Changed in dtCheckingDataPending.Rows)
                        {
                            if (Dstl_Sync_RecordDelete_Only)
                            {
                                drSource_Changed.Delete();
                            }
                            else if (Dstl_Sync_DeleteAndInsert)
                            {
                                DataRow drNewInsert;
                                if (Dstl_Sync_NewRecords_Only)
                                {
                                    // With Dstl_Sync_NewRecords_Only the reset fields get their
                                    // configured defaults before the insert;
                                    // fieldResetDefaultValue changes the pending row itself.
                                    drNewInsert = fieldResetDefaultValue(dt_DataSync_Field_List_dstl, dtFilter_Source_Data, drSource_Changed);
                                }
                                else
                                {
                                    drNewInsert = drSource_Changed;
                                }
                                // ItemArray copies values by position, so the pending columns must
                                // be in the destination query's order. Rows.Add creates rows in
                                // Added state, which the adapter sends as inserts.
                                dtFilter_Source_Data.Rows.Add(drNewInsert.ItemArray);
                            }
                            else
                            {
                                // The condition takes its quoting from the destination column
                                // types and finds the existing destination row among this batch's
                                // rows.
                                string primaryKeyWhereCondition = getPrimaryKeyWhereCondition(dt_destination, Dstl_Both_UniqueValue_Fieldname, drSource_Changed);
                                DataRow[] drSource_SubShowData = dtFilter_Source_Data.Select(primaryKeyWhereCondition);
                                // No destination row with this key means an insert; otherwise the
                                // row is updated in place, unless only new records are synced, in
                                // which case it is left as is.
                                if (drSource_SubShowData.Length.Equals(0))
                                {
                                    DataRow drNewInsert;
                                    if (Dstl_Sync_NewRecords_Only)
                                    {
                                        drNewInsert = fieldResetDefaultValue(dt_DataSync_Field_List_dstl, dtFilter_Source_Data, drSource_Changed);
                                    }
                                    else
                                    {
                                        drNewInsert = drSource_Changed;
                                    }
                                    dtFilter_Source_Data.Rows.Add(drNewInsert.ItemArray);
                                }
                                else
                                {
                                    if (!Dstl_Sync_NewRecords_Only)
                                    {
                                        // Only the first match is updated. Here sourceValue is the
                                        // current destination value and destinationValue the
                                        // incoming one, and each incoming column must also exist
                                        // in the destination row.
                                        DataRow drSource = drSource_SubShowData[0];
                                        foreach (DataColumn dtDestination in dtFilter_Dt_Destination_FilterData.Columns)
                                        {
                                            string sourceValue = drSource[dtDestination.ColumnName].ToString();
                                            string destinationValue = drSource_Changed[dtDestination.ColumnName].ToString();
                                            // Binary columns are copied without a comparison,
                                            // since their ToString text is only the type name and
                                            // would always compare equal.
                                            if (dtDestination.DataType == typeof(byte[]))
                                            {
                                                drSource[dtDestination.ColumnName] = drSource_Changed[dtDestination.ColumnName];
                                            }
                                            else if (!sourceValue.Equals(destinationValue))
                                            {
                                                bool boolean_Value = false;
                                                // A current value that reads as a boolean becomes 1
                                                // or 0, so a destination True and an incoming
                                                // integer 1 compare equal in the numeric branches
                                                // and nothing is written.
                                                if (Boolean.TryParse(sourceValue, out boolean_Value))
                                                {
                                                    sourceValue = sourceValue.ToLower().Trim().Equals("true") ? "1" : "0";
                                                }
                                                // Integer columns compare as Int64. Text that does
                                                // not parse, such as the empty string from DBNull,
                                                // counts as 0, so an incoming null over a stored 7
                                                // writes 0.
                                                if (dtDestination.DataType == typeof(Int16) || dtDestination.DataType == typeof(Int32) || dtDestination.DataType == typeof(Int64))
                                                {
                                                    Int64 intSourceValue;
                                                    Int64.TryParse(sourceValue, out intSourceValue);
                                                    Int64 intDestinationValue;
                                                    Int64.TryParse(destinationValue, out intDestinationValue);

                                                    if (!intSourceValue.Equals(intDestinationValue))
                                                    {
                                                        drSource[dtDestination.ColumnName] = intDestinationValue;
                                                    }
                                                }
                                                else if (dtDestination.DataType == typeof(float) || dtDestination.DataType == typeof(double) || dtDestination.DataType == typeof(decimal))
                                                {
                                                    // float, double and decimal all compare and are
                                                    // stored through double, so a decimal is written
                                                    // back as its double value.
                                                    double intSourceValue;
                                                    double.TryParse(sourceValue, out intSourceValue);
                                                    double intDestinationValue;
                                                    double.TryParse(destinationValue, out intDestinationValue);

                                                    if (!intSourceValue.Equals(intDestinationValue))
                                                    {
                                                        drSource[dtDestination.ColumnName] = intDestinationValue;
                                                    }
                                                }
                                                else if (dtDestination.DataType == typeof(DateTime))
                                                {
                                                    // An empty incoming date leaves the stored date as
                                                    // it is; any other text is assigned and converted by
                                                    // the column.
                                                    if (destinationValue != null && destinationValue != "")
                                                    {
                                                        drSource[dtDestination.ColumnName] = destinationValue;
                                                    }
                                                }
                                                else
                                                {
                                                    // Every other type is written as the incoming text
                                                    // and converted to the column type on assignment.
                                                    drSource[dtDestination.ColumnName] = destinationValue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Showing Current Row No
                            dataSyncExecuteLog.writeDot(rtb_Log, false);
                            // The bar stops advancing once it reaches Maximum.
                            if (pbar != null)
                            {
                                pbar.Refresh();
                                if (pbar.Value < pbar.Maximum)
                                { pbar.Value += 1; }
                            }
                        }
                        // GetChanges holds only added, modified and deleted destination rows, or
                        // null when the batch changed nothing.
                        DataTable dt = dtFilter_Source_Data.GetChanges();
                        SqlTransaction sGenTrans = null;
                        if (dt != null)
                        {
                            try
                            {
                                scon = SQLConnection.Open(rs_scsb);
                                sGenTrans = scon.BeginTransaction();
                                SqlDataAdapter sda = new SqlDataAdapter();
                                // SqlCommandBuilder derives insert, update and delete commands
                                // from this select, so the destination table needs a primary key
                                // or unique column among the selected fields.
                                sda.SelectCommand = new SqlCommand(filter_source_fields, scon, sGenTrans);
                                SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(sda);
                                sda.Fill(dt);
                                sda.UpdateCommand = cmdBuilder.GetUpdateCommand();
                                // Update sends one command per changed row inside the transaction,
                                // and the commit applies the batch's inserts, updates and deletes
                                // together.
                                sda.Update(dt);
                                sGenTrans.Commit();
                                SQLConnection.Close(scon);
                            }
                            catch (Exception ex)
                            {
                                Exception MyEX = ex;
                                // The rethrow leaves the loop before Dstl_LastTSValue moves past
                                // this batch, so the next run reads these rows again; the outer
                                // catch logs the error.
                                if (sGenTrans != null) { try { sGenTrans.Rollback(); } catch { } }
                                SQLConnection.Close(scon);
                                throw MyEX;
                            }

                            // The count shown is the batch number times this batch's pending rows:
                            // the second batch with 40 pending rows out of 250 read shows 80/250.
                            dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "\t" + ((p+1) * dtCheckingDataPending.Rows.Count) + "/" + dt_Source.Rows.Count.ToString() + " records transferred.", true, null);
                        }
                        else
                        {
                            dataSyncExecuteLog.write(Dstl_Description, rtb_Log, "Data No Changes.", false, null);
                            dataSyncExecuteLog.write(Dstl_Description, rtb_Log, Dstl_Description + " Data outbound Process Completed.", true, null);
                        }
                        sGenTrans = null;
                        
                        //updating time stamp into log table
                        dslt["Dstl_LastTSValue"] = MaxValue;
                        // The timestamp value is stored after every batch, even one with no
                        // changes, so rows already identical in the destination are not read
                        // again.
                        dslt["Dstl_Last_DataSync_Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // GetChanges finds the settings row because its values were just set;
                        // AcceptChanges at the end clears that state so the next batch writes only
                        // its own update.
                        DataTable dt_update = dt_DataSync_Table_List.GetChanges();
                        if (dt_update != null)
                        {
                            foreach (DataRow dr_update in dt_update.Rows)
                            {
                                Dstl_Id = Convert.ToInt32(dr_update["Dstl_Id"].ToString());
                                Dstl_LastTSValue = Convert.ToInt64(dr_update["Dstl_LastTSValue"].ToString());
                                // The date written to the database is taken again here rather than
                                // read from the row.
                                string queryString = "update DataSync_Table_List set Dstl_LastTSValue=" + Dstl_LastTSValue + ",Dstl_Last_DataSync_Date ='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where Dstl_Id=" + Dstl_Id;
                                sGenTrans = null;
                                try
                                {
                                    // This write goes to ls_scsb, where the settings were read, in
                                    // its own transaction apart from the destination write.
                                    scon = SQLConnection.Open(ls_scsb);
                                    sGenTrans = scon.BeginTransaction();
                                    SqlCommand sda = new SqlCommand(queryString, scon, sGenTrans);
                                    sda.ExecuteNonQuery();
                                    sda.Dispose();
                                    sGenTrans.Commit();
                                    SQLConnection.Close(scon);
                                }
                                catch (Exception ex)
                                {
                                    Exception MyEX = ex;
                                    // A failure here also ends the pass; the batch's destination
                                    // rows are already committed, so the next run reads them again
                                    // from the old stored value.
                                    if (sGenTrans != null) { sGenTrans.Rollback(); }
                                    SQLConnection.Close(scon);
                                    throw MyEX;
                                }
                            }
                            dt_DataSync_Table_List.AcceptChanges();
                        }
                    }
                }
                else
                {
                    // Logged when the source holds nothing above the stored timestamp value.
                    dataSyncExecuteLog.write(Dstl_Description, rtb_Log, Dstl_Description + " Data Already Transfer Completed.", true, null);
                }
            }
            catch (Exception ex)
            {
                // Every exception from the pass ends here and is written to the log, with its
                // trace when rtb_Log is set.
                dataSyncExecuteLog.write(tableDescription, rtb_Log, "", false, ex);
            }
            finally 
            { 
                SQLConnection.Close(scon); 
            }
        }

        /// <summary>
        /// Runs script as command text on a connection of its own with the given parameters and
        /// returns the filled result. The connection is closed in the finally, and an exception
        /// still reaches the caller.
        /// </summary>
        private static DataTable getScriptDataTable(string script, List<SqlParameter> parameters, string scsb)
        {
            DataTable dt = new DataTable();
            SqlConnection con = null;
            try
            {
                con = SQLConnection.Open(scsb);
                using (SqlCommand cmd = new SqlCommand(script, con))
                {
                    // CommandTimeout is in seconds, so a script may run for up to 5000 seconds.
                    cmd.CommandTimeout = 5000;
                    cmd.Parameters.AddRange(parameters.ToArray());
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        sda.Fill(dt);
                    }
                }
            }
            finally
            {
                SQLConnection.Close(con);
            }
            return dt;
        }

        /// <summary>
        /// Writes the configured new-record defaults into dr and returns that same row. Types come
        /// from dtdestinationFilter, so each reset field must be a column of that table and of dr.
        /// </summary>
        private static DataRow fieldResetDefaultValue(DataTable dt_DataSync_Field_List_dstl, DataTable dtdestinationFilter, DataRow dr)
        {
            DataRow[] drFilter_reset_list = dt_DataSync_Field_List_dstl.Select("Dsfl_newrecord_reset=1");
            foreach (DataRow drFilter_reset in drFilter_reset_list)
            {
                string Dsfl_destination_fieldname = drFilter_reset["Dsfl_destination_fieldname"].ToString();
                string Dsfl_newrecord_defaultvalue = drFilter_reset["Dsfl_newrecord_defaultvalue"].ToString();
                DataColumn dtc = dtdestinationFilter.Columns[Dsfl_destination_fieldname];
                if (dtc.DataType == typeof(DateTime))
                {
                    DateTime defaultValue;
                    // A date default that does not parse, including an empty one, becomes the
                    // current time.
                    if (!DateTime.TryParse(Dsfl_newrecord_defaultvalue, out defaultValue))
                    { defaultValue = DateTime.Now; }
                    Dsfl_newrecord_defaultvalue = defaultValue.ToString();
                }
                else if (dtc.DataType == typeof(float) || dtc.DataType == typeof(double) || dtc.DataType == typeof(decimal) || dtc.DataType == typeof(byte) || dtc.DataType == typeof(Int16) || dtc.DataType == typeof(Int32) || dtc.DataType == typeof(Int64))
                {
                    // Every numeric type, including decimal and double, parses the default as a
                    // long, so 2.5 fails and becomes 0.
                    long defaultValue;
                    if (!long.TryParse(Dsfl_newrecord_defaultvalue, out defaultValue))
                    { defaultValue = 0; }
                    Dsfl_newrecord_defaultvalue = defaultValue.ToString();
                }
                // Other types receive the stored text, which the DataRow converts to the column
                // type on assignment.
                dr[Dsfl_destination_fieldname] = Dsfl_newrecord_defaultvalue;
            }
            return dr;
        }

        /// <summary>
        /// Builds a DataTable filter for one row with one term per key field: for key Id,Code and
        /// values 5 and A'B it returns Id=5 and Code='A''B'. Names are split on commas without
        /// trimming, so the list needs no spaces around its commas.
        /// </summary>
        private static string getPrimaryKeyWhereCondition(DataTable dt, string primaryKeyFieldName, DataRow pkFieldValue)
        {
            string primaryKeyValue = "";
            string[] primaryKeyList = primaryKeyFieldName.Split(',');
            for (int i = 0; i < primaryKeyList.Length; i++)
            {
                DataColumn dc = dt.Columns[primaryKeyList[i]];
                string singleCots = "'";
                // Numeric columns stay unquoted; other types are quoted with inner single quotes
                // doubled, which is also how DataTable filter expressions escape them.
                if (dc.DataType == typeof(float) || dc.DataType == typeof(double) || dc.DataType == typeof(decimal) || dc.DataType == typeof(byte) || dc.DataType == typeof(Int16) || dc.DataType == typeof(Int32) || dc.DataType == typeof(Int64))
                { singleCots=""; }
                if (primaryKeyValue.Length > 0) { primaryKeyValue += " and "; }
                string keyValue = pkFieldValue[dc.ColumnName].ToString();
                if (singleCots.Length > 0) { keyValue = keyValue.Replace("'", "''"); }
                primaryKeyValue += dc.ColumnName + "=" + singleCots + keyValue + singleCots;
            }
            return primaryKeyValue;
        }

        /// <summary>
        /// Groups the source rows into batches of everySyncOutBoundGetRecordCount. Each batch
        /// becomes one clause per key field, such as "Id in (1,2) and Code in ('A','B')". With a
        /// composite key, the in-lists are narrowed by an " or " list of the exact pairs.
        /// </summary>
        private static List<string> getPrimaryKeyFieldValueCollection(DataTable dt, string primaryKeyFieldName, int everySyncOutBoundGetRecordCount)
        {
            // One row per key field holds its name, its quote character and the value list of the
            // batch being built.
            DataTable dtPK = new DataTable();
            dtPK.Columns.Add("FieldName", typeof(string));
            dtPK.Columns.Add("singleCots", typeof(string));
            dtPK.Columns.Add("FieldValues", typeof(string));
            string[] primaryKeyList = primaryKeyFieldName.Split(',');
            for (int i = 0; i < primaryKeyList.Length; i++)
            {
                DataColumn dc = dt.Columns[primaryKeyList[i]];
                DataRow drPK = dtPK.NewRow();
                drPK["FieldName"] = primaryKeyList[i].ToString();
                drPK["singleCots"] = "'";
                drPK["FieldValues"] = "";
                if (dc.DataType == typeof(float) || dc.DataType == typeof(double) || dc.DataType == typeof(decimal) || dc.DataType == typeof(byte) || dc.DataType == typeof(Int16) || dc.DataType == typeof(Int32) || dc.DataType == typeof(Int64))
                { drPK["singleCots"] = ""; }
                dtPK.Rows.Add(drPK);
            }

            List<string> primaryKeyValueCollection = new List<string>();
            // A negative size becomes 1000; sync has already turned 0 into 100.
            if (everySyncOutBoundGetRecordCount < 0)
                everySyncOutBoundGetRecordCount = 1000;

            int primaryKeyMaxCount = dt.Rows.Count;
            // primaryKeyMaxCount is the batch size capped at the row count: with 30 rows and a
            // size of 100 it is 30.
            if (primaryKeyMaxCount > everySyncOutBoundGetRecordCount) primaryKeyMaxCount = everySyncOutBoundGetRecordCount;
            int i_ts = 0;
            string pkfn_ts = "", pkfv_ts = "", pkscol_ts = "", pkvac_ts = "", pkrows_ts = "";
            foreach (DataRow dsRow in dt.Rows)
            {
                pkfn_ts = "";
                pkfv_ts = "";
                pkscol_ts = "";
                pkvac_ts = "";
                string pkrow_ts = "";

                i_ts += 1;
                foreach (DataRow dr_ts in dtPK.Rows)
                {
                    pkfn_ts = dr_ts["FieldName"].ToString().Trim();
                    pkfv_ts = dr_ts["FieldValues"].ToString().Trim();
                    pkscol_ts = dr_ts["singleCots"].ToString();
                    if (pkfv_ts.Length > 0)
                    {
                        pkfv_ts += ",";
                    }
                    string keyValue = dsRow[pkfn_ts].ToString();
                    if (pkscol_ts.Length > 0) { keyValue = keyValue.Replace("'", "''"); }
                    pkfv_ts += pkscol_ts + keyValue + pkscol_ts;
                    pkrow_ts += (pkrow_ts.Length > 0 ? " and " : "") + pkfn_ts + "=" + pkscol_ts + keyValue + pkscol_ts;
                    dr_ts["FieldValues"] = pkfv_ts;
                    dr_ts.AcceptChanges();
                }

                // Each row also adds its exact key pair, such as (Id=1 and Code='A'), to the or
                // list used for composite keys.
                pkrows_ts += (pkrows_ts.Length > 0 ? " or " : "") + "(" + pkrow_ts + ")";

                // An entry is added when a batch is full or the last row is reached. With 250
                // rows and a size of 100, this gives 3 entries.
                if (i_ts == primaryKeyMaxCount || dsRow == dt.Rows[dt.Rows.Count - 1])
                {
                    foreach (DataRow dr_ts in dtPK.Rows)
                    {
                        pkfn_ts = dr_ts["FieldName"].ToString().Trim();
                        pkfv_ts = dr_ts["FieldValues"].ToString().Trim();
                        if (pkvac_ts.Length > 0) { pkvac_ts += " and "; }
                        pkvac_ts += pkfn_ts + " in (" + pkfv_ts + ")";
                    }
                    // The in lists alone would also match mixed pairs: with pairs (1,'A') and
                    // (2,'B'), they match (1,'B') as well, and the or list excludes such rows.
                    if (dtPK.Rows.Count > 1) { pkvac_ts += " and (" + pkrows_ts + ")"; }
                    primaryKeyValueCollection.Add(pkvac_ts);
                    // The counter and value lists are reset so the next row starts a new batch.
                    i_ts = 0;
                    pkrows_ts = "";
                    foreach (DataRow dr_ts in dtPK.Rows)
                    {
                        dr_ts["FieldValues"] = "";
                        dr_ts.AcceptChanges();
                    }
                }
            }
            return primaryKeyValueCollection;
        }
    }

    /// <summary>
    /// Renames source columns to destination names and adds empty generated columns, working on a
    /// copy so dt_Source keeps its source names for the key clauses.
    /// </summary>
    static class FieldNameReplace
    {
        public static DataTable sourceFieldNameConvertToDestinationFieldName(DataTable dt_DataSync_Field_List_dstl, DataTable sourceDT)
        {
            DataTable dt_Source = sourceDT.Copy();
            DataRow[] dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=0 and dsfl_generate_binary=0");
            foreach (DataRow drow in dr_Working_Data)
            {
                string Dsfl_source_fieldname = drow["Dsfl_source_fieldname"].ToString();
                // Only the text after a lower-case " as " is used, since an aliased select item
                // such as Amount as Total yields a column named Total. Regex.Split is case
                // sensitive, and a name with two " as " parts is kept whole.
                string[] s_name=Regex.Split(Dsfl_source_fieldname, " as ");
                if (s_name.Length.Equals(2))
                {
                    Dsfl_source_fieldname = s_name[1];
                }

                string Dsfl_destination_fieldname = drow["Dsfl_destination_fieldname"].ToString();
                string[] d_name = Regex.Split(Dsfl_destination_fieldname, " as ");
                if (d_name.Length.Equals(2))
                {
                    Dsfl_destination_fieldname = d_name[1];
                }

                // Each plain field's column name must exist in the copy, or Columns returns null
                // and the rename throws.
                dt_Source.Columns[Dsfl_source_fieldname].ColumnName = Dsfl_destination_fieldname;
            }

            // XML fields get an empty string column and binary fields an empty byte[] column under
            // the destination name; sync fills the XML columns row by row.
            dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
            foreach (DataRow drow in dr_Working_Data)
            {
                string Dsfl_destination_fieldname = drow["Dsfl_destination_fieldname"].ToString();
                DataColumn dc = new DataColumn();
                dc.ColumnName = Dsfl_destination_fieldname;
                dc.DataType = typeof(string);
                dt_Source.Columns.Add(dc);
            }

            dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_binary=1");
            foreach (DataRow drow in dr_Working_Data)
            {
                string Dsfl_destination_fieldname = drow["Dsfl_destination_fieldname"].ToString();
                DataColumn dc = new DataColumn();
                dc.ColumnName = Dsfl_destination_fieldname;
                dc.DataType = typeof(byte[]);
                dt_Source.Columns.Add(dc);
            }
            return dt_Source;
        }
    }

    static class dataSyncFieldList
    {
        /// <summary>
        /// Joins the chosen name column into a select list: plain fields first, then XML fields,
        /// then binary fields. Names are used as stored, so aliases written with " as " stay in the
        /// list.
        /// </summary>
        public static string get(DataTable dt_DataSync_Field_List_dstl, getFieldName gfn)
        {
            string fn = "";
            DataRow[] dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=0 and dsfl_generate_binary=0 ");
            foreach (DataRow drow in dr_Working_Data)
            {
                if (fn.Length > 0) { fn += ","; }
                if (gfn == getFieldName.source && drow["Dsfl_source_fieldname"].ToString().Trim().Length>0)
                {
                    fn += drow["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn == getFieldName.destination && drow["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    fn += drow["Dsfl_destination_fieldname"].ToString();
                }
            }

            // XML and binary names are added only when not blank, each with a comma in front when
            // the list already has text.
            dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
            foreach (DataRow drow in dr_Working_Data)
            {
                if (gfn == getFieldName.source && drow["Dsfl_source_fieldname"].ToString().Trim().Length > 0)
                {
                    if (fn.Length > 0) { fn += ","; }
                    fn += drow["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn == getFieldName.destination && drow["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    if (fn.Length > 0) { fn += ","; }
                    fn += drow["Dsfl_destination_fieldname"].ToString();
                }
            }

            dr_Working_Data = dt_DataSync_Field_List_dstl.Select("dsfl_generate_binary=1");
            foreach (DataRow drow in dr_Working_Data)
            {
                if (gfn == getFieldName.source && drow["Dsfl_source_fieldname"].ToString().Trim().Length > 0)
                {
                    if (fn.Length > 0) { fn += ","; }
                    fn += drow["Dsfl_source_fieldname"].ToString();
                }
                else if (gfn == getFieldName.destination && drow["Dsfl_destination_fieldname"].ToString().Trim().Length > 0)
                {
                    if (fn.Length > 0) { fn += ","; }
                    fn += drow["Dsfl_destination_fieldname"].ToString();
                }
            }

            return fn;
        }

        /// <summary>
        /// Chooses whether get reads Dsfl_source_fieldname or Dsfl_destination_fieldname.
        /// </summary>
        public enum getFieldName
        {
            source = 0,
            destination = 1
        }
    }

    /// <summary>
    /// Sends progress text to a RichTextBox, or to a shared Log instance when no box is given.
    /// </summary>
    public static class dataSyncExecuteLog
    {
        /// <summary>
        /// One Log instance is shared by every call.
        /// </summary>
        static Log pvlog = new Log();
        /// <summary>
        /// With a box, messages and errors go only to the box; without one, errors go to
        /// WriteDataSyncLog and messages to WriteDataSyncInformationLog. doubleNewLine adds a blank
        /// line after a message.
        /// </summary>
        public static void write(string TableDescription, RichTextBox logText, string message, bool doubleNewLine, Exception exp)
        {
            if (logText != null)
            {
                logText.Tag = "";

                if (exp == null)
                {
                    logText.AppendText(message);
                    logText.AppendText(Environment.NewLine);
                    if (doubleNewLine)
                    {
                        logText.AppendText(Environment.NewLine);
                    }
                }
                else if (exp != null)
                {
                    logText.AppendText(Environment.NewLine);
                    logText.AppendText("Message :: " + exp.Message);
                    logText.AppendText(Environment.NewLine);
                    logText.AppendText("StackTrace :: " + ExceptionTrace.Trace(exp));
                    logText.AppendText(Environment.NewLine);
                    // ForeColor is set on the control rather than on the appended text, and later
                    // messages do not reset it.
                    logText.ForeColor = System.Drawing.Color.Red;
                }
                // Refresh repaints the box at once, so each line shows before the sync moves on to
                // its next step.
                logText.Refresh();
            }
            else if (exp != null)
            {
                pvlog.WriteDataSyncLog(TableDescription, exp);
            }
            else if (exp == null)
            {
                pvlog.WriteDataSyncInformationLog(TableDescription, message, doubleNewLine);
            }
        }

        /// <summary>
        /// Appends one dot per processed row, or starts a new line when NewLine is true. Tag
        /// becomes 1 after a dot and is cleared by a new line or by write.
        /// </summary>
        public static void writeDot(RichTextBox logText, bool NewLine)
        {
            if (logText != null)
            {
                if (NewLine)
                {
                    logText.Tag = "";
                    logText.AppendText(Environment.NewLine);
                }
                else
                {
                    logText.Tag = "1";
                    logText.AppendText(".");
                }
                logText.Refresh();
            }
        }
    }
}
