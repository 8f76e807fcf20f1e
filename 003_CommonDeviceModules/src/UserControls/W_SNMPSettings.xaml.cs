using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using Xceed.Wpf.Toolkit;

namespace CommonDeviceModules.UserControls
{
    /// <summary>
    /// The device's SNMP settings (the Core sets its DeviceSNMPSettings as DataContext): trap and
    /// heartbeat switches and intervals, the minimum versions and the five trap rows.
    /// </summary>
    public partial class W_SNMPSettings : Window
    {
        public W_SNMPSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The checked state goes as "1", unchecked or indeterminate as "0".
        /// </summary>
        private void Click_Event(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as SmallUCLibrary.ParameterChecker).ClearValue(SmallUCLibrary.ParameterChecker.CboxCheckedProperty);
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, (e.Source as TextBox).Text);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Direction == SpinDirection.Increase);
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            CommandField.OnSpinEvent(sender, e.Delta > 0);
        }

        /// <summary>
        /// A non-empty validated value replaces the typed text.
        /// </summary>
        private void SpinnerKeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string value = CommandField.OnSpinnerKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                if (!string.IsNullOrEmpty(value))
                {
                    (e.OriginalSource as TextBox).Text = value;
                }
            }
        }

        /// <summary>
        /// Sends the trap row's edited community and target (TrapTableRowData.ApplyChanges).
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button).DataContext as TrapTableRowData).ApplyChanges();
        }
    }
}
