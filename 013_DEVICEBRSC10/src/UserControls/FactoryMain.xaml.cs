/*
 * Code-behind that turns input on the factory view into calls on CommandField or on the
 * PluginBRSC10 found in the DataContext. A text box's text is sent when Return is pressed. Wheel
 * and spinner moves are reduced to an up or down flag. The save and clear-memory buttons send the
 * fixed codes "1" and "2" through OnClickEvenet. Clearing memory and the first-time factory step
 * run only after OK in a warning box; making the factory document asks nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using CommonHelpers;
using EllaNix;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for FactoryMain.xaml
    /// </summary>
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            this.InitializeComponent();
        }
        #region Events
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Only Return sends the text. The event is not marked handled, so other keys still
            // reach the TextBox as usual.
            if (e.Key == Key.Return)
            {
                //SET THINGS
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive Delta means the wheel rolled away from the user. One notch of +120 counts
            // as up, and -120 counts as down.
            bool isUp = e.Delta > 0;
            CommandField.OnSpinEvent(sender, isUp);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Any direction other than Increase counts as down.
            bool isUp = (e.Direction == SpinDirection.Increase);
            CommandField.OnSpinEvent(sender, isUp);
        }

        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, "1");
        }

        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("Are you sure?", "Clear memory", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                CommandField.OnClickEvenet(sender, "2");
            }
        }
        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            PluginBRSC10 BRSC10 = this.DataContext as PluginBRSC10;
            BRSC10.Device.ParseCommand(CommandCode.MAKEDOCUMENT, "", "");
        }
        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                PluginBRSC10 BRSC10 = this.DataContext as PluginBRSC10;
                BRSC10.Device.ParseCommand(CommandCode.FACTORYFIRST, "", "");
            }
        }
        #endregion

    }
}
