/*
 * Routes input from the parameter panel's controls to CommandField. Checkbox clicks become "1" or
 * "0", mouse-wheel and spinner moves become a next or previous flag, and pressing Enter in a text
 * box sends that box's text. Changing the DKF mode combo box instead calls ParseCommand on the
 * CoreBRTL44 held in the DataContext, passing the selected mode code. The handlers keep no state
 * of their own and act only on each event's sender and source.
 */
using System;
using EllaNix;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DEVICE_BRTL44.BRTL44.Views;
using CommonHelpers;
using Xceed.Wpf.Toolkit;
using SmallUCLibrary;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// UC_CenterParams.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CenterParams : UserControl
    {
        public UC_CenterParams()
        {
            InitializeComponent();
        }

        #region 公用事件

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                // A null (indeterminate) check state counts as unchecked, so only a true value
                // sends "1".
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as ParameterCheckerWTabControl).ClearValue(ParameterCheckerWTabControl.CboxCheckedProperty);
            }

        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel rolls away from the user: one notch up gives 120,
            // so isNext is true, while -120 gives false.
            bool isNext = e.Delta > 0;
            CommandField.OnSpinEvent(sender, isNext);

        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // Increase maps to true and Decrease to false, matching the wheel handler's flag.
            bool isDrectionNext = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, isDrectionNext);
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            // Only the Return key sends text, so typing alone never reaches CommandField.
            if (e.Key == Key.Return)
            {
                string textValue = (e.OriginalSource as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, textValue);

            }
        }

        #endregion 公用事件

        private void DKFMode_Change(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = e.OriginalSource as ComboBox;
            // If the DataContext is not a CoreBRTL44, the selection change is ignored.
            CoreBRTL44 core = this.DataContext as CoreBRTL44;
            if (cb != null && core != null)
            {
                // If the selected item is not a ChannelMode, index is null and no command is sent;
                // a ModeCode of 2 sends "2".
                int? index = (cb.SelectedValue as ChannelMode)?.ModeCode;
                if (index != null)
                    core.ParseCommand(CommandCode.CHANGE_DKFMODE, index.ToString(), "");
            }
        }

        private void DKFMode_Closed(object sender, EventArgs e)
        {

        }

        private void DKFMode_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
