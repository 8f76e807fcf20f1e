using System.Windows.Controls;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using DEVICE_BRMF55.ViewModels;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// UserControl for adjusting the Voltage Compensation Setup parameters
    /// </summary>
    public partial class UC_VoltageCompensation
    {
        /// <summary>
        /// Code-behind only forwards edits; the bound CoreBRMF55 view model holds the parameter
        /// values.
        /// </summary>
        public UC_VoltageCompensation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selection event for the nominal supply voltage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxSelection_ChangedEvent(object sender, SelectionChangedEventArgs e)
        {
            // Both casts use "as", so a call from a non-ComboBox or before DataContext is a
            // CoreBRMF55 does nothing.
            ComboBox cbox = (sender as ComboBox);
            CoreBRMF55 viewModel = this.DataContext as CoreBRMF55;
            if (cbox != null && viewModel != null)
            {
                string newStr = cbox.SelectedValue.ToString();

                SNMPCommandFieldLocal local = viewModel.FactorySettings.NominalSupplyVoltage;
                // A command is sent only when the selection differs from the momentary text, so
                // re-selecting the current value writes nothing.
                if (!local.FieldObject.MomText.Equals(newStr))
                {
                    viewModel.FactorySettings.NominalSupplyVoltage.FieldObject.SetCommandValue(newStr);
                }
            }
        }

        /// <summary>
        /// Keypress event for parameter spin text boxes; If they are text enabled, they will verify the input string
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyPress_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Only Return commits the typed text; other keys leave the parameter unchanged.
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        /// <summary>
        /// Spin Event for Parameter spinners. if the spinners are all numeric, they will iterate the value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Upward scrolling (positive delta) increments; a zero delta counts as a decrement.
            bool increment = (e.Delta > 0);
            CommonHelpers.CommandField.OnSpinEvent(sender, increment);
        }

        /// <summary>
        /// Spin Event for Parameter spinners. if the spinners are all numeric, they will iterate the value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Any direction other than Increase is treated as a decrement.
            bool increment = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);
            CommonHelpers.CommandField.OnSpinEvent(sender, increment);
        }
    }
}
