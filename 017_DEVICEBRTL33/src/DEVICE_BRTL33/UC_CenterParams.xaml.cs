/*
 * Forwards user input from the parameter controls to CommandField. Checkbox clicks, mouse-wheel
 * and spinner steps, and Return in a text box each become a call carrying the sending control and
 * the new value or direction. The DKF mode combo box instead sends CHANGE_DKFMODE with the
 * selected index to the CoreBRTL33 bound as DataContext.
 */
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using EllaNix;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// UC_CenterParams.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_CenterParams : UserControl
    {
        public UC_CenterParams()=>
            InitializeComponent();


        private void Check_Event(object sender, RoutedEventArgs e)
        { }
        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
            {
                // A checked box is sent as "1", and an unchecked or indeterminate box is sent as
                // "0".
                CommandField.OnClickEvenet(sender, (e.OriginalSource as System.Windows.Controls.CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }

        private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A wheel turned away from the user gives a positive Delta, e.g. 120, which increases
            // the value. Zero or a negative Delta, e.g. -120, decreases it.
            bool Increase = (e.Delta > 0);
            CommandField.OnSpinEvent(sender, Increase);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            bool Inc = (e.Direction == SpinDirection.Increase);
            CommandField.OnSpinEvent(sender, Inc);
        }
      
        private void KeyDown_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return submits the text, and other keys are left to the box.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                string content = (e.OriginalSource as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, content);
            }
        }

        private void DKFMode_Change(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbox = e.OriginalSource as ComboBox;
            CoreBRTL33 core = this.DataContext as CoreBRTL33;
            // Both checks must pass, so a source that is not a combo box or a missing core sends
            // nothing.
            if (cbox is ComboBox && core is CoreBRTL33)
            {
                // The index is sent as text, so the second item sends "1" and an empty selection
                // sends "-1".
                core.ParseCommand(CommandCode.CHANGE_DKFMODE, cbox.SelectedIndex.ToString(), "");
            }
        }
        private void DKFMode_Closed(object sender, EventArgs e)
        { }
        private void DKFMode_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        { }

       

    }
}
