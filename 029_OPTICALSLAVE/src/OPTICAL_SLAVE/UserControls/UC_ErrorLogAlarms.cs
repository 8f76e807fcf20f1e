/*
 * Holds a bindable Alarms list for an error log alarms view and passes mouse wheel input from its
 * list boxes up to the parent element, so the outer view scrolls rather than the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorLogAlarms.xaml
    /// </summary>
    public partial class UC_ErrorLogAlarms : UserControl
    {
        /// <summary>
        /// Alarms property.
        /// </summary>
        public static readonly DependencyProperty AlarmsProperty =
            DependencyProperty.Register("Alarms", typeof(IList), typeof(UC_ErrorLogAlarms), new PropertyMetadata(null));

        /// <summary>
        /// Error alarms UC constructor.
        /// </summary>
        public UC_ErrorLogAlarms()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Alarms.
        /// </summary>
        public IList Alarms
        {
            // Alarms defaults to null until a binding or caller sets it, so consumers must allow
            // for null as well as an empty list.
            get { return (IList)GetValue(AlarmsProperty); }
            set { SetValue(AlarmsProperty, value); }
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((sender is ListBox) && (!e.Handled))
            {
                // Handling the preview event keeps the ListBox from scrolling; the copy raised on
                // the parent carries the same delta.
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((ListBox)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
