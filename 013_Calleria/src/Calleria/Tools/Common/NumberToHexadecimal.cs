/*
 * Formats a long as an uppercase hexadecimal string with a 0x prefix (255 gives 0xFF) and parses
 * such strings back, with or without the prefix in either case.
 */
using System;

namespace Calleria.Tools.Common
{
    public static class NumberToHexadecimal
    {
        public static String ToHex(long value)
        {
            return string.Format("0x{0:X}", value);
        }

        public static long FromHex(String value)
        {
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                value = value.Substring(2);

            return long.Parse(value, System.Globalization.NumberStyles.HexNumber);
        }
    }
}
