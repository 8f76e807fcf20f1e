namespace CommonDeviceModules.InputDialog
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;


    /// <summary>
    /// False maps to Hidden, not Collapsed, so the clear-text box keeps its space in the grid cell
    /// it shares with the password box. A null or non-bool value throws on the cast.
    /// </summary>
    public class PasswordVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
                return Visibility.Visible;
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
