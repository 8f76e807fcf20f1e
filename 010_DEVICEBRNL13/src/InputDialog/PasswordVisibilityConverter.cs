/*
 * Turns a bound boolean into a Visibility value for showing or hiding an element; only the forward
 * direction is implemented.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DEVICE_BRNL13.InputDialog
{
    public class PasswordVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((Boolean)value)
            {
                return Visibility.Visible;
            }

            // False yields Hidden, which keeps the element's layout space, unlike Collapsed.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
