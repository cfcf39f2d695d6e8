/*
 * Turns incoming JSON rows into parameterised SQL statements and runs them as one transaction.
 * SplitUpdateInsertDataTable matches each JSON row to database rows by the primary-key fields. It
 * emits an update holding only the changed, non-excluded columns for each differing match, and an
 * insert when nothing matches; each statement comes with its named parameters. RecordUpdateInsert
 * then executes that list in order on a new connection, adjusting datetime and empty values from
 * the column-type tables it receives. It commits only when every statement succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using Calleria.Activation;
using Calleria.Combinatorics;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public static class HQOutletDatasyncCommon
    {
        public static List<Tuple<string, List<Tuple<string, object>>>> SplitUpdateInsertDataTable(ref DataTable JsonDataTable, ref DataTable FromDatabaseDataTable, ref string[] pkc_fields_array, ref DataTable dtExcludeColumn)
        {
            DataTable dataTable = FromDatabaseDataTable.Clone();
            List<Tuple<string, List<Tuple<string, object>>>> tupleList = new List<Tuple<string, List<Tuple<string, object>>>>();
            foreach (DataRow jsonRow in JsonDataTable.Rows)
            {
                string selectFilter = "";
                string sqlWhere = "";
                List<Tuple<string, object>> whereParams = new List<Tuple<string, object>>();
                // The key fields also serve as the sort order for the Select below.
                string keySort = string.Join(",", pkc_fields_array);
                foreach (string keyField in pkc_fields_array)
                {
                    string keyValue = jsonRow[keyField].ToString();
                    // selectFilter is a DataTable.Select filter, so quotes are doubled here;
                    // sqlWhere is the parameterised form of the same key match for SQL Server.
                    selectFilter = selectFilter + (selectFilter.Length > 0 ? " and " : "") + keyField + "='" + keyValue.Replace("'", "''") + "'";
                    sqlWhere = sqlWhere + (sqlWhere.Length > 0 ? " and " : "") + keyField + "=@pk_" + keyField;
                    whereParams.Add(new Tuple<string, object>("@pk_" + keyField, keyValue));
                }
                string updateExcludeFields = "";
                string insertExcludeFields = "";
                // The field names of every exclude row of each kind are kept; "B" counts for both
                // update and insert, because both string tests contain it.
                foreach (DataRow excludeRow in dtExcludeColumn.Rows)
                {
                    string excludeStatement = excludeRow["hodsec_exclude_statement"].ToString();
                    if ("B,U".Contains(excludeStatement))
                        updateExcludeFields += "," + excludeRow["hodsec_field_name"].ToString();
                    if ("B,I".Contains(excludeStatement))
                        insertExcludeFields += "," + excludeRow["hodsec_field_name"].ToString();
                }
                // Matching uses the text form of each key value, so every stored row whose keys
                // print the same as the JSON row's is taken, and each such row can get its own
                // update.
                DataRow[] dataRowArray = FromDatabaseDataTable.Select(selectFilter, keySort);
                if (dataRowArray.Length != 0)
                {
                    foreach (DataRow dataRow in dataRowArray)
                    {
                        // Quick whole-row test: identical item arrays produce no statement. It
                        // compares by position, so a JSON table with a different column order or
                        // count falls through to the column-by-column check, which then decides.
                        if (!dataRow.ItemArray.SequenceEqual(jsonRow.ItemArray))
                        {
                            List<string> stringList = new List<string>();
                            List<Tuple<string, object>> statementParams = new List<Tuple<string, object>>();
                            foreach (DataColumn column in FromDatabaseDataTable.Columns)
                            {
                                string databaseValue = dataRow[column.ColumnName].ToString();
                                string jsonValue = jsonRow[column.ColumnName].ToString();
                                // A null differs from an empty string and is passed as DBNull, so it
                                // is stored as NULL. Exclusion uses substring matching, so a column
                                // whose name sits inside the excluded name is also skipped.
                                if ((!databaseValue.Equals(jsonValue) || dataRow.IsNull(column.ColumnName) != jsonRow.IsNull(column.ColumnName)) && !updateExcludeFields.ToLower().Contains(column.ColumnName.ToLower()))
                                {
                                    stringList.Add(column.ColumnName + "= @" + column.ColumnName);
                                    statementParams.Add(new Tuple<string, object>("@" + column.ColumnName, jsonRow.IsNull(column.ColumnName) ? (object)DBNull.Value : jsonValue));
                                }
                            }
                            // A row that differs only in excluded columns, or only in values whose
                            // text is the same, produces no statement.
                            if (stringList.Count > 0)
                            {
                                statementParams.AddRange(whereParams);
                                // The key parameters follow the changed columns. An empty key list
                                // gives an empty Select filter that matches every stored row, and
                                // updates without a where clause.
                                string updateSql = "update " + FromDatabaseDataTable.TableName + " set " + string.Join(",", stringList) + (sqlWhere.Trim().Length > 0 ? " where " + sqlWhere : "");
                                tupleList.Add(new Tuple<string, List<Tuple<string, object>>>(updateSql, statementParams));
                            }
                        }
                    }
                }
                else
                {
                    // No stored row has these keys, so every non-excluded column goes into the
                    // insert, with nulls sent as DBNull.
                    List<string> stringList = new List<string>();
                    List<Tuple<string, object>> statementParams = new List<Tuple<string, object>>();
                    foreach (DataColumn column in FromDatabaseDataTable.Columns)
                    {
                        string jsonValue = jsonRow[column.ColumnName].ToString();
                        if (!insertExcludeFields.ToLower().Contains(column.ColumnName.ToLower()))
                        {
                            stringList.Add(column.ColumnName);
                            statementParams.Add(new Tuple<string, object>("@" + column.ColumnName, jsonRow.IsNull(column.ColumnName) ? (object)DBNull.Value : jsonValue));
                        }
                    }
                    // Example: columns id and name give "insert into T (id,name)
                    // values(@id,@name)".
                    string insertSql = "insert into " + FromDatabaseDataTable.TableName + " (" + string.Join(",", stringList) + ") values(@" + string.Join(",@", stringList) + ")";
                    tupleList.Add(new Tuple<string, List<Tuple<string, object>>>(insertSql, statementParams));
                }
            }
            // The caller gets a new list holding the same statement tuples.
            return new List<Tuple<string, List<Tuple<string, object>>>>(tupleList);
        }

        /// <summary>
        /// Statements run in list order inside one transaction on a connection opened here.
        /// dtSysColumns (name, typename) marks datetime columns, and dtSysColumnNameType
        /// (fieldname, typename) decides how empty strings are sent. An empty list returns before
        /// any connection is opened.
        /// </summary>
        public static void RecordUpdateInsert(ref List<Tuple<string, List<Tuple<string, object>>>> listUpdateInsert, ref DataTable dtSysColumns, ref DataTable dtSysColumnNameType, string sqlconnection)
        {
            if (listUpdateInsert.Count <= 0)
                return;
            SqlConnection sqlConnection = new SqlConnection(sqlconnection);
            sqlConnection.Open();
            SqlTransaction transaction = sqlConnection.BeginTransaction();
            string query = "";
            string queryValues = "";
            try
            {
                foreach (Tuple<string, List<Tuple<string, object>>> tuple in listUpdateInsert)
                {
                    query = tuple.Item1;
                    SqlCommand command = new SqlCommand(query, sqlConnection, transaction);
                    // Each statement may run for up to 500 seconds.
                    command.CommandTimeout = 500;
                    // queryValues only builds the text for the error message; it is reset for
                    // every statement, so the message shows the one that failed.
                    queryValues = "";
                    foreach (Tuple<string, object> parameter in tuple.Item2)
                    {
                        queryValues = queryValues + (queryValues.Trim().Equals("") ? "" : ",");
                        // The lookup drops the @, so parameter @name is matched against the row
                        // named name, and a key parameter @pk_id is looked up as pk_id.
                        DataRow[] dataRowArray = dtSysColumns.Select("name='" + parameter.Item1.Replace("@", "") + "'");
                        bool isDateTime = false;
                        foreach (DataRow dataRow in dataRowArray)
                        {
                            if (dataRowArray[0]["typename"].ToString().ToLower().Equals("datetime"))
                            {
                                isDateTime = true;
                                break;
                            }
                        }
                        DateTime result;
                        // A datetime value that parses under the current culture is resent as
                        // fixed text. A DBNull prints as empty, fails the parse, and goes on as
                        // NULL.
                        if (isDateTime && DateTime.TryParse(parameter.Item2.ToString(), out result))
                        {
                            // Example: 5 March 2024 09:07:03.450 becomes 2024-03-05 09:07:03;
                            // fractional seconds are dropped.
                            string dateText = result.Year.ToString("000#") + "-" + result.Month.ToString("0#") + "-" + result.Day.ToString("0#") + " " + result.Hour.ToString("0#") + ":" + result.Minute.ToString("0#") + ":" + result.Second.ToString("0#");
                            queryValues = queryValues + parameter.Item1 + "=" + dateText;
                            command.Parameters.AddWithValue(parameter.Item1, dateText);
                        }
                        else
                        {
                            queryValues = queryValues + parameter.Item1 + "=" + parameter.Item2;
                            // An empty string for a column whose type is not varchar is sent as 0,
                            // so numeric columns do not fail conversion; a DBNull is sent as NULL.
                            if (dtSysColumnNameType.Columns.Count > 0 && !(parameter.Item2 is DBNull) && parameter.Item2.ToString().Trim().Equals(string.Empty))
                            {
                                // This lookup keeps the @, so a fieldname must carry it to match.
                                // Any type name other than exactly varchar, in that case, sends 0
                                // in place of the empty string.
                                if (dtSysColumnNameType.Columns.Contains("fieldname"))
                                {
                                    DataRow[] fieldTypeRows = dtSysColumnNameType.Select("fieldname='" + parameter.Item1 + "'");
                                    if (fieldTypeRows.Length > 0)
                                    {
                                        if (!fieldTypeRows[0]["typename"].ToString().Equals("varchar"))
                                            command.Parameters.AddWithValue(parameter.Item1, 0);
                                        else
                                            command.Parameters.AddWithValue(parameter.Item1, parameter.Item2);
                                    }
                                    else
                                        command.Parameters.AddWithValue(parameter.Item1, parameter.Item2);
                                }
                                else
                                    command.Parameters.AddWithValue(parameter.Item1, parameter.Item2);
                            }
                            else
                                command.Parameters.AddWithValue(parameter.Item1, parameter.Item2);
                        }
                    }
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                // Commit runs only after every statement has executed, so one failure leaves none
                // of them applied.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // The rollback undoes every statement of the batch, and the rethrown exception
                // carries the last query text and its values.
                if (transaction != null)
                    transaction.Rollback();
                throw new Exception(ex.Message + Environment.NewLine + "Query :: " + query + Environment.NewLine + "Query Value :: " + queryValues);
            }
            // Cleanup after the commit; any error here is swallowed, so a committed batch is never
            // reported as failed.
            try
            {
                if (transaction != null)
                    transaction.Dispose();
                if (sqlConnection.State != ConnectionState.Open)
                    return;
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
            catch
            {
                return;
            }
        }
    }
}
