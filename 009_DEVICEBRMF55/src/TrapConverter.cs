/*
 * Turns a status value into one of two color strings for a one-way WPF binding: exactly "ENABLED"
 * gives the first, any other text the second, and a null value throws on ToString.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DEVICE_BRMF55
{
    class TrapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String status = value.ToString();

            if (status == "ENABLED")
            {
                return "#48ad69";
            }
            return "#da192f";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
