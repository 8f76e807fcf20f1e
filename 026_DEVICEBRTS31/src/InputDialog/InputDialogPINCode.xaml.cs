/*
 * Dialog for entering a PIN and, while its PUK box is visible, a PUK. Its bound data comes from a
 * view model passed in by the caller. OK checks the entry lengths before closing, and a text-input
 * handler filters typed characters.
 */
using DEVICE_BRTS31.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace DEVICE_BRTS31.InputDialog
{

    /// <summary>
    /// Interaction logic for InputDialogPINCode.xaml
    /// </summary>
    public partial class InputDialogPINCode : Window
    {
        public InputDialogPINCode(InputDialogPINCodePUKCodeViewModel dataContext)
        {
            InitializeComponent();
            DataContext = dataContext;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // Only the character count is checked here; which characters can be typed is limited
            // by NumberValidationTextBox.
            if (PINTextBox.Text.Length != 4)
            {
                MessageBox.Show("PIN Code is 4 digit!");
                return;
            }
            // The PUK check applies only while the PUK box is visible, so in PIN-only use four
            // characters are enough to close with true.
            if (PUKTextBox.Visibility == System.Windows.Visibility.Visible && PUKTextBox.Text.Length != 8)
            {
                MessageBox.Show("PUK Code is 8 digit!");
                return;
            }
            DialogResult = true;
        }

        private static readonly Regex _regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled blocks any typed text that contains a character other than a digit,
            // dot or minus, so that text never reaches the box.
            e.Handled = _regex.IsMatch(e.Text);
        }
    }
}
