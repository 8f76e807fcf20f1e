/*
 * Routes input on the factory page to static CommandField handlers. Return sends the text box's
 * text, the mouse wheel and spinner buttons become up or down spin steps, and the save button
 * sends "1".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonHelpers;
using SmallUCLibrary;
using Xceed.Wpf.Toolkit;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for FactoryMain.xaml
    /// </summary>
    public partial class FactoryMain : UserControl
    {
        public FactoryMain()
        {
            InitializeComponent();
        }
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The text sent comes from the TextBox the key event started in (OriginalSource),
                // while sender is passed as the field's source.
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // A wheel delta of 120 gives true (increase); -120, and also 0, give false (decrease).
            var forse = e.Delta > 0;
            CommandField.OnSpinEvent(sender, forse);
        }

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            var forse = e.Direction == SpinDirection.Increase;
            CommandField.OnSpinEvent(sender, forse);
        }

        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender,"1");
        }
    }
}
