/*
 * Turns the factory panel's key, wheel, spinner and button events into calls on CommandField or on
 * the device of the PluginBRMF47 data context. Text and spin events pass the sender along, so the
 * receiver can tell which control fired. Clear memory and factory first time ask for OK/Cancel
 * confirmation first. Document creation and factory first time skip CommandField and call
 * ParseCommand on the device directly.
 */
using EllaNix;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// FactoryMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            InitializeComponent();
        }
        /////////////////////////////////////////////////////////////////////////////////////////
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Only Return forwards the box's text, so the value is sent once when the user commits
            // it rather than on every keystroke.
            if (e.Key == Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A wheel notch up (Delta +120) gives true and a notch down (-120) gives false; a
            // Delta of 0 also gives false.
            bool direction = e.Delta > 0;
            CommonHelpers.CommandField.OnSpinEvent(sender, direction);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Increase gives true, which matches the wheel handler's meaning of direction.
            bool direction = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase) ? true : false;
            CommonHelpers.CommandField.OnSpinEvent(sender, direction);
        }
        /////////////////////////////////////////////////////////////////////////////////////////
        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            // The string "1" marks this button in OnClickEvenet; the clear-memory button sends
            // "2".
            CommonHelpers.CommandField.OnClickEvenet(sender, "1");
        }
        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(
                "Are you sure?",
                "Clear memory",
                MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation
                ) == MessageBoxResult.OK)
            {
                CommonHelpers.CommandField.OnClickEvenet(sender, "2");
            }
        }

        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as PluginBRMF47).Device.ParseCommand(CommandCode.MAKEDOCUMENT, "", "", null);
        }
        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(
                "Are you sure?",
                "Factory First Time",
                MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation
                ) == MessageBoxResult.OK)
            {
                (DataContext as PluginBRMF47).Device.ParseCommand(CommandCode.FACTORYFIRST, "", "", null);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
    }
}
