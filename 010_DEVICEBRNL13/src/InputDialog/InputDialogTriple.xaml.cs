using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DEVICE_BRNL13.InputDialog
{
    public partial class InputDialogTriple : Window
    {
        // delegate for validation
        public delegate bool ValidateInputStrings(string s1, string s2, string s3, out bool param1ok,
                                           out bool param2ok, out bool param3ok, out string validationResult);

        // the validation function instance
        private ValidateInputStrings customValidator;

        private IconTypes _dc;
        private bool _isPwVisible;

        // Form constructor
        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3="",
                                ValidateInputStrings validator=null)
        {
            _dc = icon;

            InitializeComponent();

            // assign the custom validator or the default validator
            customValidator = validator == null ? DefaultValidator : validator;

            lblQuestion.Content = question;

            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
            AnswerLabel3.Content = defaultAnswer3;
        }

        // Ok button clicked
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // A validator must assign all three flags and the message. Only fields whose flag is
            // false get a red border.
            string msg="";
            bool param1ok, param2ok, param3ok;
            // clear the override border colors
            OldPwBorder.BorderBrush=Brushes.Transparent;
            NewPwBorder.BorderBrush=Brushes.Transparent;
            NewPw2Border.BorderBrush=Brushes.Transparent;

            // validate inputs
            if (customValidator(Answer, Answer2, Answer3, out param1ok, out param2ok, out param3ok, out msg) == true)
                 DialogResult=true;
            else
            {
                // On failure DialogResult stays unset and the dialog remains open for another try.
                // The borders were reset just above, so a field fixed since the last attempt loses
                // its red outline.
                if (!param1ok)
                    OldPwBorder.BorderBrush = Brushes.Red;
                if (!param2ok)
                    NewPwBorder.BorderBrush = Brushes.Red;
                if (!param3ok)
                    NewPw2Border.BorderBrush = Brushes.Red;

                // error message
                MessageLabel.Content=msg;
            }
        }


        /// <summary>
        /// default Password validator: Answer2 must match Answer3
        /// </summary>
        /// <param name="s1">string to validate #1</param>
        /// <param name="s2">string to validate #2</param>
        /// <param name="s3">string to validate #3</param>
        /// <param name="param1ok">true if param 1 passed validation</param>
        /// <param name="param2ok">true if param 2 passed validation</param>
        /// <param name="param3ok">true if param 3 passed validation</param>
        /// <param name="validationresult">error message</param>
        /// <returns>true if validation passes, false if validation fails</returns>
        private bool DefaultValidator(string s1, string s2, string s3, out bool param1ok, out bool param2ok, out bool param3ok, out string validationresult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;
            // Only the second and third fields are compared, with an ordinal case-sensitive check.
            // The first is always reported ok, and two empty entries count as a match.
            if (s2.Equals(s3))
            {
                validationresult = "";
                return true;
            }
            param2ok = false;
            param3ok = false;
            validationresult = "The new password does not match the confirm password.";
            return false;

        }



        // on content rendered set focus and select all
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public String Answer
        {
            get
            {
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

        public String Answer3
        {
            get
            {
                return txtAnswer3.Password;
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

        public bool IsPwVisible
        {
            get { return _isPwVisible; }
            set { _isPwVisible = value; }
        }

        // get validation: Password fields match
        public Nullable<bool> IsPwValid
        {
            get { return PwValidator(); }
        }
        public Nullable<bool> PwValidator()
        {
            // The boxes are null until InitializeComponent has run, for example if IsPwValid is
            // read during construction.
            if (txtAnswer2 == null || txtAnswer3 == null)
                return null;
            if (txtAnswer2.Password == null || txtAnswer3.Password == null)
                return null;
            // This uses the same comparison as DefaultValidator but ignores any custom validator
            // passed in.
            if (txtAnswer2.Password.Equals(txtAnswer3.Password))
                return true;
            else
                return false;
        }


        // show the passwords
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            // The TextBoxes sit above the PasswordBoxes in the same cell, so while they are shown
            // they take the typing. They are filled from the passwords each time the box is
            // checked.
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }
        // lost foxus from behind the PasswordBox
        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            // Copies edits back on every LostFocus, because Answer reads the PasswordBox and not
            // this TextBox.
            txtAnswer.Password = TB.Text;
        }
        // lost foxus from behind the PasswordBox
        private void TB2_LostFocus(object sender, RoutedEventArgs e)
        {
            // Copies edits back so Answer2 and the match check see them.
            txtAnswer2.Password = TB2.Text;
        }
        // lost foxus from behind the PasswordBox
        private void TB3_LostFocus(object sender, RoutedEventArgs e)
        {
            // Copies edits back so Answer3 and the match check see them.
            txtAnswer3.Password = TB3.Text;
        }
    }
}
