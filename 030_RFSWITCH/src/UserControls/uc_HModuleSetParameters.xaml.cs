/*
 * Code-behind for a parameter panel that passes user input to CommandField and keeps no state of
 * its own. Mouse-wheel and spinner events become an up/down flag for OnSpinEvent. Clicks on a
 * ParameterCheckerWTabControl send "1" or "0" to OnClickEvenet. Each handler passes its sender
 * through unchanged.
 */
using CommonHelpers;
using SmallUCLibrary;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for UC_HModuleSetParameters.xaml
    /// </summary>
    public partial class UC_HModuleSetParameters : UserControl
    {
        public UC_HModuleSetParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A positive wheel delta counts as up; zero or a negative delta counts as down.
        /// </summary>
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            bool up = e.Delta > 0;
            CommandField.OnSpinEvent(sender, up);
        }
        
        /// <summary>
        /// Increase maps to up, and any other direction maps to down.
        /// </summary>
        private void Spin_Event(object sender, SpinEventArgs e)
        {
            bool up;
            if (e.Direction == SpinDirection.Increase)
            {
                up = true;
            }
            else
            {
                up = false;
            }
            CommandField.OnSpinEvent(sender, up);
        }
        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                // The clicked CheckBox is taken from OriginalSource, and a null IsChecked
                // (indeterminate) is sent as "0".
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as ParameterCheckerWTabControl).ClearValue(ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }
    }
}
