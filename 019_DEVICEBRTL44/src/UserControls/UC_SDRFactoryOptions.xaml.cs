/*
 * Handles input on the SDR factory options panel. Checkbox clicks become "1" or "0", and Return
 * sends TextBox text through CommandField. The refresh and apply buttons call RefreshSDRFEAT and
 * SetSDRFeat on a FactoryData DataContext. Combo box changes pick the channel or band limit
 * command field from CoreBRTL44.FactorySettings by the combo box Tag and write the selected value
 * to it.
 */
using CommonHelpers;
using SmallUCLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_SDRFactoryOptions
    {
        public UC_SDRFactoryOptions()
        {
            InitializeComponent();
        }

        private void Check_Changed(object sender, EventArgs e)
        {
        }

        private void Check_Event(object sender, RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            if (sender is ParameterCheckerWTabControl)
            {
                // An indeterminate state counts as unchecked and sends "0".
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
            if (cbox != null && core != null && cbox.SelectedValue != null)
            {
                string limitValue = cbox.SelectedValue.ToString();
                CommandField field = null;
                // A Tag of "Channel" picks SDRUpLimitedChannels and "Band" picks
                // SDRUpLimitedBands; any other Tag leaves field null, so nothing is written.
                if (cbox.Tag.ToString() == "Channel") field = core.FactorySettings.SDRUpLimitedChannels.FieldObject;
                else if (cbox.Tag.ToString() == "Band") field = core.FactorySettings.SDRUpLimitedBands.FieldObject;
                // The value is sent only when it differs from the field's MomText, so reselecting
                // the current value issues no command.
                if (field != null && !field.MomText.Equals(limitValue)) field.SetCommandValue(limitValue);
            }
        }
    }
}
