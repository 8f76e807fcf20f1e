/*
 * Code-behind for the uplink control panel. It maps wheel turns, spinner steps and checkbox clicks
 * to CommandField calls in the same way as the downlink panel: a direction flag for spins and a
 * "1"/"0" string for clicks.
 */
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_UplinkControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_UplinkControl : UserControl
    {
        public UC_UplinkControl()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // The wheel direction comes only from the sign of the delta, so a delta of +240 and
            // one of +120 both send a single increase.
            bool yn = e.Delta > 0 ? true : false;
            CommandField.OnSpinEvent(sender, yn);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Any direction other than Increase is sent as false, which means a decrease.
            bool yn = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase ? true : false;
            CommandField.OnSpinEvent(sender, yn);
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if(sender is SmallUCLibrary.ParameterCheckerWTabControl) { 
                // If IsChecked is unchecked or null, "0" is sent, and "1" is sent only for a
                // checked box.
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }
    }
}
