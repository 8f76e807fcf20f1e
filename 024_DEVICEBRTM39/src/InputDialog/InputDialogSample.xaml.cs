/*
 * A modal dialog with a question and one text box that is pre-filled with a default answer. The
 * caller reads Answer after OK returns true.
 */
using System.Windows;

namespace DEVICE_BRTM39.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogSample.xaml
    /// </summary>
    public partial class InputDialogSample : Window
    {
        private IconTypes _dc;

        public InputDialogSample(IconTypes icon, string question, string defaultAnswer = "", int maxLength = 0)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            txtAnswer.Text = defaultAnswer;
            // With 0 or less, the TextBox keeps its own MaxLength; for example, 8 caps the typed
            // answer at 8 characters.
            if (maxLength > 0)
            {
                txtAnswer.MaxLength = maxLength;
            }


            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // The default answer is selected, so typing replaces it instead of appending to it.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }


        public string Answer
        {
            get
            {
                return txtAnswer.Text;
            }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }


    }
}
