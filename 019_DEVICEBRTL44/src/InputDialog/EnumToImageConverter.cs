/*
 * WPF value converters for the input dialogs. One turns an IconTypes value into a pack URI string
 * for an image compiled into the DEVICE_BRTL44 assembly, and the other turns a bool into a
 * Visibility. Both only convert one way, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DEVICE_BRTL44.InputDialog
{
    public class EnumToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast unboxes, so value must be a boxed IconTypes. A null value throws
            // NullReferenceException, and a value of another type throws InvalidCastException.
            switch ((IconTypes)value)
            {
                case IconTypes.Cancel:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/cancel.png";
                case IconTypes.Cross:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/cross.png";
                case IconTypes.Delete:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/delete.png";
                case IconTypes.Error:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/error.png";
                case IconTypes.Error_Add:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/error_add.png";
                case IconTypes.Error_Delete:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/error_delete.png";
                // The red variant uses the unsuffixed exclamation.png, while the blue variant adds
                // a _blue suffix.
                case IconTypes.Exclamation_Red:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/exclamation.png";
                case IconTypes.Exclamation_Blue:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/exclamation_blue.png";
                case IconTypes.Tick:
                    return "pack://application:,,,/DEVICE_BRTL44;component/InputDialog/Images/tick.png";
                // Reached by any integer cast to IconTypes that is not one of the nine named
                // members, for example (IconTypes)42. Such values get no image path.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	public class PasswordVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be a boxed bool. True gives Visible. False gives Hidden rather than
            // Collapsed, so the hidden element still keeps its layout space.
            if ((bool)value)
                return System.Windows.Visibility.Visible;
            return System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
