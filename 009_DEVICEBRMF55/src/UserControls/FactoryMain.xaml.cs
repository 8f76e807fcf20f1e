/*
 * Code-behind for a factory panel that routes user input either to the CommandField static helpers
 * or to the device reached by casting DataContext to PluginBRMF55. Enter in a text box,
 * mouse-wheel turns and spinner clicks are reduced to text or to a true/false direction. Buttons
 * send fixed argument strings or device commands. Two of the buttons first ask for OK/Cancel
 * confirmation and send nothing on Cancel.
 */
using EllaNix;
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for FactoryMain.xaml
    /// </summary>
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            InitializeComponent();
        }
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Only Return sends anything; the text comes from OriginalSource, the TextBox the key
            // event started in, while sender is the element the handler is attached to.
            if (e.Key == Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A Delta of 120 gives true and -120 gives false; zero also counts as false.
            bool spin = e.Delta > 0;
            CommonHelpers.CommandField.OnSpinEvent(sender, spin);
        }
        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // Increase maps to true, the same value an upward wheel turn gives, so both inputs
            // share one OnSpinEvent path.
            bool spin = e.Direction == SpinDirection.Increase;
            CommonHelpers.CommandField.OnSpinEvent(sender, spin);
        }
        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            CommonHelpers.CommandField.OnClickEvenet(sender, "1");
        }
        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show("Are you sure?", "Clear memory", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
                CommonHelpers.CommandField.OnClickEvenet(sender, "2");
        }
        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            PluginBRMF55 plugin = this.DataContext as PluginBRMF55;
            plugin.Device.ParseCommand(CommandCode.MAKEDOCUMENT);

        }
        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            // The selection is read before the dialog opens; a null selection becomes an empty
            // string in the FACTORYFIRST call.
            var selectedDate = FrstTmStpCombo.SelectedValue;
            MessageBoxResult result = System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
            {
                PluginBRMF55 plugin = this.DataContext as PluginBRMF55;
                CoreBRMF55 myDevice = plugin.Device;
                myDevice.ParseCommand(CommandCode.FACTORYFIRST, selectedDate?.ToString() ?? "", "");
            }
        }
        private void ACS713_Click(object sender, RoutedEventArgs e)
        {
            PluginBRMF55 plugin = this.DataContext as PluginBRMF55;
            plugin.Device.FactorySettings.SetDefaultACS("ACS713");
        }
        private void ACS723_Click(object sender, RoutedEventArgs e)
        {
            PluginBRMF55 plugin = this.DataContext as PluginBRMF55;
            plugin.Device.FactorySettings.SetDefaultACS("ACS723");
        }
    }
}
