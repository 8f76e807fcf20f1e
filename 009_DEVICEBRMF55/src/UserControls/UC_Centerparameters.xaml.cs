/*
 * Turns user input in the centre-parameter view into calls to the static CommandField handlers,
 * passing the originating sender along unchanged with each value. Checkbox clicks become "1" or
 * "0" for OnClickEvenet. Mouse-wheel and spinner moves become an up or down flag for OnSpinEvent.
 * Enter in a text box sends the box's text through OnKeyHitEvent, and the update and store buttons
 * each send "1". The control holds no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_Centerparameters.xaml
    /// </summary>
    public partial class UC_Centerparameters : UserControl
    {
        public UC_Centerparameters()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only clicks raised through a ParameterCheckerWTabControl are forwarded; for any
            // other sender the cast gives null and the click is ignored.
            SmallUCLibrary.ParameterCheckerWTabControl s = sender as SmallUCLibrary.ParameterCheckerWTabControl;

            if (s != null)
            {
                // OriginalSource is the inner CheckBox that raised the routed click. IsChecked is
                // nullable, so comparing it with true makes an indeterminate (null) state count as
                // off and send "0".
                bool on = (e.OriginalSource as System.Windows.Controls.CheckBox).IsChecked == true;
                CommonHelpers.CommandField.OnClickEvenet(sender, on == true ? "1" : "0");
            }
        }

        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A forward wheel notch gives a positive Delta, for example 120, and steps up; a zero
            // or negative Delta steps down.
            Boolean increase = (e.Delta > 0);
            CommonHelpers.CommandField.OnSpinEvent(sender, increase);
        }

        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Spinner Mouse Events
            bool isUp;
            isUp = e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase ? true : false;
            CommonHelpers.CommandField.OnSpinEvent(sender, isUp);
        }

        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            // Keyboard box events
            if (e.Key == Key.Return)
            {
                // The text is read only when Return is pressed, so typing alone sends nothing.
                string val = (e.OriginalSource as System.Windows.Controls.TextBox).Text;
                CommonHelpers.CommandField.OnKeyHitEvent(sender, val);
            }
        }

        #endregion

        /// <summary>
        /// Triggers an update command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateConfig_Click(object sender, RoutedEventArgs e)
        {
            // The update and store handlers send the same value "1", so the sender is the only
            // thing that tells them apart.
            CommonHelpers.CommandField.OnClickEvenet(sender, "1");
        }

        /// <summary>
        /// Triggers a store command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StoreConfig_Click(object sender, RoutedEventArgs e)
        {
            CommonHelpers.CommandField.OnClickEvenet(sender, "1");
        }
    }
}
