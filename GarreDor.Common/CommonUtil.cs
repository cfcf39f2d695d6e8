using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace GarreDor.Common
{
    /// <summary>
    /// Conversions of screen and database text, date handling in GlobalVariables.DateFormat, the
    /// error and timing logs (log folder under the install folder) and the GST number check.
    /// </summary>
    public static partial class CommonUtil
    {
        /// <summary>The number in the value, 0 when it is empty or not a number.</summary>
        public static int ConvertToInt(object value)
        {
            decimal result = ConvertToDecimal(value);
            return result > int.MaxValue || result < int.MinValue ? 0 : (int)Math.Truncate(result);
        }

        public static decimal ConvertToDecimal(object value)
        {
            decimal result;
            if (value == null || value == DBNull.Value)
            {
                return 0;
            }
            if (decimal.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }
            return 0;
        }

        public static double ConvertTodouble(object value)
        {
            return (double)ConvertToDecimal(value);
        }

        public static float ConvertTofloat(object value)
        {
            return (float)ConvertToDecimal(value);
        }

        /// <summary>True when the text is not empty and is made of digits only.</summary>
        public static bool CheckIsNumber(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char c in text)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A date typed in GlobalVariables.DateFormat (or any form the culture reads, such as a
        /// database value) as a DateTime.
        /// </summary>
        public static DateTime ParseDate(string date)
        {
            DateTime result;
            string text = (date ?? "").Trim();
            string[] formats = { GlobalVariables.DateFormat, GlobalVariables.DateFormat + " HH:mm:ss", GlobalVariables.DateFormat + " hh:mm:ss tt" };
            if (DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result))
            {
                return result;
            }
            return DateTime.Parse(text);
        }

        /// <summary>
        /// The date as yyyy-MM-dd, the form the SQL in the suite compares and passes to
        /// procedures; "" when the text is not a date.
        /// </summary>
        public static string GetDate(string date)
        {
            try
            {
                return ParseDate(date).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return "";
            }
        }

        private static string LogFolder()
        {
            string folder = string.IsNullOrEmpty(GlobalVariables.installpath) ? AppDomain.CurrentDomain.BaseDirectory : GlobalVariables.installpath;
            folder = Path.Combine(folder, "log");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void AppendLog(string fileName, string text)
        {
            try
            {
                File.AppendAllText(Path.Combine(LogFolder(), fileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
            catch (Exception)
            {
                // A log that cannot be written must not stop the screen that reports the error.
            }
        }

        public static void WriteErrorLog(Exception ex)
        {
            AppendLog("ErrorLog.txt", ex.ToString());
        }

        public static void WriteErrorLog(string message)
        {
            AppendLog("ErrorLog.txt", message);
        }

        public static void WriteErrorLog(string source, string message)
        {
            AppendLog("ErrorLog.txt", source + " : " + message);
        }

        /// <summary>Writes a timing mark, to follow how long each step of a screen takes.</summary>
        public static void writeLogTime(string message)
        {
            AppendLog("TimeLog.txt", message);
        }

        private const string GstCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Checks a 15-character GST number: state code, PAN (5 letters, 4 digits, a letter),
        /// entity number, 'Z' and, with checkDigit, the check character. The state code must be
        /// the one given. Throws with the reason when the number is wrong.
        /// </summary>
        public static bool GSTCodeValidate(string gstNumber, string stateCode, bool checkDigit)
        {
            string gst = (gstNumber ?? "").Trim().ToUpper();
            if (!Regex.IsMatch(gst, "^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$"))
            {
                throw new Exception("Invalid GST Number format.");
            }
            if (!gst.Substring(0, 2).Equals((stateCode ?? "").Trim()))
            {
                throw new Exception("GST Number does not match the state code " + stateCode + ".");
            }
            if (checkDigit)
            {
                int sum = 0;
                for (int i = 0; i < 14; i++)
                {
                    int product = GstCharacters.IndexOf(gst[i]) * (i % 2 == 0 ? 1 : 2);
                    sum += product / 36 + product % 36;
                }
                char check = GstCharacters[(36 - sum % 36) % 36];
                if (gst[14] != check)
                {
                    throw new Exception("Invalid GST Number. Check character does not match.");
                }
            }
            return true;
        }
    }
}
