/*
 * A modal WPF dialog that asks for three secret entries, which the code compares as an old, a new
 * and a confirmation password, and returns them through the Answer properties. Clicking OK clears
 * the three error borders, then passes all three entries to a validator chosen in the constructor.
 * If the validator accepts them, the dialog closes with a true result. Otherwise each rejected
 * field gets a red border and the validator's message is shown. A checkbox copies the passwords
 * into plain text boxes, and each box writes its text back to its password box when it loses
 * focus.
 */
namespace CommonDeviceModules.InputDialog
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for InputDialogTriple.xaml
    /// </summary>
    public partial class InputDialogTriple : Window
    {
        #region Public Delegates

        /// <summary>
        /// Return true to accept the input. Each out flag set to false turns that field's border
        /// red, and validationResult becomes the message text shown on failure.
        /// </summary>
        public delegate bool ValidateInputStrings(string s1, string s2, string s3, out bool param1ok, out bool param2ok, out bool param3ok, out string validationResult);

        #endregion Public Delegates

        #region Private Fields

        private ValidateInputStrings customValidator = null;

        private IconTypes _dc;

        private bool _isPwVisible;

        #endregion Private Fields

        #region Public Constructors

        public InputDialogTriple(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "", string defaultAnswer3 = "", ValidateInputStrings validator = null)
        {
            this._dc = icon;

            this.InitializeComponent();
            // A null validator falls back to DefaultValidator, which only checks that the second
            // and third entries match.
            this.customValidator = (validator == null) ? DefaultValidator : validator;
            this.lblQuestion.Content = question;
            // The default strings are shown in labels beside the boxes and are never put into the
            // password boxes themselves.
            this.AnswerLabel.Content = defaultAnswer;
            this.AnswerLabel2.Content = defaultAnswer2;
            this.AnswerLabel3.Content = defaultAnswer3;
        }

        /// <summary>
        /// Chains to the first constructor, so all of its setup runs first, and then replaces the
        /// window title and two captions. A null validator is still allowed here.
        /// </summary>
        public InputDialogTriple(IconTypes icon, string question, string title, string cancel, string showpw, string defaultAnswer, string defaultAnswer2, string defaultAnswer3, ValidateInputStrings validator)
            : this(icon, question, defaultAnswer, defaultAnswer2, defaultAnswer3, validator)
        {
            this.Title = title;
            this.btnDialogCancel.Content = cancel;
            this.PwVisibCB.Content = showpw;
        }

        #endregion Public Constructors

        #region Public Properties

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
            get { return _isPwVisible; }
            set { _isPwVisible = value; }
        }

        public bool? IsPwValid
        {
            get
            {
                return PwValidator();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gives null when either of the last two boxes, or its password, is missing. Otherwise it
        /// gives whether they match exactly, case included.
        /// </summary>
        public bool? PwValidator()
        {
            if (txtAnswer2 == null || txtAnswer3 == null) { return null; }
            if (txtAnswer2.Password == null || txtAnswer3.Password == null) { return null; }
            return txtAnswer2.Password.Equals(txtAnswer3.Password);
        }

        #endregion Public Methods

        #region Private Methods

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            string result = "";

            //clear error borders
            OldPwBorder.BorderBrush = Brushes.Transparent;
            NewPwBorder.BorderBrush = Brushes.Transparent;
            NewPw2Border.BorderBrush = Brushes.Transparent;

            //check validity
            bool p1, p2, p3;
            // The validator must assign every out parameter, so p1 to p3 are always set when it
            // returns false.
            if (customValidator(Answer, Answer2, Answer3, out p1, out p2, out p3, out result))
            {
                // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog then
                // returns true.
                DialogResult = true;
                return;
            }

            //show error borders
            if (!p1) { OldPwBorder.BorderBrush = Brushes.Red; }
            if (!p2) { NewPwBorder.BorderBrush = Brushes.Red; }
            if (!p3) { NewPw2Border.BorderBrush = Brushes.Red; }

            MessageLabel.Content = result;
        }

        /// <summary>
        /// The first entry is never checked. For example, ("x", "abc", "abc") passes with an empty
        /// message, while ("x", "abc", "abd") fails and flags fields two and three.
        /// </summary>
        private bool DefaultValidator(string s1, string s2, string s3, out bool param1ok, out bool param2ok, out bool param3ok, out string validationresult)
        {
            param1ok = true;
            param2ok = true;
            param3ok = true;
            if (s2.Equals(s3)) { validationresult = ""; return true; }
            else
            {
                param2ok = false;
                param3ok = false;
                validationresult = "The new password does not match the confirm password.";
                return false;
            }
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        private void PwVisibCB_Checked(object sender, RoutedEventArgs e)
        {
            // Copies the current passwords into the plain text boxes so they show the same values.
            TB.Text = txtAnswer.Password;
            TB2.Text = txtAnswer2.Password;
            TB3.Text = txtAnswer3.Password;
        }

        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            // Writes edits made in the plain text box back to the password box that Answer reads.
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

        #endregion Private Methods
    }
}
