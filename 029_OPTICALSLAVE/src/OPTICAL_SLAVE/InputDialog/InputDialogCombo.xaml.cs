/*
 * Modal dialog that shows a question and lets the user pick one string from a combo box. OK sets
 * DialogResult to true, and the caller then reads Answer. The window is its own DataContext, so
 * XAML bindings such as the icon resolve to DC.
 */
using System;
using CommonDeviceModules.InputDialog;
using System.Collections.Generic;
using System.Windows;

namespace OPTICAL_SLAVE.InputDialog
{
    /// <summary>
    /// Interaction logic for InputDialogCombo.xaml
    /// </summary>
    public partial class InputDialogCombo : Window
    {
        private IconTypes _dc;


        public InputDialogCombo(IconTypes icon, string question, List<string> defaultAnswer)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            // A null list leaves the combo box with no items, and Answer then returns an empty
            // string.
            if (defaultAnswer != null)
            {
                txtAnswer.ItemsSource = defaultAnswer;
            }
            // This is set after InitializeComponent, so bindings to DC and other properties
            // resolve against this window.
            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then returns
            // true.
            this.DialogResult = true;
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.Focus();
        }
        /// <summary>
        /// The chosen item's text. With nothing selected, this returns an empty string.
        /// </summary>
        public string Answer
        {
            get { return txtAnswer.SelectedItem == null ? string.Empty : txtAnswer.SelectedItem.ToString(); }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

    }
}
