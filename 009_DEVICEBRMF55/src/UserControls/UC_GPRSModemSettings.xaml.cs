/*
 * Forwards GPRS modem settings edits to CommandField. A LabelTwoCheckBoxLabelLabel change writes
 * "1" or "0" from its first checkbox into the CommandField bound as its DataContext. Enter in a
 * text box sends the box's text through OnKeyHitEvent. A set-button click sends the text of the
 * TextBox given as the event source through OnClickEvenet. No input is validated here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_GPRSModemSettings.xaml
    /// </summary>
    public partial class UC_GPRSModemSettings : UserControl
    {
        public UC_GPRSModemSettings()
        {
            InitializeComponent();
        }

        private void Check_Changed(object sender, EventArgs e)
        {
            // A failure, such as a sender of another type or a DataContext that is not a
            // CommandField, is swallowed and the change is dropped without notice.
            try
            {
                string val = (sender as SmallUCLibrary.LabelTwoCheckBoxLabelLabel).IsCBOneChecked ? "1" : "0";
                CommonHelpers.CommandField d = (sender as SmallUCLibrary.LabelTwoCheckBoxLabelLabel).DataContext as CommonHelpers.CommandField;
                d.SetCommandValue(val);
            }
            catch
            {
            }
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void TextBoxLostFocus_Event(object sender, RoutedEventArgs e)
        {
        }

        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            TextBox Tb = e.Source as TextBox;
            // Clicks whose Source is not a TextBox are ignored.
            if (Tb != null)
            {
                CommonHelpers.CommandField.OnClickEvenet(sender, Tb.Text);
            }
        }
    }
}
