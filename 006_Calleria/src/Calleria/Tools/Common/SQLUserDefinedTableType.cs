/*
 * Works with SQL Server user-defined table types by way of the
 * dbo.ufc_get_user_defined_table_type_column_list function. getUserDefinedTableTypeColumns turns
 * the type's column list into an empty DataTable with matching column names, CLR types,
 * nullability and identity settings, ready to fill and pass as a table-valued parameter.
 * CreateUserDefinedTableType first calls a stored procedure through SQLCMD and then reads back the
 * schema of the type named from the prefix, table and suffix.
 * getRecordColumnbyUserDefinedTableType selects a table's rows restricted to that type's columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    public static class SQLUserDefinedTableType
    {

        /// <summary>
        /// Type names are compared in lower case; any name not listed, such as uniqueidentifier or
        /// xml, becomes a string column.
        /// </summary>
        private static DataColumn setDataColumn(string typeName)
        {
            string type = typeName.ToLower();
            DataColumn dc = new DataColumn();
            if (type.Equals("image")) { dc.DataType = typeof(byte[]); }
            else if (type.Equals("text")) { dc.DataType = typeof(string); }
            else if (type.Equals("date")) { dc.DataType = typeof(DateTime); }
            else if (type.Equals("time")) { dc.DataType = typeof(TimeSpan); }
            else if (type.Equals("datetime2")) { dc.DataType = typeof(DateTime); }
            else if (type.Equals("tinyint")) { dc.DataType = typeof(byte); }
            else if (type.Equals("smallint")) { dc.DataType = typeof(short); }
            else if (type.Equals("int")) { dc.DataType = typeof(int); }
            else if (type.Equals("smalldatetime")) { dc.DataType = typeof(DateTime); }
            else if (type.Equals("real")) { dc.DataType = typeof(float); }
            else if (type.Equals("money")) { dc.DataType = typeof(decimal); }
            else if (type.Equals("datetime")) { dc.DataType = typeof(DateTime); }
            else if (type.Equals("float")) { dc.DataType = typeof(double); }
            else if (type.Equals("sql_variant")) { dc.DataType = typeof(Object); }
            else if (type.Equals("ntext")) { dc.DataType = typeof(string); }
            else if (type.Equals("bit")) { dc.DataType = typeof(bool); }
            else if (type.Equals("decimal")) { dc.DataType = typeof(decimal); }
            else if (type.Equals("numeric")) { dc.DataType = typeof(decimal); }
            else if (type.Equals("smallmoney")) { dc.DataType = typeof(decimal); }
            else if (type.Equals("bigint")) { dc.DataType = typeof(long); }
            else if (type.Equals("varbinary")) { dc.DataType = typeof(byte[]); }
            else if (type.Equals("varchar")) { dc.DataType = typeof(string); }
            else if (type.Equals("binary")) { dc.DataType = typeof(byte[]); }
            else if (type.Equals("char")) { dc.DataType = typeof(string); }
            else if (type.Equals("nvarchar")) { dc.DataType = typeof(string); }
            else if (type.Equals("nchar")) { dc.DataType = typeof(string); }
            else { dc.DataType = typeof(string); }
            return dc;
        }

        public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition,
            string userDefinedTableTypeName)
        {
            DataTable dtUDTT_Columns = 
                SQLDT.dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName == null ? null : userDefinedTableTypeName.Replace("'", "''")) + "')",
                SQLConnection.getServerConnection(500));
            // The selected columns and their order follow the table type's definition, not the
            // source table's.
            string selectColumns = string.Join(",", dtUDTT_Columns.AsEnumerable().Select(s => s.Field<string>("column_name")).ToArray());
            // An empty condition adds nothing; text already containing "where " is appended as
            // given; otherwise " where " is added, so "id=5" becomes " where id=5".
            whereCondition = whereCondition.Trim().Length == 0 ? "" : (whereCondition.Trim().ToLower().Contains("where ") ? "" : " where ") + whereCondition;
            DataTable dt = SQLDT.dataTable("select " + selectColumns + " from " + tableName + whereCondition,
                SQLConnection.getServerConnection(500));
            return dt;
        }

        /// <summary>
        /// Returns a schema-only table with no rows; setIdentityColumnName must not be null, and an
        /// empty string marks no extra column as identity.
        /// </summary>
        public static DataTable getUserDefinedTableTypeColumns(string userDefinedTableTypeName, string setIdentityColumnName)
        {
            DataTable dt = SQLDT.dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName == null ? null : userDefinedTableTypeName.Replace("'", "''")) + "')",
                SQLConnection.getServerConnection(500));
            DataTable dtOut = new DataTable();
            string columnName, columnType;
            foreach (DataRow Dr in dt.Rows)
            {
                columnName = Dr["column_name"].ToString(); columnType = Dr["type_name"].ToString();
                int columnPrecision = Convert.ToInt32(Dr["precision"].ToString());
                bool columnNullable = Convert.ToBoolean(Dr["nullable"].ToString());
                bool columnIsIdentity = Convert.ToBoolean(Dr["is_identity"].ToString());
                int system_type_id = Convert.ToInt32(Dr["system_type_id"].ToString());
                int columnlength = Convert.ToInt32(Dr["length"].ToString());
                DataColumn dc = setDataColumn(columnType);
                dc.ColumnName = columnName;
                // The name match ignores case and makes a column an identity column even when the
                // catalog does not mark it as one.
                if (setIdentityColumnName.Trim().ToLower().Equals(columnName.ToLower())) { columnIsIdentity = true; }
                if (columnIsIdentity)
                {
                    // Identity columns number new rows from 1 and are read-only, so filling code
                    // must not assign them.
                    dc.AutoIncrement = true;
                    dc.AutoIncrementSeed = 1;
                    dc.ReadOnly = true;
                }
                dc.AllowDBNull = columnNullable;
                dtOut.Columns.Add(dc);
            }
            return dtOut;
        }

        public static DataTable CreateUserDefinedTableType(string tableName, string UDTT_Name_Prefix, string UDTT_Name_Suffix)
        {
            UDTT_Name_Prefix = (UDTT_Name_Prefix == null ? "" : UDTT_Name_Prefix);
            UDTT_Name_Suffix = (UDTT_Name_Suffix == null ? "" : UDTT_Name_Suffix);

            // The argument list is passed by reference with the table name, 1, the prefix and the
            // suffix, in that order.
            List<object> lo = new List<object>();
            lo.Add(tableName); lo.Add(1); lo.Add(UDTT_Name_Prefix); lo.Add(UDTT_Name_Suffix);
            SQLCMD.executeStoreProcedure(ref lo, tableName);
            // With table "orders", no prefix and suffix "_v2" the type read back is
            // udtt_orders_v2, so this must match the name the procedure creates.
            string UDTT_Name = "udtt_" + UDTT_Name_Prefix + tableName + UDTT_Name_Suffix;
            DataTable dt = getUserDefinedTableTypeColumns(UDTT_Name, "");
            return dt;
        }

    }
}
