/*
 * Builds stored-procedure SqlCommand objects from the server's own parameter metadata, and maps
 * SQL type names to default values. getParameterName queries sys.parameters for the named
 * procedure, adds one SqlParameter per row in declared order and marks output parameters.
 * getDefaultValue maps a type name to DBNull.Value, 0 or an empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Calleria.Tools.Common
{
    public static class SQLStoredProcedure
    {
        /// <summary>
        /// Matching is exact and case-sensitive. Binary, date-time and xml types give DBNull.Value,
        /// numeric types give the int 0, and anything else, including unknown names, gives an empty
        /// string. For example, "decimal" gives 0, while "Decimal" falls through to "".
        /// </summary>
        static public object getDefaultValue(string Type)
        {
            if (Type.Equals("varbinary"))
                return DBNull.Value;
            else if (Type.Equals("binary"))
                return DBNull.Value;
            else if (Type.Equals("bit"))
                return 0;
            else if (Type.Equals("tinyint"))
                return 0;
            else if (Type.Equals("smallint"))
                return 0;
            else if (Type.Equals("int"))
                return 0;
            else if (Type.Equals("bigint"))
                return 0;
            else if (Type.Equals("smallmoney"))
                return 0;
            else if (Type.Equals("money"))
                return 0;
            else if (Type.Equals("numeric"))
                return 0;
            else if (Type.Equals("decimal"))
                return 0;
            else if (Type.Equals("real"))
                return 0;
            else if (Type.Equals("float"))
                return 0;
            else if (Type.Equals("smalldatetime"))
                return DBNull.Value;
            else if (Type.Equals("datetime"))
                return DBNull.Value;
            else if (Type.Equals("xml"))
                return DBNull.Value;
            else
                return "";
        }

        /// <summary>
        /// Returns a command of type StoredProcedure with no connection set. outParameterName ends
        /// as the name of the last output parameter in parameter order, or empty when there is
        /// none.
        /// </summary>
        static public SqlCommand getParameterName(string storedProcedureName, out string outParameterName)            
        {
            outParameterName = "";
            // Lists each parameter's output flag, name, type name, user-defined type name (empty
            // when the type is not user-defined) and max length, ordered by parameter_id so the
            // command follows the procedure's positional order. The procedure name is resolved
            // through object_id, so an unknown name yields no rows and a command with no
            // parameters.
            DataTable detailDataTable = SQLDT.dataTable(@"select is_Output, 
                                sp.name as Parameter_name, 
                                isnull(st.name,'') as UsertTypeName,
                                type_name(sp.user_type_id) as Type, 
                                sp.max_length as Length,
                                case when type_name(sp.system_type_id) = 'uniqueidentifier' 
                                then sp.precision  else OdbcPrec(sp.system_type_id, sp.max_length, sp.precision) end as Prec,
                                OdbcScale(sp.system_type_id, sp.scale) as Scale, 
                                parameter_id as Param_order,
                                convert(sysname,  
                                case when sp.system_type_id in  
                                (35, 99, 167, 175, 231, 239) then ServerProperty('collation')  
                                end) as Collation
                                from sys.parameters  as sp 
                                left join sys.types st on st.is_user_defined=1 and st.name = type_name(sp.user_type_id)
                                where object_id = object_id('" + (storedProcedureName ?? "").Replace("'", "''") + @"') order by parameter_id", SQLConnection.getServerConnection(500, ""), 500);

            SqlCommand st = new SqlCommand();
            st.CommandType = CommandType.StoredProcedure;
            st.CommandText = storedProcedureName;
            foreach (DataRow dr in detailDataTable.Rows)
            {
                string Parameter_name = dr["Parameter_name"].ToString();
                // The type name is lowercased here, so the comparisons below match whatever case
                // sys.parameters returns.
                string Type = dr["Type"].ToString().ToLower();
                string UsertTypeName = dr["UsertTypeName"].ToString();
                int Length = Convert.ToInt32(dr["Length"].ToString());
                bool is_Output = Convert.ToBoolean(dr["is_Output"].ToString());
                SqlParameter sqlParameter = new SqlParameter();
                sqlParameter.ParameterName = Parameter_name;
                // varbinary and binary both map to SqlDbType.Binary, numeric maps to Decimal and
                // smalldatetime maps to DateTime. A type not listed and not user-defined keeps
                // SqlParameter's default type.
                if (Type.Equals("varbinary"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Binary;
                    sqlParameter.Value = DBNull.Value;
                }
                else if (Type.Equals("binary"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Binary;
                    sqlParameter.Value = DBNull.Value;
                }
                else if (Type.Equals("bit"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Bit;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("tinyint"))
                {
                    sqlParameter.SqlDbType = SqlDbType.TinyInt;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("smallint"))
                {
                    sqlParameter.SqlDbType = SqlDbType.SmallInt;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("int"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Int;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("bigint"))
                {
                    sqlParameter.SqlDbType = SqlDbType.BigInt;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("smallmoney"))
                {
                    sqlParameter.SqlDbType = SqlDbType.SmallMoney;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("money"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Money;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("numeric"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Decimal;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("decimal"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Decimal;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("real"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Real;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("float"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Float;
                    sqlParameter.Value = 0;
                }
                else if (Type.Equals("smalldatetime"))
                {
                    sqlParameter.SqlDbType = SqlDbType.DateTime;
                    sqlParameter.Value = DBNull.Value;
                }
                else if (Type.Equals("datetime"))
                {
                    sqlParameter.SqlDbType = SqlDbType.DateTime;
                    sqlParameter.Value = DBNull.Value;
                }
                else if (Type.Equals("xml"))
                {
                    sqlParameter.SqlDbType = SqlDbType.Xml;
                    sqlParameter.Value = DBNull.Value;
                }
                else if (UsertTypeName.Trim().Length > 0)
                {
                    sqlParameter.SqlDbType = SqlDbType.Structured;
                    sqlParameter.Value = DBNull.Value;
                }
                // Whichever branch ran, every parameter leaves with Value set to null, replacing
                // the value that branch assigned.
                sqlParameter.Value = null;
                st.Parameters.Add(sqlParameter);
                // An output parameter gets its Size from max_length in sys.parameters, which
                // counts bytes, so nvarchar(50) gives 100.
                if (is_Output)
                {
                    outParameterName = Parameter_name;
                    st.Parameters[Parameter_name].Direction = ParameterDirection.Output;                    
                    st.Parameters[Parameter_name].Size = Length;
                }
                else
                {
                    st.Parameters[Parameter_name].Direction = ParameterDirection.Input;
                }
            }
            return st;
        }
    }
}
