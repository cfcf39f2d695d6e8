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
        /// <summary>
        /// Returns one SQL statement per changed or new row, with its parameters. Rows are matched
        /// on pkc_fields_array; matches become updates and non-matches become inserts.
        /// </summary>
        public static List<Tuple<string, List<Tuple<string, object>>>> SplitUpdateInsertDataTable(ref DataTable JsonDataTable, ref DataTable FromDatabaseDataTable, ref string[] pkc_fields_array, ref DataTable dtExcludeColumn)
        {
            DataTable dataTable = FromDatabaseDataTable.Clone();
            List<Tuple<string, List<Tuple<string, object>>>> tupleList = new List<Tuple<string, List<Tuple<string, object>>>>();
            foreach (DataRow row1 in JsonDataTable.Rows)
            {
                string str1 = "";
                string sqlWhere = "";
                List<Tuple<string, object>> whereParams = new List<Tuple<string, object>>();
                string str2 = string.Join(",", pkc_fields_array);
                foreach (string index in pkc_fields_array)
                {
                    string str3 = row1[index].ToString();
                    // str1 is a DataTable.Select filter, so quotes are doubled here; sqlWhere is
                    // the parameterised form of the same key match for SQL Server.
                    str1 = str1 + (str1.Length > 0 ? " and " : "") + index + "='" + str3.Replace("'", "''") + "'";
                    sqlWhere = sqlWhere + (sqlWhere.Length > 0 ? " and " : "") + index + "=@pk_" + index;
                    whereParams.Add(new Tuple<string, object>("@pk_" + index, str3));
                }
                string str4 = "";
                string str5 = "";
                // The field names of every exclude row of each kind are kept; "B" counts for both
                // update and insert, because both string tests contain it.
                foreach (DataRow row2 in dtExcludeColumn.Rows)
                {
                    string str3 = row2["hodsec_exclude_statement"].ToString();
                    if ("B,U".Contains(str3))
                        str4 += "," + row2["hodsec_field_name"].ToString();
                    if ("B,I".Contains(str3))
                        str5 += "," + row2["hodsec_field_name"].ToString();
                }
                DataRow[] dataRowArray = FromDatabaseDataTable.Select(str1, str2);
                if (dataRowArray.Length != 0)
                {
                    foreach (DataRow dataRow in dataRowArray)
                    {
                        // Rows whose item arrays are equal need no statement; otherwise only the
                        // columns whose string form differs are set.
                        if (!dataRow.ItemArray.SequenceEqual(row1.ItemArray))
                        {
                            List<string> stringList = new List<string>();
                            List<Tuple<string, object>> tupleList1 = new List<Tuple<string, object>>();
                            foreach (DataColumn column in FromDatabaseDataTable.Columns)
                            {
                                string str3 = dataRow[column.ColumnName].ToString();
                                string str6 = row1[column.ColumnName].ToString();
                                // Exclusion uses substring matching, so a column whose name sits
                                // inside the excluded name is also skipped.
                                if (!str3.Equals(str6) && !str4.ToLower().Contains(column.ColumnName.ToLower()))
                                {
                                    stringList.Add(column.ColumnName + "= @" + column.ColumnName);
                                    tupleList1.Add(new Tuple<string, object>("@" + column.ColumnName, str6));
                                }
                            }
                            if (stringList.Count > 0)
                            {
                                tupleList1.AddRange(whereParams);
                                string str3 = "update " + FromDatabaseDataTable.TableName + " set " + string.Join(",", stringList) + (sqlWhere.Trim().Length > 0 ? " where " + sqlWhere : "");
                                tupleList.Add(new Tuple<string, List<Tuple<string, object>>>(str3, tupleList1));
                            }
                        }
                    }
                }
                else
                {
                    List<string> stringList = new List<string>();
                    List<Tuple<string, object>> tupleList1 = new List<Tuple<string, object>>();
                    // Inserts take every database column except the excluded ones; the JSON table
                    // must contain each of those columns, or the lookup throws.
                    foreach (DataColumn column in FromDatabaseDataTable.Columns)
                    {
                        string str3 = row1[column.ColumnName].ToString();
                        if (!str5.ToLower().Contains(column.ColumnName.ToLower()))
                        {
                            stringList.Add(column.ColumnName);
                            tupleList1.Add(new Tuple<string, object>("@" + column.ColumnName, str3));
                        }
                    }
                    string str6 = "insert into " + FromDatabaseDataTable.TableName + " (" + string.Join(",", stringList) + ") values(@" + string.Join(",@", stringList) + ")";
                    tupleList.Add(new Tuple<string, List<Tuple<string, object>>>(str6, tupleList1));
                }
            }
            return new List<Tuple<string, List<Tuple<string, object>>>>(tupleList);
        }

        /// <summary>
        /// All statements run in one transaction, so any failure rolls back the whole batch.
        /// </summary>
        public static void RecordUpdateInsert(ref List<Tuple<string, List<Tuple<string, object>>>> listUpdateInsert, ref DataTable dtSysColumns, ref DataTable dtSysColumnNameType, string sqlconnection)
        {
            if (listUpdateInsert.Count <= 0)
                return;
            SqlConnection sqlConnection = new SqlConnection(sqlconnection);
            sqlConnection.Open();
            SqlTransaction transaction = sqlConnection.BeginTransaction();
            string str1 = "";
            string str2 = "";
            try
            {
                foreach (Tuple<string, List<Tuple<string, object>>> tuple in listUpdateInsert)
                {
                    str1 = tuple.Item1;
                    SqlCommand selectCommand1 = new SqlCommand(str1, sqlConnection, transaction);
                    selectCommand1.CommandTimeout = 500;
                    str2 = "";
                    foreach (Tuple<string, object> tuple1 in tuple.Item2)
                    {
                        str2 = str2 + (str2.Trim().Equals("") ? "" : ",");
                        // Parameter names are mapped back to column names to find datetime columns
                        // in dtSysColumns.
                        DataRow[] dataRowArray = dtSysColumns.Select("name='" + tuple1.Item1.Replace("@", "") + "'");
                        bool flag = false;
                        foreach (DataRow dataRow in dataRowArray)
                        {
                            if (dataRowArray[0]["typename"].ToString().ToLower().Equals("datetime"))
                            {
                                flag = true;
                                break;
                            }
                        }
                        DateTime result;
                        if (flag && DateTime.TryParse(tuple1.Item2.ToString(), out result))
                        {
                            // Dates are sent as "yyyy-MM-dd HH:mm:ss", e.g. 2024-03-05 09:07:02,
                            // dropping milliseconds so the server does not depend on local
                            // culture.
                            string str3 = result.Year.ToString("000#") + "-" + result.Month.ToString("0#") + "-" + result.Day.ToString("0#") + " " + result.Hour.ToString("0#") + ":" + result.Minute.ToString("0#") + ":" + result.Second.ToString("0#");
                            str2 = str2 + tuple1.Item1 + "=" + str3;
                            selectCommand1.Parameters.AddWithValue(tuple1.Item1, str3);
                        }
                        else
                        {
                            str2 = str2 + tuple1.Item1 + "=" + tuple1.Item2;
                            // An empty string for a column whose type is not varchar is sent as 0,
                            // so numeric columns do not fail conversion.
                            if (dtSysColumnNameType.Columns.Count > 0 && tuple1.Item2.ToString().Trim().Equals(string.Empty))
                            {
                                if (dtSysColumnNameType.Columns.Contains("fieldname"))
                                {
                                    DataRow[] dataRowArray1 = dtSysColumnNameType.Select("fieldname='" + tuple1.Item1 + "'");
                                    if (dataRowArray1.Length > 0)
                                    {
                                        if (!dataRowArray1[0]["typename"].ToString().Equals("varchar"))
                                            selectCommand1.Parameters.AddWithValue(tuple1.Item1, 0);
                                        else
                                            selectCommand1.Parameters.AddWithValue(tuple1.Item1, tuple1.Item2);
                                    }
                                    else
                                        selectCommand1.Parameters.AddWithValue(tuple1.Item1, tuple1.Item2);
                                }
                                else
                                    selectCommand1.Parameters.AddWithValue(tuple1.Item1, tuple1.Item2);
                            }
                            else
                                selectCommand1.Parameters.AddWithValue(tuple1.Item1, tuple1.Item2);
                        }
                    }
                    selectCommand1.ExecuteNonQuery();
                    selectCommand1.Dispose();
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                // The failing query and its parameter values are added to the message; the
                // transaction is rolled back before rethrowing.
                throw new Exception(ex.Message + Environment.NewLine + "Query :: " + str1 + Environment.NewLine + "Query Value :: " + str2);
            }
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
