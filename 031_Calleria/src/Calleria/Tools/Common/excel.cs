/*
 * Converts a 1-based column number into spreadsheet column letters by recursion: 1 to 26 map
 * straight to A to Z, and larger numbers split into a prefix and a last letter.
 */
using System;

namespace Calleria.Tools.Common
{
    public class excel
    {
        public string GetExcelColumnName(int columnId)
        {
            try
            {
                string columnName = string.Empty;
                if (columnId < 27)
                {
                    columnName = Convert.ToChar(64 + columnId).ToString();
                    return columnName;
                }

                var quotient = columnId / 26;
                var remainder = columnId % 26;

                // A remainder of 0 means the last letter is Z, so one is borrowed from the
                // quotient. For example, 52 gives 2 and 0, which become 1 and 26 and produce "AZ",
                // while 28 gives 1 and 2 and produces "AB".
                if (remainder.Equals(0))
                {
                    quotient = quotient - 1;
                    remainder = 26;
                }

                columnName = GetExcelColumnName(quotient);
                columnName += GetExcelColumnName(remainder);
                return columnName;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new exception whose message is the original stack
                // trace.
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
