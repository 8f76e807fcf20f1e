using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using EllaNix;
using CommonHelpers;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Interaction logic for FactoryMain.xaml
    /// </summary>
    public partial class FactoryMain : UserControl
    {
        #region Constructor

        /// <summary>
        /// Factory UC constructor.
        /// </summary>
        public FactoryMain()
        {
            InitializeComponent();            
        }
        #endregion

        #region Checkbox, PButton, Spinner events and Textbox handling
        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only checkbox parameter controls send a value. A ticked box sends "1". An unticked
            // or indeterminate box sends "0", because a null IsChecked becomes false.
            if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
            {
                CommonHelpers.CommandField.OnClickEvenet(sender, ((e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() == true) ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
            }
        }

        private void SpinnerKeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // We must update textbox text on the basis of textbox text as Spinner automatically adjust value, syncing can cause to send twice command 
                string ret = CommonHelpers.CommandField.OnSpinnerKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                // A null or empty result leaves the typed text as it is.
                if (ret != null && ret != String.Empty)
                    (e.OriginalSource as TextBox).Text = ret;
            }
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        /// <summary>
        /// Each wheel event counts as one step, whatever the size of Delta. For example, +120 and
        /// +240 both step up once, and a Delta of 0 steps down.
        /// </summary>
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // Positive => Up, Negative => Down
            bool isIncrease = e.Delta > 0;
            CommonHelpers.CommandField.OnSpinEvent(sender, isIncrease);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // True: Up, false: Down
            bool isIncrease = e.Direction == SpinDirection.Increase;
            CommonHelpers.CommandField.OnSpinEvent(sender, isIncrease);
        }

        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            // This sends the value "1" through the same click handler that the clear-memory button
            // uses with "2". Only clear memory asks for confirmation first.
            CommonHelpers.CommandField.OnClickEvenet(sender as object, "1");
        }

        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            // Cancel or closing the dialog sends nothing.
            MessageBoxResult dialogResult = System.Windows.MessageBox.Show("Are you sure?", "Clear memory", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (dialogResult == MessageBoxResult.OK)
                CommonHelpers.CommandField.OnClickEvenet(sender as object, "2");
        }

        private void CreateFactoryDocument_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PluginOpticalSlave).Device.ParseCommand(CommandCode.MAKEDOCUMENT, "", "", null);
        }

        /// <summary>
        /// Called when sensor factory first time button is clicked.
        /// It sends sensor factory first time settings to the device.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param> 
        private void FactoryFirstTime_Click(object sender, RoutedEventArgs e)
        {
            // The selection is read before the dialog opens. A null selection is sent as an empty
            // string.
            object comboBoxValue = FrstTmStpCombo.SelectedValue;
            MessageBoxResult dialogResult = System.Windows.MessageBox.Show("Are you sure?", "Factory First Time", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (dialogResult == MessageBoxResult.OK)
                (this.DataContext as PluginOpticalSlave).Device.ParseCommand(CommandCode.FACTORYFIRST, comboBoxValue == null ? "" : comboBoxValue.ToString(), "", null);
        }

        /// <summary>
            /// Called when combobox selected index is changed.
            /// </summary>
            /// <param name="sender">Source of the event.</param>
            /// <param name="e">Event data.</param>
        private void ComboBoxSelection_ChangedEvent(object sender, SelectionChangedEventArgs e)
        {
            // This does nothing until the DataContext is a PluginOpticalSlave, the sender is a
            // ComboBox and it has a selected value.
            ComboBox comboBox = sender as ComboBox;
            PluginOpticalSlave plugin = this.DataContext as PluginOpticalSlave;
            if (comboBox != null && plugin != null && comboBox.SelectedValue != null)
            {
                string comboBoxSelectedValueText = comboBox.SelectedValue.ToString();
                // SetCommandValue is called only when the selected text differs from the current
                // MomText. Choosing the value already shown sends nothing.
                if (!plugin.Device.FactorySettings.NominalSupplyVoltage.FieldObject.MomText.Equals(comboBoxSelectedValueText))
                    plugin.Device.FactorySettings.NominalSupplyVoltage.FieldObject.SetCommandValue(comboBoxSelectedValueText);                
            }
        }
        #endregion
    }
}
