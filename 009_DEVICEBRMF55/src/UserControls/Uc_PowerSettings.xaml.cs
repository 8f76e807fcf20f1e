/*
 * Translates input on the power settings controls into CommandField calls. Mouse wheel and spinner
 * buttons both become OnSpinEvent with a direction flag, where true means increase. Checker clicks
 * become OnClickEvenet with "1" or "0". Enter in a text field and time changes become
 * OnKeyHitEvent with the value as text, and the sender passed along is the hosting control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using CommonHelpers;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_PowerManagerSettings.xaml
    /// </summary>
    public partial class UC_PowerManagerSettings : UserControl
    {
        public UC_PowerManagerSettings()
        {
            InitializeComponent();
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta means increase; zero or a negative delta counts as decrease.
            Boolean dir = (e.Delta > 0) ? true : false;
            CommandField.OnSpinEvent(sender, dir);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            Boolean dir = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase) ? true : false;
            CommandField.OnSpinEvent(sender, dir);
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Clicks are forwarded only when raised by a SmallUCLibrary.ParameterChecker; the
            // checkbox inside it supplies the state, null counting as "0".
            if (sender as SmallUCLibrary.ParameterChecker != null)
            {
                CommandField.OnClickEvenet(sender, ((e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault()) ? "1" : "0");
            }
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The text comes from OriginalSource, the inner TextBox, because sender is the
                // element hosting the handler.
                string str = (e.OriginalSource as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, str);
            }
        }

        private void Time_Changed(object sender, SmallUCLibrary.TimeValueChangedEventArgs e)
        {
            // The new time goes out as its integer text, so a NewIntValue of 90 is sent as "90".
            string str = e.NewIntValue.ToString();
            CommandField.OnKeyHitEvent(sender, str);
        }
    }
}
