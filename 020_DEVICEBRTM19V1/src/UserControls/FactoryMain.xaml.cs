/*
 * Code-behind that passes input from its controls to static CommandField handlers, always with the
 * sender attached. A Return key sends the text of the source text box. Mouse-wheel and spinner
 * moves become a boolean direction. Buttons send a fixed string, so the Save and boot mode 1
 * buttons send the same "1" and only their senders differ.
 */
using SmallUCLibrary;
using System;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using CommonHelpers;

using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace DEVICE_BRTM19V1.UserControls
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

        #region Filtering
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Only Return forwards anything. The text is read from the element that raised the
                // key event, so that element is expected to be a TextBox.
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        private void Mouse_Spin(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive Delta, for example 120, gives true. A negative Delta, such as -120, or
            // zero gives false.
            var dir = e.Delta > 0 ? true : false;
            CommandField.OnSpinEvent(sender, dir);
        }

        void Spin_Event(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // Increase maps to true, which matches a positive wheel Delta in Mouse_Spin, so both
            // input paths agree on direction.
            var dir = (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase);
            CommandField.OnSpinEvent(sender, dir);
        }
        #endregion : Filtering :
       
        // Save Buttons
        private void SaveFactory_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, "1");
        }
        // Memory Clear
        private void CNVM_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show("Are you sure?", "Memory Clear", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            // Both No and Cancel close the prompt without sending anything.
            if (result == MessageBoxResult.Yes)
            {
                CommandField.OnClickEvenet(sender, "2");
            }
        }
        private void BootMode0_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, "0");
        }

        private void BootMode1_Click(object sender, RoutedEventArgs e)
        {
            CommandField.OnClickEvenet(sender, "1");
        }

        
    }
}
