/*
 * A modal dialog with three password boxes. OK passes all three entries to a validator delegate
 * and closes the dialog only when it accepts them. Otherwise the border of each field the
 * validator rejects turns red, and its message is shown. The default validator only checks that
 * the second and third entries match. A checkbox handler copies the passwords into plain text
 * boxes, and each text box writes its text back to its password box when it loses focus.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace DEVICE_BRTM39.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogTriple.xaml
    /// </summary>
    public partial class InputDialogTriple : Window
    {
        private IconTypes _dc;
        /// <summary>
        /// This flag is only stored and read through IsPwVisible; its setter raises no change
        /// notice.
        /// </summary>
        private bool _isPwVisible = false;

        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3="", ValidateInputStrings validator=null)
        {
            _dc = icon;
            InitializeComponent();

            // A null validator falls back to DefaultValidator, so customValidator is never null
            // when OK is clicked.
            if(validator==null)
                customValidator = DefaultValidator;
            else
                customValidator = validator;

            lblQuestion.Content = question;
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
            AnswerLabel3.Content = defaultAnswer3;
        }

        private ValidateInputStrings customValidator;

        /// <summary>
        /// The validator returns true to accept. Each out flag marks whether its field passed, and
        /// validationResult holds the message to show when it fails.
        /// </summary>
        public delegate bool ValidateInputStrings(string s1, string s2,string s3, out bool param1ok, out bool param2ok,out bool param3ok, out string validationResult);

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            string validationResult = "";

            // All borders are cleared before each check, so red marks from an earlier failed
            // attempt do not stay on fields that now pass.
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            bool param1ok;
            bool param2ok;
            bool param3ok;

            bool validationResultBool = customValidator(Answer, Answer2,Answer3,out param1ok,out param2ok,out param3ok,out validationResult);
            if (validationResultBool)
            {
                this.DialogResult = true;
            }
            else
            {
                // For example, the default validator with two new entries that differ clears
                // param2ok and param3ok. NewPwBorder and NewPw2Border turn red, while OldPwBorder
                // stays transparent.
                if (!param1ok)
                {
                    OldPwBorder.BorderBrush = Brushes.Red;
                }

                if (!param2ok)
                {
                    NewPwBorder.BorderBrush = Brushes.Red;
                }

                if (!param3ok)
                {
                    NewPw2Border.BorderBrush = Brushes.Red;

                }
                // The message is only written on failure; on success the dialog closes without
                // touching MessageLabel.
                MessageLabel.Content = validationResult;
            }
        }

        /// <summary>
        /// The first entry is never checked here. The entries are accepted when s2 equals s3 by
        /// ordinal, case-sensitive comparison, so "abc" and "abc" pass, "abc" and "ABC" fail, and
        /// two empty entries also pass.
        /// </summary>
        private bool DefaultValidator(String s1, String s2, string s3, out bool param1ok, out bool param2ok,out bool param3ok, out string validationresult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;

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

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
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



        public string Answer3
        {
            get
            {
                return txtAnswer3.Password;
            }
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

        public bool? IsPwValid
        {
            get { return PwValidator(); }
        }

        /// <summary>
        /// Returns null when the second or third box does not exist yet, as before
        /// InitializeComponent, or when either Password is null. Otherwise it returns whether the
        /// two match. IsPwValid runs it on every read and raises no notice.
        /// </summary>
        public bool? PwValidator()
        {
            if (txtAnswer2 != null && txtAnswer3 != null)
            {
                if (txtAnswer2.Password != null && txtAnswer3.Password != null)
                {
                    if (txtAnswer2.Password.Equals(txtAnswer3.Password))
                        return true;
                    else
                        return false;
                }
            }
            return null;
        }

        /// <summary>
        /// This copies the passwords one way only. A password edited in a visible text box reaches
        /// Answer only after that box's LostFocus handler writes it back.
        /// </summary>
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }

        /// <summary>
        /// This writes the visible text back into the first password box, replacing what it held.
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
    }

}
