/*
 * Modal text-input window. It shows a question, prefills the answer box with a default value and
 * can cap its length, then exposes the typed text as Answer after OK sets DialogResult to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRNL13.InputDialog
{
    public partial class InputDialogSample : Window
    {
        private IconTypes _dc;

        // Form constructor
        public InputDialogSample(IconTypes icon, string question, string defaultAnswer = "", int maxLength = 0)
        {
            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;

            txtAnswer.Text = defaultAnswer;

            // A limit of zero or less keeps the TextBox's own default, where a MaxLength of 0
            // means no limit.
            if (maxLength > 0)
            {
                txtAnswer.MaxLength = maxLength;
            }

            DataContext = this;
        }

        // Ok button clicked
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        // on content rendered set focus and select all
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Selecting the prefilled default before focusing lets typing overwrite it at once.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public String Answer
        {
            get
            {
                return txtAnswer.Text;
            }
        }

        // Messagebox icons
        public IconTypes DC
        {
            get
            {
                return _dc;
            }
            set
            {
                _dc = value;
            }
        }
    }
}
