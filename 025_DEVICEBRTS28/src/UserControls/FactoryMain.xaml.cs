/*
 * Code-behind that turns input on the factory screen into device commands. Return presses, mouse
 * wheel turns and spinner clicks go to CommandField's static handlers together with the sending
 * control. The save and clear-memory buttons go there too, each with a fixed code string. The
 * document and first-time buttons bypass CommandField and call ParseCommand on the Device of the
 * PluginBRTS28 data context. Clear-memory and first-time first ask for OK, and Cancel sends
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRTS28.UserControls
{
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            InitializeComponent();
        }
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The text comes from OriginalSource, the TextBox that was typed in, not from the
                // sender that handled the event; other keys are ignored.
                string str = (e.OriginalSource as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, str);
            }
        }
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta means increase; zero or a negative delta means decrease.
            bool flag = e.Delta > 0;
            CommandField.OnSpinEvent(sender, flag);
        }
        private void Spin_Event(object sender, SpinEventArgs e)
        {
            bool flag = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, flag);
        }
        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            // Code "1" selects saving, while the clear-memory button below sends "2".
            CommandField.OnClickEvenet(sender, "1");
        }
        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = System.Windows.MessageBox.Show("Are you sure?", "Clear memory", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (res == MessageBoxResult.OK)
            {
                CommandField.OnClickEvenet(sender, "2");
            }
        }
        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            PluginBRTS28 model = this.DataContext as PluginBRTS28;
            // Both trailing arguments are empty because MAKEDOCUMENT needs no parameters here.
            model.Device.ParseCommand(CommandCode.MAKEDOCUMENT, "", "");
        }
        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (res == MessageBoxResult.OK)
            {
                PluginBRTS28 model = this.DataContext as PluginBRTS28;
                model.Device.ParseCommand(CommandCode.FACTORYFIRST, "", "");
            }
        }

    }
}
