/*
 * Reads nameBox, privBox and authBox, trims surrounding whitespace from each, and raises
 * CreateUserClick with the three values; if no handler is attached, the click has no effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRSC10.UserControls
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

        /// <summary>
        /// Empty boxes are passed on as empty strings; this control does not check them.
        /// </summary>
        public event EventHandler<CreateUserEventArgs> CreateUserClick;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CreateUserEventArgs args = new CreateUserEventArgs(nameBox.Text.Trim(), privBox.Text.Trim(), authBox.Text.Trim());
            CreateUserClick?.Invoke(this, args);
        }
    }
}
