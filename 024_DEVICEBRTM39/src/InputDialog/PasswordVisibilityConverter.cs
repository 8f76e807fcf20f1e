/*
 * Turns a bool into a Visibility for a binding: true shows the element, and false hides it while
 * keeping its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DEVICE_BRTM39.InputDialog
{
    public class PasswordVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value throws when it is unboxed.
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        /// <summary>
        /// Converting back is not supported, so bindings that use this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
