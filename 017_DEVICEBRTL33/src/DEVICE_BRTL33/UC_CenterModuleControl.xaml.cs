/*
 * Lets the user replace a remark: the click handler builds an input dialog worded in Hungarian or
 * English according to the core's current language, shows it modally, and on confirmation hands
 * the typed text to the GenProps.Iden field object of the CoreBRTL33 set as DataContext.
 */
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using CommonDeviceModules.InputDialog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTL33
{
    public partial class UC_CenterModuleControl : UserControl
    {
        public UC_CenterModuleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 비고 수정할 수 있는 버튼/메소드
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditRemark_Click(object sender, RoutedEventArgs e)
        {
            string msg = (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian) ? "Új megjegyzés megadása:" : "Enter new remark:";
            string msgTitle = (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian) ? "Adatok" : "Input";
            string msgCancel = (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian) ? "Mégse" : "Cancel";

            InputDialogSample idSample = new InputDialogSample(IconTypes.Exclamation_Blue, msg, msgTitle, msgCancel, ""
                         , 20);
            idSample.Owner = Window.GetWindow(this);

            // GetValueOrDefault turns a null dialog result into false, so only a confirmed dialog
            // writes the remark.
            bool result = idSample.ShowDialog().GetValueOrDefault();

            if (result)
            {
                // Any exception in this block is caught and dropped, including the one raised when
                // DataContext is not a CoreBRTL33.
                try
                {
                    string Comment = idSample.Answer;
                    (this.DataContext as CoreBRTL33).GenProps.Iden.FieldObject.SetCommandValue(Comment);
                }
                catch (Exception)
                {
                }
            }



        }
    }
}
