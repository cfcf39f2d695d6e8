/*
 * Builds ADO.NET tables shaped like SQL Server user-defined table types. Column lists come from
 * dbo.ufc_get_user_defined_table_type_column_list. getUserDefinedTableTypeColumns turns them into
 * an empty DataTable through setDataColumn's type mapping, and
 * getRecordColumnbyUserDefinedTableType selects only those columns from a table.
 * CreateUserDefinedTableType first runs a stored procedure through SQLCMD and then returns the
 * columns of the type named udtt_ plus prefix, table name and suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CalleriaSoft.Common;

namespace Calleria.Tools.Common
{
    public static class SQLUserDefinedTableType
    {
        /// <summary>
        /// Maps a SQL type name, compared in lower case, to the CLR type of a new unnamed column;
        /// any unlisted name, such as uniqueidentifier or xml, falls back to string.
        /// </summary>
        private static DataColumn setDataColumn(string typeName)
        {
            string tName = typeName.ToLower();
            DataColumn dc = new DataColumn();

            if (tName.Equals("image"))
            {
                dc.DataType = typeof(Byte[]);
            }
            else if (tName.Equals("text"))
            {
                dc.DataType = typeof(string);
            }
            else if (tName.Equals("date"))
            {
                dc.DataType = typeof(DateTime);
            }
            else if (tName.Equals("time"))
            {
                dc.DataType = typeof(TimeSpan);
            }
            else if (tName.Equals("datetime2"))
            {
                dc.DataType = typeof(DateTime);
            }
            else if (tName.Equals("tinyint"))
            {
                dc.DataType = typeof(Byte);
            }
            else if (tName.Equals("smallint"))
            {
                dc.DataType = typeof(Int16);
            }
            else if (tName.Equals("int"))
            {
                dc.DataType = typeof(Int32);
            }
            else if (tName.Equals("smalldatetime"))
            {
                dc.DataType = typeof(DateTime);
            }
            else if (tName.Equals("real"))
            {
                // SQL real is single precision, so it maps to the C# float, while SQL float maps
                // to double below.
                dc.DataType = typeof(float);
            }
            else if (tName.Equals("money"))
            {
                dc.DataType = typeof(decimal);
            }
            else if (tName.Equals("datetime"))
            {
                dc.DataType = typeof(DateTime);
            }
            else if (tName.Equals("float"))
            {
                dc.DataType = typeof(double);
            }
            else if (tName.Equals("sql_variant"))
            {
                dc.DataType = typeof(Object);
            }
            else if (tName.Equals("ntext"))
            {
                dc.DataType = typeof(string);
            }
            else if (tName.Equals("bit"))
            {
                dc.DataType = typeof(Boolean);
            }
            else if (tName.Equals("decimal"))
            {
                dc.DataType = typeof(decimal);
            }
            else if (tName.Equals("numeric"))
            {
                dc.DataType = typeof(decimal);
            }
            else if (tName.Equals("smallmoney"))
            {
                dc.DataType = typeof(decimal);
            }
            else if (tName.Equals("bigint"))
            {
                dc.DataType = typeof(Int64);
            }
            else if (tName.Equals("varbinary"))
            {
                dc.DataType = typeof(Byte[]);
            }
            else if (tName.Equals("varchar"))
            {
                dc.DataType = typeof(string);
            }
            else if (tName.Equals("binary"))
            {
                dc.DataType = typeof(Byte[]);
            }
            else if (tName.Equals("char"))
            {
                dc.DataType = typeof(string);
            }
            else if (tName.Equals("nvarchar"))
            {
                dc.DataType = typeof(string);
            }
            else if (tName.Equals("nchar"))
            {
                dc.DataType = typeof(string);
            }
            else
            {
                dc.DataType = typeof(string);
            }

            return dc;
        }

        /// <summary>
        /// Returns rows of tableName holding only the columns of the given type, in the order the
        /// function lists them.
        /// </summary>
        public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition, string userDefinedTableTypeName)
        {
            DataTable dt = SQLDT.dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName ?? "").Replace("'", "''") + "')", SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);
            // Column names are joined with commas exactly as they come, without brackets, to form
            // the select list.
            string columnList = string.Join(",", dt.AsEnumerable().Select(s => s.Field<string>("column_name")).ToArray());

            // A blank condition adds nothing; a condition that already contains "where " in any
            // case is used as given; anything else gets " where " in front, so "id=5" becomes "
            // where id=5".
            whereCondition = string.IsNullOrWhiteSpace(whereCondition) ? "" : (whereCondition.Trim().ToLower().Contains("where ") ? "" : " where ") + whereCondition;
            DataTable dtRecord = SQLDT.dataTable("select " + columnList + " from " + tableName + whereCondition, SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);

            return dtRecord;
        }

        /// <summary>
        /// Returns an empty DataTable with one column per column of the type, typed by
        /// setDataColumn and named as in SQL. A column flagged as identity, or whose name matches
        /// setIdentityColumnName ignoring case, becomes a read-only auto-increment column that
        /// starts at 1; pass an empty string to name none.
        /// </summary>
        public static DataTable getUserDefinedTableTypeColumns(string userDefinedTableTypeName, string setIdentityColumnName)
        {
            DataTable dt = SQLDT.dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName ?? "").Replace("'", "''") + "')", SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);
            DataTable dtTable = new DataTable();
            foreach (DataRow row in dt.Rows)
            {
                string column_name = row["column_name"].ToString();
                string type_name = row["type_name"].ToString();
                int precision = Convert.ToInt32(row["precision"].ToString());
                bool nullable = Convert.ToBoolean(row["nullable"].ToString());
                bool is_identity = Convert.ToBoolean(row["is_identity"].ToString());
                int system_type_id = Convert.ToInt32(row["system_type_id"].ToString());
                int length = Convert.ToInt32(row["length"].ToString());

                DataColumn col = setDataColumn(type_name);
                col.ColumnName = column_name;

                if (setIdentityColumnName.Trim().ToLower().Equals(column_name.ToLower()))
                    is_identity = true;

                if (is_identity)
                {
                    col.AutoIncrement = true;
                    col.AutoIncrementSeed = 1;
                    col.ReadOnly = true;
                }

                // Nullability follows the type's definition, so adding a row with a null in a
                // non-nullable column fails inside the DataTable.
                col.AllowDBNull = nullable;

                dtTable.Columns.Add(col);
            }

            return dtTable;
        }

        /// <summary>
        /// A null prefix or suffix is treated as empty. For example, table orders with prefix x_
        /// and an empty suffix gives the type name udtt_x_orders, whose columns are returned as an
        /// empty DataTable.
        /// </summary>
        public static DataTable CreateUserDefinedTableType(string tableName, string UDTT_Name_Prefix, string UDTT_Name_Suffix)
        {
            UDTT_Name_Prefix = UDTT_Name_Prefix == null ? "" : UDTT_Name_Prefix;
            UDTT_Name_Suffix = UDTT_Name_Suffix == null ? "" : UDTT_Name_Suffix;

            // The arguments are passed by position: table name, the constant 1, prefix, suffix.
            List<object> xparam = new List<object>();
            xparam.Add(tableName);
            xparam.Add(1);
            xparam.Add(UDTT_Name_Prefix);
            xparam.Add(UDTT_Name_Suffix);

            SQLCMD.executeStoreProcedure(ref xparam, tableName, 500);

            string userDefinedTableTypeName = "udtt_" + UDTT_Name_Prefix + tableName + UDTT_Name_Suffix;
            DataTable dtTable = getUserDefinedTableTypeColumns(userDefinedTableTypeName, "");
            return dtTable;
        }

    }
}
