/*
 * Copies new and changed rows from a source table, view, table-valued function or stored
 * procedure, read through ls_scsb, into a destination table read and written through rs_scsb,
 * driven by one DataSync_Table_List row and its DataSync_Field_List rows. sync loads that
 * configuration, fetches source rows whose timestamp exceeds the stored checkpoint, and splits
 * them into key batches with getPrimaryKeyFieldValueCollection. For each batch it loads the
 * matching destination rows, works out inserts, updates or deletes in memory, and saves them in
 * one SqlDataAdapter transaction. It then writes the batch's highest timestamp back to the
 * configuration row, so the next run resumes after it. getPrimaryKeyWhereCondition locates one
 * destination row by key, fieldResetDefaultValue overwrites configured fields on newly added rows,
 * and any exception ends the run and is written to the log.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Collections.Generic;

using System.Linq;

using Calleria.Tools.Common;
using Calleria.Tools.AppSettings;
using Calleria.Tools;

namespace Calleria.DataSync
{
    /// <summary>
    /// Keeps no fields, so every value sync works with lives in its locals and nothing carries over
    /// between calls.
    /// </summary>
    static class outBound
    {
        /// <summary>
        /// rs_scsb => Remote Server Source Database Connection String builder 
        /// </summary>
        /// <param name="ls_scsb"> Local Server Destination Database Connection String builder </param>
        /// <param name="rs_scsb"> Remote Server Source Database Connection String builder </param>
        /// <param name="rtb_Log"> RichTextBox control where it shows data sync process</param>
        /// <param name="pbar"> ProgressBar Control Instance which showing current processing status </param>
        public static void sync(String ls_scsb, String rs_scsb, RichTextBox rtb_Log, ProgressBar pbar,
            long DataSyncTableListId,String filter_Dstl_SyncBound,String filter_Dstl_Server_Type,
            int everySyncOutBoundGetRecordCount ,bool isManualSync)
        {
            // Used as the log tag if the run fails; it becomes the table description once the
            // configuration row has been read, so earlier failures are logged under this generic
            // tag.
            String _tagName = "outBoundsync";
            
            // Shared by both save steps below so the finally block can close whichever connection
            // was opened last, including one left open by an exception.
            SqlConnection lsCon = null;
            try
            {

                // Only the numeric id is concatenated unquoted; the two text filters have single
                // quotes doubled, and the server type matches either 'All' or the given value.
                // isnull turns a missing checkpoint into 0, so the first run fetches every row
                // whose timestamp is above 0.
                DataTable dt_DataSync_Table_List = SQLDT.dataTable("select Dstl_Id, Dstl_Description, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order," +
                                                        " Dstl_Source_Query_ViewName, Dstl_SyncBound, Dstl_Server_Type, isnull(Dstl_LastTSValue,0) as Dstl_LastTSValue, Dstl_AfterSync_RowDelete_RemoteServer," +
                                                        " Dstl_Sync_NewRecords_Only, Dstl_Sync_DeleteAndInsert, Dstl_Sync_RecordDelete_Only, Dstl_Last_DataSync_Date," +
                                                        " Dstl_IB_Found_MaxValue_Setting, Dstl_IB_Found_Child_Table,"+
                                                        " dstl_source_query_view_where,dstl_duplicate_key_validation,"+
                                                        " dstl_source_sql_type,dstl_source_usp_usf_argument" +
                                                        " from DataSync_Table_List"+
                                                        " where Dstl_Id=" + DataSyncTableListId +
                                                        " and Dstl_SyncBound='" + (filter_Dstl_SyncBound ?? "").Replace("'", "''") + "' and Dstl_Server_Type in('All','" + (filter_Dstl_Server_Type ?? "").Replace("'", "''") + "') order by Dstl_Order"
                                                        , ls_scsb);
                                                        
                // Makes every column writable so the checkpoint and sync date can be assigned to
                // this row after each batch without failing on a read-only column.
                foreach (DataColumn item in dt_DataSync_Table_List.Columns)
                {
                    item.ReadOnly = false;
                }
                int dt_DataSync_Table_List_Dstl_Id = 0;
                String dt_DataSync_Table_List_dstl_destination_tablename = "";
                String dt_DataSync_Table_List_dstl_both_timestamp_fieldname = "";
                String dt_DataSync_Table_List_dstl_both_uniquevalue_fieldname = "";
                String dt_DataSync_Table_List_Dstl_Source_Query_ViewName = "";
                String dt_DataSync_Table_List_dstl_source_query_view_where = "";
                String dt_DataSync_Table_List_dstl_source_usp_usf_argument = "";
                long dt_DataSync_Table_List_Dstl_LastTSValue = 0;
                bool dt_DataSync_Table_List_dstl_sync_newrecords_only = false;
                bool dt_DataSync_Table_List_dstl_sync_delete_and_insert = false;
                bool dt_DataSync_Table_List_dstl_sync_recorddelete_only = false;
                string dt_DataSync_Table_List_Dstl_Description = "";
                String dt_DataSync_Table_List_dstl_source_sql_type = "";
                _tagName = "outBoundsync";

                // Only the first matching row is used; when no configuration row matches, Rows[0]
                // throws, and the outer catch logs it under the generic tag.
                DataRow dr = dt_DataSync_Table_List.Rows[0];

                // ItemArray has one entry per selected column, so this holds whenever a row was
                // found.
                if (dr.ItemArray.Length > 0)
                {

                    dt_DataSync_Table_List_Dstl_Id = System.Convert.ToInt32(dr["Dstl_Id"].ToString());

                    dt_DataSync_Table_List_dstl_destination_tablename = dr["Dstl_Destination_Tablename"].ToString();
                    dt_DataSync_Table_List_dstl_both_timestamp_fieldname = dr["Dstl_Both_Timestamp_Fieldname"].ToString();
                    dt_DataSync_Table_List_dstl_both_uniquevalue_fieldname = dr["Dstl_Both_UniqueValue_Fieldname"].ToString();
                    int dt_DataSync_Table_List_Dstl_Order = System.Convert.ToInt32(dr["Dstl_Order"].ToString());
                    dt_DataSync_Table_List_Dstl_Source_Query_ViewName = dr["Dstl_Source_Query_ViewName"].ToString();
                    dt_DataSync_Table_List_dstl_source_query_view_where = dr["dstl_source_query_view_where"].ToString();
                    dt_DataSync_Table_List_dstl_source_usp_usf_argument = dr["dstl_source_usp_usf_argument"].ToString();
                    String dt_DataSync_Table_List_Dstl_SyncBound = dr["Dstl_SyncBound"].ToString();
                    String dt_DataSync_Table_List_Dstl_Server_Type = dr["Dstl_Server_Type"].ToString();
                    dt_DataSync_Table_List_Dstl_LastTSValue = System.Convert.ToInt64(dr["Dstl_LastTSValue"].ToString());
                    String dt_DataSync_Table_List_Dstl_AfterSync_RowDelete_RemoteServer = dr["Dstl_AfterSync_RowDelete_RemoteServer"].ToString();

                    // Convert.ToBoolean on the text of a bit column accepts "True" or "False"; a
                    // NULL gives an empty string and throws FormatException, which aborts the run.
                    dt_DataSync_Table_List_dstl_sync_newrecords_only = System.Convert.ToBoolean(dr["Dstl_Sync_NewRecords_Only"].ToString());
                    dt_DataSync_Table_List_dstl_sync_delete_and_insert = System.Convert.ToBoolean(dr["Dstl_Sync_DeleteAndInsert"].ToString());
                    dt_DataSync_Table_List_dstl_sync_recorddelete_only = System.Convert.ToBoolean(dr["Dstl_Sync_RecordDelete_Only"].ToString());

                    dt_DataSync_Table_List_Dstl_Description = dr["Dstl_Description"].ToString();
                    _tagName = dt_DataSync_Table_List_Dstl_Description;

                    bool dt_DataSync_Table_List_Dstl_IB_Found_MaxValue_Setting = System.Convert.ToBoolean(dr["Dstl_IB_Found_MaxValue_Setting"].ToString());
                    bool dt_DataSync_Table_List_Dstl_IB_Found_Child_Table= System.Convert.ToBoolean(dr["Dstl_IB_Found_Child_Table"].ToString());
                    dt_DataSync_Table_List_dstl_source_sql_type = dr["dstl_source_sql_type"].ToString();
                }

                // The combined check comes first so that when both names are missing the message
                // names both rather than just the table.
                if (dt_DataSync_Table_List_dstl_destination_tablename.Equals("") && dt_DataSync_Table_List_dstl_both_timestamp_fieldname.Equals(""))
                {
                    throw new Exception("Table Name and Timestamp Field Name is empty. Unable to continue all data sync process");
                }
                if (dt_DataSync_Table_List_dstl_destination_tablename.Equals(""))
                {
                    throw new Exception("Table Name is empty. Unable to continue all data sync process");
                }
                if (dt_DataSync_Table_List_dstl_both_timestamp_fieldname.Equals(""))
                {
                    throw new Exception("Timestamp Field Name is empty. Unable to continue all data sync process");
                }
                

                // This one table serves as the source-to-destination name map, the XML script list
                // and the list of fields reset on new records, ordered by source field name.
                DataTable dt_DataSync_Field_List_dstl = SQLDT.dataTable("select Dsfl_dstl_id, Dsfl_source_fieldname, Dsfl_destination_fieldname," +
                                    " Dsfl_newrecord_reset, Dsfl_newrecord_defaultvalue, dsfl_generate_xml, Dsfl_generate_binary, Dsfl_generate_binary_type, dsfl_execute_script from DataSync_Field_List" +
                                    " where Dsfl_table_prefix='dstl' and Dsfl_dstl_id=" + dt_DataSync_Table_List_Dstl_Id +
                                    " order by Dsfl_source_fieldname", ls_scsb);


                // The comma-separated source column list that every fetch below selects.
                String sourceFiledName = dataSyncFieldList.get(dt_DataSync_Field_List_dstl, dataSyncFieldList.getFieldName.source);

                // Adding 0 makes SQL Server compare and order the timestamp as a number. For
                // example, field RowTs with checkpoint 5000 gives " where (RowTs+0) >5000".
                String rs_where = " where (" + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0) >" + dt_DataSync_Table_List_Dstl_LastTSValue + "";

                if (dt_DataSync_Table_List_dstl_source_query_view_where.Trim().Length > 0)
                {
                    // rs_where is never empty at this point, so the extra condition is always
                    // joined with " and ".
                    rs_where += rs_where.Trim().Length > 0 ? " and " : " where ";
                    rs_where += dt_DataSync_Table_List_dstl_source_query_view_where;
                }

                // Zero means no batch size was given, so 100 rows are fetched and keyed per batch.
                if (everySyncOutBoundGetRecordCount.Equals(0))
                {
                    everySyncOutBoundGetRecordCount = 100;
                }

                DataTable dt_remoteServer_Table = new DataTable();

                String query_top_100 = "";
                // T and V read a table or view directly; F and P are handled below. Any other type
                // code leaves dt_remoteServer_Table empty, and the run is reported as already
                // complete.
                if (dt_DataSync_Table_List_dstl_source_sql_type.Trim().ToUpper().Equals("T") ||
                    dt_DataSync_Table_List_dstl_source_sql_type.Trim().ToUpper().Equals("V"))
                {
                    query_top_100 = "select top " + everySyncOutBoundGetRecordCount + " " +
                                    sourceFiledName + "," + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0 as timestampvalue" +
                                    " from " + dt_DataSync_Table_List_Dstl_Source_Query_ViewName + rs_where +
                                    " order by (" + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0)";

                    // A manual sync drops the top limit and fetches every row above the checkpoint
                    // in one query; those rows are still processed in key batches later.
                    if (isManualSync)
                    {
                        query_top_100 = "select " + sourceFiledName + "," + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0 as timestampvalue" +
                                    " from " + dt_DataSync_Table_List_Dstl_Source_Query_ViewName + rs_where +
                                    " order by (" + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0)";
                    }

                    // The source rows are read through ls_scsb, the same connection string that
                    // holds the configuration tables.
                    dt_remoteServer_Table = SQLDT.dataTable(query_top_100, ls_scsb);
                }
                else
                {
                    string usp_usf_qv_arg = dt_DataSync_Table_List_dstl_source_usp_usf_argument;
                    // Splitting and rejoining leaves the argument text unchanged. A placeholder is
                    // replaced only when an argument equals it exactly, so " #Dstl_LastTSValue"
                    // with a leading space stays as written. For example,
                    // "#Dstl_LastTSValue,#everySyncOutBoundGetRecordCount" with checkpoint 5000
                    // and batch size 100 becomes "5000,100".
                    string[] args=usp_usf_qv_arg.Split(',');
                    string usp_usf_qv_arg_Replace = String.Join(",",args);

                    foreach (string arg in args)
                    {
                        if (arg.Equals("#Dstl_LastTSValue"))
                        {
                            usp_usf_qv_arg_Replace = usp_usf_qv_arg_Replace.Replace("#Dstl_LastTSValue",dt_DataSync_Table_List_Dstl_LastTSValue.ToString());
                        }
                        if (arg.Equals("#everySyncOutBoundGetRecordCount"))
                        {
                            usp_usf_qv_arg_Replace = usp_usf_qv_arg_Replace.Replace("#everySyncOutBoundGetRecordCount", everySyncOutBoundGetRecordCount.ToString());
                        }
                    }

                    if (dt_DataSync_Table_List_dstl_source_sql_type.Trim().ToUpper().Equals("F"))
                    {
                        // A table-valued function is called as dbo.Name(arguments) and then
                        // filtered, limited and ordered like a view; manual sync does not remove
                        // the top limit here.
                        query_top_100 = "select top " + everySyncOutBoundGetRecordCount + " " +
                                    sourceFiledName + "," + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0 as timestampvalue" +
                                    " from dbo." + dt_DataSync_Table_List_Dstl_Source_Query_ViewName + "(" + usp_usf_qv_arg_Replace + ")" + rs_where +
                                    " order by (" + dt_DataSync_Table_List_dstl_both_timestamp_fieldname + "+0)";
                        dt_remoteServer_Table = SQLDT.dataTable(query_top_100, ls_scsb);
                    }
                    else if (dt_DataSync_Table_List_dstl_source_sql_type.Trim().ToUpper().Equals("P"))
                    {
                        // A procedure is run as "Name arguments", with no checkpoint filter, row
                        // limit or ordering added, so any filtering must come from its arguments.
                        query_top_100 = dt_DataSync_Table_List_Dstl_Source_Query_ViewName + " " + usp_usf_qv_arg_Replace;
                        DataTable dtt = SQLDT.dataTable(query_top_100, ls_scsb);
                        DataView view = new DataView(dtt);
                        string columnName = sourceFiledName +","+ dt_DataSync_Table_List_dstl_both_timestamp_fieldname;
                        // Keeps only the mapped source fields and the timestamp column; ToTable
                        // throws if the procedure's result lacks any of them.
                        dt_remoteServer_Table = view.ToTable(false, columnName.Split(','));
                        // Renamed so that the batch code finds the same timestampvalue column it
                        // gets from the other source types, though here the value is not passed
                        // through +0.
                        dt_remoteServer_Table.Columns[dt_DataSync_Table_List_dstl_both_timestamp_fieldname].ColumnName = "timestampvalue";
                    }
                }


                if (dt_remoteServer_Table.Rows.Count <= 0)
                {
                    dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, dt_DataSync_Table_List_Dstl_Description + " Data Already Transfer Completed.", true, null);
                }
                else
                {
                    // The converted table must still carry the timestampvalue column, because each
                    // batch reads its maximum from it.
                    DataTable dt_locatServer_Table = FieldNameReplace.sourceFieldNameConvertToDestinationFieldName(dt_DataSync_Field_List_dstl,dt_remoteServer_Table );
                    
                    

                    String destinationFieldName = dataSyncFieldList.get(dt_DataSync_Field_List_dstl, dataSyncFieldList.getFieldName.destination);
                    

                    List<String> dt_remoteServer_Table_key_values = new List<String>();
                    // Each entry is a where-clause fragment covering one batch of keys. For
                    // example, an int key Id with values 5 and 7 gives "Id in (5,7)". With a
                    // composite key, each field gets its own in-list and the lists are joined with
                    // " and ", then narrowed by an " or " list of per-row key matches.
                    dt_remoteServer_Table_key_values = getPrimaryKeyFieldValueCollection(dt_remoteServer_Table, dt_DataSync_Table_List_dstl_both_uniquevalue_fieldname, everySyncOutBoundGetRecordCount);

                    // In delete-and-insert mode, an empty batch list gets the marker "0" so the
                    // loop runs once, and that marker selects the copy-everything branch below.
                    if (dt_DataSync_Table_List_dstl_sync_delete_and_insert)
                    {
                        if (dt_remoteServer_Table_key_values.Count.Equals(0))
                        {
                            dt_remoteServer_Table_key_values.Add("0");
                        }
                    }

                    dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "Started " + dt_DataSync_Table_List_Dstl_Description + " Data outbound Process"
                                                        , false, null);

                    for (int fvi = 0; fvi < dt_remoteServer_Table_key_values.Count; fvi++)
                    {

                        // The same query text later becomes the adapter's select command, so the
                        // command builder derives the destination table and its columns from it.
                        // with(nolock) reads without waiting for locks held by other sessions.
                        String _query = "select " + destinationFieldName + " from " + dt_DataSync_Table_List_dstl_destination_tablename + " with(nolock)";

                        // Inside the loop Count is at least fvi + 1, so the batch's where clause
                        // is always appended.
                        if (dt_remoteServer_Table_key_values.Count > 0)
                        {
                            _query = _query + " where " + dt_remoteServer_Table_key_values[fvi];
                        }

                        // The destination rows are read through rs_scsb, the connection string
                        // that the save step also writes to.
                        DataTable dt_locatServer_filter = SQLDT.dataTable(_query, rs_scsb);

                        DataTable dtdestinationFilter;
                        // Delete-and-insert without a key clause uses all fetched rows. Otherwise
                        // only the rows whose keys fall in this batch's clause are used.
                        if (dt_DataSync_Table_List_dstl_sync_delete_and_insert && dt_remoteServer_Table_key_values[fvi].Equals("0"))
                        {
                            dtdestinationFilter = dt_locatServer_Table.Copy();
                        }
                        else
                        {
                            // DataTable.Select evaluates the clause with DataColumn expression
                            // syntax, which accepts the in lists and or terms built for it.
                            // CopyToDataTable throws InvalidOperationException when no row
                            // matches, and that ends the whole run through the outer catch.
                            dtdestinationFilter = dt_locatServer_Table.Select(dt_remoteServer_Table_key_values[fvi]).CopyToDataTable<DataRow>();
                        }



                        // This batch's checkpoint candidate. For T, V and F sources the rows are
                        // ordered by timestamp and batches follow row order, so each batch's
                        // maximum is at least the previous one.
                        long dt_LastTSValue = System.Convert.ToInt64(dtdestinationFilter.Compute("max(timestampvalue)", string.Empty));
                        // Dropping the column leaves only destination fields, so the rows can be
                        // compared with and copied into the destination rows.
                        dtdestinationFilter.Columns.Remove("timestampvalue");

                        // Fields flagged for XML get their value from a script run for each row
                        // rather than from the source.
                        DataRow[] dtSelected_dynamicView = dt_DataSync_Field_List_dstl.Select("dsfl_generate_xml=1");
                        if (dtSelected_dynamicView.Length > 0)
                        {
                            
                            foreach (DataRow item in dtSelected_dynamicView)
                            {
                                string column_name = item["dsfl_destination_fieldname"].ToString();
                                string dynamicView_name = item["dsfl_execute_script"].ToString();
                                foreach (DataRow dr_field in dtdestinationFilter.Rows)
                                {
                                    string dynamicView_name_tmp = dynamicView_name;
                                    foreach (DataColumn column in dtdestinationFilter.Columns )
                                    {
                                        // Each @ColumnName in the script is replaced with that
                                        // row's value, with quotes doubled. For example, "select *
                                        // from Lines where OrderId=@OrderId" on a row with OrderId
                                        // 42 becomes "...where OrderId=42".
                                        dynamicView_name_tmp = dynamicView_name_tmp.Replace("@" + column.ColumnName, dr_field[column.ColumnName].ToString().Replace("'", "''"));
                                    }
                                    // The script runs only when at least one placeholder was
                                    // replaced; otherwise the field keeps its fetched value. The
                                    // script runs through ls_scsb, and its result is stored as XML
                                    // text.
                                    if (!dynamicView_name.Equals(dynamicView_name_tmp))
                                    {
                                        DataTable dt = SQLDT.dataTable(dynamicView_name_tmp, ls_scsb);
                                        dr_field[column_name] = Convertion.DatatableToXML(dt);
                                    }
                                }
                            }
                        }


                        DataTable dt_sourceFilterLocal = dt_locatServer_filter;
                        if (dt_DataSync_Table_List_dstl_sync_delete_and_insert)
                        {
                            // The fetched destination rows are Unchanged, so Delete only marks
                            // them and leaves them in the collection during the loop; the deletes
                            // reach the database only at the save step.
                            foreach (DataRow dr_field in dt_sourceFilterLocal.Rows)
                            {
                                dr_field.Delete();
                            }
                        }
                        else if (dt_DataSync_Table_List_dstl_sync_recorddelete_only)
                        {
                            foreach (DataRow dr_field in dt_sourceFilterLocal.Rows)
                            {
                                dr_field.Delete();
                            }
                        }

                        dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "Geting Changed Records Process"
                                                , false, null);
                        DataTable dt_New_Update = new DataTable();
                        try
                        {

                            // DataRowComparer compares values column by column in position order,
                            // so the converted source rows and the destination rows must have
                            // their columns in the same order. The result holds source rows with
                            // no identical destination row, which means rows that are new or
                            // changed.
                            dt_New_Update = dtdestinationFilter.AsEnumerable().Except(dt_sourceFilterLocal.AsEnumerable(), DataRowComparer.Default).CopyToDataTable();
                        }
                        catch (Exception ex)
                        {
                            // The deleted-row case is recognised by the exception text or by
                            // deleted rows in the destination set.
                            if (ex.Message.Equals("The DataRowComparer does not work with DataRows that have been deleted since it only compares current values.") ||
                                dt_sourceFilterLocal.AsEnumerable().Any(r => r.RowState == DataRowState.Deleted))
                            {
                                // In both delete modes the destination set holds deleted rows, so
                                // every source row in the batch is treated as changed.
                                dt_New_Update = dtdestinationFilter.Copy();
                            }
                            else
                            {
                                // This branch also covers the case where every source row already
                                // matches. CopyToDataTable throws on an empty sequence, and the
                                // empty clone leaves nothing to process.
                                dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "No Records", true, null);
                                dt_New_Update = dt_sourceFilterLocal.Clone();
                            }
                        }

                        // The bar is reset for each batch and then stepped once per changed row.
                        if (pbar != null)
                        {
                            pbar.Maximum = dt_New_Update.Rows.Count;
                            pbar.Minimum = 1;
                            pbar.Value = 1;
                        }

                        if (dt_New_Update.Rows.Count > 0)
                        {
                            dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "Recourd Found. Started Update/Insert Records Process"
                                                        , false, null);
                        }
                            

                        foreach (DataRow dr_New in dt_New_Update.Rows)
                        {
                            // The destination rows were already marked deleted above; the source
                            // row is only marked deleted in its working set and is never added to
                            // the destination.
                            if (dt_DataSync_Table_List_dstl_sync_recorddelete_only)
                            {
                                dr_New.Delete();
                            }
                            else if (dt_DataSync_Table_List_dstl_sync_delete_and_insert)
                            {
                                DataRow drDTN;
                                if (dt_DataSync_Table_List_dstl_sync_newrecords_only)
                                {
                                    // fieldResetDefaultValue edits dr_New in place and returns it,
                                    // so the reset values also show in dt_New_Update.
                                    drDTN = fieldResetDefaultValue(dt_DataSync_Field_List_dstl, dt_sourceFilterLocal, dr_New);
                                }
                                else
                                {
                                    drDTN = dr_New;
                                }
                                // Adding the ItemArray creates a new row in the Added state,
                                // copying values by position, and the save step turns it into an
                                // insert.
                                dt_sourceFilterLocal.Rows.Add(drDTN.ItemArray);
                            }
                            else
                            {
                                // Builds a key match for this one row; quoting follows the
                                // destination column types, so numeric keys are compared without
                                // quotes.
                                String dt_Filterfield = getPrimaryKeyWhereCondition(dt_locatServer_filter, dt_DataSync_Table_List_dstl_both_uniquevalue_fieldname, dr_New);
                                DataRow[] dtajrow = dt_sourceFilterLocal.Select(dt_Filterfield);
                                // No destination row has this key, so the row becomes an insert.
                                if (dtajrow.Length.Equals(0))
                                {
                                    
                                    DataRow drDTN;
                                    if (dt_DataSync_Table_List_dstl_sync_newrecords_only)
                                    {
                                        drDTN = fieldResetDefaultValue(dt_DataSync_Field_List_dstl, dt_sourceFilterLocal, dr_New);
                                    }
                                    else
                                    {
                                        drDTN = dr_New;
                                    }
                                    dt_sourceFilterLocal.Rows.Add(drDTN.ItemArray);
                                }
                                else if (!dt_DataSync_Table_List_dstl_sync_newrecords_only)
                                {
                                    DataRow dtre = dtajrow[0];
                                    foreach (DataColumn dc in dtdestinationFilter.Columns)
                                    {
                                        string dtre_columnName = dtre[dc.ColumnName].ToString();
                                        string dt_New_Update_columnName = dr_New[dc.ColumnName].ToString();

                                        // Byte arrays are always copied, because their text form
                                        // is only the type name and cannot show whether the
                                        // content changed.
                                        if (dc.DataType == typeof(byte[]))
                                        {
                                            dtre[dc.ColumnName] = dr_New[dc.ColumnName];
                                        }
                                        else if (!dtre_columnName.Equals(dt_New_Update_columnName))
                                        {
                                            bool tmp;
                                            // Only the existing value's text is normalised, so
                                            // "True" becomes "1" before the numeric comparison
                                            // below.
                                            if (bool.TryParse(dtre_columnName, out tmp))
                                            {
                                                dtre_columnName = dtre_columnName.ToLower().Trim().Equals("true") ? "1" : "0";
                                            }

                                            // Both texts are parsed as longs, and a failed parse
                                            // gives 0. For example, an existing 5 with a DBNull
                                            // new value compares 5 with 0 and writes 0.
                                            if (dc.DataType == typeof(short) || dc.DataType == typeof(int) || dc.DataType == typeof(long))
                                            {
                                                long _valueC = 0;
                                                long _valueN = 0;
                                                long.TryParse(dtre_columnName, out _valueC);
                                                long.TryParse(dt_New_Update_columnName, out _valueN);
                                                if (!_valueC.Equals(_valueN))
                                                {
                                                    dtre[dc.ColumnName] = _valueN;
                                                }
                                            }
                                            else if (dc.DataType == typeof(float) || dc.DataType == typeof(double) || dc.DataType == typeof(decimal))
                                            {
                                                // Parsed as doubles so that "1.50" and "1.5" compare
                                                // equal and cause no write.
                                                double _valueC = 0;
                                                double _valueN = 0;
                                                double.TryParse(dtre_columnName, out _valueC);
                                                double.TryParse(dt_New_Update_columnName, out _valueN);
                                                if (!_valueC.Equals(_valueN))
                                                {
                                                    dtre[dc.ColumnName] = _valueN;
                                                }
                                            }
                                            else if (dc.DataType == typeof(System.DateTime))
                                            {
                                                // An empty new date is skipped, so a NULL date in
                                                // the source never clears an existing destination
                                                // date.
                                                if (dt_New_Update_columnName != null && dt_New_Update_columnName != "")
                                                {
                                                    dtre[dc.ColumnName] = dt_New_Update_columnName;
                                                }
                                            }
                                            else
                                            {
                                                // Any other type is written from its text, and
                                                // DataRow converts it to the column's type on
                                                // assignment.
                                                dtre[dc.ColumnName] = dt_New_Update_columnName;
                                            }

                                        }
                                    }
                                }
                            }


                            // Writes one progress dot to the log for every processed row.
                            dataSyncExecuteLog.writeDot(rtb_Log, false);
                            if (pbar != null)
                            {
                                pbar.Refresh();
                                if (pbar.Value < pbar.Maximum)
                                    pbar.Value += 1;
                            }

                        }


                        // Collects the added, modified and deleted rows of the destination set; it
                        // returns null when nothing changed, so the null check is needed.
                        DataTable dtgetChanges = dt_sourceFilterLocal.GetChanges();
                        SqlTransaction sqlTran = null;
                        if (dtgetChanges != null && dtgetChanges.Rows.Count > 0)
                        {
                            try
                            {
                                lsCon = SQLConnection.Open(rs_scsb);
                                sqlTran = lsCon.BeginTransaction();
                                SqlDataAdapter sqlad = new SqlDataAdapter();
                                sqlad.SelectCommand = new SqlCommand(_query, lsCon, sqlTran);
                                // SqlCommandBuilder generates the insert and delete commands
                                // during Update from the select command; it needs a key or unique
                                // column in that select's result to build the update and delete.
                                SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(sqlad);

                                sqlad.Fill(dtgetChanges);
                                sqlad.UpdateCommand = cmdBuilder.GetUpdateCommand();
                                // All inserts, updates and deletes for the batch go through the
                                // one transaction, so they are either all committed or all rolled
                                // back.
                                sqlad.Update(dtgetChanges);

                                sqlTran.Commit();
                                SQLConnection.Close(lsCon);
                            }
                            catch (Exception ex)
                            {
                                // A failed rollback is ignored so that the original exception is
                                // the one rethrown and then logged by the outer catch.
                                if (sqlTran != null)
                                {
                                    try
                                    {
                                        sqlTran.Rollback();
                                    }
                                    catch
                                    { }
                                }
                                SQLConnection.Close(lsCon);
                                throw ex;
                            }
                            // The count shown is the batch number times this batch's change count.
                            // For example, the second batch with 40 changes out of 140 fetched
                            // rows shows "80/140".
                            dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "\t" + ((fvi + 1) * dt_New_Update.Rows.Count) + "/" + dt_remoteServer_Table.Rows.Count.ToString() + " records transferred."
                                                        , true, null);
                        }

                        else
                        {
                            dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, "Data No Changes.", false, null);
                            dataSyncExecuteLog.write(dt_DataSync_Table_List_Dstl_Description, rtb_Log, dt_DataSync_Table_List_Dstl_Description + " Data outbound Process Completed.", true, null);
                        }
                        sqlTran = null;
                        // The checkpoint advances after every batch, including batches with no
                        // changes, so a failure in a later batch keeps the progress already saved.
                        dr["Dstl_LastTSValue"] = dt_LastTSValue;
                        dr["Dstl_Last_DataSync_Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        
                        // Only the configuration row edited just above shows up as changed,
                        // because AcceptChanges at the end of each batch clears earlier edits.
                        DataTable dt_DataSync_Table_List_Changes = dt_DataSync_Table_List.GetChanges();
                        
                        if (dt_DataSync_Table_List_Changes != null)
                        {
                            foreach (DataRow dr_Changes in dt_DataSync_Table_List_Changes.Rows)
                            {
                                dt_DataSync_Table_List_Dstl_Id = System.Convert.ToInt32(dr_Changes["Dstl_Id"].ToString());
                                dt_DataSync_Table_List_Dstl_LastTSValue = System.Convert.ToInt64(dr_Changes["Dstl_LastTSValue"].ToString());

                                // For example, id 7 with checkpoint 5230 gives "update
                                // DataSync_Table_List set
                                // Dstl_LastTSValue=5230,Dstl_Last_DataSync_Date ='...' where
                                // Dstl_Id=7".
                                String query = "update DataSync_Table_List set" +
                                                " Dstl_LastTSValue=" + dt_DataSync_Table_List_Dstl_LastTSValue +
                                                ",Dstl_Last_DataSync_Date ='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" +
                                                " where Dstl_Id=" + dt_DataSync_Table_List_Dstl_Id + "";


                                sqlTran = null;
                                try
                                {
                                    lsCon = SQLConnection.Open(ls_scsb);
                                    sqlTran = lsCon.BeginTransaction();
                                    SqlCommand cmd = new SqlCommand(query, lsCon, sqlTran);
                                    cmd.ExecuteNonQuery();
                                    cmd.Dispose();

                                    sqlTran.Commit();
                                    SQLConnection.Close(lsCon);
                                }
                                catch (Exception ex)
                                {
                                    if (sqlTran != null)
                                    {
                                        sqlTran.Rollback();
                                    }
                                    SQLConnection.Close(lsCon);
                                    throw ex;
                                }
                            }
                            // Marks the checkpoint as saved so the next batch's GetChanges sees
                            // only its own edit.
                            dt_DataSync_Table_List.AcceptChanges();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees a normal return
                // even when the sync failed.
                dataSyncExecuteLog.write(_tagName, rtb_Log, "", false, ex);
            }
            finally
            {
                // Runs on every exit path, including after a save step's catch has already closed
                // and rethrown.
                SQLConnection.Close(lsCon);
            }
        }

        


        


        /// <summary>
        /// Used only when new-records-only is on: for each field flagged Dsfl_newrecord_reset it
        /// writes the configured default into dr, taking the column type from the table passed as
        /// dtdestinationFilter, and returns the same row.
        /// </summary>
        private static DataRow fieldResetDefaultValue(DataTable dt_DataSync_Field_List_dstl, DataTable dtdestinationFilter, DataRow dr)
        {
            DataRow[] dt_DataSync_Field_List_dstl_filtered = dt_DataSync_Field_List_dstl.Select("Dsfl_newrecord_reset=1");
            foreach (DataRow item in dt_DataSync_Field_List_dstl_filtered)
            {
                string dsfl_destination_fieldname = item["Dsfl_destination_fieldname"].ToString();
                string field_default_value = item["Dsfl_newrecord_defaultvalue"].ToString();
                // The indexer returns null for an unknown field name, so a reset field missing
                // from the destination table throws at the DataType check below.
                DataColumn column = dtdestinationFilter.Columns[dsfl_destination_fieldname];
                if (column.DataType == typeof(DateTime))
                {
                    DateTime value;
                    if (!DateTime.TryParse(field_default_value, out value))
                    {
                        // A default that does not parse as a date falls back to the current time.
                        value = DateTime.Now;
                    }
                    field_default_value = value.ToString();
                }
                else if (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(decimal) ||
                    column.DataType == typeof(byte) || column.DataType == typeof(short) || column.DataType == typeof(int) ||
                    column.DataType == typeof(long))
                {
                    // Every numeric type, decimals included, is parsed as a long, so a default of
                    // "2.5" fails to parse and becomes 0.
                    long value;
                    if (!long.TryParse(field_default_value, out value))
                    {
                        value = 0;
                    }
                    field_default_value = value.ToString();

                }
                // Text and other types get the configured default as written, and DataRow converts
                // it on assignment.
                dr[dsfl_destination_fieldname] = field_default_value;
            }
            return dr;
        }



        /// <summary>
        /// Builds an and-joined equality clause for one row's key fields, quoting non-numeric
        /// values and doubling their quotes. For example, keys "Id,Code" with 5 and O'Neil give
        /// "Id=5 and Code='O''Neil'".
        /// </summary>
        private static String getPrimaryKeyWhereCondition(DataTable dt, String primaryKeyFieldName, DataRow pkFieldValue)
        {
            String re = "";
            String[] primaryKeyFieldNames = primaryKeyFieldName.Split(',');
            for (int i = 0; i < primaryKeyFieldNames.Length; i++)
            {
                // The column is looked up in dt only for its type and name; the value is read from
                // pkFieldValue by the same name.
                DataColumn column = dt.Columns[primaryKeyFieldNames[i]];
                String fileldcots = "'";
                if (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(decimal) ||
                     column.DataType == typeof(byte) || column.DataType == typeof(short) || column.DataType == typeof(int) ||
                     column.DataType == typeof(long))
                {
                    fileldcots = "";
                }

                if (re.Length > 0)
                {
                    re += " and ";
                }
                re += column.ColumnName + "=" + fileldcots + pkFieldValue[column.ColumnName].ToString().Replace("'", "''") + fileldcots;
            }
            return re;
        }

        /// <summary>
        /// Splits the rows' key values into in-list clauses. A clause is emitted when chk rows
        /// have been gathered or the last row is reached, where chk is the lower of the row count and the batch size. For
        /// example, 3 rows with a batch size of 100 give chk 3 and one clause covering all three
        /// rows.
        /// </summary>
        private static List<String> getPrimaryKeyFieldValueCollection(DataTable dt, String primaryKeyFieldName, int everySyncOutBoundGetRecordCount)
        {
            // One working row per key field holds its name, its quote character and the values
            // gathered for the current batch.
            DataTable p_dt = new DataTable();
            p_dt.Columns.Add("FieldName", typeof(String));
            p_dt.Columns.Add("singleCots", typeof(String));
            p_dt.Columns.Add("FieldValues", typeof(String));
            String[] primaryKeyFieldNames = primaryKeyFieldName.Split(',');
            for (int i = 0; i < primaryKeyFieldNames.Length; i++)
            {
                DataColumn column = dt.Columns[primaryKeyFieldNames[i]];
                DataRow _dr = p_dt.NewRow();
                _dr["FieldName"] = primaryKeyFieldNames[i].ToString();
                _dr["singleCots"] = "'";
                _dr["FieldValues"] = "";

                if (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(decimal) ||
                     column.DataType == typeof(byte) || column.DataType == typeof(short) || column.DataType == typeof(int) ||
                     column.DataType == typeof(long))
                {
                    // Numeric key values are written without quotes, and all others are wrapped in
                    // single quotes.
                    _dr["singleCots"] = "";
                }

                p_dt.Rows.Add(_dr);
            }

            List<String> dt_remoteServer_Table_key_values = new List<String>();

            // A negative batch size falls back to 1000; zero has already been replaced with 100 by
            // sync.
            if (everySyncOutBoundGetRecordCount < 0)
            {
                everySyncOutBoundGetRecordCount = 1000;
            }

            int _rc = 0;
            string _rowConditions = "";
            int dttableCount = dt.Rows.Count;
            int chk = dttableCount;
            if (dttableCount > everySyncOutBoundGetRecordCount)
            {
                chk = everySyncOutBoundGetRecordCount;
            }

            // For example, 250 rows with a batch size of 100 give chk 100 and three clauses,
            // covering 100, 100 and 50 rows.
            foreach (DataRow dr in dt.Rows)
            {

                string fieldName = "";
                string fieldValues = "";
                string singleCots = "";
                string _pwhereCondition = "";
                string _rowTerm = "";
                _rc += 1;

                foreach (DataRow pdr in p_dt.Rows)
                {
                    fieldName = pdr["FieldName"].ToString().Trim();
                    fieldValues = pdr["FieldValues"].ToString().Trim();
                    singleCots = pdr["singleCots"].ToString();
                    if (fieldValues.Length > 0)
                    {
                        fieldValues = fieldValues + ",";
                    }
                    // Adds this row's value to each field's comma-separated list, quoted according
                    // to the field's type.
                    fieldValues = fieldValues + singleCots + dr[fieldName].ToString().Replace("'", "''") + singleCots;
                    pdr["FieldValues"] = fieldValues;
                    // The per-row term keeps the key values of each row together, since in lists
                    // alone would also match combinations that no fetched row has.
                    _rowTerm += (_rowTerm.Length > 0 ? " and " : "") + fieldName + "=" + singleCots + dr[fieldName].ToString().Replace("'", "''") + singleCots;
                    pdr.AcceptChanges();
                }
                _rowConditions += (_rowConditions.Length > 0 ? " or " : "") + "(" + _rowTerm + ")";


                // The last-row test compares row references, so the final partial batch is still
                // emitted even when _rc has not reached chk.
                if (_rc == chk || dr == dt.Rows[dttableCount - 1])
                {
                    foreach (DataRow pdr in p_dt.Rows)
                    {
                        fieldName = pdr["FieldName"].ToString().Trim();
                        fieldValues = pdr["FieldValues"].ToString().Trim();
                        if (_pwhereCondition.Length > 0)
                        {
                            _pwhereCondition = _pwhereCondition + " and ";
                        }
                        _pwhereCondition = _pwhereCondition + fieldName + " in (" + fieldValues + ")";
                    }
                    // The per-row terms are added only for composite keys. For example, keys A,B
                    // with rows (1,'x') and (2,'y') give "A in (1,2) and B in ('x','y') and ((A=1
                    // and B='x') or (A=2 and B='y'))".
                    if (p_dt.Rows.Count > 1)
                    {
                        _pwhereCondition = _pwhereCondition + " and (" + _rowConditions + ")";
                    }
                    dt_remoteServer_Table_key_values.Add(_pwhereCondition);
                    // The counter, row terms and value lists are cleared so the next batch starts
                    // empty.
                    _rc = 0;
                    _rowConditions = "";
                    foreach (DataRow pdr in p_dt.Rows)
                    {
                        pdr["FieldValues"] = "";
                        pdr.AcceptChanges();
                    }
                }
            }

            // Returns an empty list only when dt has no rows; otherwise the last row always emits
            // a clause.
            return dt_remoteServer_Table_key_values;

        }
    }   
}
