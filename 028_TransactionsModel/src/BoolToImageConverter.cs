/*
 * A WPF binding converter that returns a bitmap of Resources/Remove.png, two folders above the
 * working directory, for a null value or the string "True". Anything else, or any failure loading
 * the image, yields null, and converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TransactionsModel
{
    public class BoolToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string fileName = System.IO.Path.Combine(Environment.CurrentDirectory, "../../Resources/Remove.png");
                // A boxed bool true does not equal the string "True", so only string input
                // matches.
                if (value == null || value.Equals("True")) //get image
                {
                    return new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute));
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
