/*
 * Turns incoming JSON rows into parameterized SQL statements and runs them against a local
 * database. SplitUpdateInsertDataTable matches each incoming row to cached database rows by key
 * fields. It emits an update holding only the changed columns, or an insert when no row matches,
 * and exclusion rows can keep fields out of either kind. RecordUpdateInsert then executes that
 * list in order inside one transaction, reshaping datetime and empty values per parameter, so
 * every statement commits or none does.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using Calleria.Activation;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public static class HQOutletDatasyncCommon
    {
        /// <summary>
        /// Both tables must carry every column of FromDatabaseDataTable, since incoming values are
        /// read by those names, and its TableName becomes the SQL target. Each returned item pairs
        /// a statement text with its parameter names and values. An empty JsonDataTable gives an
        /// empty list.
        /// </summary>
        public static List<Tuple<string, List<Tuple<string, object>>>> SplitUpdateInsertDataTable(ref DataTable JsonDataTable, ref DataTable FromDatabaseDataTable, ref string[] pkc_fields_array, ref DataTable dtExcludeColumn)
        {
            DataTable dtExceptJsonDataTable = FromDatabaseDataTable.Clone();
            List<Tuple<string, List<Tuple<string, object>>>> ListUpdateInsertQry = new List<Tuple<string, List<Tuple<string, object>>>>();

            foreach (DataRow row in JsonDataTable.Rows)
            {
                string where = "";
                string sqlWhere = "";
                List<Tuple<string, object>> whereTuple = new List<Tuple<string, object>>();
                // The key names joined by commas give the sort order for the cached-row lookup
                // below.
                string sort = String.Join(",", pkc_fields_array);
                foreach (string pkc in pkc_fields_array)
                {
                    // Each key value feeds two forms: a literal filter for DataTable.Select with
                    // quotes doubled, and an SQL clause using a @where_ parameter. Example: keys
                    // id and branch with values 5 and O'K give id='5' and branch='O''K', plus
                    // id=@where_id and branch=@where_branch.
                    string value = row[pkc].ToString();
                    where += (where.Length > 0 ? " and " : "") + pkc + "='" + value.Replace("'", "''") + "'";
                    sqlWhere += (sqlWhere.Length > 0 ? " and " : "") + pkc + "=@where_" + pkc;
                    whereTuple.Add(new Tuple<string, object>("@where_" + pkc, value));
                }

                string excludeColUpdate = "";
                string excludeColInsert = "";
                foreach (DataRow col in dtExcludeColumn.Rows)
                {
                    string exclude_statement = col["hodsec_exclude_statement"].ToString();
                    // A statement of B or U puts the field into the update exclusion list; B or I,
                    // checked just below, puts it into the insert list.
                    if ("B,U".Contains(exclude_statement))
                    {
                        // Every matching field name is kept, each preceded by a comma.
                        excludeColUpdate += "," + col["hodsec_field_name"].ToString();
                    }
                    if (exclude_statement.Length > 0 && "B,I".Contains(exclude_statement))
                    {
                        excludeColInsert += "," + col["hodsec_field_name"].ToString();
                    }
                }

                // With no key fields the filter is empty, so Select returns every cached row and
                // the update built below carries no where clause.
                DataRow[] selectionRows = FromDatabaseDataTable.Select(where, sort);
                if (selectionRows.Length > 0)
                {
                    foreach (DataRow dtRow in selectionRows)
                    {
                        // This is a whole-row shortcut: if every value matches position by
                        // position, the column loop is skipped. Otherwise the per-column compare
                        // below still drops the columns that did not change.
                        if (!dtRow.ItemArray.SequenceEqual(row.ItemArray))
                        {
                            List<string> colList = new List<string>();
                            List<Tuple<string, object>> arrTuple = new List<Tuple<string, object>>();
                            foreach (DataColumn col in FromDatabaseDataTable.Columns)
                            {
                                string dtValue = dtRow[col.ColumnName].ToString();
                                string jsonValue = row[col.ColumnName].ToString();

                                // Values are compared as strings, and a null differs from an empty
                                // string. A null value is passed as DBNull, so it is stored as NULL.
                                // The exclusion test is a case-insensitive substring match, so
                                // excluding "amount_total" also excludes a column named "amount".
                                if ((!dtValue.Equals(jsonValue) || dtRow.IsNull(col.ColumnName) != row.IsNull(col.ColumnName)) && !excludeColUpdate.ToLower().Contains(col.ColumnName.ToLower()))
                                {
                                    // Example: cached name A and qty 2 against incoming name B and
                                    // qty 2 adds only name= @name, with value B.
                                    colList.Add(col.ColumnName + "= @" + col.ColumnName);
                                    arrTuple.Add(new Tuple<string, object>("@" + col.ColumnName, row.IsNull(col.ColumnName) ? (object)DBNull.Value : jsonValue));
                                }
                            }

                            // When every differing column is excluded, this row yields no update.
                            if (colList.Count > 0)
                            {
                                // The key values are added as @where_ parameters after the
                                // changed-column parameters.
                                string script = "update " + FromDatabaseDataTable.TableName + " set " + string.Join(",", colList) + (sqlWhere.Trim().Length > 0 ? " where " + sqlWhere : "");
                                arrTuple.AddRange(whereTuple);
                                ListUpdateInsertQry.Add(new Tuple<string, List<Tuple<string, object>>>(script, arrTuple));
                            }
                        }
                    }
                }
                else
                {
                    // No cached row has these key values, so every non-excluded column, keys
                    // included, goes into an insert.
                    List<string> colList = new List<string>();
                    List<Tuple<string, object>> arrTuple = new List<Tuple<string, object>>();
                    foreach (DataColumn col in FromDatabaseDataTable.Columns)
                    {
                        string jsonValue = row[col.ColumnName].ToString();

                        if (!excludeColInsert.ToLower().Contains(col.ColumnName.ToLower()))
                        {
                            colList.Add(col.ColumnName);
                            arrTuple.Add(new Tuple<string, object>("@" + col.ColumnName, row.IsNull(col.ColumnName) ? (object)DBNull.Value : jsonValue));
                        }
                    }

                    // Example: columns id and name give insert into T (id,name) values(@id,@name).
                    string script = "insert into " + FromDatabaseDataTable.TableName + " (" + string.Join(",", colList) + ") values(@" + string.Join(",@", colList) + ")";
                    ListUpdateInsertQry.Add(new Tuple<string, List<Tuple<string, object>>>(script, arrTuple));
                }
            }
            // The caller gets a new list holding the same statement tuples.
            return new List<Tuple<string, List<Tuple<string, object>>>>(ListUpdateInsertQry.ToArray());
        }

        /// <summary>
        /// Runs the statements in list order on a new connection opened from the given string, all
        /// under one transaction. dtSysColumns supplies name and typename for datetime detection.
        /// dtSysColumnNameType supplies fieldname and typename for handling empty values. An empty
        /// list opens no connection.
        /// </summary>
        public static void RecordUpdateInsert(ref List<Tuple<string, List<Tuple<string, object>>>> listUpdateInsert, ref DataTable dtSysColumns, ref DataTable dtSysColumnNameType, string sqlconnection)
        {
            if (listUpdateInsert.Count > 0)
            {
                SqlConnection sqlcon = new SqlConnection(sqlconnection);
                sqlcon.Open();

                SqlTransaction sqltran = sqlcon.BeginTransaction();

                // These keep the text and parameter listing of the statement being run, so a
                // failure report names that exact statement.
                string lastQuery = "";
                string lastQueryValue = "";
                try
                {
                    foreach (Tuple<string, List<Tuple<string, object>>> query in listUpdateInsert)
                    {
                        //Prepare command object in ADO.NET
                        lastQuery = query.Item1;
                        SqlCommand cmd = new SqlCommand(lastQuery, sqlcon, sqltran);
                        cmd.CommandTimeout = 500;

                        lastQueryValue = "";
                        foreach (Tuple<string, object> tuple in query.Item2)
                        {
                            lastQueryValue += (lastQueryValue.Trim().Equals("") ? "" : ",");

                            // The @ is stripped for this lookup, so key parameters are looked up
                            // as where_ followed by the key name.
                            DataRow[] rows = dtSysColumns.Select("name='" + tuple.Item1.Replace("@", "") + "'");
                            bool isDateTime = false;
                            foreach (DataRow arr in rows)
                            {
                                // Only the first matching row's typename is checked, whatever the
                                // number of matches.
                                if (rows[0]["typename"].ToString().ToLower().Equals("datetime"))
                                {
                                    isDateTime = true;
                                    break;
                                }
                            }

                            DateTime validdt = DateTime.Now;
                            // A DBNull becomes an empty string here and fails to parse, so it
                            // falls through to the branch below.
                            if (isDateTime && DateTime.TryParse(tuple.Item2.ToString(), out validdt))
                            {
                                // The value is sent as text with a four-digit year and two-digit
                                // other parts, down to whole seconds, and any fraction is dropped.
                                // Example: a time of 9:07:03.45 is sent as 09:07:03.
                                string strdatetime = validdt.Year.ToString("000#") + "-" + validdt.Month.ToString("0#") + "-" + validdt.Day.ToString("0#") + " " + validdt.Hour.ToString("0#") + ":" + validdt.Minute.ToString("0#") + ":" + validdt.Second.ToString("0#");
                                lastQueryValue += tuple.Item1 + "=" + strdatetime;
                                cmd.Parameters.AddWithValue(tuple.Item1, strdatetime);
                            }
                            else
                            {
                                // The listing records the value as given, before any empty-to-zero
                                // change.
                                lastQueryValue += tuple.Item1 + "=" + tuple.Item2;
                                // An empty string goes to a non-varchar column as 0, because an
                                // empty string cannot convert to a numeric column; a DBNull goes as
                                // NULL. Here the lookup uses the name with the @ still on.
                                if (dtSysColumnNameType.Columns.Count > 0 && !(tuple.Item2 is DBNull) && tuple.Item2.ToString().Trim().Equals(String.Empty))
                                {
                                    if (dtSysColumnNameType.Columns.Contains("fieldname"))
                                    {
                                        DataRow[] selectionrows = dtSysColumnNameType.Select("fieldname='" + tuple.Item1 + "'");
                                        if (selectionrows.Length > 0)
                                        {
                                            string coltypename = selectionrows[0]["typename"].ToString();
                                            if (!coltypename.ToString().Equals("varchar"))
                                            {
                                                cmd.Parameters.AddWithValue(tuple.Item1, 0);
                                            }
                                            else
                                            {
                                                cmd.Parameters.AddWithValue(tuple.Item1, tuple.Item2);
                                            }
                                        }
                                        else
                                        {
                                            cmd.Parameters.AddWithValue(tuple.Item1, tuple.Item2);
                                        }
                                    }
                                    else
                                    {
                                        cmd.Parameters.AddWithValue(tuple.Item1, tuple.Item2);
                                    }
                                }
                                else
                                {
                                    cmd.Parameters.AddWithValue(tuple.Item1, tuple.Item2);
                                }
                            }
                        }

                        //Execute the query
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }

                    // The commit happens only after every statement has run.
                    sqltran.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure rolls back every statement run so far in this call, then
                    // rethrows with the failing query and its values appended to the message. The
                    // original exception object is not attached.
                    if (sqltran != null)
                    {
                        sqltran.Rollback();
                    }
                    throw new Exception(ex.Message + Environment.NewLine +
                        "Query :: " + lastQuery + Environment.NewLine +
                        "Query Value :: " + lastQueryValue);
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot replace the exception thrown
                    // above.
                    try
                    {
                        if (sqltran != null)
                        {
                            sqltran.Dispose();
                        }

                        if (sqlcon.State == ConnectionState.Open)
                        {
                            sqlcon.Close();
                            sqlcon.Dispose();
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
