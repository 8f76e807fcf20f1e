/*
 * Code-behind for the alarm management panel. A list box's wheel input is handed to its parent so
 * the outer view scrolls. A two-checkbox item writes "1" or "0" into the CommandField it is bound
 * to. Each button takes the CenterAlarms object from its own DataContext and calls a refresh,
 * apply, check-all or clear-all method on it. The Trap and Dry handlers differ only in their
 * boolean pair, (true, false) versus (false, true). Only Apply reports an exception; the other
 * handlers catch and ignore any failure.
 */
using SmallUCLibrary;
using System;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using CommonHelpers;

namespace DEVICE_BRTM19V1.UserControls
{
    /// <summary>
    /// Interaction logic for UC_AlarmManagement.xaml
    /// </summary>
    public partial class UC_AlarmManagement : UserControl
    {

        #region Constructors
        public UC_AlarmManagement()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region : Wheel with no scroll :
        /// <summary>
        /// Preview tunnels before the list box's own scrolling sees the wheel. Marking it handled
        /// stops the inner scroll, and the copy raised on the parent lets an enclosing scroller
        /// move instead.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The Handled check skips input that an earlier handler already consumed.
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                // A new args object is built because the original is now marked handled.
                // RaiseEvent needs RoutedEvent set, and MouseWheelEvent bubbles up from the
                // parent.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
        #endregion

        private void Check_Changed(object sender, EventArgs e)
        {
            try
            {
                // The first checkbox decides the value: checked gives "1" and unchecked gives "0".
                // If the DataContext is not a CommandField, the call throws and the empty catch
                // swallows it, so nothing is written.
                string value = (sender as LabelLampTwoCheckBox).IsCBOneChecked ? "1" : "0";

                (((sender as LabelLampTwoCheckBox).DataContext) as CommandField).SetCommandValue(value);
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as LabelLampTwoCheckBox).ClearValue(LabelLampTwoCheckBox.IsCBOneCheckedProperty);
            }
            catch (Exception ex) { }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                if (button != null)
                {
                    // The CenterAlarms object comes from the button's DataContext, not the
                    // control's. A button bound to anything else does nothing.
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // Failures here are silently ignored, unlike in Apply.
                        centralData.RefreshAlarmMask(true);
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
                var button = sender as Button;
                if (button != null)
                {
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // This is the only action whose exception reaches the user, shown below as
                        // an error box.
                        centralData.SetAlarmMask();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Alarm mask could not be applied: " + ex.Message, "Alarm Management", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CheckAllTrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                if (button != null)
                {
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // The pair (true, false) targets the Trap set, mirroring (false, true) in
                        // the Dry handlers.
                        centralData.CheckAllAlarms(true, false);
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
                var button = sender as Button;
                if (button != null)
                {
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // This uses the same flag pair as CheckAllTrap, but calls the clearing
                        // method instead.
                        centralData.ClearAllAlarms(true, false);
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
                var button = sender as Button;
                if (button != null)
                {
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // This uses the Dry flag pair with the clearing method.
                        centralData.ClearAllAlarms(false, true);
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
                var button = sender as Button;
                if (button != null)
                {
                    var centralData = button.DataContext as CenterAlarms;
                    if (centralData != null)
                    {
                        // This uses the Dry flag pair with the checking method.
                        centralData.CheckAllAlarms(false, true);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
