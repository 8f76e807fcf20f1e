/*
 * Code-behind for an alarm-management control that passes UI events to the alarm block bound as
 * each sender's DataContext. The button handlers try that DataContext first as CenterAlarms, then
 * as RFCenterAlarms, and call the same-named method on whichever matches, so one set of handlers
 * serves both block types. Check box changes are written as "1" or "0" through a bound
 * CommandField. If the DataContext is missing or of another type, a handler does nothing. Apart
 * from Apply, every handler drops its exceptions silently.
 */
using CommonHelpers;
using DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF38.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement : System.Windows.Controls.UserControl
    {
        public UC_AlarmManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes the state of the sender's first check box to the CommandField it is bound to. A
        /// sender of another type gives null from the cast, and the resulting exception is
        /// swallowed, so the change is ignored.
        /// </summary>
        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                // Only the first box (IsCBOneChecked) sets the value, so a checked first box sends
                // "1" and an unchecked one sends "0".
                string data = (sender as SmallUCLibrary.LabelLampTwoCheckBox).IsCBOneChecked? "1":"0";

                CommandField comFiled = (sender as SmallUCLibrary.LabelLampTwoCheckBox).DataContext as CommandField;

                // A row whose DataContext is not a CommandField is skipped with no error.
                if(comFiled!= null)
                {
                    comFiled.SetCommandValue(data);
                }
            }
            catch { }
        }

        /// <summary>
        /// Asks the bound block to reload its alarm mask. Any failure is swallowed, so the user
        /// gets no feedback.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.RefreshAlarmMask();
                    }
                    else
                    {
                        // RFCenterAlarms is tried only when the DataContext is not a CenterAlarms.
                        var block1 = button.DataContext as RFCenterAlarms;
                        if (block1 != null)
                        {
                            block1.RefreshAlarmMask();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Sends the current mask to the bound block. This is the only handler here that shows its
        /// errors to the user, as a message box titled "Alarm mask".
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.SetAlarmMask();
                    }
                    else
                    {
                        var block1 = button.DataContext as RFCenterAlarms;
                        if (block1 != null)
                        {
                            block1.SetAlarmMask();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message, "Alarm mask", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// The Trap buttons pass the flag pair (true, false) and the Dry buttons pass (false,
        /// true), so each button acts on one of the two alarm groups the block's methods take.
        /// </summary>
        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.CheckAllAlarms(true, false);
                    }
                    else
                    {
                        var block1 = button.DataContext as RFCenterAlarms;
                        if (block1 != null)
                        {
                            block1.CheckAllAlarms(true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Same block lookup as the check-all handlers, but calls ClearAllAlarms with the same flag
        /// pairs.
        /// </summary>
        private void UncheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.ClearAllAlarms(true, false);
                    }
                    else
                    {
                        var block1 = button.DataContext as RFCenterAlarms;
                        if (block1 != null)
                        {
                            block1.ClearAllAlarms(true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }
        /// <summary>
        /// Clears with (false, true), the pair CheckAllDry_Click uses to check.
        /// </summary>
        private void UncheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.ClearAllAlarms(false, true);
                    }
                    else
                    {
                        var block1 = button.DataContext as RFCenterAlarms;
                        if (block1 != null)
                        {
                            block1.ClearAllAlarms(false, true);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not nest the RFCenterAlarms test in an else.
        /// Both casts are run, and CheckAllAlarms(false, true) is called on each one that succeeds.
        /// </summary>
        private void CheckAllDry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
                if (button != null)
                {
                    var block = button.DataContext as CenterAlarms;
                    if (block != null)
                    {
                        block.CheckAllAlarms(false, true);
                    }
                    var block1 = button.DataContext as RFCenterAlarms;
                    if (block1 != null)
                    {
                        block1.CheckAllAlarms(false, true);
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }
    }
}
