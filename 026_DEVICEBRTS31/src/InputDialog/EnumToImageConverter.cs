/*
 * Two one-way WPF value converters for the input dialogs. One maps an IconTypes value to a pack
 * URI string that names an image in the DEVICE_BRTS31 assembly. The other maps a bool to Visible
 * or Hidden. Both throw from ConvertBack, so bindings that use them must not write back to the
 * source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace DEVICE_BRTS31.InputDialog
{
    public class EnumToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on a boxed value of an unrelated type, so the
            // bound source must always hold an IconTypes value.
            switch ((DEVICE_BRTS31.InputDialog.IconTypes)value)
            {
                case (IconTypes.Cancel):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/cancel.png";
                case (IconTypes.Cross):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/cross.png";
                case (IconTypes.Delete):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/delete.png";
                case (IconTypes.Error):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/error.png";
                case (IconTypes.Error_Add):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/error_add.png";
                case (IconTypes.Error_Delete):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/error_delete.png";
                // Exclamation_Red maps to the plain exclamation image, while the blue variant
                // below has its own suffixed file.
                case (IconTypes.Exclamation_Red):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/exclamation.png";

                case (IconTypes.Exclamation_Blue):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/exclamation_blue.png";
                case (IconTypes.Tick):
                    return "pack://application:,,,/DEVICE_BRTS31;component/InputDialog/Images/tick.png";

                // Any IconTypes member without a case here yields an empty string instead of a
                // URI.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class PasswordVisibilityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A false value gives Hidden rather than Collapsed, so the element keeps its layout
            // space. A null or non-bool value makes the cast throw.
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
