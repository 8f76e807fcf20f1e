/*
 * Converts a bound value to a hex color string for display: the text "ENABLED" gives one color and
 * anything else gives the other. A null value throws on ToString, and ConvertBack is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE;

namespace OPTICAL_SLAVE
{
    class TrapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            if (value.ToString() == "ENABLED")
                return "#48ad69";
            else
                return "#da192f";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
