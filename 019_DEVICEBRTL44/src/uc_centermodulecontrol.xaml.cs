/*
 * Lets the user type a new remark in a modal input dialog and, only when the dialog is confirmed,
 * passes the sender and the typed text to CommandField.OnClickEvenet, catching and dropping any
 * exception from that call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonHelpers;
using InputDialog = CommonDeviceModules.InputDialog;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// UC_CenterModuleControl.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CenterModuleControl : UserControl
    {
        public UC_CenterModuleControl()
        {
            InitializeComponent();
        }

        //编辑备注
        private void EditRemark_Click(object sender, RoutedEventArgs e)
        {
            InputDialog.InputDialogSample input = new InputDialog.InputDialogSample(InputDialog.IconTypes.Exclamation_Blue, "Enter new remark:", "", 20);
            // Window.GetWindow finds the window hosting this control, so the dialog opens owned by
            // it and stays in front of it.
            input.Owner = Window.GetWindow(this);
            // ShowDialog returns a nullable bool that is true only on confirmation; cancelling or
            // closing gives false or null, and then nothing is sent.
            if (input.ShowDialog() == true)
            {
                try
                {
                    CommandField.OnClickEvenet(sender, input.Answer);
                }catch(Exception)
                {
                     
                }


            }
        }
    }
}
