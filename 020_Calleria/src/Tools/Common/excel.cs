/*
 * Turns a 1-based column number into an Excel column name by recursing on base 26, with Z standing
 * for 26 instead of a zero digit.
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
                     // Numbers 1 to 26 map straight to the letters A to Z.
                     columnName = Convert.ToChar(64 + columnId).ToString();
                     return columnName;
                 }

                 // For example, 28 gives quotient 1 and remainder 2, so A plus B makes AB. 52
                 // leaves remainder 0, which becomes quotient 1 and remainder 26, giving AZ.
                 int quotient = columnId / 26;
                 var remainder = columnId % 26;  //Getting the remainder
                 if (remainder.Equals(0))
                 {
                     quotient--;
                     remainder = 26;
                 }
                 columnName = GetExcelColumnName(quotient);
                 columnName =columnName + GetExcelColumnName(remainder);
                 return columnName;
             }
             catch (Exception ex)
             {
                 throw new Exception(ex.StackTrace);
             }
         }
    }
}
