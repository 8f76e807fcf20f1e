/*
 * Code-behind for alarm management. Its buttons take the CenterAlarms object from their own
 * DataContext and call refresh, apply, or check/clear-all, where two booleans pick which alarm
 * group is affected. A lamp control writes "1" or "0" into its CommandField. The list box passes
 * wheel scrolling to its parent. Every handler does nothing when the sender or context has the
 * wrong type and drops any exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using CommonHelpers;
using SmallUCLibrary;


namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement
    {
        public UC_AlarmManagement()
        {
            InitializeComponent();
        }



        /// <summary>
        /// A ListBox takes wheel events for itself; marking the event handled and raising a copy on
        /// the parent lets the enclosing area scroll instead. The !e.Handled test stops an event
        /// from being forwarded twice.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                // A new args object is raised because the original one is already marked handled;
                // it carries the same device, timestamp and delta, with the list box as Source.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent =MouseWheelEvent,
                    Source = sender
                };
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }

        /// <summary>
        /// Reads IsCBOneChecked, then writes "1" or "0" through SetCommandValue on the CommandField
        /// in the control's DataContext; a wrong sender or context type ends in the empty catch.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                var Lng = ((sender) as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
                (((sender as LabelLampTwoCheckBox).DataContext) as CommandField).SetCommandValue(Lng);
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
            }
            catch { }
        }
        /// <summary>
        /// Calls RefreshAlarmMask on the button's CenterAlarms; nothing happens if the button or
        /// context is missing.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.RefreshAlarmMask();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Calls SetAlarmMask on the button's CenterAlarms, under the same null checks and dropped
        /// exceptions as Refresh.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.SetAlarmMask();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handlers named for trap pass (true, false) and those named for dry pass (false, true),
        /// so the first flag selects one group and the second flag the other.
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.CheckAllAlarms(true, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ClearAllAlarms with the same (true, false) group selection as CheckAllTrap_Click.
        /// </summary>
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.ClearAllAlarms(true, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ClearAllAlarms with (false, true), the selection used by the dry handlers.
        /// </summary>
        private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.ClearAllAlarms(false, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// CheckAllAlarms with (false, true), mirroring UncheckAllDry_Click.
        /// </summary>
        private void CheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button Btn_ = sender as Button;
                if (Btn_ != null)
                {
                    CenterAlarms ca = Btn_.DataContext as CenterAlarms;
                    if (ca != null) ca.CheckAllAlarms(false, true);
                }
            }
            catch (Exception)
            {
            }
        }


    }
}
