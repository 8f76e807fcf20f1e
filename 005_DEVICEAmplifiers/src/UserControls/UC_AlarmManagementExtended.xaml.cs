/*
 * Code-behind for the alarm-mask editor variant with a trap column and two dry-contact columns,
 * passing each user action to a CenterAlarmsSecondDryContact model read from the sender's
 * DataContext. The button handlers refresh the mask, apply it, or call the Extended bulk check and
 * clear methods with three booleans that select trap, first dry or second dry. The checkbox
 * handler writes only an AlarmItem's trap flag and leaves the dry columns alone. Wheel events over
 * a list box are passed on to its parent. Errors are ignored, except in apply, which shows them.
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
    /// Interaction logic for UC_AlarmManagementExtended.xaml
    /// </summary>
    public partial class UC_AlarmManagementExtended : UserControl
    {
        public UC_AlarmManagementExtended()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handling the preview event stops the ListBox from scrolling. The copy raised on the
        /// logical parent bubbles upward from there, so the enclosing element scrolls instead.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Preview events tunnel from the root down, so a wheel that an outer preview handler
            // has already marked handled is left untouched.
            if ((sender is ListBox) && (!e.Handled))
            {
                e.Handled = true;
                // A new args object is built because the original's RoutedEvent cannot be
                // reassigned while it is being routed. Device, timestamp and delta carry over
                // unchanged.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = UIElement.MouseWheelEvent,
                    Source = sender,
                };
                // Parent is the logical parent, so the re-raised event starts above the ListBox
                // rather than inside it.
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
                bool value = (sender as LabelLampThreeCheckBox).IsCBOneChecked;

                (((FrameworkElement)(sender as LabelLampThreeCheckBox)).DataContext as CommonDeviceModules.AlarmMask.AlarmItem).TrapEnable = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Calls RefreshAlarmMask(true) only when the button's DataContext is a
        /// CenterAlarmsSecondDryContact. Any other sender or DataContext type makes the click a
        /// no-op, and exceptions are dropped.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    var model = btn.DataContext as CenterAlarmsSecondDryContact;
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
        /// A failure of SetAlarmMask surfaces in a message box captioned Apply, which shows only
        /// the exception message.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    var model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.SetAlarmMask();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Apply", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each three-flag call sets exactly one flag to true: the first position for trap, the
        /// second for the first dry contact and the third for the second dry contact. CheckAllTrap
        /// therefore passes (true, false, false).
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.CheckAllAlarmsExtended(true, false, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the trap column through ClearAllAlarmsExtended(true, false, false).
        /// </summary>
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.ClearAllAlarmsExtended(true, false, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the first dry-contact column by passing (false, true, false).
        /// </summary>
        private void UncheckFirstDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.ClearAllAlarmsExtended(false, true, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Checks the first dry-contact column by passing (false, true, false).
        /// </summary>
        private void CheckFirstDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.CheckAllAlarmsExtended(false, true, false);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the second dry-contact column by passing (false, false, true).
        /// </summary>
        private void UncheckSecondDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.ClearAllAlarmsExtended(false, false, true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Checks the second dry-contact column by passing (false, false, true).
        /// </summary>
        private void CheckSecondDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    CenterAlarmsSecondDryContact model = btn.DataContext as CenterAlarmsSecondDryContact;
                    if (model != null)
                    {
                        model.CheckAllAlarmsExtended(false, false, true);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
