using System.Windows;

namespace DEVICE_BRTL44.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogSample.xaml
    /// </summary>
    public partial class InputDialogSample : Window
    {
        private IconTypes _dc;

        public InputDialogSample(IconTypes icon, string question, string defaultAnswer = "", int maxLength = 0)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            txtAnswer.Text = defaultAnswer;
            // Zero or negative keeps the TextBox default of no limit. MaxLength only limits
            // typing, so a 12-character default with maxLength 8 stays whole.
            if(maxLength > 0)
            {
                txtAnswer.MaxLength = maxLength;
            } 
            this.DataContext = this;
        }

        void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        //Window sets focus on button on start. Changed to textbox. In case focus is needed on button, use Loaded="Window_Loaded" and btnDialogOk.Focus();
        void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // Selecting all first lets the first keystroke replace the default answer.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer { get { return txtAnswer.Text; } }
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
