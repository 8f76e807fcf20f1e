/*
 * Routes input on the SDR factory panel to command fields, factory data and the core. Checkbox
 * clicks inside a ParameterCheckerWTabControl become "1" or "0" strings, and Return in a TextBox
 * sends its text. The refresh and apply buttons call RefreshSDRFEAT and SetSDRFeat on a
 * FactoryData DataContext. Combo box changes go to CoreBRTL44.ValdiateSelectDKFLimit.
 */
using CommonHelpers;
using SmallUCLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_SDRFactory
    {
        public UC_SDRFactory()
        {
            InitializeComponent();
        }

        private void Check_Changed(object sender, System.EventArgs e)
        {
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                // An indeterminate (null) checkbox state reads as false and is sent as "0".
                bool isCheck = (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault();

                CommandField.OnClickEvenet(sender, isCheck ? "1" : "0");
            }
        }
    
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is FactoryData data)
            {
                data.RefreshSDRFEAT();
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            if(this.DataContext is FactoryData data)
            {
                data.SetSDRFeat();
            }
        }

        private void ComboBoxSelection_ChangedEvent(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbox = sender as ComboBox;
            CoreBRTL44 core = this.DataContext as CoreBRTL44;
            // The same DataContext is tested as FactoryData for the buttons and as CoreBRTL44
            // here; a handler whose type does not match does nothing.
            if(cbox != null && core != null && cbox.SelectedValue != null)
            {
                // The selected value and the combo box Tag are both passed as strings. A change
                // that leaves no selection is ignored by the check above.
                core.ValdiateSelectDKFLimit(cbox.SelectedValue.ToString(), cbox.Tag.ToString());
            }
        }
    }
}
