/*
 * Modal dialog that asks a question and lets the user pick one answer from a list of strings. The
 * caller builds it, shows it, and reads Answer after the OK button sets DialogResult.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;

namespace DEVICE_BRVF12.InputDialog
{
    public partial class InputDialogCombo : System.Windows.Window
    {
        IconTypes _dc;

        public InputDialogCombo(IconTypes icon, string question, List<string> defaultAnswer)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            // With a null list ItemsSource stays unset, so there is nothing to select and Answer
            // returns null.
            if (defaultAnswer!= null)
            {
                txtAnswer.ItemsSource = defaultAnswer;
            }
            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.Focus();
        }

        public string Answer
        {
            // Returns null when nothing is selected, otherwise the selected item's ToString.
            get { return txtAnswer.SelectedItem != null ? txtAnswer.SelectedItem.ToString() : null; }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc= value; }
        }
    }
}
