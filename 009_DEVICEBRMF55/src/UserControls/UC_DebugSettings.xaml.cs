/*
 * Sends a text box's contents to CommandField.OnKeyHitEvent when Enter is pressed. On a
 * mouse-down, shows the control's DataContext as text in a message box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_DebugSettings.xaml
    /// </summary>
    public partial class UC_DebugSettings : UserControl
    {
        public UC_DebugSettings()
        {
            InitializeComponent();
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommonHelpers.CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void MDOWN(object sender, MouseButtonEventArgs e)
        {
            // ToString gives whatever text the bound object's type provides; by default this is
            // its type name.
            string comPorttext = this.DataContext.ToString();
            MessageBox.Show(comPorttext);
        }
    }
}
