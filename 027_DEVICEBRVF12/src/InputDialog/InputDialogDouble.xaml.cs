/*
 * Modal dialog that shows a question above two captioned masked inputs and exposes both typed
 * values through Answer and Answer2 once OK sets DialogResult to true.
 */
using System;

namespace DEVICE_BRVF12.InputDialog
{
    public partial class InputDialogDouble : System.Windows.Window
    {
        IconTypes _dc;

        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer="", string defaultAnswer2="")
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            // The two default strings become label captions, not prefilled input values.
            AnswerLabel.Content= defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
        }

        private void btnDialogOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Runs after the window content has rendered, so the selection and keyboard focus land
            // on the first input.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer
        {
            get { return txtAnswer.Password; }
        }

        public string Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }
    }
}
