/*
 * Modal WPF dialog that collects three masked entries and validates them before closing. OK runs
 * the validator delegate, either one supplied by the caller or DefaultValidator, which returns
 * per-field flags and a message. Failing fields get a red border and the message is shown, while
 * success sets DialogResult. A checkbox handler copies the masked entries into plain text boxes,
 * and each text box writes its text back into its password box when it loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;

namespace DEVICE_Amplifiers.InputDialog
{
    public partial class InputDialogTriple : Window
    {
        /// <summary>
        /// Returns true when the three strings are acceptable. Each out flag marks whether the
        /// matching field passed, and validationResult carries the text to display.
        /// </summary>
        public delegate bool ValidateInputStrings(string s1,string s2, string s3, out bool param1ok, out bool param2ok,out bool param3ok, out string validationResult);

        ValidateInputStrings customValidator;

        private IconTypes _dc;
        private bool _isPwVisible;

        public InputDialogTriple(IconTypes icon,string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3 = "", ValidateInputStrings validator = null)
        {
            _dc = icon;

            InitializeComponent();

            // A null validator selects DefaultValidator, so customValidator is never null when OK
            // is clicked.
            customValidator = validator == null ? DefaultValidator : validator;

            lblQuestion.Content = question;
            // The three default strings are shown as label text; the password boxes are not
            // pre-filled here.
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
            AnswerLabel3.Content = defaultAnswer3;
    }

        /// <summary>
        /// Only the second and third entries are compared, and the first is always accepted. For
        /// example, "abc"/"abc" returns true with an empty message, while "abc"/"abd" flags both
        /// fields and returns false.
        /// </summary>
        private bool DefaultValidator(string s1, string s2, string s3, out bool param1ok, out bool param2ok,out bool param3ok, out string validationresult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;
            if(s2.Equals(s3))
            {
                validationresult= "";
                return true;
            }
            else
            {
                param2ok = false;// this triggers the border around the pw box
                param3ok = false;// this triggers the border around the pw box
                validationresult = "The new password does not match the confirm password.";                
            }
            return false;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {           
            string message="";  // some default,shouldn't be visible but whatever    
            // Borders are reset first, so a field that was marked red on an earlier attempt loses
            // the highlight once it passes.
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            bool param1ok, param2ok,param3ok;

            if (customValidator(Answer,Answer2, Answer3, out param1ok, out param2ok,out param3ok, out message))
            {
                // Setting DialogResult closes a dialog shown with ShowDialog. On failure the
                // window stays open for correction.
                DialogResult = true;
            }
            else
            {
                
                if(!param1ok)
                    OldPwBorder.BorderBrush = Brushes.Red;

                if (!param2ok)
                    NewPwBorder.BorderBrush = Brushes.Red;

                if (!param3ok)
                    NewPw2Border.BorderBrush = Brushes.Red;

                MessageLabel.Content = message;                
            }                            
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {            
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

        public string Answer3
        {
            get { return txtAnswer3.Password; }
        }


        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        public bool IsPwVisible
        {
            get
            {
                return _isPwVisible;
            }
  
            set
            {
                _isPwVisible = value;
            }
        }

        /// <summary>
        /// Passes through PwValidator's result: null when either the second or third box, or its
        /// password, is null.
        /// </summary>
        public Boolean ? IsPwValid
        {
            get
            {
                return PwValidator();
            }
        }

        public bool? PwValidator()
        {
            // This property / method can be used to define extra validation.             
            if (txtAnswer2 != null && txtAnswer3 != null)
            {
                if (txtAnswer2.Password != null && txtAnswer3.Password != null)
                {
                    // Ordinal comparison of the two new entries, the same check DefaultValidator
                    // makes.
                    if (txtAnswer2.Password.Equals(txtAnswer3.Password))
                        return true; // passwords ok
                    else
                        return false; // passwords not same
                }
            }
            return null;
        }

        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            // Copies the masked values into the visible text boxes. The reverse copy happens in
            // the LostFocus handlers below, so edits reach Answer only after focus leaves a box.
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }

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
    }
}
