/*
 * Backs an error history filter view with dependency properties that a parent binds: a start date,
 * a stop date and a flag for the date filter, a list of modes with the chosen mode, a list of
 * filter items, and commands to apply or remove the filter. No filtering happens in this class; it
 * only holds values and commands for the XAML and its bindings. Its one piece of behavior forwards
 * mouse wheel input from inner list boxes to their parent, so the surrounding view scrolls instead
 * of the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OPTICAL_SLAVE.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ErrorHistoryFilter.xaml
    /// </summary>
    public partial class UC_ErrorHistoryFilter : UserControl
    {
        /// <summary>
        /// Filter start date property.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty =
            DependencyProperty.Register("StartDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Filter stop date property.
        /// </summary>
        public static readonly DependencyProperty StopDateProperty =
            DependencyProperty.Register("StopDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Filter date checked property.
        /// </summary>
        public static readonly DependencyProperty DateCheckedProperty =
            DependencyProperty.Register("DateChecked", typeof(bool), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(false));

        /// <summary>
        /// Error modes.
        /// </summary>
        public static readonly DependencyProperty ModesProperty =
            DependencyProperty.Register("Modes", typeof(IList), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        /// <summary>
        /// Filter mode type property.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty =
            DependencyProperty.Register("FilterMode", typeof(string), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(""));

        /// <summary>
        /// Filter items property.
        /// </summary>
        public static readonly DependencyProperty FilterItemsProperty =
            DependencyProperty.Register("FilterItems", typeof(IList), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        /// <summary>
        /// Apply filter command property.
        /// </summary>
        public static readonly DependencyProperty ApplyFilterCommandProperty =
            DependencyProperty.Register("ApplyFilterCommand", typeof(System.Windows.Input.ICommand), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        /// <summary>
        /// Remove filter command property.
        /// </summary>
        public static readonly DependencyProperty RemoveFilterCommandProperty =
            DependencyProperty.Register("RemoveFilterCommand", typeof(System.Windows.Input.ICommand), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        /// <summary>
        /// Error history UC constructor.
        /// </summary>
        public UC_ErrorHistoryFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Filter start date.
        /// </summary>
        public DateTime? StartDate
        {
            // Unless set or bound, this returns the DateTime.Now captured once when the type's
            // static fields were initialized. Every instance shares that moment, not the time the
            // control was created; StopDate behaves the same way.
            get { return (DateTime?)GetValue(StartDateProperty); }
            // WPF bindings and XAML set the dependency property directly and skip these wrappers,
            // so logic added to a getter or setter here would not run for bound values.
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// Filter stop date.
        /// </summary>
        public DateTime? StopDate
        {
            get { return (DateTime?)GetValue(StopDateProperty); }
            set { SetValue(StopDateProperty, value); }
        }

        /// <summary>
        /// Filter date checked.
        /// </summary>
        public bool DateChecked
        {
            get { return (bool)GetValue(DateCheckedProperty); }
            set { SetValue(DateCheckedProperty, value); }
        }

        /// <summary>
        /// Error modes.
        /// </summary>
        public IList Modes
        {
            // Modes and FilterItems default to null rather than an empty list, so code reading
            // them before a binding supplies one gets null.
            get { return (IList)GetValue(ModesProperty); }
            set { SetValue(ModesProperty, value); }
        }

        /// <summary>
        /// Filter mode.
        /// </summary>
        public string FilterMode
        {
            // Defaults to an empty string, not null.
            get { return (string)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value); }
        }

        /// <summary>
        /// Filter items.
        /// </summary>
        public IList FilterItems
        {
            get { return (IList)GetValue(FilterItemsProperty); }
            set { SetValue(FilterItemsProperty, value); }
        }

        /// <summary>
        /// Apply filter command.
        /// </summary>
        public System.Windows.Input.ICommand ApplyFilterCommand
        {
            // Both commands default to null until bound, and the getter returns whatever ICommand
            // was set, with no fallback.
            get { return (System.Windows.Input.ICommand)GetValue(ApplyFilterCommandProperty); }
            set { SetValue(ApplyFilterCommandProperty, value); }
        }

        /// <summary>
        /// Remove filter command.
        /// </summary>
        public System.Windows.Input.ICommand RemoveFilterCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(RemoveFilterCommandProperty); }
            set { SetValue(RemoveFilterCommandProperty, value); }
        }

        /// <summary>
        /// A ListBox consumes wheel scrolling itself. This handler on the tunnelling preview event
        /// stops that and re-raises the wheel as a normal MouseWheel on the list's logical parent,
        /// so an enclosing scroll area moves instead.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The Handled check keeps a wheel event that something else already consumed from
            // being forwarded again.
            if ((sender is ListBox) && (!e.Handled))
            {
                // Marking the preview handled stops the bubbling MouseWheel from reaching the
                // ListBox's own handlers, so the list does not scroll.
                e.Handled = true;
                // A new args object is needed because the original is now marked handled; copying
                // the device, timestamp and delta makes the parent scroll by the same amount and
                // direction.
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                // MouseWheelEvent is the bubbling event, so after being raised on the parent it
                // keeps travelling up the tree until a handler marks it handled.
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                // Source is set to the ListBox so handlers higher up see where the wheel happened.
                eventArg.Source = sender;
                var parent = ((ListBox)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
