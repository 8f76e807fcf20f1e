namespace CommonDeviceModules.InputDialog
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for InputDialogDouble.xaml
    /// </summary>
    public partial class InputDialogDouble : Window
    {
        #region Private Fields

        private IconTypes _dc;

        #endregion Private Fields

        #region Public Constructors

        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {
            this._dc = icon;

            this.InitializeComponent();
            this.lblQuestion.Content = question;
            // The two extra strings are captions shown above the password boxes, not prefilled
            // answers; both boxes always start empty.
            this.AnswerLabel.Content = defaultAnswer;
            this.AnswerLabel2.Content = defaultAnswer2;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Answer
        {
            get { return txtAnswer.Password; }
        }

        /// <summary>
        /// The dialog never compares Answer and Answer2. Callers that need them to match must check
        /// this themselves.
        /// </summary>
        public string Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        #endregion Public Properties

        #region Private Methods

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with true whatever the boxes hold, including when both are empty.
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        #endregion Private Methods
    }
}
