/*
 * Debug-settings panel. Pressing Return in a text box sends its text to
 * CommandField.OnKeyHitEvent. A mouse-down shows the DataContext's ToString text in a message box.
 */
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_DebugSettings.xaml
    /// </summary>
    public partial class UC_DebugSettings : UserControl
    {
        public UC_DebugSettings()
        {
            InitializeComponent();
        }

        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            // Other keys are ignored, so an edit is sent only when Return is pressed.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void MDOWN(object sender, MouseButtonEventArgs e)
        {
           MessageBox.Show(this.DataContext.ToString());
        }
    }
 }
