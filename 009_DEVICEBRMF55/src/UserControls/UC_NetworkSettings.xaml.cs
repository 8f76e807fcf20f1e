/*
 * Passes edits from the network settings controls to the shared CommandField helpers: Enter in a
 * text box, a checker click or a set-button click each sends the sender plus the entered text, or
 * "1"/"0" for a check state.
 */
using System.Windows.Controls;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// UserControl for placing the Boxes to load the NetworkSettings Parameters
    /// </summary>
    public partial class UC_NetworkSettings
    {
        public UC_NetworkSettings()
        {
            InitializeComponent();
        }

        private void KeyPress_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return commits; the text is read from the TextBox that raised the key event,
            // not from the sender.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void Check_Event(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void Click_Event(object sender, System.Windows.RoutedEventArgs e)
        {
            var theValue = sender as SmallUCLibrary.ParameterChecker;
            // Clicks from any sender other than a ParameterChecker are ignored; the checked state
            // comes from the originating CheckBox.
            if (theValue != null)
            {
                CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
                // The click set the box's own value; clearing it lets the box follow the field again.
                theValue.ClearValue(SmallUCLibrary.ParameterChecker.CboxCheckedProperty);
            }
        }

        private void ParamTextSet_ButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The text is taken from the routed Source, so a click whose source is not a TextBox
            // sends nothing.
            var textBox = e.Source as TextBox;
            if (textBox != null)
            {
                CommonHelpers.CommandField.OnClickEvenet(sender, textBox.Text);
            }
        }


        private void ParamTextSet_TextBoxLostFocusEvent(object sender, System.Windows.RoutedEventArgs e)
        {
        }

    }
}
