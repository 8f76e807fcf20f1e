using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;

namespace CommonDeviceModules.UserControls
{
    /// <summary>
    /// The device's network settings (the Core sets its DeviceNetworkSettings as DataContext);
    /// each widget's DataContext is the CommandField it edits.
    /// </summary>
    public partial class NetworkSettingsWindow : Window
    {
        public NetworkSettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only Return commits the typed text; other keys leave the parameter unchanged.
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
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

        /// <summary>
        /// The text comes from the TextBox the ParamTextSet hands as the event's source.
        /// </summary>
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, (e.Source as TextBox).Text);
        }
    }
}
