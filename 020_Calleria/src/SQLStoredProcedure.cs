/*
 * Helps call stored procedures: getParameterName reads a procedure's parameter list from
 * sys.parameters and returns an SqlCommand with one SqlParameter per entry, typed, directed and
 * sized, plus the name of its output parameter. getDefaultValue maps the same set of SQL type
 * names to a starting value. Both compare type names by exact text, and any name they don't list
 * falls through to a final case.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Calleria
{
    namespace Tools
    {
        namespace Common
        {
            /// <summary>
            /// Holds no state; both methods work only from the type name or from the database
            /// catalogue on each call.
            /// </summary>
            public static class SQLStoredProcedure
            {
                /// <summary>
                /// Gives DBNull for the binary, date and xml names, 0 for every numeric name
                /// listed, and an empty string for anything else, including names in another letter
                /// case such as INT.
                /// </summary>
                public static object getDefaultValue(string Type)
                {
                    // Type must not be null, since Equals is called on it before any branch is
                    // chosen.
                    if (Type.Equals("varbinary")) //A data type in the binary data type family that can connect to a column with a type name of binary.
                        return DBNull.Value;
                    else if (Type.Equals("binary")) //A data type in the binary data type family.
                        return DBNull.Value;
                    else if (Type.Equals("bit")) //A data type in the exact numeric data type family that can connect to a column with a type name of bit.
                        return 0;
                    else if (Type.Equals("tinyint")) //A data type in the exact numeric data type family that can connect to a column with a type name of tinyint.
                        return 0;
                    else if (Type.Equals("smallint")) //A data type in the exact numeric data type family that can connect to a column with a type name of smallint. Values from -2^15 (-32,768) through 2^15 - 1 (32,767).
                        return 0;
                    else if (Type.Equals("int")) //A data type in the exact numeric data type family that can connect to a column with a type name of int. Values from -2^31 (-2,147,483,648) through 2^31 - 1 (2,147,483,647).
                        return 0;
                    else if (Type.Equals("bigint")) //A data type in the exact numeric data type family that can connect to a column with a type name of bigint. Values from -2^63 (-9,223,372,036,854,775,808) through 2^63 - 1 (9,223,372,036,854,775,807).
                        return 0;
                    else if (Type.Equals("smallmoney")) //A data type in the exact numeric data type family that can connect to a column with a type name of smallmoney. Values from -214,748.3648 through +214,748.3647.
                        return 0;
                    else if (Type.Equals("money")) //A data type in the exact numeric data type family that can connect to a column with a type name of money. Values from -922,337,203,685,477.5808 through +922,337,203,685,477.5807.
                        return 0;
                    else if (Type.Equals("numeric")) // A data type in the exact numeric data type family that can connect to a column with a type name of decimal. Values from - 10^38 +1 through 10^38 - 1.
                        return 0;
                    else if (Type.Equals("decimal")) //A data type in the exact numeric data type family that can connect to a column with a type name of decimal. Values from - 10^38 +1 through 10^38 - 1.
                        return 0;
                    else if (Type.Equals("real")) //A data type in the approximate numeric data type family that can connect to a column with a type name of real. Values from -3.40E + 38 through 3.40E + 38.
                        return 0;
                    else if (Type.Equals("float")) //A data type in the approximate numeric data type family that can connect to a column with a type name of float. Values from -1.79E + 308 through 1.79E + 308.
                        return 0;
                    else if (Type.Equals("smalldatetime")) //A data type in the date and time data type family that can connect to a column with a type name of smalldatetime. Date and time data from January 1, 1900, through June 6, 2079, with accuracy to the minute.
                        return DBNull.Value;
                    else if (Type.Equals("datetime")) //A data type in the date and time data type family that can connect to a column with a type name of datetime. Date and time data from January 1, 1753, to December 31, 9999, with an accuracy of 3.33 milliseconds.
                        return DBNull.Value;
                    else if (Type.Equals("xml")) //A data type in the XML data type family.
                        return DBNull.Value;
                    else
                        return "";
                }
                /// <summary>
                /// Builds an SqlCommand for storedProcedureName with CommandType.StoredProcedure
                /// and its parameters in declared order; no connection is set on the command, so
                /// the caller attaches one and fills in values before executing.
                /// </summary>
                public static SqlCommand getParameterName(string storedProcedureName, out string outParameterName)
                {
                    // Stays empty when the procedure has no output parameter or isn't found.
                    outParameterName = "";
                    // Reads the procedure's rows from sys.parameters ordered by parameter_id and
                    // left-joins sys.types on user-defined types by name, so UsertTypeName is ''
                    // for built-in types. An unknown procedure name matches no object, giving zero
                    // rows and a command with no parameters.
                    DataTable dt = SQLDT.dataTable("select is_Output, sp.name as Parameter_name, isnull(st.name,'') as UsertTypeName, type_name(sp.user_type_id) as Type,  sp.max_length as Length, case when type_name(sp.system_type_id) = 'uniqueidentifier' then sp.precision else OdbcPrec(sp.system_type_id, sp.max_length, sp.precision) end as Prec, OdbcScale(sp.system_type_id, sp.scale) as Scale, parameter_id as Param_order, convert(sysname, case when sp.system_type_id in (35, 99, 167, 175, 231, 239) then ServerProperty('collation') end) as Collation from sys.parameters  as sp left join sys.types st on st.is_user_defined=1 and st.name = type_name(sp.user_type_id) where object_id = object_id('" + storedProcedureName.Replace("'", "''") + "') order by parameter_id", SQLConnection.getServerConnection(500,""), 500);
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = storedProcedureName;

                    foreach (DataRow dr in dt.Rows)
                    {
                        // type is lower-cased so the branches below can match by exact text.
                        string name = dr["Parameter_name"].ToString(),
                            type = dr["Type"].ToString().ToLower(),
                            UsertTypeName = dr["UsertTypeName"].ToString();
                        // max_length from the catalogue; for the (max) types it is -1, and that
                        // value is passed on unchanged as Size for output parameters.
                        int length = Convert.ToInt32(dr["Length"].ToString());
                        // is_Output comes back as a bit, which ToString renders as True or False
                        // so Convert.ToBoolean can parse it.
                        bool is_Output = Convert.ToBoolean(dr["is_Output"].ToString());
                        SqlParameter sp = new SqlParameter();
                        sp.ParameterName = name;
                        if (type.Equals("varbinary")) //A data type in the binary data type family that can connect to a column with a type name of binary.
                        {
                            // varbinary is sent as SqlDbType.Binary, the same as binary.
                            sp.SqlDbType = SqlDbType.Binary;
                            sp.Value = DBNull.Value;
                        }
                        else if (type.Equals("binary")) //A data type in the binary data type family.
                        {
                            sp.SqlDbType = SqlDbType.Binary;
                            sp.Value = DBNull.Value;
                        }
                        else if (type.Equals("bit")) //A data type in the exact numeric data type family that can connect to a column with a type name of bit.
                        {
                            sp.SqlDbType = SqlDbType.Bit;
                            sp.Value = 0;
                        }
                        else if (type.Equals("tinyint")) //A data type in the exact numeric data type family that can connect to a column with a type name of tinyint.
                        {
                            sp.SqlDbType = SqlDbType.TinyInt;
                            sp.Value = 0;
                        }
                        else if (type.Equals("smallint")) //A data type in the exact numeric data type family that can connect to a column with a type name of smallint. Values from -2^15 (-32,768) through 2^15 - 1 (32,767).
                        {
                            sp.SqlDbType = SqlDbType.SmallInt;
                            sp.Value = 0;
                        }
                        else if (type.Equals("int")) //A data type in the exact numeric data type family that can connect to a column with a type name of int. Values from -2^31 (-2,147,483,648) through 2^31 - 1 (2,147,483,647).
                        {
                            sp.SqlDbType = SqlDbType.Int;
                            sp.Value = 0;
                        }
                        else if (type.Equals("bigint")) //A data type in the exact numeric data type family that can connect to a column with a type name of bigint. Values from -2^63 (-9,223,372,036,854,775,808) through 2^63 - 1 (9,223,372,036,854,775,807).
                        {
                            sp.SqlDbType = SqlDbType.BigInt;
                            sp.Value = 0;
                        }
                        else if (type.Equals("smallmoney")) //A data type in the exact numeric data type family that can connect to a column with a type name of smallmoney. Values from -214,748.3648 through +214,748.3647.
                        {
                            sp.SqlDbType = SqlDbType.SmallMoney;
                            sp.Value = 0;
                        }
                        else if (type.Equals("money")) //A data type in the exact numeric data type family that can connect to a column with a type name of money. Values from -922,337,203,685,477.5808 through +922,337,203,685,477.5807.
                        {
                            sp.SqlDbType = SqlDbType.Money;
                            sp.Value = 0;
                        }
                        else if (type.Equals("numeric")) // A data type in the exact numeric data type family that can connect to a column with a type name of decimal. Values from - 10^38 +1 through 10^38 - 1.
                        {
                            // numeric and decimal both map to SqlDbType.Decimal; precision and
                            // scale are not set on the parameter.
                            sp.SqlDbType = SqlDbType.Decimal;
                            sp.Value = 0;
                        }
                        else if (type.Equals("decimal")) //A data type in the exact numeric data type family that can connect to a column with a type name of decimal. Values from - 10^38 +1 through 10^38 - 1.
                        {
                            sp.SqlDbType = SqlDbType.Decimal;
                            sp.Value = 0;
                        }
                        else if (type.Equals("real")) //A data type in the approximate numeric data type family that can connect to a column with a type name of real. Values from -3.40E + 38 through 3.40E + 38.
                        {
                            sp.SqlDbType = SqlDbType.Real;
                            sp.Value = 0;
                        }
                        else if (type.Equals("float")) //A data type in the approximate numeric data type family that can connect to a column with a type name of float. Values from -1.79E + 308 through 1.79E + 308.
                        {
                            sp.SqlDbType = SqlDbType.Float;
                            sp.Value = 0;
                        }
                        else if (type.Equals("smalldatetime")) //A data type in the date and time data type family that can connect to a column with a type name of smalldatetime. Date and time data from January 1, 1900, through June 6, 2079, with accuracy to the minute.
                        {
                            // smalldatetime is sent as SqlDbType.DateTime, the same as datetime.
                            sp.SqlDbType = SqlDbType.DateTime;
                            sp.Value = DBNull.Value;
                        }
                        else if (type.Equals("datetime")) //A data type in the date and time data type family that can connect to a column with a type name of datetime. Date and time data from January 1, 1753, to December 31, 9999, with an accuracy of 3.33 milliseconds.
                        {
                            sp.SqlDbType = SqlDbType.DateTime;
                            sp.Value = DBNull.Value;
                        }
                        else if (type.Equals("xml")) //A data type in the XML data type family.
                        {
                            sp.SqlDbType = SqlDbType.Xml;
                            sp.Value = DBNull.Value;
                        }
                        else if (UsertTypeName.Trim().Length > 0)
                        {
                            // Reached only when the type is none of the names above and the join
                            // found a user-defined type of that name; any other type keeps the
                            // SqlParameter's default SqlDbType.
                            sp.SqlDbType = SqlDbType.Structured;
                            sp.Value = DBNull.Value;
                        }
                        // Whatever value a branch assigned is replaced here, so each parameter is
                        // added carrying only its SqlDbType, direction and, for outputs, size.
                        sp.Value =null;
                        // The lookups by name below return this same parameter object.
                        cmd.Parameters.Add(sp);

                        // With several output parameters, outParameterName ends as the last one in
                        // parameter order, while each of them still gets Direction Output and a
                        // Size.
                        if (is_Output)
                        {
                            outParameterName = name;
                            cmd.Parameters[name].Direction = ParameterDirection.Output;
                            // Size is the catalogue max_length in bytes, for example 100 for an
                            // nvarchar(50) output.
                            cmd.Parameters[name].Size = length;
                        }
                        else
                        {
                            cmd.Parameters[name].Direction = ParameterDirection.Input;
                        }

                        
                    }
                    // Parameter names keep the @ prefix as stored in sys.parameters.
                    return cmd;
                }
            }
        }
    }
}
