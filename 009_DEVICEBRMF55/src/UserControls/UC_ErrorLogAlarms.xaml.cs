/*
 * Code-behind whose one handler stops a ListBox from keeping mouse-wheel input. It marks the event
 * handled and re-raises a copy, with the same Delta and timestamp, as MouseWheel on the list box's
 * logical parent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorLogAlarms.xaml
    /// </summary>
    public partial class UC_ErrorLogAlarms : UserControl
    {
        public UC_ErrorLogAlarms()
        {
            InitializeComponent();
        }
        private void ListBox_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                var eventArg = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
