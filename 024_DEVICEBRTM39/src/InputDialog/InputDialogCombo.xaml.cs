/*
 * A modal dialog that asks a question and lets the user pick one answer from a combo list. The
 * caller reads Answer after ShowDialog returns true from OK. The window is its own DataContext, so
 * the XAML can bind to DC.
 */
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTM39.InputDialog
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
            // A null list leaves ItemsSource unset, so the combo stays empty and Answer returns
            // null.
            if (defaultAnswer != null)
            {
                txtAnswer.ItemsSource = defaultAnswer;
            }




            // This is set last, after the controls exist, so the XAML bindings resolve against
            // this window's properties.
            this.DataContext = this;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            txtAnswer.Focus();
        }


        public string Answer
        {
            get
            {
                // This returns null when nothing is selected, because SelectedItem is then null.
                return txtAnswer.SelectedItem != null ? txtAnswer.SelectedItem.ToString() : null;
            }
        }

        public IconTypes DC
        {
            get { return _dc; }
            set { _dc = value; }
        }


    }
}
