/*
 * Lets the user edit a remark. A click opens a modal input dialog owned by the containing window,
 * and confirmed text is passed with the sender to CommandField.OnClickEvenet.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CommonHelpers;
using CommonDeviceModules.InputDialog;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_CenterModuleControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_CenterModuleControl : UserControl
    {
        public UC_CenterModuleControl()
        {
            InitializeComponent();
        }

        private void EditRemark_Click(object sender, RoutedEventArgs e)
        {
            InputDialogSample inputDialog = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new remark:", "", 20);
            inputDialog.Owner = Window.GetWindow(this);
            // ShowDialog returns a nullable bool, so only an explicit confirm goes on; a cancelled
            // or closed dialog does nothing.
            if (inputDialog.ShowDialog() == true)
            {
                try
                {
                    CommandField.OnClickEvenet(sender, inputDialog.Answer);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
