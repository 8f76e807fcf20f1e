/*
 * Forwards edits in the community table to the shared CommandField handlers. The text boxes send
 * their text through OnKeyHitEvent, both when Enter is pressed and when a box loses focus. The
 * four read/write buttons instead pick a box by their Tag and send that box's text through
 * OnClickEvenet.
 */
using CommonHelpers;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_CommunityTable.xaml
    /// </summary>
    public partial class UC_CommunityTable : UserControl
    {
        public UC_CommunityTable()
        {
            InitializeComponent();
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return commits the value; every other key is ignored. Pressing Enter and then
            // leaving the box sends the same text twice, once from each handler.
            if (e.Key == Key.Return)
            {
                string str = (sender as TextBox).Text;
                CommandField.OnKeyHitEvent(sender, str);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string str = (sender as TextBox).Text;
            CommandField.OnKeyHitEvent(sender, str);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string str = string.Empty;
            // A Tag other than R1, R2, W1 or W2 leaves str empty, and the empty string is still
            // forwarded. A null Tag throws here before anything is sent.
            switch ((sender as Button).Tag.ToString())
            {
                case "R1":
                    str = R1Box.Text;
                    break;
                case "R2":
                    str = R2Box.Text;
                    break;
                case "W1":
                    str = W1Box.Text;
                    break;
                case "W2":
                    str = W2Box.Text;
                    break;
            }
            CommandField.OnClickEvenet(sender, str);
        }
    }
}
