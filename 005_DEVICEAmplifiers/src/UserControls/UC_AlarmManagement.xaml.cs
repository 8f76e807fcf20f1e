/*
 * Code-behind for an alarm-mask editor that passes user actions to a CenterAlarms model, which
 * each handler reads from the sender's DataContext. The button handlers refresh the mask, apply
 * it, or check or clear every item in the trap or dry column at once. The checkbox handler writes
 * one AlarmItem's trap flag directly. Wheel events over a list box are re-raised on its parent.
 * Errors are ignored silently, except in apply, which shows them in a message box.
 */
using DEVICE_Amplifiers.Amplifier.ParameterBlocks;
using SmallUCLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommonHelpers;

namespace DEVICE_Amplifiers.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement : UserControl
    {
        public UC_AlarmManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks the preview event handled so the ListBox's own scrolling never consumes the wheel.
        /// It then raises a copy as a bubbling MouseWheel event on the ListBox's logical parent, so
        /// the enclosing element scrolls instead.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Preview events tunnel from the root downward, so the !e.Handled test skips a wheel
            // that an outer preview handler has already taken.
            if ((sender is ListBox) && (!e.Handled))
            {
                e.Handled = true;
                // A new args object is needed because a routed event's RoutedEvent cannot be
                // changed while it is being routed. The copy keeps the same device, timestamp and
                // delta, for example 120 for one notch up.
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }

        /// <summary>
        /// Writes only the first checkbox's state to the trap flag of the AlarmItem bound as the
        /// control's DataContext. Any exception, such as from a sender or DataContext of another
        /// type, ends the handler with no value written.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                bool value = (sender as LabelLampTwoCheckBox).IsCBOneChecked;

                (((FrameworkElement)(sender as LabelLampTwoCheckBox)).DataContext as CommonDeviceModules.AlarmMask.AlarmItem).TrapEnable = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Calls RefreshAlarmMask(true) on the bound model. A sender that is not a Button, or a
        /// DataContext of another type, makes the click do nothing, and any exception is dropped.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    var model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.RefreshAlarmMask(true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Unlike the other handlers, a failure of SetAlarmMask is shown to the user with the
        /// exception text rather than ignored.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    var model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.SetAlarmMask();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Alarm mask could not be applied: " + ex.Message, "Alarm Management", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The bulk handlers differ only in method and flags. Check or Clear picks the method, and
        /// the two booleans pick the column: trap handlers pass (true, false) and dry handlers pass
        /// (false, true).
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarms model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.CheckAllAlarms(true, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the trap column through ClearAllAlarms(true, false).
        /// </summary>
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarms model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.ClearAllAlarms(true, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the dry column through ClearAllAlarms(false, true).
        /// </summary>
        private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarms model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.ClearAllAlarms(false, true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Checks the dry column through CheckAllAlarms(false, true).
        /// </summary>
        private void CheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarms model = btn.DataContext as CenterAlarms;
                    if (model != null)
                    {
                        model.CheckAllAlarms(false, true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
