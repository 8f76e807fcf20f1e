/*
 * Code-behind for the external alarms panel that turns user edits into values handed to
 * CommandField. Checkbox handlers map a box's checked state to "1" or "0", store it through the
 * CommandField bound as the control's DataContext, and then clear the control's local checked
 * value. Text handlers forward a TextBox's text only when it is empty or made of ASCII letters and
 * digits. Otherwise they show an error box and send nothing. The send button, the Enter key and
 * focus loss on some inputs each run this check on their own.
 */
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace DEVICE_BRTL44.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ExternalAlarms.xaml
    /// </summary>
    public partial class UC_ExternalAlarms : UserControl
    {
        public UC_ExternalAlarms()
        {
            InitializeComponent();
        }

#region AlarmStateToMGMTHandler

        private void ParamTextSet_TextBoxLostFocusEvent(object sender, RoutedEventArgs e)
        {// Do nothing here, as the text would be sent to device with "Send" button event.
        }

        /// <summary>
        /// Takes the text box from e.Source, so a click whose routed source is not a TextBox is
        /// ignored without any message.
        /// </summary>
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            TextBox txt = e.Source as TextBox;
            if (txt != null)
            {   //Only alphanumeric characters may be sent.
                // The * lets an empty string match, so a cleared field is still sent; "AB12"
                // passes, while "AB-12" or accented letters fail.
                Regex regex = new Regex("^[a-zA-Z0-9]*$");
                string textFieldValue = txt.Text.ToString();
                if (regex.IsMatch(textFieldValue))
                {
                    CommandField.OnClickEvenet(sender, txt.Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        #endregion AlarmStateToMGMTHandler

#region External Alarm1-2-3-4 CheckBox Handler
        private void Check_Changed(object sender, System.EventArgs e)
        {
            // Expects sender to be a LabelLampTwoCheckBox whose DataContext is a CommandField;
            // otherwise an as-cast yields null and the handler throws.
            string checkedStatus = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(checkedStatus);
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
        }
#endregion

#region External Alarm1-3 Polarity CheckBox Handler
        /// <summary>
        /// The open and closed handlers each read and clear only their own box (one and two), so
        /// each polarity is written independently.
        /// </summary>
        private void PolarityOpen_Click(object sender, System.EventArgs e)
        {
            string checkedStatus = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(checkedStatus);
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
        }
        /// <summary>
        /// Uses box two and IsCBTwoCheckedProperty, mirroring PolarityOpen_Click.
        /// </summary>
        private void PolarityClosed_Click(object sender, System.EventArgs e)
        {
            string checkedStatus = (sender as LabelLampTwoCheckBox).IsCBTwoChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(checkedStatus);
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBTwoCheckedProperty);
        }
#endregion

#region Ext Alarm 1-4 Event Handlers

        /// <summary>
        /// Only Return triggers a send; every other key passes through untouched. Here the text
        /// comes from e.OriginalSource, not e.Source as in the button handler.
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Regex regex = new Regex("^[a-zA-Z0-9]*$");
                string textFieldValue = (e.OriginalSource as TextBox).Text; 
                if (regex.IsMatch(textFieldValue))
                {
                    CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// Repeats the Enter-key validation when focus leaves, so an invalid entry pops the error
        /// box just from tabbing away.
        /// </summary>
        private void Input_LostFocus(object sender, RoutedEventArgs e)
        {
            
            // The empty catch swallows every failure, for example a non-TextBox OriginalSource
            // making the Text access throw, so nothing is sent and nothing is reported.
            try
            {
                Regex regex = new Regex("^[a-zA-Z0-9]*$");
                string textFieldValue = (e.OriginalSource as TextBox).Text; 
                if (regex.IsMatch(textFieldValue))
                {
                    CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch
            {

            }
            
        }
#endregion
    }
}
