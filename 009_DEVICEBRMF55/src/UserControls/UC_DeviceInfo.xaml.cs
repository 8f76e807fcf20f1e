/*
 * Forwards Enter presses and remark edits from the device-information view to the CommandField
 * handlers. Enter sends a null value, so only the sender is passed along. The edit button opens a
 * modal InputDialogSample, and only a confirmed answer goes through OnClickEvenet. Exceptions from
 * either call are swallowed, so a failing command gives the user no message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DeviceInfo.xaml
    /// </summary>
    public partial class UC_DeviceInfo : UserControl
    {
        public UC_DeviceInfo()
        {
            InitializeComponent();
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            // Keyboard box events
            if (e.Key == Key.Return)
            {
                try
                {
                    // The value argument is null here, so no typed text is sent with the sender.
                    CommonHelpers.CommandField.OnKeyHitEvent(sender, null);
                }
                catch
                {
                }
            }
        }

        private void Check_Event(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        //Open the remark input dialog
        private void EditRemark_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var dialog = new CommonDeviceModules.InputDialog.InputDialogSample(CommonDeviceModules.InputDialog.IconTypes.Exclamation_Blue, "Enter new remark:", "", 20);
            // Setting Owner ties the modal dialog to the window that hosts this control.
            dialog.Owner = Window.GetWindow(this);
            // ShowDialog returns a nullable bool, so both cancel (false) and a closed dialog
            // (null) send nothing.
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    CommonHelpers.CommandField.OnClickEvenet(sender, dialog.Answer);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
