/*
 * Copies new rows for one DataSync_Table_List entry from the remote server into the local server.
 * It reads the entry, its field mappings and its child-table settings locally. It then selects
 * source rows newer than the stored timestamp, ordered by that timestamp. Each row gets its own
 * pair of transactions. A row that passes the duplicate check is only marked as synced; any other
 * row gets its parent and child rows inserted, after optional counters are drawn from local max
 * values. Dstl_LastTSValue advances after every row, so a failure leaves it at the last committed
 * row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Calleria.DataSync
{
    static class inBound
    {
        /// <summary>
        /// Every failure is caught at the bottom and written through dataSyncExecuteLog, so callers
        /// never see an exception. The first failing row also ends processing of the remaining
        /// rows.
        /// </summary>
        public static void sync(string ls_scsb, string rs_scsb, RichTextBox rtb_Log, ProgressBar pbar, long DataSyncTableListId, string filter_Dstl_SyncBound, string filter_Dstl_Server_Type)
        {
            string logHeader = "inBoundSync";
            try
            {
                // The two string filters have their single quotes doubled and the id is numeric.
                // Only Rows[0] is used below; if no active row matches, Rows[0] throws and the
                // error is logged.
                DataTable dtDst_Table_List = Calleria.Tools.Common.SQLDT.dataTable("select Dstl_Id, Dstl_Description, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order, Dstl_Source_Query_ViewName, Dstl_SyncBound, Dstl_Server_Type, isnull(Dstl_LastTSValue,0) as Dstl_LastTSValue, Dstl_AfterSync_RowDelete_RemoteServer, Dstl_Sync_NewRecords_Only, Dstl_Sync_DeleteAndInsert, Dstl_Sync_RecordDelete_Only, Dstl_Last_DataSync_Date, Dstl_IB_Found_MaxValue_Setting, Dstl_IB_Found_Child_Table, dstl_source_query_view_where, dstl_duplicate_key_validation, dstl_source_sql_type, dstl_source_usp_usf_argument from DataSync_Table_List where Dstl_Active=1 and Dstl_Id=" + DataSyncTableListId + " and Dstl_SyncBound='" + (filter_Dstl_SyncBound ?? "").Replace("'", "''") + "' and Dstl_Server_Type ='" + (filter_Dstl_Server_Type ?? "").Replace("'", "''") + "' order by Dstl_Order", ls_scsb);
                foreach (DataColumn col in dtDst_Table_List.Columns)
                {
                    // Columns loaded from a query can come back read-only, and Dstl_LastTSValue
                    // and Dstl_Last_DataSync_Date are assigned on the cached row later.
                    col.ReadOnly = false;
                }

                int iDstl_Id = 0;
                string sbDstl_Destination_Tablename = "";
                string sbDstl_Both_Timestamp_Fieldname = "";
                string sbDstl_Source_Query_ViewName = "";
                string dstl_source_query_view_where = "";
                string dstl_source_usp_usf_argument = "";
                string dstl_SyncBound = "";
                string dstl_Server_Type = "";
                long iDstl_LastTSValue = 0;
                string sdstl_AfterSync_RowDelete_RemoteServer = "";
                bool bDstl_Sync_NewRecords_Only = false;
                bool bDstl_Sync_DeleteAndInsert = false;
                bool bDstl_Sync_RecordDelete_Only = false;
                string dstl_Description = "";
                logHeader = "inBoundSync";
                bool bDstl_IB_Found_MaxValue_Setting = false;
                bool bDstl_IB_Found_Child_Table = false;
                string dstl_duplicate_key_validation = "";
                string dstl_source_sql_type = "";

                DataRow drDst_Table_List = dtDst_Table_List.Rows[0];
                if (drDst_Table_List.ItemArray.Length > 0)
                {
                    iDstl_Id = Convert.ToInt32(drDst_Table_List["Dstl_Id"].ToString());
                    sbDstl_Destination_Tablename = drDst_Table_List["Dstl_Destination_Tablename"].ToString();
                    sbDstl_Both_Timestamp_Fieldname = drDst_Table_List["Dstl_Both_Timestamp_Fieldname"].ToString();
                    string sbDstl_Both_UniqueValue_Fieldname = drDst_Table_List["Dstl_Both_UniqueValue_Fieldname"].ToString();
                    int iDstl_Order = Convert.ToInt32(drDst_Table_List["Dstl_Order"].ToString());
                    sbDstl_Source_Query_ViewName = drDst_Table_List["Dstl_Source_Query_ViewName"].ToString();
                    dstl_source_query_view_where = drDst_Table_List["dstl_source_query_view_where"].ToString();
                    dstl_source_usp_usf_argument = drDst_Table_List["dstl_source_usp_usf_argument"].ToString();
                    dstl_SyncBound = drDst_Table_List["Dstl_SyncBound"].ToString();
                    dstl_Server_Type = drDst_Table_List["Dstl_Server_Type"].ToString();
                    iDstl_LastTSValue = Convert.ToInt64(drDst_Table_List["Dstl_LastTSValue"].ToString());
                    sdstl_AfterSync_RowDelete_RemoteServer = drDst_Table_List["Dstl_AfterSync_RowDelete_RemoteServer"].ToString();
                    bDstl_Sync_NewRecords_Only = Convert.ToBoolean(drDst_Table_List["Dstl_Sync_NewRecords_Only"].ToString());
                    bDstl_Sync_DeleteAndInsert = Convert.ToBoolean(drDst_Table_List["Dstl_Sync_DeleteAndInsert"].ToString());
                    bDstl_Sync_RecordDelete_Only = Convert.ToBoolean(drDst_Table_List["Dstl_Sync_RecordDelete_Only"].ToString());
                    dstl_Description = drDst_Table_List["Dstl_Description"].ToString();
                    // Once the entry is read, log messages carry its description instead of the
                    // generic header.
                    logHeader = dstl_Description;
                    bDstl_IB_Found_MaxValue_Setting = Convert.ToBoolean(drDst_Table_List["Dstl_IB_Found_MaxValue_Setting"].ToString());
                    bDstl_IB_Found_Child_Table = Convert.ToBoolean(drDst_Table_List["Dstl_IB_Found_Child_Table"].ToString());
                    dstl_duplicate_key_validation = drDst_Table_List["dstl_duplicate_key_validation"].ToString();
                    dstl_source_sql_type = drDst_Table_List["dstl_source_sql_type"].ToString();
                }

                if (sbDstl_Destination_Tablename.Equals("") && sbDstl_Both_Timestamp_Fieldname.Equals(""))
                {
                    throw new Exception("Table Name and Timestamp Field Name is empty. Unable to continue all data sync process");
                }
                if (sbDstl_Destination_Tablename.Equals(""))
                {
                    throw new Exception("Table Name is empty. Unable to continue all data sync process");
                }
                if (sbDstl_Destination_Tablename.Equals("") && sbDstl_Both_Timestamp_Fieldname.Equals(""))
                {
                    throw new Exception("Timestamp Field Name is empty. Unable to continue all data sync process");
                }
                // Parent mappings use prefix 'dstl'; child mappings are loaded later with prefix
                // 'dsctl' and the child setting's id.
                DataTable dtDst_Field_List = Calleria.Tools.Common.SQLDT.dataTable("select Dsfl_dstl_id, Dsfl_source_fieldname, Dsfl_destination_fieldname, Dsfl_newrecord_reset, Dsfl_newrecord_defaultvalue, dsfl_generate_xml, Dsfl_generate_binary, Dsfl_generate_binary_type, dsfl_execute_script from DataSync_Field_List where Dsfl_table_prefix='dstl' and Dsfl_dstl_id=" + iDstl_Id + " order by Dsfl_source_fieldname", ls_scsb);
    

                DataTable dtField = new DataTable();
                dtField.Columns.Add("TableName", typeof(System.String));
                dtField.Columns.Add("FieldNameCollection", typeof(System.String));
 
                // The source column list is used in the remote SELECT, and the destination list is
                // kept per table in dtField.
                string sSource_Dr_FieldNameCollection = dataSyncFieldList.get(dtDst_Field_List, dataSyncFieldList.getFieldName.source);

                DataRow dr = dtField.NewRow();
                dr["TableName"] = sbDstl_Destination_Tablename;
                dr["FieldNameCollection"] = dataSyncFieldList.get(dtDst_Field_List, dataSyncFieldList.getFieldName.destination);

                dtField.Rows.Add(dr);

 
                // The timestamp field is always used as (field+0). The same expression is returned
                // as timestampvalue, so the value later stored in Dstl_LastTSValue is directly
                // comparable with this filter.
                string wherecondition=" where (" + sbDstl_Both_Timestamp_Fieldname + "+0) >" + iDstl_LastTSValue + "";
                if (dstl_source_query_view_where.Trim().Length > 0)
                {
                    wherecondition += " and " + dstl_source_query_view_where;
                }                

                // For fields "Code,Qty", timestamp field ts, view vOrders and LastTS 100, this
                // yields "select Code,Qty,ts+0 as timestampvalue from vOrders where (ts+0) >100
                // order by (ts+0)". Ascending order lets LastTSValue advance row by row.
                string sourceSQLText = "select " + sSource_Dr_FieldNameCollection + "," + sbDstl_Both_Timestamp_Fieldname + "+0 as timestampvalue from " + sbDstl_Source_Query_ViewName + wherecondition + " order by (" + sbDstl_Both_Timestamp_Fieldname + "+0)";

 
                DataTable dtSource_Table = Calleria.Tools.Common.SQLDT.dataTable(sourceSQLText, rs_scsb, 5000);
                // Child-table settings are loaded once and reused for every source row.
                DataTable dtDataSciChiledTableList = Calleria.Tools.Common.SQLDT.dataTable("select dsctl_dstl_id, dsctl_id, dsctl_table_name, dsctl_where_condition, dsctl_update_field_list from DataSync_Chiled_Table_List where dsctl_Active=1 and dsctl_dstl_id=" + iDstl_Id + "", ls_scsb);


                #region AfterSync_Destination_Server RowDelete
                // Rows are handled one at a time. With stored LastTS 100 and rows at 101 and 105,
                // a failure on 105 leaves 101 committed, and the next run selects from 105 again.
                foreach (DataRow sourceDr in dtSource_Table.Rows)
                {
                    {
                        // True means the row will be inserted; the duplicate check below clears it
                        // when a matching record already exists.
                        bool afterSyncRowDelete = true;
                        if (!dstl_duplicate_key_validation.Trim().Equals(""))
                        {
                            // The validation text is bound with this source row's values. With
                            // "where Code=@Code" and Code A'B, it becomes "where Code='A''B'".
                            string where_condition = bindValues(dstl_duplicate_key_validation.Trim(), sourceDr);

                            DataTable dtSource_Table_Duplicate = new DataTable();
                            // A bound text containing "where " is treated as a filter on the
                            // source view run against the local server. Any other text is run as a
                            // complete query.
                            if (where_condition.Contains("where "))
                            {
                                dtSource_Table_Duplicate = Calleria.Tools.Common.SQLDT.dataTable("select * from " + sbDstl_Source_Query_ViewName + " with(nolock) " + where_condition, ls_scsb);
                            }
                            else
                            {
                                dtSource_Table_Duplicate = Calleria.Tools.Common.SQLDT.dataTable( where_condition, ls_scsb);
                            }

                            // A match means the record already exists locally. The row is then
                            // only recorded as synced by advancing LastTSValue, and it is not
                            // inserted.
                            if(dtSource_Table_Duplicate.Rows.Count>0)
                            {
                                long iSync_from_timestampvalue = Convert.ToInt64(sourceDr["timestampvalue"].ToString());

                                SqlConnection scDSC = Calleria.Tools.Common.SQLConnection.Open(rs_scsb);
                                SqlTransaction strnDSC = scDSC.BeginTransaction();

                                SqlConnection scsb = Calleria.Tools.Common.SQLConnection.Open(ls_scsb);
                                SqlTransaction trnsb = scsb.BeginTransaction();

                                try
                                {
                                    drDst_Table_List["Dstl_LastTSValue"] = iSync_from_timestampvalue;
                                    drDst_Table_List["Dstl_Last_DataSync_Date"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                    // GetChanges returns only rows modified since the last
                                    // AcceptChanges. AcceptChanges then clears the flags, so each
                                    // update statement reflects the latest assignment.
                                    DataTable dtlTaleHasChange = dtDst_Table_List.GetChanges();
                                    if (dtlTaleHasChange != null)
                                    {
                                        foreach (DataRow drChanged in dtlTaleHasChange.Rows)
                                        {
                                            iDstl_Id = Convert.ToInt32(drChanged["Dstl_Id"].ToString());
                                            iDstl_LastTSValue = Convert.ToInt64(drChanged["Dstl_LastTSValue"].ToString());

                                            string sqlLastTSUpdateDateTime = "update DataSync_Table_List set Dstl_LastTSValue=" + iDstl_LastTSValue + ",Dstl_Last_DataSync_Date ='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where Dstl_Id=" + iDstl_Id + "";
                                            SqlCommand cmdsqlTDS = new SqlCommand(sqlLastTSUpdateDateTime, scsb, trnsb);
                                            cmdsqlTDS.ExecuteNonQuery();
                                            cmdsqlTDS.Dispose();
                                        }
                                        dtDst_Table_List.AcceptChanges();
                                    }

                                    // The local transaction, which holds the timestamp update,
                                    // commits before the remote one.
                                    trnsb.Commit();
                                    Calleria.Tools.Common.SQLConnection.Close(scsb);
                                    strnDSC.Commit();
                                    Calleria.Tools.Common.SQLConnection.Close(scDSC);
                                }
                                catch (Exception e)
                                {
                                    try { trnsb.Rollback(); strnDSC.Rollback(); } catch { }
                                    Calleria.Tools.Common.SQLConnection.Close(scsb);
                                    Calleria.Tools.Common.SQLConnection.Close(scDSC);
                                    throw e;
                                }
                                afterSyncRowDelete = false;
                            }
                            
                            
                        }

                        if (afterSyncRowDelete)
                        {
                            #region 
                            // The two lists are filled in the same order, so index i of
                            // childInsertDataTable always pairs with index i of
                            // childTFNLDataTable.
                            List<DataTable> childInsertDataTable = new List<DataTable>();
                            List<DataTable> childTFNLDataTable = new List<DataTable>();
                            int iDsctl_id = 0;
                            string dsctl_table_name = "";
                            string dsctl_where_condition = "";
                            string dsctl_update_field_list = "";
 
                            // Holds fixed child-column assignments as
                            // TableName/FieldName/FieldValue. A FieldValue of the form @name can
                            // later be overwritten by a counter drawn for that field.
                            DataTable dtValueCollection = new DataTable();
                            dtValueCollection.Columns.Add("TableName", typeof(System.String));
                            dtValueCollection.Columns.Add("FieldName", typeof(System.String));
                            dtValueCollection.Columns.Add("FieldValue", typeof(System.String));
                            
                            foreach (DataRow drDataSciChiledTableList in dtDataSciChiledTableList.Rows)
                            {
                                int iDsctl_dsd_id = Convert.ToInt32(drDataSciChiledTableList["dsctl_dstl_id"].ToString());
                                iDsctl_id = Convert.ToInt32(drDataSciChiledTableList["dsctl_id"].ToString());
                                dsctl_table_name = drDataSciChiledTableList["dsctl_table_name"].ToString();
                                dsctl_where_condition = drDataSciChiledTableList["dsctl_where_condition"].ToString();
                                dsctl_update_field_list = drDataSciChiledTableList["dsctl_update_field_list"].ToString();

 
                                // This is " Where ..." bound with source-row values, or empty,
                                // which selects the whole child table.
                                string sqlwhere = fieldValue.replace(dsctl_where_condition, sourceDr);

                                if (!dsctl_update_field_list.Trim().Equals(""))
                                {
                                    // Each comma-separated entry must contain '='.
                                    // "Parent_No=@Pos_No,Status=1" gives two assignments; an entry
                                    // without '=' throws on index 1.
                                    string[] updateFields = dsctl_update_field_list.Split(',');

                                    for (int i = 0; i < updateFields.Length; i++)
                                    {
                                        string[] updateFieldValue = updateFields[i].Split('=');

                                        DataRow drV1 = dtValueCollection.NewRow();
                                        drV1["TableName"] = dsctl_table_name;
                                        drV1["FieldName"] = updateFieldValue[0].ToString();
                                        drV1["FieldValue"] = updateFieldValue[1].ToString();
                                        dtValueCollection.Rows.Add(drV1);

                                    }
                                }

                                DataTable dtDst_Field_List_child = Calleria.Tools.Common.SQLDT.dataTable("select Dsfl_dstl_id, Dsfl_source_fieldname, Dsfl_destination_fieldname, Dsfl_newrecord_reset, Dsfl_newrecord_defaultvalue, dsfl_generate_xml, Dsfl_generate_binary, Dsfl_generate_binary_type, dsfl_execute_script from DataSync_Field_List where Dsfl_table_prefix='dsctl' and Dsfl_dstl_id=" + iDsctl_id + " order by Dsfl_source_fieldname", ls_scsb);
                                dtDst_Field_List_child.TableName = dsctl_table_name;
                                childTFNLDataTable.Add(dtDst_Field_List_child);
                                string sSource_Dr_FieldNameCollection_child = dataSyncFieldList.get(dtDst_Field_List_child, dataSyncFieldList.getFieldName.source);

                                // Child rows are read from the remote server with their source
                                // column names and are renamed just before insertion.
                                sourceSQLText = "select " + sSource_Dr_FieldNameCollection_child + " from " + dsctl_table_name + sqlwhere + "";

                                DataRow drCD = dtField.NewRow();
                                drCD["TableName"] = dsctl_table_name;
                                drCD["FieldNameCollection"] = dataSyncFieldList.get(dtDst_Field_List_child, dataSyncFieldList.getFieldName.destination);
                                dtField.Rows.Add(drCD);

                                DataTable dtDataSciChiledSource_Table = Calleria.Tools.Common.SQLDT.dataTable(sourceSQLText, rs_scsb, 5000);
                                dtDataSciChiledSource_Table.TableName = dsctl_table_name;
                                childInsertDataTable.Add(dtDataSciChiledSource_Table);
                            }
                            #endregion

                            long iSync_from_timestampvalue = Convert.ToInt64(sourceDr["timestampvalue"].ToString());
                            

                            // Clone copies only the schema, so the imported single row can be
                            // renamed and altered without touching dtSource_Table.
                            DataTable dtInsertSourceRow = dtSource_Table.Clone();
                            dtInsertSourceRow.ImportRow(sourceDr);
                            dtInsertSourceRow = FieldNameReplace.sourceFieldNameConvertToDestinationFieldName(dtDst_Field_List, dtInsertSourceRow);
                            // Every remaining non-auto-increment column becomes an insert column,
                            // so the helper timestampvalue column must be dropped.
                            dtInsertSourceRow.Columns.Remove("timestampvalue");

                            SqlConnection scDSC = Calleria.Tools.Common.SQLConnection.Open(rs_scsb);
                            SqlTransaction strnDSC = scDSC.BeginTransaction();

                            SqlConnection scsb = Calleria.Tools.Common.SQLConnection.Open(ls_scsb);
                            SqlTransaction trnsb = scsb.BeginTransaction();

                            // Becomes true after the first max-value statement runs in the local
                            // transaction. The catch block uses it to decide whether to roll back.
                            bool bSqlTransaction = false;
                            try
                            {
                                #region Read Row Values from Source tables
                                foreach (DataRow dr1 in dtInsertSourceRow.Rows)
                                {
                                    #region  find maxvalue setting in table and replace with over all filter fields
                                    // Counter settings for this entry are read through the plain
                                    // local connection string, not the open transaction.
                                    DataTable dtF1 = Calleria.Tools.Common.SQLDT.dataTable("select dsmfs_Dstl_Id, dsmfs_LServer_Field_Name, dsmfs_LServer_GetMax_TableName, dsmfs_LServer_GetMax_FieldName, dsmfs_LServer_where_condition, dsmfs_RServer_Field_Name from DataSync_MaxValue_Field_Setting where dsmfs_Dstl_Id=" + iDstl_Id + "", ls_scsb);

                                    foreach (DataRow drF1 in dtF1.Rows)
                                    {
                                        int idsmfs_Dstl_Id = Convert.ToInt32(drF1["dsmfs_Dstl_Id"].ToString());
                                        string dsmfs_LServer_Field_Name = drF1["dsmfs_LServer_Field_Name"].ToString();
                                        string dsmfs_LServer_GetMax_TableName = drF1["dsmfs_LServer_GetMax_TableName"].ToString();
                                        string dsmfs_LServer_GetMax_FieldName = drF1["dsmfs_LServer_GetMax_FieldName"].ToString();
                                        string dsmfs_LServer_where_condition = drF1["dsmfs_LServer_where_condition"].ToString();
                                        string dsmfs_RServer_Field_Name = drF1["dsmfs_RServer_Field_Name"].ToString();
                                        // The where condition is bound with the destination-side
                                        // row, so its @names refer to the converted column names.
                                        string sqlwhere = fieldValue.replace(dsmfs_LServer_where_condition, dr1);

                                        if (!bSqlTransaction)
                                        {

                                            // Runs once per source row, before the first max read.
                                            // It writes the GetMax field back to itself on the
                                            // matching rows inside trnsb, so those rows are
                                            // changed within this transaction before they are
                                            // read.
                                            string sqlMAXupdate = "update " + dsmfs_LServer_GetMax_TableName + " set " + dsmfs_LServer_GetMax_FieldName + " = " + dsmfs_LServer_GetMax_FieldName + "  " + sqlwhere + "";
                                            SqlCommand cmdsqlm = new SqlCommand(sqlMAXupdate, scsb, trnsb);
                                            cmdsqlm.ExecuteNonQuery();
                                            bSqlTransaction = true;
                                        }


                                        string sqlmax = "select " + dsmfs_LServer_GetMax_FieldName + " from " + dsmfs_LServer_GetMax_TableName + sqlwhere + "";
                                        SqlCommand cmdsqlmx = new SqlCommand(sqlmax, scsb, trnsb);
                                        // ExecuteScalar returns null when no row matches, and the
                                        // counter then starts from 0. For example, a stored 17
                                        // becomes 18, and no match gives 1.
                                        object otpos = cmdsqlmx.ExecuteScalar();

                                        long iPOSNo = 0;

                                        if (otpos != null)
                                        {
                                            iPOSNo = Convert.ToInt64(otpos.ToString());
                                        }

                                        iPOSNo = iPOSNo + 1;
                                        dr1[dsmfs_LServer_Field_Name] = iPOSNo;
                                        cmdsqlmx.Dispose();

                                        // The incremented value is written back in the same
                                        // transaction, so a rollback also undoes the counter
                                        // change.
                                        string updateMaxSQL = "update " + dsmfs_LServer_GetMax_TableName + " set " + dsmfs_LServer_GetMax_FieldName + "=" + iPOSNo + "" + sqlwhere + "";
                                        cmdsqlmx = new SqlCommand(updateMaxSQL, scsb, trnsb);
                                        cmdsqlmx.ExecuteNonQuery();
                                        cmdsqlmx.Dispose();

                                        // Child assignments written as @FieldName receive the new
                                        // counter, so child rows carry the same number as the
                                        // parent.
                                        DataRow[] drVCs = dtValueCollection.Select("FieldValue='@" + dsmfs_LServer_Field_Name + "'");
                                        foreach (DataRow drVC in drVCs)
                                        {
                                            drVC["FieldValue"] = iPOSNo;
                                        }
                                    }
                                    #endregion



                                    #region SQL Insert
                                    List<DataTable> dtInsertTables = new List<DataTable>();

                                    // The parent table takes the destination table name, which
                                    // BuildInsertSQL uses as the insert target.
                                    DataTable dtSource_Table_Parent = dtInsertSourceRow.Clone();
                                    dtSource_Table_Parent.TableName = sbDstl_Destination_Tablename;
                                    dtSource_Table_Parent.ImportRow(dr1);

                                    dtInsertTables.Add(dtSource_Table_Parent);
                                    // Child tables are renamed to destination columns, then every
                                    // fixed assignment for that table is written into all of its
                                    // rows, as strings.
                                    for (int iListDT = 0; iListDT < childInsertDataTable.Count; iListDT++)
                                    {
                                        DataTable dtCDM1 = FieldNameReplace.sourceFieldNameConvertToDestinationFieldName(childTFNLDataTable[iListDT], childInsertDataTable[iListDT]);

                                        DataRow[] drValueCollection = dtValueCollection.Select("tablename='" + dtCDM1.TableName + "'");

                                        foreach (DataRow dr4 in drValueCollection)
                                        {
                                            foreach (DataRow dr5 in dtCDM1.Rows)
                                            {
                                                dr5[dr4["FieldName"].ToString()] = dr4["FieldValue"].ToString();
                                            }
                                        }


                                        dtInsertTables.Add(dtCDM1);
                                    }



                                    // The parent insert comes first, then the child tables in
                                    // their settings order, all within the local transaction.
                                    for (int iListDT = 0; iListDT < dtInsertTables.Count; iListDT++)
                                    {
                                        string tableName = dtInsertTables[iListDT].TableName;
                                        // The insert SQL is built once per table. Each row then
                                        // gets a new command whose parameters are named @column,
                                        // matching the placeholders BuildInsertSQL writes.
                                        DataTable tbl = dtInsertTables[iListDT].Copy();

                                        string ctcInsertSQL = BuildInsertSQL(tbl);

                                        foreach (DataRow row in tbl.Rows)
                                        {
                                            SqlCommand ctcInsertCmd = new SqlCommand(ctcInsertSQL, scsb, trnsb);

                                            foreach (DataColumn column in tbl.Columns)
                                            {
                                                string Cname = column.ColumnName;
                                                string ParmName = "@" + Cname;
                                                SqlParameter p1 = new SqlParameter( ParmName,
                                                    row[Cname]);
                                                p1.Direction = ParameterDirection.Input;
                                                p1.ParameterName = ParmName;
                                                p1.SourceColumn = Cname;
                                                p1.SourceVersion = DataRowVersion.Current;
                                                ctcInsertCmd.Parameters.Add(p1);

                                            }
                                            ctcInsertCmd.CommandType = CommandType.Text;
                                            // ExecuteScalar returns the new identity when the
                                            // table has an auto-increment column; the value is not
                                            // used.
                                            ctcInsertCmd.ExecuteScalar();
                                        }
                                    }
                                    #endregion

                                    // The watermark is moved to this row's timestampvalue and
                                    // saved in the same local transaction as the inserts. Data and
                                    // watermark commit together.
                                    drDst_Table_List["Dstl_LastTSValue"] = iSync_from_timestampvalue;
                                    drDst_Table_List["Dstl_Last_DataSync_Date"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                    DataTable dtlTaleHasChange = dtDst_Table_List.GetChanges();
                                    if (dtlTaleHasChange != null)
                                    {
                                        foreach (DataRow drChanged in dtlTaleHasChange.Rows)
                                        {
                                            iDstl_Id = Convert.ToInt32(drChanged["Dstl_Id"].ToString());
                                            iDstl_LastTSValue = Convert.ToInt64(drChanged["Dstl_LastTSValue"].ToString());

                                            string sqlLastTSUpdateDateTime = "update DataSync_Table_List set Dstl_LastTSValue=" + iDstl_LastTSValue + ",Dstl_Last_DataSync_Date ='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where Dstl_Id=" + iDstl_Id + "";
                                            SqlCommand cmdsqlTDS = new SqlCommand(sqlLastTSUpdateDateTime, scsb, trnsb);
                                            cmdsqlTDS.ExecuteNonQuery();
                                            cmdsqlTDS.Dispose();
                                        }
                                        dtDst_Table_List.AcceptChanges();
                                    }
                                    #endregion


                                    trnsb.Commit();
                                    Calleria.Tools.Common.SQLConnection.Close(scsb);
                                    strnDSC.Commit();
                                    Calleria.Tools.Common.SQLConnection.Close(scDSC);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Rollback is tried only after a max-value statement has run, and
                                // only on connections still open. Both connections are then closed
                                // and the error is rethrown to the outer catch.
                                if (bSqlTransaction)
                                {
                                    if (scsb.State == ConnectionState.Open)
                                    {
                                        trnsb.Rollback();
                                    }
                                    if (scDSC.State == ConnectionState.Open)
                                    {
                                        strnDSC.Rollback();
                                    }
                                }
                                Calleria.Tools.Common.SQLConnection.Close(scsb);
                                Calleria.Tools.Common.SQLConnection.Close(scDSC);
                                throw ex;

                            }
                        }
                            
                    }

                }
                #endregion

            }

            catch (Exception ex)
            {
                dataSyncExecuteLog.write(logHeader, rtb_Log, "", false, ex);
            }

        }







        private static string bindValues(string sql, DataRow dr)
        {
            return Regex.Replace(sql, @"@(\w+)", m =>
            {
                string name = m.Groups[1].Value;
                if (!dr.Table.Columns.Contains(name))
                {
                    return m.Value;
                }
                string value = dr[name].ToString().Replace("'", "''");
                bool quoted = m.Index > 0 && sql[m.Index - 1] == '\'';
                return quoted ? value : "'" + value + "'";
            });
        }

        /// <summary>
        /// Produces a parameterised INSERT from the table's name and columns. Auto-increment
        /// columns are left out of the column list. When such a column exists, a SELECT of
        /// scope_identity() cast to the matching SQL type is appended.
        /// </summary>
        public static string BuildInsertSQL(DataTable table)
        {
            StringBuilder cols = new StringBuilder("insert into " + table.TableName + " (");
            StringBuilder vals = new StringBuilder("values(");

            bool first = true;
            // When several columns are auto-increment, pkType comes from the last one.
            bool hasPK = false;
            string pkType = null;
            foreach (DataColumn column in table.Columns)
            {
                if (column.AutoIncrement)
                {
                    hasPK = true;
                    // Int16, SByte, Int64 and Decimal map to their SQL types. Any other type,
                    // including Int32, is cast as int.
                    switch (column.DataType.Name)
                    {
                        case "Int16":
                            pkType = "smallint";
                            break;
                        case "SByte":
                            pkType = "tinyint";
                            break;
                        case "Int64":
                            pkType = "bigint";
                            break;
                        case "Decimal":
                            pkType = "decimal";
                            break;
                        default:
                            pkType = "int";
                            break;
                    }

                }
                else
                {
                    // Commas go before every column except the first, so both lists stay aligned.
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        cols.Append(", ");
                        vals.Append(", ");
                    }
                    cols.Append(column.ColumnName);
                    vals.Append("@");
                    vals.Append(column.ColumnName);
                }
            }
            cols.Append(") ");
            cols.Append(vals.ToString());
            cols.Append(")");

            // For table Orders with Id (Int64, auto-increment), Code and Qty, the result is
            // "insert into Orders (Code, Qty) values(@Code, @Qty); SELECT CAST(scope_identity() AS
            // bigint)".
            if (hasPK)
            {
                cols.Append("; SELECT CAST(scope_identity() AS ");
                cols.Append(pkType);
                cols.Append(")");
            }

            return cols.ToString();
        }
    }
}
