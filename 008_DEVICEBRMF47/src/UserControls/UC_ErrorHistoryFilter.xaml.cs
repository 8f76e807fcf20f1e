/*
 * Filter panel for an error history list that exposes its state as dependency properties, so a
 * parent can bind a date range, a mode list, the chosen mode, filter items and apply and remove
 * commands. The code-behind holds no filtering logic: it stores the bound values, and the actual
 * filtering rests with whatever commands the parent supplies. Its one handler keeps list boxes
 * from swallowing mouse-wheel scrolling by raising the wheel event again on their parent.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DEVICE_BRMF47.UserControls
{
    /// <summary>
    /// UC_ErrorHistoryFilter.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ErrorHistoryFilter : UserControl
    {
        //////////////////////////////////////////////////////////////////////////////////////////
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register (
            "StartDate", typeof (DateTime?), typeof (UC_ErrorHistoryFilter),
            new PropertyMetadata (DateTime.Now));
        /// <summary>
        /// The default DateTime.Now is evaluated once, when the property is registered, so every
        /// instance starts with the time the type was first initialized, not the time the control
        /// was created.
        /// </summary>
        public DateTime? StartDate
        {
            get { return (DateTime?)GetValue (StartDateProperty); }
            set { SetValue (StartDateProperty, value); }
        }
        public static readonly DependencyProperty StopDateProperty = DependencyProperty.Register (
            "StopDate", typeof (DateTime?), typeof (UC_ErrorHistoryFilter),
            new PropertyMetadata (DateTime.Now));
        /// <summary>
        /// Has the same registration-time default as StartDate; the control does not order the two
        /// dates against each other.
        /// </summary>
        public DateTime? StopDate
        {
            get { return (DateTime?)GetValue (StopDateProperty); }
            set { SetValue (StopDateProperty, value);  }
        }
        public static readonly DependencyProperty DateCheckedProperty = DependencyProperty.Register (
            "DateChecked", typeof (bool), typeof (UC_ErrorHistoryFilter),
            new PropertyMetadata (false));
        /// <summary>
        /// Defaults to false and is only stored here, never read by this code-behind.
        /// </summary>
        public bool DateChecked
        {
            get { return (bool)GetValue (DateCheckedProperty); }
            set { SetValue (DateCheckedProperty, value); }
        }

        public static readonly DependencyProperty ModesProperty = DependencyProperty.Register (
            "Modes", typeof(IList), typeof(UC_ErrorHistoryFilter), 
            new PropertyMetadata(null));
        /// <summary>
        /// Null until a parent binds a list; the control only holds the reference.
        /// </summary>
        public IList Modes
        {
            get { return (IList)GetValue(ModesProperty); }
            set { SetValue(ModesProperty, value);  }
        }
        public static readonly DependencyProperty FilterModeProperty = DependencyProperty.Register(
            "FilterMode", typeof(string), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(""));
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string FilterMode
        {
            get { return (string)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value);  }
        }

        public static readonly DependencyProperty FilterItemsProperty = DependencyProperty.Register (
            "FilterItems", typeof(IList), typeof(UC_ErrorHistoryFilter), 
            new PropertyMetadata(null));
        public IList FilterItems
        {
            get { return (IList)GetValue(FilterItemsProperty); }
            set { SetValue(FilterItemsProperty, value);  }
        }
        public static readonly DependencyProperty ApplyFilterCommandProperty = DependencyProperty.Register (
            "ApplyFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter), 
            new PropertyMetadata(null));
        /// <summary>
        /// Null unless the parent binds a command.
        /// </summary>
        public ICommand ApplyFilterCommand
        {
            get { return (ICommand)GetValue(ApplyFilterCommandProperty); }
            set { SetValue(ApplyFilterCommandProperty, value);  }
        }
        //////////////////////////////////////////////////////////////////////////////////////////
        public static readonly DependencyProperty RemoveFilterCommandProperty = DependencyProperty.Register(
            "RemoveFilterCommand", typeof(ICommand), typeof(UC_ErrorHistoryFilter),
            new PropertyMetadata(null));
        public ICommand RemoveFilterCommand
        {
            get { return (ICommand)GetValue(RemoveFilterCommandProperty); }
            set { SetValue(RemoveFilterCommandProperty, value); }
        }


        public UC_ErrorHistoryFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A ListBox handles wheel input itself, so an outer scrolling view would stop scrolling
        /// while the pointer is over the list. Marking the preview event handled stops that, and a
        /// fresh MouseWheel event is raised on the list's logical parent so scrolling carries on
        /// outward.
        /// </summary>
        private void ListBox_PreviewMouseWheel (object sender, MouseWheelEventArgs e)
        {
            // Skipping events that are already handled keeps one wheel turn from being forwarded
            // twice.
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                // A new args object is built from the same device, timestamp and delta, so the
                // parent scrolls by the same amount, for example 120 for one notch.
                var eventArg = new MouseWheelEventArgs (e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                var parent = (sender as ListBox).Parent as UIElement;
                parent.RaiseEvent (eventArg);
            }
        }
    }
}
