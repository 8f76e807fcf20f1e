/*
 * Code-behind for a modal window that shows a question and a list to pick from. The OK handler
 * sets DialogResult to true, and the caller then reads Answer. The window is its own DataContext,
 * so XAML can bind to DC.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTL44.InputDialog
{
    public partial class InputDialogCombo : Window
    {
        private IconTypes _dc;

        public InputDialogCombo(IconTypes icon, string question, List<string> defaultAnswer)
        {
            _dc = icon;
            InitializeComponent();
            lblQuestion.Content = question;
            if (defaultAnswer != null)
            {
                txtAnswer.ItemsSource = defaultAnswer;
            }
            this.DataContext = this;
        }

        void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        //Window sets focus on button on start. Changed to textbox. In case focus is needed on button, use Loaded="Window_Loaded" and btnDialogOk.Focus();
        void Window_ContentRendered(object sender, EventArgs e)
        {
            txtAnswer.Focus();
        }

        /// <summary>
        /// Returns null when nothing is selected, otherwise the selected item's ToString().
        /// </summary>
        public string Answer { get { return txtAnswer.SelectedItem == null ? null : txtAnswer.SelectedItem.ToString(); } }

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
