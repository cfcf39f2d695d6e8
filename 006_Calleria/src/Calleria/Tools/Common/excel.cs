/*
 * Converts a 1-based column number into spreadsheet-style letters by recursive base-26 splitting
 * that has no zero digit.
 */
using System;

namespace Calleria.Tools.Common
{
    public class excel
    {
        /// <summary>
        /// Enter Parameter of Excel Column Number (Ex :1,2,3,..) and returns Excel Columns Name (Ex: A,B,C,...)
        /// </summary>
        /// <param name="columnId"></param>
        /// <returns></returns>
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
                // A remainder of 0 borrows from the quotient so that 26 stays Z. For example, 52
                // becomes 1,26, giving AZ; 28 gives AB; and 703 recurses on 27 to give AAA.
                var firstLetter = columnId / 26;
                var secondLetter = columnId % 26;
                if (secondLetter.Equals(0))
                {
                    firstLetter = firstLetter - 1;
                    secondLetter = 26;
                }
                columnName = GetExcelColumnName(firstLetter);
                columnName += GetExcelColumnName(secondLetter);
                return columnName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
