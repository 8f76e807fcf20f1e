using System.Windows;

namespace DEVICE_BRTL44.InputDialog
{
    /// <summary>
    /// Dialog that allows for two different password to be filled in.
    /// </summary>
    public partial class InputDialogDouble : Window
    {
        private IconTypes _dc;

        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            // These strings are captions shown above each box. Both password boxes always start
            // empty.
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2; 
        }

        /// <summary>
        /// Setting DialogResult closes the modal window and makes ShowDialog return true.
        /// </summary>
        void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        //Window sets focus on button on start. Changed to textbox. In case focus is needed on button, use Loaded="Window_Loaded" and btnDialogOk.Focus();
        void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer { get { return txtAnswer.Password; } }
        public string Answer2 { get { return txtAnswer2.Password; } }

        /// <summary>
        /// DC raises no change notice, so set it before the window is shown.
        /// </summary>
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
	}
}
