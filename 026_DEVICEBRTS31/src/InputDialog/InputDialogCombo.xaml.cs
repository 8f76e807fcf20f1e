/*
 * Modal dialog that shows a question and a combo box filled from the caller's string list. It
 * returns the picked item through Answer. Pressing OK sets DialogResult to true, which closes the
 * window, and the caller then reads Answer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DEVICE_BRTS31.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogCombo.xaml
    /// </summary>
    public partial class InputDialogCombo : Window
    {
        IconTypes _dc;

        public InputDialogCombo(IconTypes icon, string question, List<string> defaultAnswer)
        {

            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;
            // A null list leaves the combo box without items, so Answer stays empty.
            if (defaultAnswer != null)
            {
                txtAnswer.ItemsSource = defaultAnswer;
            }
            // Setting the window as its own DataContext lets XAML bindings read its public
            // properties, such as DC.
            DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public String Answer
        {
            // Empty when no item is selected. For string items, ToString returns the shown text.
            get { return txtAnswer.SelectedItem == null ? string.Empty : txtAnswer.SelectedItem.ToString(); }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.Focus();
        }

    }

}
