/*
 * Removes repeated strings from an array or from a comma-separated string, comparing entries
 * exactly. Empty entries are dropped from strings, but nothing is trimmed, so "1, 1" keeps both.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Calleria.Tools.Common
{
    public static class DuplicateValue
    {

        public static void remove(string[] value, out string[] outValue)
        {
            outValue = null;

            // A HashSet keeps one copy of each value; a null array throws here.
            HashSet<string> LookUp = new HashSet<string>(value);
            outValue = new string[LookUp.Count];
            LookUp.CopyTo(outValue);
        }

        public static void remove(string value, out string outValue)
        {
            outValue = string.Empty;

            string[] outDValue = null;
            remove(value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries), out outDValue);

            outValue = string.Join(",", outDValue);
        }
        public static void remove(string value, out string[] outValue)
        {
            outValue = null;
            remove(value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries), out outValue);
        }

    }


}
