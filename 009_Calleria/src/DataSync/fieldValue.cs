/*
 * Builds an optional WHERE clause for a child-table query. Each @name token that matches a column
 * of the given DataRow is replaced by that column's value, and single quotes in the value are
 * doubled. A token not preceded by an odd number of quotes is also wrapped in quotes, so "
 * Order_Id=@Order_Id " with Order_Id 42 becomes " Where Order_Id='42'".
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;

namespace Calleria.DataSync
{
    static class fieldValue
    {
        public static string replace(string variableString, DataRow dr)
        {
            // A blank condition yields an empty string, so callers can append the result directly
            // and get an unfiltered query.
            if (variableString.Trim().Equals(""))
            {
                return "";
            }
            string sql = variableString;
            return " Where " + bindValues(sql, dr);
        }

        private static string bindValues(string sql, DataRow dr)
        {
            return Regex.Replace(sql, @"@(\w+)", m =>
            {
                string name = m.Groups[1].Value;
                if (!dr.Table.Columns.Contains(name))
                {
                    return m.Value;
                }
                string value = dr[name].ToString().Replace("'", "''");
                // An odd count of quotes before the token means it already sits inside a string
                // literal.
                bool quoted = sql.Take(m.Index).Count(c => c == '\'') % 2 == 1;
                return quoted ? value : "'" + value + "'";
            });
        }
    }
}
