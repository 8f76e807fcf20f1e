/*
 * A filter panel for the error history that only holds bindable values: a start and stop date with
 * an on/off flag, a list of modes with the chosen mode, a list of filter items, and commands to
 * apply and remove the filter. Its code-behind never runs the commands or filters anything, so
 * that work belongs to whatever is bound to them. Its list box passes mouse-wheel scrolling up to
 * its parent so the surrounding view scrolls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRDF38.UserControls
{
    /// <summary>
    /// UC_ErrorHistoryFilter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ErrorHistoryFilter : UserControl
    {
        public UC_ErrorHistoryFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DateTime.Now is read once, when the static metadata is created, so an unbound StartDate
        /// or StopDate on any instance shows that same moment, not the time the control was made.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register(
            "StartDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(DateTime.Now));

        public static readonly DependencyProperty StopDateProperty = DependencyProperty.Register(
            "StopDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Unset, the date flag reads false.
        /// </summary>
        public static readonly DependencyProperty DateCheckedProperty = DependencyProperty.Register(
            "DateChecked", typeof(bool), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(false));

        /// <summary>
        /// Unset, Modes and FilterItems are null, so each needs a list bound to it.
        /// </summary>
        public static readonly DependencyProperty ModesProperty = DependencyProperty.Register(
            "Modes", typeof(IList), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(null));

        /// <summary>
        /// Unset, FilterMode is an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty = DependencyProperty.Register(
            "FilterMode", typeof(string), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(""));

        public static readonly DependencyProperty FilterItemsProperty = DependencyProperty.Register(
            "FilterItems", typeof(IList), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(null));

        /// <summary>
        /// Both commands stay null until bound; nothing in this code-behind executes them.
        /// </summary>
        public static readonly DependencyProperty ApplyFilterCommandProperty = DependencyProperty.Register(
            "ApplyFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(null));

        public static readonly DependencyProperty RemoveFilterCommandProperty = DependencyProperty.Register(
            "RemoveFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(null));

        /// <summary>
        /// Each wrapper only calls GetValue or SetValue. WPF bindings and styles set the dependency
        /// property directly, skipping the wrapper, so logic added inside these accessors would not
        /// run for bound values.
        /// </summary>
        public DateTime? StartDate
        {
            get { return (DateTime?)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        public DateTime? StopDate
        {
            get { return (DateTime?)GetValue(StopDateProperty); }
            set { SetValue(StopDateProperty, value); }
        }

        public bool DateChecked
        {
            get { return (bool)GetValue(DateCheckedProperty); }
            set { SetValue(DateCheckedProperty, value); }
        }

        public IList Modes
        {
            get { return (IList)GetValue(ModesProperty); }
            set { SetValue(ModesProperty, value); }
        }

        public string FilterMode
        {
            get { return (string)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value); }
        }

        public IList FilterItems
        {
            get { return (IList)GetValue(FilterItemsProperty); }
            set { SetValue(FilterItemsProperty, value); }
        }

        public ICommand ApplyFilterCommand
        {
            get { return (ICommand)GetValue(ApplyFilterCommandProperty); }
            set { SetValue(ApplyFilterCommandProperty, value); }
        }
        
        public ICommand RemoveFilterCommand
        {
            get { return (ICommand)GetValue(RemoveFilterCommandProperty); }
            set { SetValue(RemoveFilterCommandProperty, value); }
        }

        /// <summary>
        /// Stops the list box from using the wheel itself and replays the turn on its parent. This
        /// lets the enclosing scroll area move while the pointer is over the list.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // An event already handled elsewhere is not replayed.
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                // The copy is raised as the bubbling MouseWheel event, not the preview, so the
                // parent and its ancestors handle it as an ordinary wheel turn with the same
                // Delta.
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;

                UIElement parent = (sender as ListBox).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
