/*
 * Code-behind for the error-log info list. Mouse-wheel scrolling on a ListBox is stopped there and
 * raised again as a new bubbling event on the parent. This lets the outer scroll view move instead
 * of the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorLogInfo.xaml
    /// </summary>
    public partial class UC_ErrorLogInfo : UserControl
    {
        public UC_ErrorLogInfo()
        {
            InitializeComponent();
        }

        #region UIELEMENT EVENTS

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //WHEEL EVENT 전달 처리 for ScrollViewer Mouse Wheel Operation
            if (sender is ListBox && !e.Handled)
            {
                // Marking the event handled both stops the ListBox scrolling and, through the
                // !e.Handled check, keeps an event that is already handled from being forwarded
                // twice.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);

                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;

                ((((Control)sender).Parent as UIElement))?.RaiseEvent(eventArg);
            }
        }
        #endregion
    }
}
