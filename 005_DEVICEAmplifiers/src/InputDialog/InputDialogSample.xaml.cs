/*
 * Modal WPF prompt that shows a question and pre-fills an editable answer, which the caller reads
 * through Answer once OK sets DialogResult to true. The icon passed in is kept in DC, and the
 * window is its own DataContext, so its markup bindings resolve against properties such as DC.
 */
using System.Windows;

namespace DEVICE_Amplifiers.InputDialog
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

            // A maxLength of zero or less leaves the text box's own limit unchanged.
            if (maxLength > 0) 
                txtAnswer.MaxLength = maxLength;
            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {                   
            DialogResult = true;            
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }


        public string Answer
        {
            get { return txtAnswer.Text; }
        }

        public IconTypes DC 
        {
            get { return _dc; }
            set { _dc = value; }
        }
    }
}
