/*
 * Code-behind for a WPF alarm management control. Each button handler reads the clicked button's
 * DataContext, tries CenterAlarms first and RFCenterAlarms second, and forwards the click to a
 * refresh, apply, check-all or clear-all call on whichever one matched. A checkbox handler writes
 * the box's state into its CommandField as "1" or "0". A wheel handler re-raises mouse wheel input
 * on the list box's parent so that the surrounding view scrolls. Every handler swallows exceptions
 * except Apply_Click, which reports them in a message box.
 */
#region Using Directives

using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

#endregion


namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement : UserControl
    {
        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public UC_AlarmManagement()
        {
            // Loads the XAML, which attaches the handlers below to their controls, so no event can
            // reach them before this runs.
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        //The following method is used to get the list box to scroll
        //on a mouse wheel up or down event.
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A ListBox handles the wheel itself through its internal scroll viewer, so without
            // this forwarding the page around it would not scroll while the pointer is over the
            // list.
            if (sender is System.Windows.Controls.ListBox && !e.Handled)
            {
                // Marking the original preview event handled stops the ListBox from scrolling and
                // keeps the wheel from being consumed twice.
                e.Handled = true;
                // A new args object is built because the original has already been routed and
                // marked handled. It copies the device, timestamp and delta, so one notch keeps
                // its sign and size.
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                // The bubbling MouseWheelEvent is raised, not the preview one, so this handler is
                // not triggered again by its own forwarded event.
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender as ListBox;
                (((Control)sender).Parent as UIElement).RaiseEvent(eventArg);
            }
        }

        /// <summary>
        /// Pushes the first checkbox's state into the bound CommandField whenever the box changes.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
            // If the sender is not a LabelLampTwoCheckBox, or its DataContext is not a
            // CommandField, a cast yields null and the call throws. The empty catch then drops the
            // change with no message.
            try
            {
                // A checked box maps to "1" and an unchecked box to "0".
                string temp = (sender as SmallUCLibrary.LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";
                (((FrameworkElement)(sender as SmallUCLibrary.LabelLampTwoCheckBox)).DataContext as CommonHelpers.CommandField).SetCommandValue(temp);
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.LabelLampTwoCheckBox).ClearValue(SmallUCLibrary.LabelLampTwoCheckBox.IsCBOneCheckedProperty);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Event handler sets the refresh all the alarm masks from the alarm variables
        /// associated with the middle panel on the Alarm Management page
        /// </summary>
        /// <param name="sender">object invoking the event</param>
        /// <param name="e">arguments for the event</param>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Refresh failures are ignored, so a failed refresh leaves the displayed masks as they
            // were.
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    // The as-cast gives null for any other DataContext type, which lets the RF
                    // block below be tried next.
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        // Reloads the mask state from the alarm variables, passing true.
                        radios.RefreshAlarmMask(true);

                    }
                    else
                    {
                        // Fallback for an RF-module alarm block. If the DataContext is neither
                        // type, the click does nothing.
                        DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                        if (rfRadios != null)
                        {
                            rfRadios.RefreshAlarmMask(true);
                        }

                    }
                }

            }

            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Event handler sets the alarm mask based on the old alarm variable
        /// mask and the changes made by the user in the middle panel on the 
        /// alarm masking page.
        /// </summary>
        /// <param name="sender">object invoking the event</param>
        /// <param name="e">arguments for the event</param>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, Apply reports failures to the user instead of hiding
            // them.
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        // Writes the mask built from the old mask and the user's changes in the
                        // panel.
                        radios.SetAlarmMask();

                    }
                    else
                    {
                        DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                        if (rfRadios != null)
                        {
                            rfRadios.SetAlarmMask();
                        }

                    }
                }

            }

            catch (Exception exc)
            {
                // Shows only the exception message, under the caption "Alarm mask".
                MessageBox.Show(exc.Message, "Alarm mask", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The "Trap" handlers pass (true, false) to the check and clear calls.
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        // Sets every alarm in the group chosen by the (true, false) pair.
                        radios.CheckAllAlarms(true, false);

                    }
                    else
                    {
                        DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                        if (rfRadios != null)
                        {
                            rfRadios.CheckAllAlarms(true, false);
                        }

                    }
                }

            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirror of CheckAllTrap_Click with the same (true, false) pair, but it calls
        /// ClearAllAlarms.
        /// </summary>
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        radios.ClearAllAlarms(true, false);
                    }
                    else
                    {
                        DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                        if (rfRadios != null)
                        {
                            rfRadios.ClearAllAlarms(true, false);
                        }

                    }

                }

            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The "Dry" handlers pass (false, true), the reverse of the Trap pair.
        /// </summary>
        private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        radios.ClearAllAlarms(false, true);
                    }
                    else
                    {
                        DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                        if (rfRadios != null)
                        {
                            rfRadios.ClearAllAlarms(false, true);
                        }

                    }

                }

            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets all alarms in the (false, true) group.
        /// </summary>
        private void CheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    CenterAlarms radios = (sender as System.Windows.Controls.Button).DataContext as CenterAlarms;
                    if (radios != null)
                    {
                        radios.CheckAllAlarms(false, true);
                    }
                    // Here the RF cast is not inside an else, so it runs even when the first cast
                    // matched. Each call still runs only when its own cast gives a non-null
                    // result.
                    DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms rfRadios = (sender as System.Windows.Controls.Button).DataContext as DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks.RFCenterAlarms;
                    if (rfRadios != null)
                    {
                        rfRadios.CheckAllAlarms(false, true);
                    }
                }

            }

            catch (Exception)
            {
            }
        }
        #endregion


    }
}
