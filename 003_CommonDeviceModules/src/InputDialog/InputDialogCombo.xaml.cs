namespace CommonDeviceModules.InputDialog
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Interaction logic for InputDialogCombo.xaml
    /// </summary>
    public partial class InputDialogCombo : Window
    {
        #region Private Fields

        private IconTypes _dc;

        #endregion Private Fields

        #region Public Constructors

        public InputDialogCombo(IconTypes icon, string question, List<string> defaultAnswer, string title = null, string cancel = null)
        {
            this._dc = icon;

            this.InitializeComponent();
            this.lblQuestion.Content = question;
            // A null list leaves the combo with no items, so Answer can then only be empty.
            if (defaultAnswer != null) { this.txtAnswer.ItemsSource = defaultAnswer; }
            if (title != null) { this.Title = title; }
            if (cancel != null) { this.btnDialogCancel.Content = cancel; }
            this.DataContext = this;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Answer
        {
            // Returns an empty string, never null, when nothing is selected.
            get { return txtAnswer.SelectedItem == null ? string.Empty : txtAnswer.SelectedItem.ToString(); }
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
            // Setting DialogResult closes the window and makes ShowDialog return true. Cancel
            // relies on IsCancel and returns false.
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.Focus();
        }

        #endregion Private Methods
    }
}
