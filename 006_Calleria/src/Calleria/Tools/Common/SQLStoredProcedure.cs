/*
 * Builds ADO.NET stored-procedure commands from SQL Server catalog metadata. getParameterName
 * reads sys.parameters for a named procedure and turns each row into a typed SqlParameter with
 * Input or Output direction, reporting an output parameter's name through an out argument.
 * getDefaultValue maps the same SQL type names to placeholder values. No connection is attached to
 * the returned command, so the caller supplies one and sets parameter values before executing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace Calleria.Tools.Common
{
    public static class SQLStoredProcedure
    {
        /// <summary>
        /// Matches exact lower-case type names: numeric types give 0, binary, date and xml types
        /// give DBNull.Value, and every other name, such as varchar, gives an empty string.
        /// </summary>
        public static object getDefaultValue(string Type)
        {
            if (Type.Equals("varbinary")) { return DBNull.Value; }
            else if (Type.Equals("binary")) { return DBNull.Value; }
            else if (Type.Equals("bit")) { return 0; }
            else if (Type.Equals("tinyint")) { return 0; }
            else if (Type.Equals("smallint")) { return 0; }
            else if (Type.Equals("int")) { return 0; }
            else if (Type.Equals("bigint")) { return 0; }
            else if (Type.Equals("smallmoney")) { return 0; }
            else if (Type.Equals("money")) { return 0; }
            else if (Type.Equals("numeric")) { return 0; }
            else if (Type.Equals("decimal")) { return 0; }
            else if (Type.Equals("real")) { return 0; }
            else if (Type.Equals("float")) { return 0; }
            else if (Type.Equals("smalldatetime")) { return DBNull.Value; }
            else if (Type.Equals("datetime")) { return DBNull.Value; }
            else if (Type.Equals("xml")) { return DBNull.Value; }
            else { return ""; }
        }

        /// <summary>
        /// Returns a command for the procedure with one parameter per row of sys.parameters, in
        /// parameter_id order; a name that matches no object yields a command with no parameters.
        /// </summary>
        public static SqlCommand getParameterName(string storedProcedureName, out string outParameterName)
        {
            outParameterName = "";
            // The left join on user-defined types fills UsertTypeName only for table-type
            // parameters, which selects the Structured branch below.
            DataTable dt = SQLDT.dataTable(@"select is_Output, sp.name as Parameter_name, isnull(st.name,'') as UsertTypeName, type_name(sp.user_type_id) as Type, 
                                        sp.max_length as Length,
                                        case when type_name(sp.system_type_id) = 'uniqueidentifier' 
                                        then sp.precision 
                                        else OdbcPrec(sp.system_type_id, sp.max_length, sp.precision) end as Prec,
                                        OdbcScale(sp.system_type_id, sp.scale) as Scale,
                                        parameter_id as Param_order, 
                                        convert(sysname, case when sp.system_type_id in (35, 99, 167, 175, 231, 239)
                                        then ServerProperty('collation') end) as Collation
                                        from sys.parameters  as sp left join sys.types st on st.is_user_defined=1 and st.name = type_name(sp.user_type_id)
                                        where object_id = object_id('" + (storedProcedureName == null ? null : storedProcedureName.Replace("'", "''")) + "')  order by parameter_id",
            SQLConnection.getServerConnection(500));
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = storedProcedureName;
            string paramName, paramType, userDefinedTableType;
            int maxLength;
            bool o_Parameter;
            SqlParameter parameter;
            foreach (DataRow Dr in dt.Rows)
            {
                paramName = Dr["Parameter_name"].ToString();
                // Lower-casing lets the comparisons below use lower-case literals whatever case
                // the catalog returns.
                paramType = Dr["Type"].ToString().ToLower();
                userDefinedTableType = Dr["UsertTypeName"].ToString();
                // sys.parameters reports max_length in bytes, and -1 for max types; that value
                // becomes the Size of output parameters.
                maxLength = Convert.ToInt32(Dr["Length"].ToString());
                o_Parameter = Convert.ToBoolean(Dr["is_Output"].ToString());
                parameter = new SqlParameter();
                parameter.ParameterName = paramName;
                if (paramType.Equals("varbinary"))
                {
                    parameter.SqlDbType = SqlDbType.Binary;
                    parameter.Value = DBNull.Value;
                }
                else if (paramType.Equals("binary"))
                {
                    parameter.SqlDbType = SqlDbType.Binary; parameter.Value = DBNull.Value;
                }
                else if (paramType.Equals("bit")) { parameter.SqlDbType = SqlDbType.Bit; parameter.Value = 0; }
                else if (paramType.Equals("tinyint")) { parameter.SqlDbType = SqlDbType.TinyInt; parameter.Value = 0; }
                else if (paramType.Equals("smallint")) { parameter.SqlDbType = SqlDbType.SmallInt; parameter.Value = 0; }
                else if (paramType.Equals("int")) { parameter.SqlDbType = SqlDbType.Int; parameter.Value = 0; }
                else if (paramType.Equals("bigint")) { parameter.SqlDbType = SqlDbType.BigInt; parameter.Value = 0; }
                else if (paramType.Equals("smallmoney")) { parameter.SqlDbType = SqlDbType.SmallMoney; parameter.Value = 0; }
                else if (paramType.Equals("money")) { parameter.SqlDbType = SqlDbType.Money; parameter.Value = 0; }
                else if (paramType.Equals("numeric")) { parameter.SqlDbType = SqlDbType.Decimal; parameter.Value = 0; }
                else if (paramType.Equals("decimal")) { parameter.SqlDbType = SqlDbType.Decimal; parameter.Value = 0; }
                else if (paramType.Equals("real")) { parameter.SqlDbType = SqlDbType.Real; parameter.Value = 0; }
                else if (paramType.Equals("float")) { parameter.SqlDbType = SqlDbType.Float; parameter.Value = 0; }
                else if (paramType.Equals("smalldatetime")) { parameter.SqlDbType = SqlDbType.DateTime; parameter.Value = DBNull.Value; }
                else if (paramType.Equals("datetime")) { parameter.SqlDbType = SqlDbType.DateTime; parameter.Value = DBNull.Value; }
                else if (paramType.Equals("xml")) { parameter.SqlDbType = SqlDbType.Xml; parameter.Value = DBNull.Value; }
                else if (userDefinedTableType.Trim().Length > 0)
                {
                    parameter.SqlDbType = SqlDbType.Structured;
                    parameter.Value = DBNull.Value;
                }
                parameter.Value = null;
                // sys.parameters names include the @ prefix, so the same string works with the
                // Parameters indexer used next.
                cmd.Parameters.Add(parameter);

                if (o_Parameter)
                {
                    // Each output parameter overwrites this, so with several outputs the caller
                    // gets the last one by parameter order, and with none it stays empty.
                    outParameterName = paramName;
                    cmd.Parameters[paramName].Direction = ParameterDirection.Output;
                    cmd.Parameters[paramName].Size = maxLength;
                }
                else { cmd.Parameters[paramName].Direction = ParameterDirection.Input; }
            }
            return cmd;
        }


    }
}
