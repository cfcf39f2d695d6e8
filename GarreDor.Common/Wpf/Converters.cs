using System;
using System.Globalization;
using System.Windows.Data;

namespace GarreDor.Common
{
    /// <summary>Shows a date column as month/year (MM/yyyy), the form expiry dates are typed in.</summary>
    public partial class MonthYearFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value != null && DateTime.TryParse(value.ToString(), out date))
            {
                return date.ToString("MM/yyyy");
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value != null && DateTime.TryParseExact(value.ToString(), "MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return value;
        }
    }

    /// <summary>Shows a date column in the company's date format (GlobalVariables.DateFormat).</summary>
    public partial class DateFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value != null && DateTime.TryParse(value.ToString(), out date))
            {
                return date.ToString(GlobalVariables.DateFormat);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value != null && DateTime.TryParseExact(value.ToString(), GlobalVariables.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return value;
        }
    }

    /// <summary>Shows an amount as money: thousands separated, two decimals ("money" report columns).</summary>
    public partial class currencyFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal amount;
            if (value != null && decimal.TryParse(value.ToString(), out amount))
            {
                return amount.ToString("#,##0.00");
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal amount;
            if (value != null && decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out amount))
            {
                return amount;
            }
            return value;
        }
    }

    /// <summary>True when the bound value is a number (the grids right-align such cells).</summary>
    public partial class IsNumericConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal number;
            return value != null && !(value is string && ((string)value).Length == 0) && decimal.TryParse(value.ToString(), out number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
