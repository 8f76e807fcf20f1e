/*
 * Filter panel whose state lives entirely in dependency properties for the host to bind: a
 * start/stop date pair with a DateChecked flag, a Modes list with the chosen FilterMode, a
 * FilterItems list, and apply/remove commands. The code-behind runs no filtering and invokes no
 * command itself; it only stores bound values. Its one handler forwards mouse-wheel input from a
 * ListBox to that list box's parent, so the wheel scrolls the enclosing element instead of
 * stopping in the list.
 */
using CommonHelpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF55.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorHistoryFilter.xaml
    /// </summary>
    public partial class UC_ErrorHistoryFilter : UserControl
    {
        public UC_ErrorHistoryFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DateTime.Now default is read once, when the property is registered, so every
        /// instance starts with that same moment rather than with its own creation time.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register(
           "StartDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));

        public DateTime? StartDate
        {
            get => (DateTime?)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        public static readonly DependencyProperty StopDateProperty = DependencyProperty.Register(
          "StopDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));

        public DateTime? StopDate
        {
            get => (DateTime?)GetValue(StopDateProperty);
            set => SetValue(StopDateProperty, value);
        }

        public static readonly DependencyProperty DateCheckedProperty = DependencyProperty.Register(
          "DateChecked", typeof(bool), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(false));

        public bool DateChecked
        {
            get => (bool)GetValue(DateCheckedProperty);
            set => SetValue(DateCheckedProperty, value);
        }

        /// <summary>
        /// Typed as a non-generic IList so any collection can be bound; it stays null until the
        /// host supplies one.
        /// </summary>
        public static readonly DependencyProperty ModesProperty = DependencyProperty.Register(
          "Modes", typeof(System.Collections.IList), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        public System.Collections.IList Modes
        {
            get => (System.Collections.IList)GetValue(ModesProperty);
            set => SetValue(ModesProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty = DependencyProperty.Register(
         "FilterMode", typeof(string), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(""));

        public string FilterMode
        {
            get => (string)GetValue(FilterModeProperty);
            set => SetValue(FilterModeProperty, value);
        }

        public static readonly DependencyProperty FilterItemsProperty = DependencyProperty.Register(
        "FilterItems", typeof(System.Collections.IList), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        public System.Collections.IList FilterItems
        {
            get => (System.Collections.IList)GetValue(FilterItemsProperty);
            set => SetValue(FilterItemsProperty, value);
        }

        /// <summary>
        /// Both commands default to null, and nothing in this code-behind executes them.
        /// </summary>
        public static readonly DependencyProperty ApplyFilterCommandProperty = DependencyProperty.Register(
        "ApplyFilterCommand", typeof(System.Windows.Input.ICommand), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        public System.Windows.Input.ICommand ApplyFilterCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ApplyFilterCommandProperty);
            set => SetValue(ApplyFilterCommandProperty, value);
        }

        public static readonly DependencyProperty RemoveFilterCommandProperty = DependencyProperty.Register(
        "RemoveFilterCommand", typeof(System.Windows.Input.ICommand), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        public System.Windows.Input.ICommand RemoveFilterCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(RemoveFilterCommandProperty);
            set => SetValue(RemoveFilterCommandProperty, value);
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Events already marked handled pass through untouched.
            if (sender is ListBox && !e.Handled)
            {
                // Marking the original event handled keeps the ListBox's own scrolling from
                // consuming it. A new MouseWheel event with the same Delta and timestamp is then
                // raised on the logical parent, with the list box as its Source.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }


    }
}
