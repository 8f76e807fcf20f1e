/*
 * Code-behind that routes factory-screen input to the device. Return keystrokes, mouse-wheel
 * turns, spinner clicks, button clicks and check-box clicks go to CommandField handlers together
 * with their sender. Document creation and factory-first-time skip CommandField and call
 * ParseCommand directly on the CoreBRDF38 reached through the PluginBRDF38 data context. The
 * memory-clear and factory-first-time actions first ask for OK/Cancel confirmation, and Cancel
 * sends nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using SmallUCLibrary;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRDF38.UserControls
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

        void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Only Return forwards anything, and the text sent comes from the TextBox that raised
            // the key rather than from the handler's sender.
            if (e.Key == System.Windows.Input.Key.Return)
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // For example, a Delta of 120 counts as up and -120 as down; a Delta of exactly zero
            // counts as down.
            bool spinUp = e.Delta > 0;
            CommandField.OnSpinEvent(sender, spinUp);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // Maps the spinner's Increase to true and Decrease to false, so spinner buttons and
            // the mouse wheel reach the same CommandField call.
            bool spinUp = (e.Direction == SpinDirection.Increase) ? true : false;
            CommandField.OnSpinEvent(sender, spinUp);
        }

        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            // Sends the fixed argument "1" with no confirmation step.
            CommandField.OnClickEvenet(sender, "1");
        }

        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            // "2" is sent only when the user presses OK; Cancel or closing the dialog sends
            // nothing.
            if (System.Windows.MessageBox.Show("Are you sure?", "Clear memory", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            { CommandField.OnClickEvenet(sender, "2"); }
        }

        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            ((DataContext as PluginBRDF38).Device as CoreBRDF38).ParseCommand(CommandCode.MAKEDOCUMENT, "", "");
        }

        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // A null sender or a missing Tag becomes an empty string argument instead of throwing.
            object tag = button?.Tag;

            if (System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                ((DataContext as PluginBRDF38).Device as CoreBRDF38).ParseCommand(CommandCode.FACTORYFIRST, tag?.ToString() ?? "", "");
            }
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Other senders are ignored. A checked box sends "1", while unchecked or indeterminate
            // (null) sends "0".
            if (sender is ParameterCheckerWTabControl)
            {
                CommandField.OnClickEvenet(sender, ((e.OriginalSource as System.Windows.Controls.CheckBox).IsChecked ?? false)==true ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as ParameterCheckerWTabControl).ClearValue(ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }
    }
}
