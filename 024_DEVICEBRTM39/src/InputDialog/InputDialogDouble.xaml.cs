/*
 * A modal dialog with a question and two password boxes. The caller reads Answer and Answer2 after
 * OK closes it with a true result.
 */
using System.Windows;

namespace DEVICE_BRTM39.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogDouble.xaml
    /// </summary>
    public partial class InputDialogDouble : Window
    {
        private IconTypes _dc;


        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            // The two default strings become captions on the labels beside the boxes; they do not
            // pre-fill the password boxes, which start empty.
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // Selecting everything first means the first keystroke replaces any existing content
            // of the box.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer
        {
            get
            {
                return txtAnswer.Password;
            }
        }

        public string Answer2
        {
            get
            {
                return txtAnswer2.Password;
            }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }


    }
}
