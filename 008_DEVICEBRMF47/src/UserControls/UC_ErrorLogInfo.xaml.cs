/*
 * Code-behind for the info list in the error log. It passes wheel scrolling up from the list box
 * to its parent, so the enclosing view scrolls instead of the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// UC_ErrorLogInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ErrorLogInfo : UserControl
    {
        public UC_ErrorLogInfo()
        {
            InitializeComponent();
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ListBox && !e.Handled)
            {
                // Marking the event handled keeps the list box from scrolling, and the re-raised
                // copy reaches the parent with the same delta.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                var parent = (sender as ListBox).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
