/*
 * Password-change style dialog with three password boxes, each captioned from the caller, and a
 * pluggable validator that runs when OK is pressed. The validator returns overall success, one
 * flag per entry and a message. On failure, the failing entries get red borders and the message is
 * shown; on success, DialogResult is set to true. A visibility checkbox works with plain text
 * boxes: checking it copies the passwords into them, and leaving each text box copies its text
 * back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace DEVICE_BRTS31.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogTriple.xaml
    /// </summary>
    /// 

    public partial class InputDialogTriple : Window
    {
        /// <summary>
        /// Returns true when the input is acceptable. Each out flag reports whether its own string
        /// passed, and validationResult carries the message to show on failure.
        /// </summary>
        public delegate Boolean ValidateInputStrings(String s1, String s2, String s3, out Boolean param1ok, out Boolean param2ok, out Boolean param3ok, out string validationResult);

        readonly ValidateInputStrings customValidator;
        bool _isPwVisible = false;

        IconTypes _dc;

        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3 = "", ValidateInputStrings validator = null)
        {

            _dc = icon;

            InitializeComponent();

            // is the parameter null?
            customValidator = (validator == null) ? DefaultValidator : validator;

            lblQuestion.Content = question;
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
            AnswerLabel3.Content = defaultAnswer3;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            string temp = "";

            // Borders are reset first so that red marks from an earlier failed attempt do not stay
            // after the entries are corrected.
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            Boolean param1, param2, param3;

            // C# requires the validator to assign every out value before it returns, so all three
            // flags are defined when they are read below.
            if (customValidator(Answer, Answer2, Answer3, out param1, out param2, out param3, out temp) == false)
            {
                if (param1 == false) OldPwBorder.BorderBrush = Brushes.Red;
                if (param2 == false) NewPwBorder.BorderBrush = Brushes.Red;
                if (param3 == false) NewPw2Border.BorderBrush = Brushes.Red;
                MessageLabel.Content = temp;
            }
            else
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Requires only that the second and third entries match exactly, compared ordinally and
        /// case-sensitively. The first entry is always accepted. For example, 'abc' and 'abc' pass,
        /// but 'abc' and 'ABC' fail and both new-password borders turn red.
        /// </summary>
        Boolean DefaultValidator(String s1, String s2, String s3, out Boolean param1ok, out Boolean param2ok, out Boolean param3ok, out String validationResult)
        {

            param1ok = true;
            param2ok = true;
            param3ok = true;
            if (s2.Equals(s3))
            {
                validationResult = "";
                return true;
            }
            else
            {
                param2ok = false;
                param3ok = false;
                validationResult = "The new password does not match the confirm password.";
                return false;
            }

        }

        public String Answer
        {
            get { return txtAnswer.Password; }
        }

        public String Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public String Answer3
        {
            get { return txtAnswer3.Password; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        /// <summary>
        /// A plain flag that raises no change notification, so bindings see a new value only when
        /// they are evaluated again.
        /// </summary>
        public Boolean IsPwVisible
        {
            get { return _isPwVisible; }
            set { _isPwVisible = value; }
        }

        /// <summary>
        /// Recomputed on every read and raises no change notification.
        /// </summary>
        public Boolean? IsPwValid
        {
            get { return PwValidator(); }
        }

        /// <summary>
        /// Returns null while either box is not yet created or holds a null password; otherwise it
        /// returns whether the second and third entries match.
        /// </summary>
        public Boolean? PwValidator()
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

                return null;
            }
            return null;
        }
        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            // The text boxes are filled from the current passwords only when the box becomes
            // checked; unchecking copies nothing.
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;

        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            // Until the text box loses focus, Answer still returns the earlier password and not
            // the text typed here.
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
