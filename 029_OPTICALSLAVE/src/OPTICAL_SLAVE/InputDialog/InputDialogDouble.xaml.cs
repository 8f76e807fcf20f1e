/*
 * Modal dialog with two password boxes for masked input. The two default strings are shown only as
 * label text and are never copied into the boxes. After OK sets DialogResult to true, the caller
 * reads Answer and Answer2 as the typed plain-text passwords.
 */
using System;
using CommonDeviceModules.InputDialog;
using System.Windows;

namespace OPTICAL_SLAVE.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogDouble.xaml
    /// </summary>
    public partial class InputDialogDouble : Window
    {
        private IconTypes _dc;


        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // This runs once content is rendered, so the first box has its text selected and
            // focused and is ready for typing.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }
        public string Answer
        {
            get { return txtAnswer.Password; }
        }

        public string Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

    }
}
