/*
 * Turns input on the parameter controls into commands. Checkbox clicks, mouse-wheel and spinner
 * steps, and Enter in a text box are forwarded with the sender to CommandField handlers. A mode
 * combo box change instead sends its selected index to the CoreDDAS found in DataContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using CommonHelpers;
using EllaNix;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_CenterParams.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_CenterParams : UserControl
    {
        public UC_CenterParams()
        {
            InitializeComponent();
        }
        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only clicks raised through a ParameterCheckerWTabControl are handled.
            // e.OriginalSource is read as the inner CheckBox, and an unset IsChecked counts as
            // unchecked, so "0" is sent.
            if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
            {
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta (e.g. 120 for one notch up) steps forward; zero or a negative
            // delta steps backward.
            bool bForward = e.Delta > 0 ? true : false;

            CommandField.OnSpinEvent(sender, bForward);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // Increase maps to forward and Decrease to backward, matching the wheel handler so
            // both inputs share OnSpinEvent.
            bool bForward = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase ? true : false;

            CommandField.OnSpinEvent(sender, bForward);
        }

        private void KeyDown_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return commits. The text comes from the originating TextBox, not the sender,
            // and reaches OnKeyHitEvent as a raw string.
            if (e.Key == Key.Return)
            {
                string strValue = (e.OriginalSource as TextBox).Text;

                CommandField.OnKeyHitEvent(sender, strValue);
            }
        }

        private void DKFMode_Change(object sender, SelectionChangedEventArgs e)
        {
            var T_ComboBox = e.OriginalSource as ComboBox;

            var core = this.DataContext as CoreDDAS;

            // Skipped when the source isn't a ComboBox or DataContext isn't a CoreDDAS. Otherwise
            // index 2, for example, is sent as "2" with an empty second argument.
            if (T_ComboBox != null && core != null)
            {
                core.ParseCommand(CommandCode.CHANGE_DKFMODE, T_ComboBox.SelectedIndex.ToString(), "");
            }


        }

        private void DKFMode_Closed(object sender, EventArgs e)
        {
        }

        private void DKFMode_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
    }
}
