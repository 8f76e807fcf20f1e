/*
 * Code-behind for the modem settings: spinners, checkers, text fields and an SMS trigger button,
 * all forwarding to CommandField. On Enter, a spinner sends its text to OnSpinnerKeyHitEvent and
 * writes any non-empty result back into the box. Arrow spins and mouse-wheel moves become a
 * boolean direction for OnSpinEvent, with true meaning increase. Checker clicks send "1" or "0"
 * and then clear the checker's local checked value.
 */
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using SmallUCLibrary;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ModemSettings.xaml
    /// </summary>
    public partial class UC_ModemSettings : UserControl
    {
        public UC_ModemSettings()
        {
            InitializeComponent();
        }

#region Modem Config

        #region SpinEvent              
        private void SpinnerKeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string validatedString = CommandField.OnSpinnerKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                // A null or empty result leaves the typed text in the box unchanged.
                if(validatedString != null && validatedString != string.Empty)
                {
                    (e.OriginalSource as TextBox).Text = validatedString;
                }
            }
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool direction;
            // Any direction other than Increase counts as a decrease (false).
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                direction = true;
            }
            else
            {
                direction = false;
            }
            CommandField.OnSpinEvent(sender, direction);
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A wheel step up (Delta 120) gives true; a step down (-120) or a zero Delta gives
            // false.
            bool direction = e.Delta > 0 ? true : false;
            CommandField.OnSpinEvent(sender, direction);
        }
#endregion

        /// <summary>
        /// Behaves the same as KeyPress_Event below: text goes out unchanged on Enter.
        /// </summary>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
#region Checker and Click

        /// <summary>
        /// Intentionally empty; checker changes are sent from Click_Event instead.
        /// </summary>
        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only ParameterChecker senders are handled. GetValueOrDefault turns an indeterminate
            // (null) checkbox into "0".
            if (sender is SmallUCLibrary.ParameterChecker)
            {
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.ParameterChecker).ClearValue(SmallUCLibrary.ParameterChecker.CboxCheckedProperty);
            }
        }
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
#endregion

        private void SendSMSNow_Click(object sender, RoutedEventArgs e)
        {
            // Always sends the fixed value "1" as a trigger. It is not a toggle.
            CommandField.OnClickEvenet(sender, "1");
        }

        private void TextBoxLostFocus_Event(object sender, RoutedEventArgs e)
        {// Do nothing here, as the text would be sent to device with "Send" button event.
        }
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            // The text is only sent by this button, because TextBoxLostFocus_Event does nothing.
            TextBox txt = e.Source as TextBox;
            if (txt != null)
            {
                CommandField.OnClickEvenet(sender, txt.Text);
            }
        }
#endregion

    }
}
