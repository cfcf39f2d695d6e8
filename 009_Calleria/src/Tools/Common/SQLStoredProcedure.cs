/*
 * Helpers for calling stored procedures without hard-coding their parameters. getParameterName
 * reads a procedure's parameter list from the catalog views and turns it into a SqlCommand,
 * mapping each SQL type name to a SqlDbType and marking output parameters. getDefaultValue gives a
 * placeholder value for a SQL type name. The returned command has neither parameter values nor a
 * connection, so callers supply both.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using CalleriaSoft.Common;

namespace Calleria.Tools.Common
{
    public static class SQLStoredProcedure
    {
        /// <summary>
        /// Matching is exact and case-sensitive: binary, date-time and xml types give DBNull,
        /// numeric types give the int 0, and any other name, including string types and upper-case
        /// names, gives an empty string. For example, "int" gives 0 but "INT" gives "".
        /// </summary>
        public static object getDefaultValue(string Type)
        {
            if (Type.Equals("varbinary"))
            {
                return System.DBNull.Value;
            }
            else if (Type.Equals("binary"))
            {
                return System.DBNull.Value;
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
                return System.DBNull.Value;
            }
            else if (Type.Equals("datetime"))
            {
                return System.DBNull.Value;
            }
            else if (Type.Equals("xml"))
            {
                return System.DBNull.Value;
            }

            return "";
        }

        /// <summary>
        /// getParameterName
        /// </summary>
        public static SqlCommand getParameterName(string storedProcedureName, out string outParameterName)
        {
            // outParameterName ends as the name of the last output parameter in parameter order,
            // or an empty string when the procedure has none.
            outParameterName = "";

            // Returns one row per parameter of the named procedure, in declaration order, with its
            // output flag, type name, user-defined type name (empty for system types) and
            // max_length. A name that object_id cannot resolve returns no rows, which gives a
            // command with no parameters.
            DataTable dtSP = SQLDT.dataTable("select is_Output, sp.name as Parameter_name, isnull(st.name,'') as UsertTypeName, type_name(sp.user_type_id) as Type,  sp.max_length as Length, case when type_name(sp.system_type_id) = 'uniqueidentifier' then sp.precision else OdbcPrec(sp.system_type_id, sp.max_length, sp.precision) end as Prec, OdbcScale(sp.system_type_id, sp.scale) as Scale, parameter_id as Param_order, convert(sysname, case when sp.system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters  as sp left join sys.types st on st.is_user_defined=1 and st.name = type_name(sp.user_type_id) where object_id = object_id('" + (storedProcedureName ?? "").Replace("'", "''") + "') order by parameter_id", SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);

            // CommandText is the name as passed, not the quote-doubled form used in the lookup.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = storedProcedureName;

            foreach (DataRow dr in dtSP.Rows)
            {
                string parameterName = dr["Parameter_name"].ToString();
                string paramType = dr["Type"].ToString().ToLower();
                string usertTypeName = dr["UsertTypeName"].ToString();
                int length = Convert.ToInt32(dr["Length"].ToString());
                bool is_Output = Convert.ToBoolean(dr["is_Output"].ToString());
                
                SqlParameter para = new SqlParameter();
                para.ParameterName = parameterName;

                // Built-in type names are tested before the user-defined check, so only types not
                // listed here reach the Structured branch; names that match nothing, such as
                // varchar or nvarchar, keep SqlParameter's default type.
                if (paramType.Equals("varbinary"))
                {
                    para.SqlDbType = SqlDbType.Binary;
                    para.Value = System.DBNull.Value;
                }
                else if (paramType.Equals("binary"))
                {
                    para.SqlDbType = SqlDbType.Binary;
                    para.Value = System.DBNull.Value;
                }
                else if (paramType.Equals("bit"))
                {
                    para.SqlDbType = SqlDbType.Bit;
                    para.Value = 0;
                }
                else if (paramType.Equals("tinyint"))
                {
                    para.SqlDbType = SqlDbType.TinyInt;
                    para.Value = 0;
                }
                else if (paramType.Equals("smallint"))
                {
                    para.SqlDbType = SqlDbType.SmallInt;
                    para.Value = 0;
                }
                else if (paramType.Equals("int"))
                {
                    para.SqlDbType = SqlDbType.Int;
                    para.Value = 0;
                }
                else if (paramType.Equals("bigint"))
                {
                    para.SqlDbType = SqlDbType.BigInt;
                    para.Value = 0;
                }
                else if (paramType.Equals("smallmoney"))
                {
                    para.SqlDbType = SqlDbType.SmallMoney;
                    para.Value = 0;
                }
                else if (paramType.Equals("money"))
                {
                    para.SqlDbType = SqlDbType.Money;
                    para.Value = 0;
                }
                else if (paramType.Equals("numeric"))
                {
                    para.SqlDbType = SqlDbType.Decimal;
                    para.Value = 0;
                }
                else if (paramType.Equals("decimal"))
                {
                    para.SqlDbType = SqlDbType.Decimal;
                    para.Value = 0;
                }
                else if (paramType.Equals("real"))
                {
                    para.SqlDbType = SqlDbType.Real;
                    para.Value = 0;
                }
                else if (paramType.Equals("float"))
                {
                    para.SqlDbType = SqlDbType.Float;
                    para.Value = 0;
                }
                else if (paramType.Equals("smalldatetime"))
                {
                    para.SqlDbType = SqlDbType.DateTime;
                    para.Value = System.DBNull.Value;
                }
                else if (paramType.Equals("datetime"))
                {
                    para.SqlDbType = SqlDbType.DateTime;
                    para.Value = System.DBNull.Value;
                }
                else if (paramType.Equals("xml"))
                {
                    para.SqlDbType = SqlDbType.Xml;
                    para.Value = System.DBNull.Value;
                }
                else if (usertTypeName.Trim().Length > 0)
                {
                    para.SqlDbType = SqlDbType.Structured;
                    para.Value = System.DBNull.Value;
                }

                // Every parameter leaves with a null Value, so callers must set each value they
                // want sent.
                para.Value = null;

                cmd.Parameters.Add(para);
                if (is_Output)
                {
                    outParameterName = parameterName;
                    // Output parameters take their Size from max_length so that the returned value
                    // has room; input parameters keep their default size.
                    cmd.Parameters[parameterName].Direction = ParameterDirection.Output;
                    cmd.Parameters[parameterName].Size = length;

                }
                else
                {
                   cmd.Parameters[parameterName].Direction = ParameterDirection.Input;
                }
            }


            return cmd;
        }
    }
}
