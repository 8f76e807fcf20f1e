/*
 * Modal dialog that asks for two secret entries in password boxes, each shown next to a caption
 * text supplied by the caller. Answer and Answer2 read the boxes' current Password values, so
 * callers read them after ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRTS31.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogDouble.xaml
    /// </summary>
    public partial class InputDialogDouble : Window
    {
        IconTypes _dc;

        public InputDialogDouble(IconTypes icon, string question, string defaultAnswer = "", string defaultAnswer2 = "")
        {

            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;
            // The default strings become label captions, not prefilled entries, so both password
            // boxes start empty.
            AnswerLabel.Content = defaultAnswer;
            AnswerLabel2.Content = defaultAnswer2;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public String Answer
        {
            get { return txtAnswer.Password; }
        }

        public String Answer2
        {
            get { return txtAnswer2.Password; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // This runs once the content is rendered, when the first box can take keyboard focus.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

    }

}
