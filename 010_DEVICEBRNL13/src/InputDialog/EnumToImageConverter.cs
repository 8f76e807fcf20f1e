/*
 * Maps an IconTypes value to a pack URI string naming a PNG compiled into the DEVICE_BRNL13
 * assembly under InputDialog/Images, for use from XAML bindings such as a dialog's icon.
 * Conversion runs one way only.
 */
using System;
using System.Windows.Data;

namespace DEVICE_BRNL13.InputDialog
{
    public class EnumToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert an Enum to an URI that points to an image
        /// </summary>
        /// <param name="value">Enum to convert</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>Image URI</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws when the bound value is null or not an IconTypes, so the
            // binding source must always be an IconTypes property such as a dialog's DC.
            switch ((IconTypes)value)
            {
            case IconTypes.Cancel:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/cancel.png";
            case IconTypes.Cross:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/cross.png";
            case IconTypes.Delete:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/delete.png";
            case IconTypes.Error:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/error.png";
            case IconTypes.Error_Add:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/error_add.png";
            case IconTypes.Error_Delete:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/error_delete.png";
            // Exclamation_Red maps to a file name with no colour suffix, while Exclamation_Blue
            // maps to exclamation_blue.png.
            case IconTypes.Exclamation_Red:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/exclamation.png";
            case IconTypes.Exclamation_Blue:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/exclamation_blue.png";
            case IconTypes.Tick:
                return "pack://application:,,,/DEVICE_BRNL13;component/InputDialog/Images/tick.png";
            // Any IconTypes member without a case here yields an empty string, so the target gets
            // no image rather than an error.
            default:
                return "";
            }
        }

        /// <summary>
        /// Not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reverse conversion is never supported, so any binding that uses this converter must
            // stay one-way.
            throw new NotImplementedException();
        }
        #endregion
    }
}
