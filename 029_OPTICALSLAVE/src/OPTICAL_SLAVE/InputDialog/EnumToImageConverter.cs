/*
 * Two one-way WPF value converters for the input dialogs. The first turns an IconTypes value into
 * a pack URI string for an image in this assembly's InputDialog/Images folder. The second turns a
 * bool into Visible or Hidden. Both throw from ConvertBack, so they only work in bindings that
 * flow from source to target.
 */
using System;
using CommonDeviceModules.InputDialog;
using System.Windows;
using System.Windows.Data;


namespace OPTICAL_SLAVE.InputDialog
{
    public class EnumToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The unboxing cast throws if value is null or is not an IconTypes, so the bound
            // source must always hold one of these enum values.
            switch ((IconTypes)value)
            {
                case IconTypes.Cancel:
                    // The result is a string rather than an ImageSource; the "application:,,,"
                    // authority with "OPTICAL_SLAVE;component" points at a resource compiled into
                    // the OPTICAL_SLAVE assembly.
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/cancel.png";
                case IconTypes.Cross:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/cross.png";
                case IconTypes.Delete:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/delete.png";
                case IconTypes.Error:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/error.png";
                case IconTypes.Error_Add:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/error_add.png";
                case IconTypes.Error_Delete:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/error_delete.png";
                case IconTypes.Exclamation_Red:
                    // Exclamation_Red uses the plain exclamation.png, while Exclamation_Blue has
                    // its own suffixed file.
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/exclamation.png";
                case IconTypes.Exclamation_Blue:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/exclamation_blue.png";
                case IconTypes.Tick:
                    return "pack://application:,,,/OPTICAL_SLAVE;component/InputDialog/Images/tick.png";
                default:
                    // Any IconTypes member without a case here yields an empty string instead of a
                    // path.
                    return "";
            }




        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    public class PasswordVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws on null or on a non-bool. False maps to Hidden, which keeps the
            // element's layout space, unlike Collapsed.
            if ((bool)value == true)
                return Visibility.Visible;

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
