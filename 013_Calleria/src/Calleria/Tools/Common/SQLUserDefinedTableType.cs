/*
 * Builds in-memory DataTables shaped like SQL Server user-defined table types.
 * dbo.ufc_get_user_defined_table_type_column_list supplies each type's columns.
 * getUserDefinedTableTypeColumns turns those rows into DataColumns through setDataColumn.
 * getRecordColumnbyUserDefinedTableType reads rows from a table, limited to those columns.
 * CreateUserDefinedTableType runs a stored procedure for a table and then returns the empty
 * structure of the type named after it. Type names are quoted with doubled apostrophes; table
 * names and where conditions go into the SQL as given.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

using CalleriaSoft.Utilities;

namespace Calleria.Tools.Common
{
    public static class SQLUserDefinedTableType
    {
        /// <summary>
        /// Set Datacolumn with required values
        /// </summary>
        /// <param name="typeName"></param> database column type name
        private static DataColumn setDataColumn(string typeName)
        {
            // Lower-cased, so "SmallInt" and "smallint" both give short.
            string databaseColumnType = typeName.ToLower();

            // The column is returned without a name; the caller sets ColumnName.
            DataColumn newCol = new DataColumn();

            if (databaseColumnType.Equals("image"))
            {
                // Maps image to byte[], like varbinary and binary below.
                newCol.DataType = typeof(byte[]);
            }
            else if (databaseColumnType.Equals("text"))
            {
                newCol.DataType = typeof(string);
            }
            else if (databaseColumnType.Equals("date"))
            {
                newCol.DataType = typeof(DateTime);
            }
            else if (databaseColumnType.Equals("time"))
            {
                newCol.DataType = typeof(TimeSpan);
            }
            else if (databaseColumnType.Equals("datetime2"))
            {
                newCol.DataType = typeof(DateTime);
            }
            else if (databaseColumnType.Equals("tinyint"))
            {
                newCol.DataType = typeof(byte);
            }
            else if (databaseColumnType.Equals("smallint"))
            {
                newCol.DataType = typeof(short);
            }
            else if (databaseColumnType.Equals("int"))
            {
                newCol.DataType = typeof(int);
            }
            else if (databaseColumnType.Equals("smalldatetime"))
            {
                newCol.DataType = typeof(DateTime);
            }
            else if (databaseColumnType.Equals("real"))
            {
                newCol.DataType = typeof(float);
            }
            else if (databaseColumnType.Equals("money"))
            {
                newCol.DataType = typeof(decimal);
            }
            else if (databaseColumnType.Equals("datetime"))
            {
                newCol.DataType = typeof(DateTime);
            }
            else if (databaseColumnType.Equals("float"))
            {
                newCol.DataType = typeof(double);
            }
            else if (databaseColumnType.Equals("sql_variant"))
            {
                newCol.DataType = typeof(object);
            }
            else if (databaseColumnType.Equals("ntext"))
            {
                newCol.DataType = typeof(string);
            }
            else if (databaseColumnType.Equals("bit"))
            {
                newCol.DataType = typeof(bool);
            }
            else if (databaseColumnType.Equals("decimal"))
            {
                newCol.DataType = typeof(decimal);
            }
            else if (databaseColumnType.Equals("numeric"))
            {
                newCol.DataType = typeof(decimal);
            }
            else if (databaseColumnType.Equals("smallmoney"))
            {
                newCol.DataType = typeof(decimal);
            }
            else if (databaseColumnType.Equals("bigint"))
            {
                newCol.DataType = typeof(long);
            }
            else if (databaseColumnType.Equals("varbinary"))
            {
                newCol.DataType = typeof(byte[]);
            }
            else if (databaseColumnType.Equals("varchar"))
            {
                newCol.DataType = typeof(string);
            }
            else if (databaseColumnType.Equals("binary"))
            {
                newCol.DataType = typeof(byte[]);
            }
            else if (databaseColumnType.Equals("char"))
            {
                newCol.DataType = typeof(string);
            }
            else if (databaseColumnType.Equals("nvarchar"))
            {
                newCol.DataType = typeof(string);
            }
            else if (databaseColumnType.Equals("nchar"))
            {
                newCol.DataType = typeof(string);
            }
            else
            {
                // Any name not listed above, for example uniqueidentifier or xml, becomes a string
                // column.
                newCol.DataType = typeof(string);
            }

            return newCol;
        }

        /// <summary>
        /// Get the table records with the columns of the User Defined Table Type
        /// </summary>
        /// <param name="tableName"></param> name of the table to read
        /// <param name="whereCondition"></param> filter for the records
        /// <param name="userDefinedTableTypeName"></param> name of the User Defined Table Type
        public static DataTable getRecordColumnbyUserDefinedTableType(string tableName, string whereCondition, string userDefinedTableTypeName)
        {
            // Column names are joined with commas in the order the function returns them, so a
            // type with id and name yields "id,name".
            DataTable dt_colList = SQLDT.dataTable("select column_name from dbo.ufc_get_user_defined_table_type_column_list('" + userDefinedTableTypeName.Replace("'", "''") + "')", SQLConnection.getServerConnection(500, ""), 500);
            string cols = String.Join(",", dt_colList.AsEnumerable().Select(s => s.Field<string>("column_name")).ToArray());
            // Adds " where " unless the text already contains "where "; an empty condition
            // adds nothing, so all records are read.
            whereCondition = whereCondition.Trim().Length == 0 ? "" : (whereCondition.Trim().ToLower().Contains("where ") ? "" : " where ") + whereCondition;
            // For example, a whereCondition of "id=5" on table stock gives "select id,name from
            // stock where id=5". A null condition would already have thrown at Trim above.
            DataTable dt = SQLDT.dataTable("select " + cols + " from " + tableName + whereCondition, SQLConnection.getServerConnection(500, ""), 500);
            return dt;
        }

        /// <summary>
        /// create User Defined Table Type Columns 
        /// </summary>
        /// <param name="userDefinedTableTypeName"></param> udtt_Name from below function call from DB_SetupUserDefinedTableTypeSqlObjsAsNeeded
        /// <param name="setIdentityColumnName"></param> set blank if not required.if required set identity column name.
        public static DataTable getUserDefinedTableTypeColumns(string userDefinedTableTypeName, string setIdentityColumnName)
        {
            // Each row supplies column_name, type_name, nullable and is_identity. precision,
            // system_type_id and length must also parse as numbers, or Convert throws before the
            // table is returned.
            DataTable dt = SQLDT.dataTable("select * from dbo.ufc_get_user_defined_table_type_column_list('" + userDefinedTableTypeName.Replace("'", "''") + "')", SQLConnection.getServerConnection(500, ""), 500);

            DataTable dtnew = new DataTable();
            foreach (DataRow dr in dt.Rows)
            {
                string column_name = dr["column_name"].ToString();
                string type_name = dr["type_name"].ToString();
                int precision = Convert.ToInt32(dr["precision"].ToString());
                bool nullable = Convert.ToBoolean(dr["nullable"].ToString());
                bool is_identity = Convert.ToBoolean(dr["is_identity"].ToString());
                int system_type_id = Convert.ToInt32(dr["system_type_id"].ToString());
                int length = Convert.ToInt32(dr["length"].ToString());

                DataColumn newCol = setDataColumn(type_name);
                newCol.ColumnName = column_name;

                // The match is trimmed and case-insensitive, so " ID " marks column id as identity
                // even if the type does not. An empty name matches no column, and a null
                // setIdentityColumnName throws NullReferenceException.
                if (setIdentityColumnName.Trim().ToLower().Equals(column_name.ToLower()))
                {
                    is_identity = true;
                }
                if (is_identity)
                {
                    newCol.AutoIncrement = true; // value automatically increments for new added rows
                    newCol.AutoIncrementSeed = 1;// start value for autoincrement
                    // Read-only auto-increment means rows added to the table get 1, 2, 3 in order,
                    // and the caller cannot assign the value.
                    newCol.ReadOnly = true;
                }
                // Follows the type's nullable flag, so adding a row with null in a non-nullable
                // column throws.
                newCol.AllowDBNull = nullable;
                dtnew.Columns.Add(newCol);
            }
            return dtnew;
        }

        /// <summary>
        /// Create Datatabel with just Structure
        /// </summary>
        /// <param name="tableName"></param> name of the table
        /// <param name="UDTT_Name_Prefix"></param> prefix of the udtt name
        /// <param name="UDTT_Name_Suffix"></param> suffix of the udtt name
        public static DataTable CreateUserDefinedTableType(string tableName, string UDTT_Name_Prefix, string UDTT_Name_Suffix)
        {
            // Null prefix or suffix becomes "", so the stored procedure receives empty strings
            // instead of nulls.
            UDTT_Name_Prefix = UDTT_Name_Prefix == null ? "" : UDTT_Name_Prefix;
            UDTT_Name_Suffix = UDTT_Name_Suffix == null ? "" : UDTT_Name_Suffix;

            List<object> parameterList = new List<object>();
            parameterList.Add(tableName);
            parameterList.Add(1);
            parameterList.Add(UDTT_Name_Prefix); // udtt_Name, optional your complete as udtt_stock
            parameterList.Add(UDTT_Name_Suffix); // udtt_Name, optional your complete as udtt_stock

            // Runs with the list [tableName, 1, prefix, suffix] and tableName as the second
            // argument. The column lookup below runs only after this call returns.
            SQLCMD.executeStoreProcedure(ref parameterList, tableName, 500);

            // With an empty prefix and suffix, table stock gives udtt_stock; prefix a_ and suffix
            // _b give udtt_a_stock_b.
            string udtt_Name = "udtt_" + UDTT_Name_Prefix + tableName + UDTT_Name_Suffix;
            // No identity column is forced, so only the identity flags reported by the function
            // apply.
            DataTable dtnew = getUserDefinedTableTypeColumns(udtt_Name, "");

            return dtnew;
        }
    }
}
