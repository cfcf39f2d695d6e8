/*
 * Strips do-not-disturb numbers from a comma-separated mobile list and returns what remains as one
 * comma-joined string. Empty entries in either list are dropped before comparing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calleria.Tools.Common
{
    public static class DNDMobile
    {
        public static void remove(string MobileNumber,
                                  string DNDMobileNumber, out string outMobileNumber)
        {
            outMobileNumber = string.Empty;

            string[] number = MobileNumber.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            string[] doNotNumber = DNDMobileNumber.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            if (doNotNumber.Length > 0)
            {
                List<string> allowedMobileNumbers = new List<string>(number);

                for (int index = 0; index < doNotNumber.Length; index++)
                {
                    // List.Remove drops only the first exact match, with no trimming. So "1,2,3,2"
                    // with DND "2" yields "1,3,2".
                    allowedMobileNumbers.Remove(doNotNumber[index]);
                }
                number = allowedMobileNumbers.ToArray();
                outMobileNumber = string.Join(",", number);
            }
            else
                outMobileNumber = string.Join(",", number); ;

        }
    }
}
