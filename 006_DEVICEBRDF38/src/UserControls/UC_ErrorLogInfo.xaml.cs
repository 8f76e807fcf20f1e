/*
 * Code-behind for the error-log info list. Mouse-wheel input over the list box is passed to its
 * parent, so the page scrolls rather than the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRDF38.UserControls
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

        /// <summary>
        /// Only unhandled wheel events are replayed, as a bubbling event carrying the same Delta.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;

                UIElement parent = (sender as ListBox).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
