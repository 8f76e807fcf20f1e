/*
 * A filter panel for error history that exposes its settings as dependency properties so a host
 * can bind them. These are a start and stop date, a flag for using the dates, a list of modes with
 * the chosen mode, the filter items, and commands to apply or remove the filter. Its only
 * code-behind logic passes wheel scrolling from its list boxes up to the parent, so the outer view
 * still scrolls.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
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

        #region VIEW VALUES

        /// <summary>
        /// DateTime.Now is read once, when the static fields are initialized. Every instance
        /// therefore shares that same default time until a value is set.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty StopDateProperty = DependencyProperty.Register("StopDate", typeof(DateTime?), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(DateTime.Now));
        
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty DateCheckedProperty = DependencyProperty.Register("DateChecked", typeof(bool), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(false));

        /// <summary>
        /// Registered without metadata, so Modes starts as null, and so does FilterItems below.
        /// </summary>
        public static readonly DependencyProperty ModesProperty = DependencyProperty.Register("Modes", typeof(IList), typeof(UC_ErrorHistoryFilter));

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty = DependencyProperty.Register("FilterMode", typeof(string), typeof(UC_ErrorHistoryFilter), new PropertyMetadata(""));

        public static readonly DependencyProperty FilterItemsProperty = DependencyProperty.Register("FilterItems", typeof(IList), typeof(UC_ErrorHistoryFilter));

        /// <summary>
        /// Both commands are null until the host assigns them.
        /// </summary>
        public static readonly DependencyProperty ApplyFilterCommandProperty = DependencyProperty.Register("ApplyFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter));
        public static readonly DependencyProperty RemoveFilterCommandProperty = DependencyProperty.Register("RemoveFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter));

        #endregion

        #region PARAMETER VALUES

        /// <summary>
        /// The wrappers only call GetValue and SetValue. WPF bindings set the property directly
        /// without passing through them, so logic added here would not run for bound values.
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

        #endregion

        #region UIELEMENT EVENTS

        /// <summary>
        /// A ListBox scrolls its own inner ScrollViewer and takes the wheel event, which stops an
        /// outer ScrollViewer from scrolling.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //WHEEL EVENT 전달 처리 for ScrollViewer Mouse Wheel Operation
            if (sender is ListBox && !e.Handled)
            {
                // Marking the original event handled stops the ListBox from scrolling itself.
                e.Handled = true;
                // A fresh event is built because the original is already marked handled. It copies
                // the device, timestamp and delta, so the outer scroll distance matches the wheel.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                
                eventArg.RoutedEvent = MouseWheelEvent;
                // MouseWheelEvent bubbles, so raising it on the Parent sends it upward from there.
                // If Parent is null, nothing is raised and the scroll is dropped.
                eventArg.Source = sender;

                ((((Control)sender).Parent as UIElement))?.RaiseEvent(eventArg);
            }
        }
        #endregion
    }
}
