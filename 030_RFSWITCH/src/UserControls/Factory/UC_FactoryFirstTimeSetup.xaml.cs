/*
 * Code-behind for a setup form: clicking its button gathers three text boxes and raises
 * CreateUserClick with them, leaving user creation to whichever host subscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RF_SWITCH.UserControls.Factory
{
    /// <summary>
    /// Interaction logic for UC_FactoryFirstTimeSetup.xaml
    /// </summary>
    public partial class UC_FactoryFirstTimeSetup : UserControl
    {
        public UC_FactoryFirstTimeSetup()
        {
            InitializeComponent();
        }

        public event EventHandler<CreateUserEventArgs> CreateUserClick;
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Trim strips leading and trailing whitespace, so a box holding only spaces arrives as
            // an empty string.
            CreateUserEventArgs i = new CreateUserEventArgs(nameBox.Text.Trim(),privBox.Text.Trim(),authBox.Text.Trim());
            // The null-conditional call skips raising when no handler is attached.
            CreateUserClick?.Invoke(this,i);
        }
    }
}
