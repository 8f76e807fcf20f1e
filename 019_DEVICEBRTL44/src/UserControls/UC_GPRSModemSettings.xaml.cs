/*
 * Code-behind for the GPRS modem settings that forwards checkbox states and typed text to
 * CommandField with no character filtering. Text leaves only on Enter or through the send button,
 * because the lost-focus handler is empty.
 */
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    /// <summary>
    /// Interaction logic for UC_GPRSModemSettings.xaml
    /// </summary>
    public partial class UC_GPRSModemSettings : UserControl
    {
        public UC_GPRSModemSettings()
        {
            InitializeComponent();
        }

#region Modem Config GPRS

        private void Check_Changed(object sender, System.EventArgs e)
        {
            // The empty catch hides a wrong sender type or DataContext, leaving the state
            // unstored. Unlike the alarm panel, no local value is cleared afterwards.
            try
            {
                string checkedStatus = (sender as LabelTwoCheckBoxLabelLabel).IsCBOneChecked ? "1" : "0";
                ((sender as LabelTwoCheckBoxLabelLabel).DataContext as CommandField).SetCommandValue(checkedStatus);
            }
            catch
            {
            }
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // Text is sent exactly as typed. No alphanumeric check is applied here.
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void TextBoxLostFocus_Event(object sender, RoutedEventArgs e)
        {// Do nothing here, as the text would be sent to device with "Send" button event.
        }
        /// <summary>
        /// Uses e.Source, so a click not routed from a TextBox sends nothing.
        /// </summary>
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            TextBox txt = e.Source as TextBox;
            if (txt != null)
            {
                CommandField.OnClickEvenet(sender, txt.Text);
            }
        }
#endregion
    }
}
