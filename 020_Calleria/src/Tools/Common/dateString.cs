/*
 * Converts a date string to a DateTime, first as given. Failing that, it splits on the first
 * non-digit character, rejoins the parts with "-" in each order the Permutations enumerator
 * yields, and returns the first order TryParse accepts.
 */
using Calleria.Combinatorics;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Calleria.Tools.Common
{
    public static class DateString
    {
        public static DateTime validate(string date)
        {
            DateTime outValueDate;
            string findDateDelimeter = "";
            string value = date;
            try
            {
                if (DateTime.TryParse(value, out outValueDate))
                {
                    return outValueDate;
                }
                for (int index = 0; index < value.Length; index++)
                {
                    string checkDelimeter = value.Substring(index, 1);
                    int outValue = 0;
                    if (!int.TryParse(checkDelimeter, out outValue))
                    {
                        findDateDelimeter = checkDelimeter;
                        break;
                    }
                }
                bool isChange = false;
                // All-digit text leaves the separator empty, so Convert.ToChar throws. The catch
                // then retries the original text, which throws a FormatException to the caller.
                string[] partDate = value.Split(Convert.ToChar(findDateDelimeter));
                Combinatorics.Permutations<string> per = new Permutations<string>(partDate);

                foreach (List<string> singleList in per)
                {
                    value = string.Join("-", singleList.ToArray());
                    if (DateTime.TryParse(value, out outValueDate))
                    {
                        isChange = true;
                        break;
                    }
                }

                if (isChange)
                {
                    return outValueDate;
                }

                // If no order parses, converting the last order tried throws here, and so does the
                // catch's retry.
                return Convert.ToDateTime(value);
            }
            catch
            {
                return Convert.ToDateTime(value);
            }
        }

    }
}
