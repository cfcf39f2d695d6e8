/*
 * Converts a 1-based column number into a spreadsheet column label. It recurses in base 26 with no
 * zero digit, so 1 to 26 map to the single letters A to Z.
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
                if (columnId < 27) {
                    columnName = Convert.ToChar(64 + columnId).ToString();
                    return columnName;
                }
                int upperId = columnId / 26;
                int lastId = columnId % 26;
                // A remainder of 0 means the last letter is Z, so one is borrowed from the upper
                // part: 52 gives 1 and 26, which is "A"+"Z" = "AZ", while 28 gives "A"+"B" = "AB".
                if (lastId == 0)
                {
                    upperId--;
                    lastId = 26;
                }
                columnName = GetExcelColumnName(upperId);
                columnName += GetExcelColumnName(lastId);

                return columnName;
            }
            catch (Exception e) {
                throw new Exception(e.StackTrace);
            }
        }

    }
}
