namespace CommonDeviceModules.InputDialog
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for InputDialogSample.xaml
    /// </summary>
    public partial class InputDialogSample : Window
    {
        #region Private Fields

        private IconTypes _dc;

        #endregion Private Fields

        #region Public Constructors

        public InputDialogSample(IconTypes icon, string question, string defaultAnswer = "", int maxLength = 0)
        {
            this._dc = icon;

            this.InitializeComponent();
            this.lblQuestion.Content = question;
            this.txtAnswer.Text = defaultAnswer;
            // Zero or a negative value keeps the TextBox default MaxLength of 0, which means no
            // limit.
            if (maxLength > 0) { this.txtAnswer.MaxLength = maxLength; }
            this.DataContext = this;
        }

        public InputDialogSample(IconTypes icon, string question, string title, string cancel, string defaultAnswer, int maxLength)
            : this(icon, question, defaultAnswer, maxLength)
        {
            this.Title = title;
            this.btnDialogCancel.Content = cancel;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Answer
        {
            get { return txtAnswer.Text; }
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
            // Closes with true even if the text is empty. Callers must check Answer.
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // The prefilled text is selected once the window is shown, so typing replaces it
            // instead of appending to it.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        #endregion Private Methods
    }
}
