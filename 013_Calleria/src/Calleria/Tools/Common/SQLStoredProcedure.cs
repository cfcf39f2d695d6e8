/*
 * Prepares calls to SQL Server stored procedures. getParameterName reads a procedure's parameters
 * from sys.parameters and returns an unexecuted SqlCommand of type StoredProcedure. The command
 * has one SqlParameter per row, in parameter_id order, each with a database type and an input or
 * output direction. getDefaultValue gives a fallback value for a SQL type name, using the same
 * groups of types as the typed branches in getParameterName. The returned command is created
 * without a connection, so the caller assigns one and sets the values before executing.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using CalleriaSoft.Utilities;

namespace Calleria.Tools.Common
{
    public static class SQLStoredProcedure
    {
        /// <summary>
        /// Get Default Value From Database
        /// </summary>
        /// <param name="Type"></param> database type name
        public static object getDefaultValue(string Type)
        {
            // Matching is exact and case-sensitive, unlike getParameterName, which lower-cases the
            // type first, so "INT" falls through to "". Binary, date-time and xml types give
            // DBNull.Value. Bit and every numeric type give a boxed int 0. Any other name,
            // including char types and unlisted types such as date, gives an empty string. A null
            // Type throws NullReferenceException.
            if (Type.Equals("varbinary"))
            {
                return DBNull.Value;
            }
            else if (Type.Equals("binary"))
            {
                return DBNull.Value;
            }
            else if (Type.Equals("bit"))
            {
                return 0;
            }
            else if (Type.Equals("tinyint"))
            {
                return 0;
            }
            else if (Type.Equals("smallint"))
            {
                return 0;
            }
            else if (Type.Equals("int"))
            {
                return 0;
            }
            else if (Type.Equals("bigint"))
            {
                return 0;
            }
            else if (Type.Equals("smallmoney"))
            {
                return 0;
            }
            else if (Type.Equals("money"))
            {
                return 0;
            }
            else if (Type.Equals("numeric"))
            {
                return 0;
            }
            else if (Type.Equals("decimal"))
            {
                return 0;
            }
            else if (Type.Equals("real"))
            {
                return 0;
            }
            else if (Type.Equals("float"))
            {
                return 0;
            }
            else if (Type.Equals("smalldatetime"))
            {
                return DBNull.Value;
            }
            else if (Type.Equals("datetime"))
            {
                return DBNull.Value;
            }
            else if (Type.Equals("xml"))
            {
                return DBNull.Value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Here SqlCommand Created with PrameterName, Type, CommandType, Output Variabls and more.
        /// Based On StoredProcedure name.
        /// 
        /// Declared STP-s Parameters and Output Variabls.
        /// </summary>
        /// <param name="storedProcedureName"></param> name of the stored procedure
        /// <param name="outParameterName"></param> name of the output parameter
        public static SqlCommand getParameterName(string storedProcedureName, out string outParameterName)
        {
            // Stays empty when the procedure has no output parameter.
            outParameterName = "";
            // Returns one row per parameter of the named procedure, in parameter_id order. If the
            // name matches no object, object_id returns NULL, the where clause matches nothing,
            // and the command comes back with no parameters. UsertTypeName is non-empty only for
            // user-defined parameter types, through the left join on is_user_defined=1.
            DataTable dtParameterName = SQLDT.dataTable("select is_Output, sp.name as Parameter_name, isnull(st.name,'') as UsertTypeName, type_name(sp.user_type_id) as Type,  sp.max_length as Length, case when type_name(sp.system_type_id) = 'uniqueidentifier' then sp.precision else OdbcPrec(sp.system_type_id, sp.max_length, sp.precision) end as Prec, OdbcScale(sp.system_type_id, sp.scale) as Scale, parameter_id as Param_order, convert(sysname, case when sp.system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters  as sp left join sys.types st on st.is_user_defined=1 and st.name = type_name(sp.user_type_id) where object_id = object_id('" + storedProcedureName.Replace("'", "''") + "') order by parameter_id", SQLConnection.getServerConnection(500, ""), 500);
            SqlCommand sqlCMD = new SqlCommand();
            sqlCMD.CommandType = CommandType.StoredProcedure;
            sqlCMD.CommandText = storedProcedureName;
            foreach (DataRow dr in dtParameterName.Rows)
            {
                string Parameter_name = dr["Parameter_name"].ToString();
                // Lower-cased so type names compare regardless of case. For a user-defined table
                // type, Type is the table type's own name, so it matches none of the built-in
                // names below and reaches the UsertTypeName branch.
                string Type = dr["Type"].ToString().ToLower();
                string UsertTypeName = dr["UsertTypeName"].ToString();
                // max_length is in bytes and is -1 for max types, so an output nvarchar(50) gets
                // Size 100.
                int Length = Convert.ToInt32(dr["Length"].ToString());
                bool isOutput = Convert.ToBoolean(dr["is_Output"].ToString());

                SqlParameter sqlparam = new SqlParameter();
                sqlparam.ParameterName = Parameter_name;
                // varbinary is sent as SqlDbType.Binary, numeric as Decimal and smalldatetime as
                // DateTime. Types with no branch here, such as varchar or nvarchar, keep the
                // SqlParameter's default type.
                if (Type.Equals("varbinary"))
                {
                    sqlparam.SqlDbType = SqlDbType.Binary;
                    sqlparam.Value = DBNull.Value;
                }
                else if (Type.Equals("binary"))
                {
                    sqlparam.SqlDbType = SqlDbType.Binary;
                    sqlparam.Value = DBNull.Value;
                }
                else if (Type.Equals("bit"))
                {
                    sqlparam.SqlDbType = SqlDbType.Bit;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("tinyint"))
                {
                    sqlparam.SqlDbType = SqlDbType.TinyInt;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("smallint"))
                {
                    sqlparam.SqlDbType = SqlDbType.SmallInt;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("int"))
                {
                    sqlparam.SqlDbType = SqlDbType.Int;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("bigint"))
                {
                    sqlparam.SqlDbType = SqlDbType.BigInt;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("smallmoney"))
                {
                    sqlparam.SqlDbType = SqlDbType.SmallMoney;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("money"))
                {
                    sqlparam.SqlDbType = SqlDbType.Money;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("numeric"))
                {
                    sqlparam.SqlDbType = SqlDbType.Decimal;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("decimal"))
                {
                    sqlparam.SqlDbType = SqlDbType.Decimal;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("real"))
                {
                    sqlparam.SqlDbType = SqlDbType.Real;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("float"))
                {
                    sqlparam.SqlDbType = SqlDbType.Float;
                    sqlparam.Value = 0;
                }
                else if (Type.Equals("smalldatetime"))
                {
                    sqlparam.SqlDbType = SqlDbType.DateTime;
                    sqlparam.Value = DBNull.Value;
                }
                else if (Type.Equals("datetime"))
                {
                    sqlparam.SqlDbType = SqlDbType.DateTime;
                    sqlparam.Value = DBNull.Value;
                }
                else if (Type.Equals("xml"))
                {
                    sqlparam.SqlDbType = SqlDbType.Xml;
                    sqlparam.Value = DBNull.Value;
                }
                else if (UsertTypeName.Trim().Length > 0) // If User Defined Table Type
                {
                    // Structured is the SqlDbType for table-valued parameters.
                    sqlparam.SqlDbType = SqlDbType.Structured;
                    sqlparam.Value = DBNull.Value;
                }
                sqlparam.Value = null;
                sqlCMD.Parameters.Add(sqlparam);
                // With several output parameters, outParameterName ends up holding the last one's
                // name, because each one overwrites it.
                if (isOutput)
                {
                    outParameterName = Parameter_name;
                    // The parameter is found again by name in the collection to set its direction
                    // and size.
                    sqlCMD.Parameters[Parameter_name].Direction = ParameterDirection.Output;
                    sqlCMD.Parameters[Parameter_name].Size = Length;
                }
                else // every other parameter, including User Defined Table Type, is input
                {
                    sqlCMD.Parameters[Parameter_name].Direction = ParameterDirection.Input;
                }
            }
            return sqlCMD;
        }
    }
}
