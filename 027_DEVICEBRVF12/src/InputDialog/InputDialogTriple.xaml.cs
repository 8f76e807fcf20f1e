/*
 * Window that asks for three password entries. On OK the entries go to a validator, either one
 * supplied by the caller or a default that only checks that the last two match. Success sets
 * DialogResult to true, which ends the dialog. Failure outlines the rejected boxes in red and
 * shows the message while the window stays open. A checkbox mirrors the hidden passwords into
 * plain text boxes, and each text box writes back to its password box when it loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DEVICE_BRVF12.InputDialog
{
    /// <summary>
    /// this class is now more of an Password Dialog with 3 fields and validators.
    /// expanded to include old Pw, new Pw and new Pw 2.
    /// </summary>
    public partial class InputDialogTriple : Window
    {
        /// <summary>
        /// A validator returns the overall verdict and sets one flag per entry, where false gives
        /// that box a red border, plus a message that is shown when the verdict is false.
        /// </summary>
        public delegate bool ValidateInputStrings(string s1, string s2, string s3, out bool param1ok, out bool param2ok, out bool param3ok, out string validationResult);
        private ValidateInputStrings customValidator;
        private IconTypes _dc;
        private bool _isPwVisible = false;

        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3 = "", ValidateInputStrings validator = null)
        {
            _dc = icon;

            // InitializeComponent must run first, because it creates the labels that are filled
            // below.
            InitializeComponent();
                        
            if (validator == null)
                customValidator = new ValidateInputStrings(DefaultValidator);
            else
                customValidator = validator;

            lblQuestion.Content = question;
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
            AnswerLabel3.Content = defaultAnswer3;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            string retMessage = "";

            // Borders are reset first, so red outlines from an earlier failed attempt disappear
            // once a box passes.
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            // give the passwords to the validator - it will return which if not ok:
            if (customValidator(this.Answer, this.Answer2, this.Answer3, out bool param1isOk, out bool param2isOk, out bool param3isOk, out retMessage))
            {                
                // everything is ok:
                DialogResult = true;
            }
            else
            {
                // highlight wrong parameter(s):
                if(!param1isOk)
                    OldPwBorder.BorderBrush = Brushes.Red;
                if (!param2isOk)
                    NewPwBorder.BorderBrush = Brushes.Red;
                if (!param3isOk)
                    NewPw2Border.BorderBrush = Brushes.Red;

                // show reason in gui:
                MessageLabel.Content = retMessage; 
            }
            
            // if result is not ok the window keeps being showed and the reason will be shown in the message label
        }

        /// <summary>
        /// The old password s1 is not checked. s2 and s3 are compared ordinally and
        /// case-sensitively, so "abc" and "abc" pass, "abc" and "ABC" fail, and two empty entries
        /// pass.
        /// </summary>
        private bool DefaultValidator(string s1, string s2, string s3, out bool param1ok, out bool param2ok, out bool param3ok, out string validationresult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;

            // check for same strings in pw fields:
            if (s2.Equals(s3))
            {
                validationresult = "";
                return true;
            }
            else
            {
                param2ok = false;
                param3ok = false;
                validationresult = "The new password does not match the confirm password.";
                return false;
            }
        }

        /// <summary>
        /// Runs once the window has been drawn, placing the cursor in the first password box with
        /// any text in it selected.
        /// </summary>
        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        /// <summary>
        /// The answers come from the password boxes, so text typed into a visible text box counts
        /// only after that box has lost focus.
        /// </summary>
        public string Answer
        {
            get { return txtAnswer.Password; }
        }

        public string Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public string Answer3
        {
            get { return txtAnswer3.Password; }
        }

        public IconTypes DC { get => _dc; set => _dc = value; }

        public bool IsPwVisible { get => _isPwVisible; set => _isPwVisible = value; }
        public bool? IsPwValid
        {
            get
            { return PwValidator(); }
        }

        /// <summary>
        /// Returns null when either password box does not exist yet; otherwise it reports whether
        /// the new and confirmation entries are equal. IsPwValid recomputes this on every read.
        /// </summary>
        public bool? PwValidator()
        {
            if (txtAnswer2 != null && txtAnswer3 != null)
            {
                if(txtAnswer2.Password != null && txtAnswer3.Password != null)
                    if (txtAnswer2.Password.Equals(txtAnswer3.Password))
                    {
                        return true;
                    }
                    else
                    { return false; }
            }
            return null;
        }

        #region visible check functions:

        /// <summary>
        /// Copies the current passwords into the plain text boxes when visibility is switched on.
        /// </summary>
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }

        /// <summary>
        /// Writing back on lost focus keeps the password box, which the answers read from, in step
        /// with edits made while the password was visible.
        /// </summary>
        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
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

        #endregion        
    }
}
