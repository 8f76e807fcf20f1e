/*
 * Modal single-line text prompt. The caller passes a question, optional starting text and an
 * optional length cap, then reads Answer after OK sets DialogResult to true.
 */
using System;

namespace DEVICE_BRVF12.InputDialog
{
    public partial class InputDialogSample : System.Windows.Window
    {
        IconTypes _dc;

        public InputDialogSample(IconTypes icon, string question, string defaultAnswer="", int maxLength=0)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content= question;
            txtAnswer.Text = defaultAnswer;
            // A maxLength of zero or below leaves MaxLength as the control already has it. For
            // example, the default argument of 0 applies no new cap.
            if (maxLength > 0)
            {
                txtAnswer.MaxLength = maxLength;
            }

            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Selecting the prefilled text first lets the user's typing replace the default answer
            // outright.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer
        {
            get { return txtAnswer.Text; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }
    }
}
