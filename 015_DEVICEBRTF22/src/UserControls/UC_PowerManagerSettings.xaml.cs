/*
 * Code-behind that turns input on power manager settings fields into CommandField calls. Wheel and
 * spinner gestures become OnSpinEvent calls with a direction flag, while typed text, time changes
 * and checkbox clicks become string values sent with the sending control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTF22.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerSettings.xaml
    /// </summary>
    public partial class UC_PowerManagerSettings : UserControl
    {
        public UC_PowerManagerSettings()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta (for example 120) means increase (true), and a zero or
            // negative delta means decrease.
            bool dir = (e.Delta > 0 ? true : false);
            CommonHelpers.CommandField.OnSpinEvent(sender, dir);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool dir;
            // Any direction other than Increase counts as a decrease.
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                dir = true;
            }
            else
            {
                dir = false;
            }
            CommonHelpers.CommandField.OnSpinEvent(sender, dir);
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is SmallUCLibrary.ParameterChecker)
            {
                // Only ParameterChecker senders are forwarded, with IsChecked true mapped to "1"
                // and false or null mapped to "0".
                CommonHelpers.CommandField.OnClickEvenet(sender, (((CheckBox)e.OriginalSource).IsChecked == true ? "1" : "0"));
            }
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var val = ((TextBox)e.OriginalSource).Text;
                CommonHelpers.CommandField.OnKeyHitEvent(sender, val);
            }
        }

        private void Time_Changed(object sender, SmallUCLibrary.TimeValueChangedEventArgs e)
        {
            // The new integer value is sent as its string, so 90 becomes "90", through the same
            // call used for typed text.
            var val = e.NewIntValue.ToString();
            CommonHelpers.CommandField.OnKeyHitEvent(sender, val);
        }
    }
}
