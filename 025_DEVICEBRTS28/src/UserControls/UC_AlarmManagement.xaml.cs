/*
 * Code-behind for the alarm management panel. Each button takes the CenterAlarms object from its
 * own DataContext, not the control's, and calls one method on it: reload the mask, apply it, or
 * check or uncheck all alarms. If the sender is not a Button or its data context is not a
 * CenterAlarms, nothing happens. Only Apply reports a failure, in an error box; exceptions in the
 * other three handlers are swallowed. Check_Changed is empty, so ticking a box changes only the
 * bound data until Apply is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTS28.UserControls
{
    public partial class UC_AlarmManagement : UserControl
    {
        public UC_AlarmManagement()
        {
            InitializeComponent();
        }
        private void Check_Changed(object sender, EventArgs e)
        {
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    CenterAlarms ca = button.DataContext as CenterAlarms;
                    if (ca != null)
                    {
                        // The true argument is passed through to RefreshAlarmMask, which decides
                        // what it selects.
                        ca.RefreshAlarmMask(true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    CenterAlarms ca = button.DataContext as CenterAlarms;
                    if (ca != null)
                    {
                        ca.SetAlarmMask();
                    }
                }
            }
            catch (Exception ex)
            {
                // The user sees the exception text; the bound mask is left as it was before the
                // click.
                MessageBox.Show("The alarm mask could not be applied: " + ex.Message, "Alarm Management", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    CenterAlarms ca = button.DataContext as CenterAlarms;
                    if (ca != null)
                    {
                        // Like UncheckAll below, this only changes the bound flags; Apply must
                        // still be pressed to send them.
                        ca.CheckAllAlarms();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void UncheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    CenterAlarms ca = button.DataContext as CenterAlarms;
                    if (ca != null)
                    {
                        ca.ClearAllAlarms();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
