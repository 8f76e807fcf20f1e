/*
 * Routes input from the center-parameters panel to CommandField. Checkbox clicks on a
 * ParameterCheckerWTabControl send "1" or "0". Mouse-wheel and spinner events send an up/down
 * flag. Pressing Return in a text box sends that box's text. The handlers hold no state and pass
 * the sender through unchanged.
 */
using SmallUCLibrary;
using CommonHelpers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_Centerparameters.xaml
    /// </summary>
    public partial class UC_Centerparameters : UserControl
    {
        public UC_Centerparameters()
        {
            InitializeComponent();
        }
        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {

            if (sender is ParameterCheckerWTabControl)
            {
                // An indeterminate (null) IsChecked is sent as "0", the same as unchecked.
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as ParameterCheckerWTabControl).ClearValue(ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A delta above zero is up, and zero or below is down.
            bool up = e.Delta > 0;
            CommandField.OnSpinEvent(sender, up);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            bool up;
            // Increase maps to up, and every other direction maps to down.
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                up = true;
            }
            else
            {
                up = false;
            }
            CommandField.OnSpinEvent(sender, up);
        }

        /// <summary>
        /// Only Return commits a value, so typing alone sends nothing. The text is read from the
        /// TextBox that raised the event, which can be a child of sender.
        /// </summary>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                string val = (e.OriginalSource as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, val);
            }

        }


    }
}
