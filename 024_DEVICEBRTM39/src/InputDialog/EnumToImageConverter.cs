/*
 * Maps an IconTypes value to the pack URI string of a matching image embedded in the DEVICE_BRTM39
 * assembly, so a binding can show the icon chosen for a dialog.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CommonDeviceModules.InputDialog;

namespace DEVICE_BRTM39.InputDialog
{
    public class EnumToImageConverter : IValueConverter
    {
        /// <summary>
        /// The value is unboxed straight to IconTypes, so a null or a value of another type throws
        /// instead of falling to the default case.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Set icon to image converter
            switch ((IconTypes)value)
            {
                // Any icon without its own case gets an empty string, which gives no image path.
                default: return "";

                case IconTypes.Cancel: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/cancel.png";
                case IconTypes.Cross: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/cross.png";
                case IconTypes.Delete: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/delete.png";
                case IconTypes.Error: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/error.png";
                case IconTypes.Error_Add: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/error_add.png";
                case IconTypes.Error_Delete: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/error_delete.png";
                // Exclamation_Red uses plain exclamation.png, while Exclamation_Blue has its own
                // suffixed file.
                case IconTypes.Exclamation_Red: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/exclamation.png";
                case IconTypes.Exclamation_Blue: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/exclamation_blue.png";
                case IconTypes.Tick: return "pack://application:,,,/DEVICE_BRTM39;component/InputDialog/Images/tick.png";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so any binding that uses this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }
}
