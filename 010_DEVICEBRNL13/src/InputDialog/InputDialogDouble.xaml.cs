/*
 * Modal window that asks one question with two masked password inputs. The two default strings
 * become the captions beside the boxes, not their contents. OK closes it with DialogResult true,
 * and the caller then reads Answer and Answer2.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRNL13.InputDialog
{
    public partial class InputDialogDouble : Window
    {
        private IconTypes _dc;

        // Form constructor
        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {
            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;

            // These are captions only; the password boxes themselves start empty.
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
        }

        // Ok button clicked
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        // on content rendered set focus and select all
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Selecting before focusing means any existing text is replaced by the first
            // keystroke.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public String Answer
        {
            get
            {
                // Returns the clear text held by the PasswordBox.
                return txtAnswer.Password;
            }
        }

        public String Answer2
        {
            get
            {
                return txtAnswer2.Password;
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
