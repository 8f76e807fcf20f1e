/*
 * Device-information panel. Pressing Return in a field calls CommandField.OnKeyHitEvent with a
 * null value. The edit-remark button opens a modal input dialog and, if the dialog is accepted,
 * sends the entered remark through CommandField.OnClickEvenet. Exceptions from either call are
 * caught and discarded, so a failed send gives the user no feedback.
 */
using EllaNix;
using InputDialog = CommonDeviceModules.InputDialog;
using CommonHelpers;
using SmallUCLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_DeviceInfo.xaml
    /// </summary>
    public partial class UC_DeviceInfo : UserControl
    {
        public UC_DeviceInfo()
        {
            InitializeComponent();
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    // Passes null rather than the field's text, and any exception thrown is
                    // swallowed.
                    CommandField.OnKeyHitEvent(sender, null);
                }
                catch
                {
                }
            }
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
           
        }
        private void EditRemark_Click(object sender, RoutedEventArgs e)
        {
            // The arguments are an icon, the prompt, empty starting text, and 20, which matches
            // the length limit checked below.
            InputDialog.InputDialogSample InputDiagBox = new InputDialog.InputDialogSample(InputDialog.IconTypes.Exclamation_Blue, "Enter new remark:", "", 20);

            // Setting the owner ties the dialog to the window that contains this control.
            InputDiagBox.Owner = Window.GetWindow(this);
            if (InputDiagBox.ShowDialog() == true)
            {
                try
                {
                    // A null dialog or answer makes this comparison false, so a null answer is
                    // still sent. An answer of 21 or more characters shows a message and stops.
                    if(InputDiagBox?.Answer?.Length > 20)
                    {
                        MessageBox.Show("Invalid remark!", "Remark string is too long, max. 20 chars allowed", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    CommandField.OnClickEvenet(sender, InputDiagBox.Answer);

                }
                catch (Exception)
                {

                }
            }
        }
    }
}
