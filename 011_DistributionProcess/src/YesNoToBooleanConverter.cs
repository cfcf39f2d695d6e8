/*
 * Maps "yes", "oui" or "1" (any case) to true and all other text to false. ConvertBack writes "1"
 * or "0", so a "yes" source becomes "1" after a round trip.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DistributionProcess
{
    public class YesNoToBooleanConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    switch (value.ToString().ToLower())
    {
      case "yes":
      case "oui":
      case "1":
        return true;
      case "no":
      case "non":
      case "0":
        return false;
      default:
        return false;
    }
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    if (value is bool)
    {
      if ((bool)value)
        return "1";
      else
        return "0";
    }

    // Non-bool input writes back "0", the same as false.
    return "0";
  }
} 
}
