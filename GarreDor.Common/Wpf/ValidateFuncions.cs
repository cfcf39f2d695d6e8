using System;
using System.Globalization;

namespace GarreDor.Common
{
    /// <summary>Checks and conversions of the expiry dates typed in the entry grids (MM/yy or MM/yyyy).</summary>
    public partial class ValidateFuncions
    {
        static readonly string[] MonthYearForms = { "MM/yy", "M/yy", "MM/yyyy", "M/yyyy" };

        /// <summary>True when <paramref name="expiry"/> is a month/year (MM/yy or MM/yyyy).</summary>
        public bool CheckIsValidExpiryDate(string expiry)
        {
            DateTime month;
            return DateTime.TryParseExact((expiry ?? "").Trim(), MonthYearForms, CultureInfo.InvariantCulture, DateTimeStyles.None, out month);
        }

        /// <summary>
        /// The expiry as a date text (yyyy-MM-dd): a month/year expires on the last day of the month,
        /// a full date (in GlobalVariables.DateFormat) stays that day; "" when empty or not a date.
        /// </summary>
        public string ChangeDateFormat(string expiry)
        {
            string text = (expiry ?? "").Trim();
            DateTime date;
            if (DateTime.TryParseExact(text, MonthYearForms, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (DateTime.TryParseExact(text, GlobalVariables.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return "";
        }
    }
}
