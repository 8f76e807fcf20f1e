using System;
using System.Windows.Data;

namespace DEVICE_BRTM24
{
    /// <summary>
    /// Converterstruktur für die Abbildung boolscher Werte die in Form von String angegeben 
    /// werden auf Colours
    /// </summary>
    class TrapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the exact text ENABLED maps to green. Null, other casing or any other text
            // gives red.
            if (value != null && value.ToString() == "ENABLED")
                return "#48ad69";
            else
                 return "#da192f";
        }
        /// <summary>
        /// One-way converter, so bound source values are never updated from the colour.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
