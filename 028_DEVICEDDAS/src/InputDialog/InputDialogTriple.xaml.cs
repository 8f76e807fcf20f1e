/*
 * Runs a three-password dialog. On OK, the button handler passes the three PasswordBox values to a
 * validator, which is either the caller's or the default one requiring the second and third to
 * match. Success sets DialogResult, which closes the window. Failure marks each rejected box's
 * border red and shows the validator's message. A checkbox copies the passwords into plain text
 * boxes, and each text box writes its text back to its PasswordBox when it loses focus.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace DEVICE_DDAS.InputDialog
{
    public partial class InputDialogTriple : System.Windows.Window
    {
        /// <summary>
        /// Return true to accept. Each out flag set to false marks that input red, and
        /// validationResult is shown in MessageLabel on failure.
        /// </summary>
        public delegate Boolean ValidateInputStrings(string s1, string s2, string s3, out Boolean param1ok, out Boolean param2ok, out Boolean param3ok, out String validationResult);
        private ValidateInputStrings customValidator;
        private IconTypes _dc;
        private Boolean _isPwVisible;

        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3 = "", ValidateInputStrings validator = null)
        {
            _dc = icon;
            InitializeComponent();
             // A null validator falls back to DefaultValidator.
             customValidator=validator ?? new ValidateInputStrings(DefaultValidator);
             lblQuestion.Content = question;
             // The default answers go into the labels, not into the password boxes, which start
             // empty.
             AnswerLabel.Content = defaultAnswer;
             AnswerLabel2.Content = defaultAnswer2;
             AnswerLabel3.Content = defaultAnswer3;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            String validationresult = "";
            // Borders are reset on every click so red marks from an earlier failed attempt do not
            // remain.
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            Boolean param1ok;
            Boolean param2ok;
            Boolean param3ok;
            // Setting DialogResult to true closes a window opened with ShowDialog.
            if (customValidator(Answer, Answer2, Answer3, out param1ok, out param2ok, out param3ok, out validationresult))
                DialogResult = true;
            else
            {
                if (!param1ok)
                    OldPwBorder.BorderBrush = Brushes.Red;
                if (!param2ok)
                    NewPwBorder.BorderBrush = Brushes.Red;
                if (!param3ok)
                    NewPw2Border.BorderBrush = Brushes.Red;
                MessageLabel.Content = validationresult;
            }
        }

        /// <summary>
        /// Never rejects the first input. It fails only when the second and third differ under an
        /// exact, case-sensitive string comparison, and then it marks both of them.
        /// </summary>
        private bool DefaultValidator(string s1, string s2, string s3, out Boolean param1ok, out Boolean param2ok, out Boolean param3ok , out String validationResult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;
            if (s2.Equals(s3))
            {
                validationResult = "";
                return true;
            }
            param2ok = false;
            param3ok = false;
            validationResult = "The new password does not match the confirm password.";
            return false;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer { get { return txtAnswer.Password; } }
        public string Answer2 { get { return txtAnswer2.Password; } }
        public string Answer3 { get { return txtAnswer3.Password; } }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }
        public Boolean IsPwVisible
        {
            get { return _isPwVisible; }
            set { _isPwVisible = value; }
        }
        public Boolean? IsPwValid { get { return PwValidator(); } }

        /// <summary>
        /// Returns null if either box or its Password is null. Otherwise it returns true on an
        /// exact match, without using any custom validator.
        /// </summary>
        public Boolean? PwValidator()
        {
            if ((txtAnswer2 != null) && (txtAnswer3 != null) && (txtAnswer2.Password != null) && (txtAnswer3.Password != null))
            {
                if (txtAnswer2.Password.Equals(txtAnswer3.Password))
                {
                    return true;
                }
                return false;
            }
            return null;
        }

        /// <summary>
        /// Copies the current passwords into the visible text boxes when the checkbox is checked.
        /// </summary>
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }

        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed in the visible box reaches the PasswordBox, and therefore Answer, only
            // after the text box loses focus.
            txtAnswer.Password = TB.Text;
        }
        private void TB2_LostFocus(object sender, RoutedEventArgs e)
        {
            txtAnswer2.Password = TB2.Text;
        }
        private void TB3_LostFocus(object sender, RoutedEventArgs e)
        {
            txtAnswer3.Password = TB3.Text;
        }
    }
}
