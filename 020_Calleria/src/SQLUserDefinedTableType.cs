/*
 * Builds DataTables shaped like SQL Server user-defined table types: column lists come from
 * dbo.ufc_get_user_defined_table_type_column_list, and setDataColumn turns each type name into a
 * DataColumn of a matching .NET type. CreateUserDefinedTableType first calls
 * SQLCMD.executeStoreProcedure with the table name and then reads back the columns of the type
 * name it composes, while getRecordColumnbyUserDefinedTableType selects existing rows limited to a
 * type's columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Calleria
{
    namespace Tools
    {
        namespace Common
        {
            public static class SQLUserDefinedTableType
            {
                /// <summary>
                /// Matches the lower-cased name; any name not listed, such as uniqueidentifier or
                /// xml, gets a string column. Only DataType is set, leaving name, nullability and
                /// identity to the caller.
                /// </summary>
                static DataColumn setDataColumn(string typeName)
                {
                    string type = typeName.ToLower();
                    DataColumn dc = new DataColumn();
                    if (type.Equals("image"))
                        dc.DataType = typeof(byte[]);
                    else if (type.Equals("text"))
                        dc.DataType = typeof(string);
                    else if (type.Equals("date"))
                        dc.DataType = typeof(DateTime);
                    else if (type.Equals("time"))
                        dc.DataType = typeof(TimeSpan);
                    else if (type.Equals("datetime2"))
                        dc.DataType = typeof(DateTime);
                    else if (type.Equals("tinyint"))
                        dc.DataType = typeof(byte);
                    else if (type.Equals("smallint"))
                        dc.DataType = typeof(short);
                    else if (type.Equals("int"))
                        dc.DataType = typeof(int);
                    else if (type.Equals("smalldatetime"))
                        dc.DataType = typeof(DateTime);
                    else if (type.Equals("real"))
                        dc.DataType = typeof(float);
                    else if (type.Equals("money"))
                        dc.DataType = typeof(decimal);
                    else if (type.Equals("datetime"))
                        dc.DataType = typeof(DateTime);
                    else if (type.Equals("float"))
                        dc.DataType = typeof(double);
                    else if (type.Equals("sql_variant"))
                        dc.DataType = typeof(object);
                    else if (type.Equals("ntext"))
                        dc.DataType = typeof(string);
                    else if (type.Equals("bit"))
                        dc.DataType = typeof(Boolean);
                    else if (type.Equals("decimal"))
                        dc.DataType = typeof(decimal);
                    else if (type.Equals("numeric"))
                        dc.DataType = typeof(decimal);
                    else if (type.Equals("smallmoney"))
                        dc.DataType = typeof(decimal);
                    else if (type.Equals("bigint"))
                        dc.DataType = typeof(long);
                    else if (type.Equals("varbinary"))
                        dc.DataType = typeof(byte[]);
                    else if (type.Equals("varchar"))
                        dc.DataType = typeof(string);
                    else if (type.Equals("binary"))
                        dc.DataType = typeof(byte[]);
                    else if (type.Equals("char"))
                        dc.DataType = typeof(string);
                    else if (type.Equals("nvarchar"))
                        dc.DataType = typeof(string);
                    else if (type.Equals("nchar"))
                        dc.DataType = typeof(string);
                    else
                        dc.DataType = typeof(string);
                    return dc;
                }
                /// <summary>
                /// Returns rows of tableName holding only the columns the type declares, in the
                /// order the function lists them.
                /// </summary>
                public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition, string userDefinedTableTypeName)
                {
                    DataTable dt = SQLDT.dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + userDefinedTableTypeName.Replace("'", "''") + "')", SQLConnection.getServerConnection(500,""), 500);
                    // Joins the names with commas, so columns id and name give id,name.
                    string columns = string.Join(",", dt.AsEnumerable().Select(s => s.Field<string>("column_name")).ToArray());
                    // An empty condition adds nothing; one already containing 'where ' in any
                    // letter case is used as given; otherwise ' where ' is put in front, so id = 5
                    // becomes ' where id = 5'.
                    whereCondition = whereCondition.Trim().Length == 0 ? "" : (whereCondition.Trim().ToLower().Contains("where ") ? "" : " where ") + whereCondition;
                    DataTable dt_SELECT_data = SQLDT.dataTable("select " + columns + " from " + tableName + whereCondition, SQLConnection.getServerConnection(500,""), 500);
                    return dt_SELECT_data;
                }
                /// <summary>
                /// Returns an empty DataTable with one column per type column; no rows are copied.
                /// </summary>
                public static DataTable getUserDefinedTableTypeColumns(string userDefinedTableTypeName, string setIdentityColumnName)
                {
                    DataTable tvpChargeNoBilled = SQLDT.dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" + userDefinedTableTypeName.Replace("'", "''") + "')", SQLConnection.getServerConnection(500,""), 500);
                    DataTable dataForParameterTable = new DataTable();

                    foreach (DataRow row in tvpChargeNoBilled.Rows)
                    {
                        string column_name = row["column_name"].ToString(),
                                type_name = row["type_name"].ToString();
                        int precision = Convert.ToInt32(row["precision"].ToString());
                        bool is_nullable = Convert.ToBoolean(row["nullable"].ToString()),
                            is_identity = Convert.ToBoolean(row["is_identity"].ToString());
                        int system_type_id = Convert.ToInt32(row["system_type_id"].ToString());
                        int length = Convert.ToInt32(row["length"].ToString());

                        DataColumn dc = setDataColumn(type_name);

                        dc.ColumnName = column_name;

                        // setIdentityColumnName is compared ignoring case and surrounding spaces,
                        // and it makes that column an identity even when the type doesn't mark it
                        // so.
                        if (setIdentityColumnName.Trim().ToLower().Equals(column_name.ToLower()))
                        {
                            is_identity = true;
                        }

                        // Identity columns number themselves from 1 and are read-only, so rows are
                        // added without a value for them.
                        if (is_identity)
                        {
                            dc.AutoIncrement = true;
                            dc.AutoIncrementSeed = 1;
                            dc.ReadOnly = true;
                        }
                        dc.AllowDBNull = is_nullable;
                        dataForParameterTable.Columns.Add(dc);
                    }
                    return dataForParameterTable;
                }
                /// <summary>
                /// A null prefix or suffix counts as empty. The type read back is udtt_ + prefix +
                /// tableName + suffix, so tableName orders with prefix a_ and no suffix gives
                /// udtt_a_orders; passing "" as the identity name leaves identity to the type's own
                /// flag.
                /// </summary>
                public static DataTable CreateUserDefinedTableType(string tableName, string UDTT_Name_Prefix, string UDTT_Name_Suffix)
                {
                    UDTT_Name_Prefix = UDTT_Name_Prefix == null ? "" : UDTT_Name_Prefix;
                    UDTT_Name_Suffix = UDTT_Name_Suffix == null ? "" : UDTT_Name_Suffix;
                    List<object> parameters = new List<object>();
                    parameters.Add(tableName);
                    // The list is handed to executeStoreProcedure in this order: table name, 1,
                    // prefix, suffix.
                    parameters.Add(1);
                    parameters.Add(UDTT_Name_Prefix);
                    parameters.Add(UDTT_Name_Suffix);
                    SQLCMD.executeStoreProcedure(ref parameters, tableName, 500);
                    string userDefinedTableTypeName = "udtt_" + UDTT_Name_Prefix + tableName + UDTT_Name_Suffix;
                    DataTable dataForParameterTable = getUserDefinedTableTypeColumns(userDefinedTableTypeName, "");
                    return dataForParameterTable;
                }
            }
        }
    }
}
