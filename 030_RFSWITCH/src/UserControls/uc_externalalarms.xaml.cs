/*
 * External-alarm panel that writes checkbox states and text entries into CommandField parameters.
 * Each checkbox handler reads one of the two boxes on a LabelLampTwoCheckBox and writes "1" or "0"
 * to the CommandField in its DataContext. It then clears the box's local value so the box shows
 * the bound state again. Text is committed by Return or by the set button, and it must contain
 * only ASCII letters and digits. The Return path also caps text at 20 characters. Valid text goes
 * to CommandField, and invalid text shows a message box instead.
 */
using CommonHelpers;
using SmallUCLibrary;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RF_SWITCH.UserControls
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
        /// <summary>
        /// Does the same as PolarityOpen_Click: both read box one and clear IsCBOneChecked.
        /// </summary>
        private void Check_Changed(Object sender, EventArgs e)
        {
            // Writes directly through the DataContext's CommandField with SetCommandValue, not
            // through the static CommandField helpers.
            string value = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(value);
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
        }

        private void PolarityOpen_Click(Object sender, EventArgs e)
        {
            string value = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(value);
            // The click set the box's own value; clearing it lets the box follow the field again.
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
        }

        /// <summary>
        /// Reads box two and clears IsCBTwoChecked, so each polarity handler works on its own box.
        /// </summary>
        private void PolarityClosed_Click(Object sender, EventArgs e)
        {
            string value = (sender as LabelLampTwoCheckBox).IsCBTwoChecked ? "1" : "0";
            ((sender as LabelLampTwoCheckBox).DataContext as CommandField).SetCommandValue(value);
            (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBTwoCheckedProperty);
        }
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The * quantifier also matches the empty string, so an empty field passes the
                // check and is sent.
                Regex pattern = new Regex(@"^[a-zA-Z0-9]*$");
                string input = (e.OriginalSource as TextBox).Text;
                if (input != null)
                {
                    if (pattern.IsMatch(input))
                    {
                        // Length is checked only after the pattern. For example, 25 letters pass
                        // the regex and are then rejected, while exactly 20 characters are
                        // accepted.
                        if(input.Length > 20)
                        {
                            MessageBox.Show("Only 20 characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                    }
                    else
                    {
                        MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }

        }
        private void ParamTextSet_TextBoxLostFocusEvent(object sender, RoutedEventArgs e)
        {
        }
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Uses e.Source rather than OriginalSource. When the source is not a TextBox, nothing
            // happens.
            TextBox textBox = e.Source as TextBox;
            if (textBox != null)
            {
                Regex pattern = new Regex(@"^[a-zA-Z0-9]*$");
                // This path has no length limit, unlike the Return path, so text longer than 20
                // characters can be sent with the button.
                string input = textBox.Text.ToString();
                if (pattern.IsMatch(input))
                {
                    CommandField.OnClickEvenet(sender, textBox.Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
    }
}
