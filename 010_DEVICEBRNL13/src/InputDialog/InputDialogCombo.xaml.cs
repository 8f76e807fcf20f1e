/*
 * Modal window that shows a question above a drop-down of choices and returns the chosen item once
 * OK sets DialogResult to true; the icon kind is exposed as DC for XAML binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace DEVICE_BRNL13.InputDialog
{
    public partial class InputDialogCombo : Window
    {
        private IconTypes _dc;

        // Form constructor
        public InputDialogCombo(IconTypes icon, string question, List<String> defaultAnswer)
        {
            _dc = icon;

            InitializeComponent();

            lblQuestion.Content = question;

            if (defaultAnswer != null)
                txtAnswer.ItemsSource = defaultAnswer;

            // Making the window its own DataContext lets bindings in its XAML resolve properties
            // such as DC.
            DataContext = this;
        }

        // Ok button clicked
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        // on content rendered set focus
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.Focus();
        }

        public String Answer
        {
            get
            {
                // An item must be selected before Answer is read, since a null SelectedItem cannot
                // be turned into text.
                return txtAnswer.SelectedItem.ToString();
            }
        }

        // Messagebox icons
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
