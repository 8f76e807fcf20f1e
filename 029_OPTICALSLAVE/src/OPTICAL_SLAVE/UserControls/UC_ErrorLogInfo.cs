/*
 * Code-behind for an error log info view. Apart from loading its XAML, it only redirects mouse
 * wheel input from a ListBox to that list's parent, so the outer container scrolls instead of the
 * list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorLogInfo.xaml
    /// </summary>
    public partial class UC_ErrorLogInfo : UserControl
    {
        /// <summary>
        /// Error log info UC constructor.
        /// </summary>
        public UC_ErrorLogInfo()
        {
            InitializeComponent();
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((sender is ListBox) && (!e.Handled))
            {
                e.Handled = true;
                // A fresh event is built because the original is now handled; it keeps the device,
                // timestamp and delta.
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((ListBox)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
