/*
 * Two stateless one-way WPF value converters for the input dialogs. EnumToImageConverter turns a
 * boxed IconTypes value into a pack URI string that names an image resource inside the
 * DEVICE_BRVF12 assembly. PasswordVisibilityConverter turns a bool into a Visibility. Both
 * ConvertBack methods throw, so these converters suit only bindings that flow from source to
 * target.
 */
using System;

namespace DEVICE_BRVF12.InputDialog
{
    public class EnumToImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if value is null or is not an IconTypes, so the bound
            // source must supply the enum. The parameter, targetType and culture arguments are
            // ignored.
            switch ((IconTypes)value)
            {
                case IconTypes.Cancel:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/cancel.png";
                case IconTypes.Cross:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/cross.png";
                case IconTypes.Delete:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/delete.png";
                case IconTypes.Error:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/error.png";
                case IconTypes.Error_Add:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/error_add.png";
                case IconTypes.Error_Delete:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/error_delete.png";
                case IconTypes.Exclamation_Red:
                    // Exclamation_Red maps to the unsuffixed exclamation.png, while
                    // Exclamation_Blue has its own _blue file.
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/exclamation.png";
                case IconTypes.Exclamation_Blue:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/exclamation_blue.png";
                case IconTypes.Tick:
                    return "pack://application:,,,/DEVICE_BRVF12;component/InputDialog/Images/tick.png";
                // Any IconTypes member not listed above falls through here instead of throwing.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A TwoWay or OneWayToSource binding that uses this converter fails as soon as the
            // target pushes a value back.
            throw new NotSupportedException();
        }
    }

    public class PasswordVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return System.Windows.Visibility.Visible;
            }
            // False gives Hidden rather than Collapsed, so the element keeps its layout space
            // while invisible. A null value throws on the bool unboxing.
            return System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
