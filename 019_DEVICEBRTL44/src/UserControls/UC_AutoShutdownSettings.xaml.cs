/*
 * Code-behind for the auto-shutdown settings view, in which WPF event handlers take the data
 * object bound to the sending element and pass the user's action on to it. The button handlers
 * call methods of AutoShutdownOptions. The checkbox handlers turn a checked state into the text
 * "1" or "0" for a CommandField. The spin handlers reduce mouse-wheel or spinner input to an
 * increase or decrease flag.
 */
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;

using SmallUCLibrary;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_AutoShutdownSettings : UserControl
    {
        public UC_AutoShutdownSettings()
        {
            InitializeComponent();
        }

        //===========================================
        #region Event_handling
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only clicks routed through a ParameterCheckerWTabControl are handled, and the
            // CheckBox comes from OriginalSource because the sender is the container, not the
            // clicked box; a null IsChecked is sent as "0".
            if (sender is ParameterCheckerWTabControl)
            {
                var check = (e.OriginalSource as CheckBox);
                CommandField.OnClickEvenet(sender, check.IsChecked == true ? "1" : "0");
            }

        }
        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                // The value is taken only from the control's first checkbox, so the second
                // checkbox does not affect what is sent.
                bool state = (sender as LabelLampTwoCheckBox).IsCBOneChecked;
                string val = state ? "1" : "0";

                // The target CommandField is the control's DataContext, so each
                // LabelLampTwoCheckBox must be bound to one; a failed cast or null is swallowed by
                // the catch and nothing is sent.
                var obj1 = ((sender as LabelLampTwoCheckBox) as FrameworkElement).DataContext as CommandField;
                obj1.SetCommandValue(val);
            }
            catch
            {
                return;
            }
        }
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each button handler finds its AutoShutdownOptions through the button's
                // DataContext, and the null-conditional call makes a button bound to anything else
                // do nothing.
                var obj1 = ((sender as System.Windows.Controls.Button) as FrameworkElement).DataContext as AutoShutdownOptions;
                obj1?.SetAutoMask();
            }
            catch (Exception ex)
            {
                return;
            }

        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var obj1 = ((sender as System.Windows.Controls.Button) as FrameworkElement).DataContext as AutoShutdownOptions;
                obj1?.RefreshAutoMask(true);
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void UncheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var obj1 = ((sender as System.Windows.Controls.Button) as FrameworkElement).DataContext as AutoShutdownOptions;
                obj1?.ClearAll();
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var obj1 = ((sender as System.Windows.Controls.Button) as FrameworkElement).DataContext as AutoShutdownOptions;
                obj1?.CheckAll();
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta, such as +120 from scrolling up, means increase, while zero
            // or a negative delta means decrease.
            var spin = e.Delta > 0;

            CommandField.OnSpinEvent(sender, spin);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Only SpinDirection.Increase maps to true, matching the wheel handler so both kinds
            // of input reach OnSpinEvent in the same form.
            var spin = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase;

            CommandField.OnSpinEvent(sender, spin);
        }



        #endregion




    }

}
