/*
 * WPF one-way converter that maps a trap state text to a color string: "ENABLED" gives one hex
 * color, any other value gives another.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace DEVICE_BRTM19V1
{
    class TrapConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.ToString() == "ENABLED")
            {
                return "#48ad69";
            }
            else
            {
                return "#da192f";
            }

        }

        /// <summary>
        /// Converting a color back to a state is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

   
}
