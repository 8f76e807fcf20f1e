/*
 * Code-behind that forwards edits in network setting fields to CommonHelpers.CommandField, passing
 * the sending control and the value as a string.
 */
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTF22.UserControls
{
    /// <summary>
    /// Interaction logic for UC_NetworkSettings.xaml
    /// </summary>
    public partial class UC_NetworkSettings : UserControl
    {
        public UC_NetworkSettings()
        {
            InitializeComponent();
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Only the Return key submits, and it sends the text of the TextBox that raised
                // the event.
                CommonHelpers.CommandField.OnKeyHitEvent(sender, ((TextBox)e.OriginalSource).Text);
            }
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is SmallUCLibrary.ParameterChecker)
            {
                // A checked box sends "1", while unchecked or indeterminate (IsChecked false or
                // null) sends "0".
                CommonHelpers.CommandField.OnClickEvenet(sender, (((CheckBox)e.OriginalSource).IsChecked == true ? "1" : "0"));
            }
        }

        private void LostFocus_Event(object sender,RoutedEventArgs e)
        {
            try
            {
                // Leaving a field also submits its text, and any exception, such as a failed
                // TextBox cast, is swallowed.
                CommonHelpers.CommandField.OnKeyHitEvent(sender, ((TextBox)e.OriginalSource).Text);
            }
            catch
            {
            }
        }
    }
}
