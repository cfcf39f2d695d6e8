/*
 * Builds DataTables shaped like SQL Server user-defined table types, and reads table rows through
 * such a type's column list. Column lists come from
 * dbo.ufc_get_user_defined_table_type_column_list. getUserDefinedTableTypeColumns turns each
 * listed column into a typed DataColumn through setDataColumn. CreateUserDefinedTableType first
 * runs a stored procedure call for the table, then loads the columns of the type named udtt_ +
 * prefix + table + suffix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Linq;

namespace Calleria.Tools.Common
{
    public static class SQLUserDefinedTableType
    {
        /// <summary>
        /// Maps a SQL type name, ignoring case, to the CLR type of a DataTable column. For example,
        /// bigint gives long, real gives float, float gives double, and money, decimal, numeric and
        /// smallmoney give decimal. Names not listed, such as uniqueidentifier or xml, fall back to
        /// string.
        /// </summary>
        static private DataColumn setDataColumn(string typeName)
        {
            string strtypename = typeName.ToLower();
            DataColumn dc = new DataColumn();

            if (strtypename.Equals("image")) dc.DataType = typeof(byte[]);
            else if (strtypename.Equals("text")) dc.DataType = typeof(string);
            else if (strtypename.Equals("date")) dc.DataType = typeof(DateTime);
            else if (strtypename.Equals("time")) dc.DataType = typeof(TimeSpan);
            else if (strtypename.Equals("datetime2")) dc.DataType = typeof(DateTime);
            else if (strtypename.Equals("tinyint")) dc.DataType = typeof(byte);
            else if (strtypename.Equals("smallint")) dc.DataType = typeof(short);
            else if (strtypename.Equals("int")) dc.DataType = typeof(int);
            else if (strtypename.Equals("smalldatetime")) dc.DataType = typeof(DateTime);
            else if (strtypename.Equals("real")) dc.DataType = typeof(float);
            else if (strtypename.Equals("money")) dc.DataType = typeof(decimal);
            else if (strtypename.Equals("datetime")) dc.DataType = typeof(DateTime);
            else if (strtypename.Equals("float")) dc.DataType = typeof(double);
            else if (strtypename.Equals("sql_variant")) dc.DataType = typeof(object);
            else if (strtypename.Equals("ntext")) dc.DataType = typeof(string);
            else if (strtypename.Equals("bit")) dc.DataType = typeof(bool);
            else if (strtypename.Equals("decimal")) dc.DataType = typeof(decimal);
            else if (strtypename.Equals("numeric")) dc.DataType = typeof(decimal);
            else if (strtypename.Equals("smallmoney")) dc.DataType = typeof(decimal);
            else if (strtypename.Equals("bigint")) dc.DataType = typeof(long);
            else if (strtypename.Equals("varbinary")) dc.DataType = typeof(byte[]);
            else if (strtypename.Equals("varchar")) dc.DataType = typeof(string);
            else if (strtypename.Equals("binary")) dc.DataType = typeof(byte[]);
            else if (strtypename.Equals("char")) dc.DataType = typeof(string);
            else if (strtypename.Equals("nvarchar")) dc.DataType = typeof(string);
            else if (strtypename.Equals("nchar")) dc.DataType = typeof(string);
            else dc.DataType = typeof(string);
            return dc;
        }

        /// <summary>
        /// Selects the type's columns from tableName, joined with commas in the order the function
        /// lists them. The table name and condition go into the SQL as given.
        /// </summary>
        static public DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition, string userDefinedTableTypeName)
        {
            DataTable dt = SQLDT.dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName ?? "").Replace("'", "''") + "')", SQLConnection.getServerConnection(500, ""), 500);
            string outString = string.Join(",", (from s in dt.AsEnumerable()
                                                 select s.Field<string>("column_name")).ToArray());
            // " where " is put in front only when the condition is not blank and does not already
            // contain "where " in any case. For example, id=5 becomes " where id=5". A blank
            // condition selects every row.
            whereCondition = whereCondition.Trim().Length == 0 ? "" : ((whereCondition.Trim().ToLower().Contains("where ")) ? "" : " where ") + whereCondition;
            DataTable dt1 = SQLDT.dataTable("select " + outString + " from " + tableName + whereCondition, SQLConnection.getServerConnection(500, ""), 500);
            return dt1;
        }

        /// <summary>
        /// Creates one DataColumn per listed row, named from column_name and typed from type_name.
        /// AllowDBNull follows the nullable flag. setIdentityColumnName must not be null; pass ""
        /// when no column should be forced.
        /// </summary>
        static public DataTable getUserDefinedTableTypeColumns(string userDefinedTableTypeName, string setIdentityColumnName)
        {
            DataTable dt = SQLDT.dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" + (userDefinedTableTypeName ?? "").Replace("'", "''") + "')", SQLConnection.getServerConnection(500, ""), 500);
            DataTable dt1 = new DataTable();
            foreach (DataRow dr in dt.Rows)
            {
                string columnName = dr["column_name"].ToString();
                string typeName = dr["type_name"].ToString();
                int precision = Convert.ToInt32(dr["precision"].ToString());
                bool nullable = Convert.ToBoolean(dr["nullable"].ToString());
                bool isIdentity = Convert.ToBoolean(dr["is_identity"].ToString());
                int systemType_id = Convert.ToInt32(dr["system_type_id"].ToString());
                int length = Convert.ToInt32(dr["length"].ToString());
                DataColumn dc = new DataColumn();
                dc = setDataColumn(typeName);
                dc.ColumnName = columnName;
                // A column becomes an identity column when the metadata flags it or when its name
                // equals setIdentityColumnName, ignoring case and the argument's surrounding
                // spaces.
                if (setIdentityColumnName.Trim().ToLower().Equals(columnName.ToLower()))
                    isIdentity = true;
                if (isIdentity)
                {
                    // An identity column auto-increments from a seed of 1 and is read-only, so
                    // rows added to the table get numbers 1, 2, 3 and so on.
                    dc.AutoIncrement = true;
                    dc.AutoIncrementSeed = 1;
                    dc.ReadOnly = true;
                }
                dc.AllowDBNull = nullable;
                dt1.Columns.Add(dc);
            }
            return dt1;
        }

        /// <summary>
        /// A null prefix or suffix becomes empty. SQLCMD.executeStoreProcedure receives tableName
        /// together with the list [tableName, 1, prefix, suffix].
        /// </summary>
        static public DataTable CreateUserDefinedTableType(string tableName, string UDTT_Name_Prefix, string UDTT_Name_Suffix)
        {
            UDTT_Name_Prefix = (UDTT_Name_Prefix == null) ? "" : UDTT_Name_Prefix;
            UDTT_Name_Suffix = (UDTT_Name_Suffix == null) ? "" : UDTT_Name_Suffix;

            List<object> parameters = new List<object>();
            parameters.Add(tableName);
            parameters.Add(1);
            parameters.Add(UDTT_Name_Prefix);
            parameters.Add(UDTT_Name_Suffix);
            SQLCMD.executeStoreProcedure(ref parameters, tableName, 500);

            // For table orders with prefix x_ and no suffix, the name is udtt_x_orders. The empty
            // identity argument means only columns the metadata flags become identity columns.
            string strname = "udtt_" + UDTT_Name_Prefix + tableName + UDTT_Name_Suffix;
            DataTable dt = getUserDefinedTableTypeColumns(strname, "");
            return dt;
        }
    }
}
