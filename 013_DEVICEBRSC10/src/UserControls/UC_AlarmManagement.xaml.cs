/*
 * Code-behind for the alarm management view. A wheel turn over a list box is passed up to its
 * parent. Checkbox clicks are written back to the CommandField bound to the box. Each button
 * handler fetches the CenterAlarms from the button's own DataContext and calls one method on it.
 * The four check and clear handlers pick a group with a pair of flags: the Trap handlers set the
 * first flag, the Dry handlers set the second. Apply is the only handler that reports a failure,
 * showing it in a message box; the others drop exceptions silently.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System;
using System.Windows;
using CommonHelpers;
using SmallUCLibrary;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement : UserControl
    {
        public UC_AlarmManagement()
        {
            this.InitializeComponent();
        }
        #region  //Listbox

        /// <summary>
        /// Marking the original event handled keeps the ListBox from scrolling on its own. A new
        /// MouseWheelEvent with the same device, timestamp and delta is then raised on the parent,
        /// so the wheel scrolls the container around the list.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // If another handler has already taken the event, it is left alone.
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;

                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }

        #endregion

        /// <summary>
        /// Both checkbox click events are routed here, but the value sent is always taken from box
        /// one: "1" when checked, "0" otherwise. If the sender or its DataContext is not the
        /// expected type, the exception is swallowed and nothing is sent. After sending, the box
        /// shows the field's value again.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                String isEnable = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
                (((Control)(sender as LabelLampTwoCheckBox)).DataContext as CommandField).SetCommandValue(isEnable);
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
            }
            catch (Exception ex)
            {
            }

        }


        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                    // The object comes from the button's DataContext, not the control's. If the
                    // cast gives null, the click does nothing.
                    CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        myData.RefreshAlarmMask(true);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                  CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        myData.SetAlarmMask();
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure while applying the mask is shown to the user with the exception's
                // message.
                MessageBox.Show(ex.Message);
            }
        }


        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                    CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        // First flag set and second clear, so only the trap group is changed. The
                        // Dry handlers swap the two flags.
                        myData.CheckAllAlarms(true, false);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                    CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        // Same flag pair as CheckAllTrap, but it calls ClearAllAlarms instead of
                        // CheckAllAlarms.
                        myData.ClearAllAlarms(true, false);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                    CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        // The flags are swapped relative to the Trap handlers, so this selects the
                        // dry group.
                        myData.ClearAllAlarms(false, true);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }


        private void CheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button myButton = sender as Button;
                if (myButton != null)
                {
                    CenterAlarms myData = myButton.DataContext as CenterAlarms;
                    if (myData != null)
                    {
                        // Dry counterpart of CheckAllTrap_Click, with the flags swapped.
                        myData.CheckAllAlarms(false, true);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
    }
}
