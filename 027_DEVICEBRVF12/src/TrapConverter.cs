/*
 * Turns a bound value into one of two colour strings. Text exactly equal to "ENABLED"
 * (case-sensitive) gets the first, anything else including null gets the second, and converting
 * back throws.
 */
using System;
using System.Windows.Data;

namespace DEVICE_BRVF12
{
    internal class TrapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value?.ToString() == "ENABLED") return "#48ad69";
            return "#da192f";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
