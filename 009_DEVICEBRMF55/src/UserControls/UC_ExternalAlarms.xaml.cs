/*
 * Maps the external-alarm view's checkbox pairs and text fields onto CommandField values. For
 * LabelLampTwoCheckBox rows, the state of one checkbox becomes "1" or "0". That value is written
 * directly, through SetCommandValue, into the CommandField bound as the row's DataContext. Text
 * sent by Enter or by a set button must consist only of ASCII letters and digits. It is then
 * forwarded to OnKeyHitEvent or OnClickEvenet; otherwise an error box is shown and nothing is
 * sent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace DEVICE_BRMF55.UserControls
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

        private void Check_Changed(object sender, EventArgs e)
        {
            // Check_Changed and PolarityOpen_Click both read the first checkbox, so for the same
            // row they send the same value.
            string val = (sender as SmallUCLibrary.LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            CommonHelpers.CommandField d = (sender as SmallUCLibrary.LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField;
            d.SetCommandValue(val);
        }

        private void PolarityOpen_Click(object sender, EventArgs e)
        {
            string val = (sender as SmallUCLibrary.LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
            CommonHelpers.CommandField d = (sender as SmallUCLibrary.LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField;
            d.SetCommandValue(val);
        }

        private void PolarityClosed_Click(object sender, EventArgs e)
        {
            // The closed-polarity handler reads the second checkbox instead. If only the first box
            // is checked, the open handler sends "1" and this one sends "0".
            string val = (sender as SmallUCLibrary.LabelLampTwoCheckBox).IsCBTwoChecked ? "1" : "0";
            CommonHelpers.CommandField d = (sender as SmallUCLibrary.LabelLampTwoCheckBox).DataContext as CommonHelpers.CommandField;
            d.SetCommandValue(val);
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            //Accept only alphanumeric ASCII characters
            // Keyboard box events
            if (e.Key == Key.Return)
            {
                // The pattern allows zero or more of A–Z, a–z and 0–9 from start to end. An empty
                // box therefore matches and is sent, "Pump1" passes, and "Pump 1" or an accented
                // letter fails.
                Regex r = new Regex("^[a-zA-Z0-9]*$");
                string val = (e.OriginalSource as TextBox).Text;
                if (r.IsMatch(val))
                {
                    // The text box is read again for the call, so the value sent is the same text
                    // that passed the check.
                    CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            //Accept only alphanumeric ASCII characters
            TextBox Tb = e.Source as TextBox;
            if (Tb != null)
            {
                Regex r = new Regex("^[a-zA-Z0-9]*$");
                string val = Tb.Text.ToString();
                if (r.IsMatch(val))
                {
                    CommonHelpers.CommandField.OnClickEvenet(sender, Tb.Text);
                }
                else
                {
                    MessageBox.Show("Only alphanumeric ASCII characters allowed", "Invalid Input", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        private void ParamTextSet_TextBoxLostFocusEvent(object sender, RoutedEventArgs e)
        {
        }
    }
}
