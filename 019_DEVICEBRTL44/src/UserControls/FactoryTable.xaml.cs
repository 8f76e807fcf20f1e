/*
 * Forwards input from the factory table view to CommandField. It sends Return-key text, wheel and
 * spinner directions, and check-box state as "1" or "0", each together with the control it is
 * attached to. It keeps no state of its own.
 */
using CommonHelpers;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace DEVICE_BRTL44.UserControls
{
    public partial class FactoryTable : UserControl
    {
        public FactoryTable()
        {
            InitializeComponent();
        }

        #region EVENT HANDLER

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string send_value = (e.OriginalSource as TextBox).Text;

                CommandField.OnKeyHitEvent(sender, send_value);
            }

        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A positive Delta means the wheel rolled up, so +120 gives true.
            bool isUpDir = e.Delta > 0; //Mouse Wheel up positon is + value
            CommandField.OnSpinEvent(sender, isUpDir);
        }

        private void Spin_Event(object sender, SpinEventArgs e) //Spinner is up position then isUpDir is true
        {
            // Increase maps to true and Decrease to false, the same sense as the mouse wheel.
            bool isUpDir = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, isUpDir);

        }


        private void Check_Event(object sender, RoutedEventArgs e)
        {
            //false -> true
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                string send_value;
                // A null (indeterminate) IsChecked sends "0", and only ParameterCheckerWTabControl
                // senders reach this line.
                send_value = (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0";
                CommandField.OnClickEvenet(sender, send_value);
            }

        }
        #endregion
    }
}
