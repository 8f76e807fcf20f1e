/*
 * Modal single-line text prompt. It shows a question, fills the box with a default answer and
 * returns the edited text through Answer once OK sets DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTS31.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogSample.xaml
    /// </summary>
    public partial class InputDialogSample : Window
    {
        IconTypes _dc;

        public InputDialogSample(IconTypes icon, string question, string defaultAnswer = "", int maxLength = 0)
        {

            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;
            txtAnswer.Text = defaultAnswer;
            // A maxLength of 0 or less leaves MaxLength unchanged. For example, 8 caps input at
            // eight characters.
            if (maxLength > 0)
            {
                txtAnswer.MaxLength = maxLength;
            }
            DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public String Answer
        {
            get { return txtAnswer.Text; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The prefilled text is selected first, so typing replaces the default answer instead
            // of adding to it.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

    }

}
