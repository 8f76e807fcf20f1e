using CommonHelpers;
using Xceed.Wpf.Toolkit;
using SmallUCLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DEVICE_BRTL44.UserControls
{
    public partial class UC_ErrorHistory : UserControl
    {
        /***************************************************************************************/
        // Dependency properties for High level UC
        public static readonly DependencyProperty EntriesToQueryProperty = DependencyProperty.Register("EntriesToQuery", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        /// <summary>
        /// Each string label property in this group is registered with the same fixed default text
        /// and no change callback, so a binding that never supplies a value leaves that default on
        /// screen. The CLR wrappers only forward to GetValue and SetValue, and WPF bindings write
        /// through SetValue directly, so logic put in a wrapper setter would not run for bound
        /// updates.
        /// </summary>
        public string EntriesToQuery
        {
            get => (string)GetValue(EntriesToQueryProperty);
            set => SetValue(EntriesToQueryProperty, value);
        }
        public static readonly DependencyProperty AppliedFilterProperty = DependencyProperty.Register("AppliedFilter", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string AppliedFilter
        {
            get => (string)GetValue(AppliedFilterProperty);
            set => SetValue(AppliedFilterProperty, value);
        }
        public static readonly DependencyProperty DeviceTimeLabelProperty = DependencyProperty.Register("DeviceTimeLabel", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string DeviceTimeLabel
        {
            get => (string)GetValue(DeviceTimeLabelProperty);
            set => SetValue(DeviceTimeLabelProperty, value);
        }
        public static readonly DependencyProperty NumberOfEntriesProperty = DependencyProperty.Register("NumberOfEntries", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string NumberOfEntries
        {
            get => (string)GetValue(NumberOfEntriesProperty);
            set => SetValue(NumberOfEntriesProperty, value);
        }
        public static readonly DependencyProperty MemoryUsageLabelProperty = DependencyProperty.Register("MemoryUsageLabel", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string MemoryUsageLabel
        {
            get => (string)GetValue(MemoryUsageLabelProperty);
            set => SetValue(MemoryUsageLabelProperty, value);
        }
        public static readonly DependencyProperty SelectedDateTimeProperty = DependencyProperty.Register("SelectedDateTime", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string SelectedDateTime
        {
            get => (string)GetValue(SelectedDateTimeProperty);
            set => SetValue(SelectedDateTimeProperty, value);
        }
        public static readonly DependencyProperty CurrentDateTimeProperty = DependencyProperty.Register("CurrentDateTime", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string CurrentDateTime
        {
            get => (string)GetValue(CurrentDateTimeProperty);
            set => SetValue(CurrentDateTimeProperty, value);
        }
        public static readonly DependencyProperty ClearHistoryProperty = DependencyProperty.Register("ClearHistory", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ClearHistory
        {
            get => (string)GetValue(ClearHistoryProperty);
            set => SetValue(ClearHistoryProperty, value);
        }
        public static readonly DependencyProperty RefreshHistoryProperty = DependencyProperty.Register("RefreshHistory", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string RefreshHistory
        {
            get => (string)GetValue(RefreshHistoryProperty);
            set => SetValue(RefreshHistoryProperty, value);
        }     
        public static readonly DependencyProperty RefreshHistoryPortionProperty = DependencyProperty.Register("RefreshHistoryPortion", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string RefreshHistoryPortion
        {
            get => (string)GetValue(RefreshHistoryPortionProperty);
            set => SetValue(RefreshHistoryPortionProperty, value);
        }
        public static readonly DependencyProperty ExportDataProperty = DependencyProperty.Register("ExportData", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ExportData
        {
            get => (string)GetValue(ExportDataProperty);
            set => SetValue(ExportDataProperty, value);
        }
        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register("UserName", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string UserName
        {
            get => (string)GetValue(UserNameProperty);
            set => SetValue(UserNameProperty, value);
        }
        public static readonly DependencyProperty ParameterNameProperty = DependencyProperty.Register("ParameterName", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ParameterName
        {
            get => (string)GetValue(ParameterNameProperty);
            set => SetValue(ParameterNameProperty, value);
        }
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string Date
        {
            get => (string)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string From
        {
            get => (string)GetValue(FromProperty);
            set => SetValue(FromProperty, value);
        }
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string To
        {
            get => (string)GetValue(ToProperty);
            set => SetValue(ToProperty, value);
        }
        public static readonly DependencyProperty ApplyFilterProperty = DependencyProperty.Register("ApplyFilter", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ApplyFilter
        {
            get => (string)GetValue(ApplyFilterProperty);
            set => SetValue(ApplyFilterProperty, value);
        }
        public static readonly DependencyProperty ClearFilterProperty = DependencyProperty.Register("ClearFilter", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ClearFilter
        {
            get => (string)GetValue(ClearFilterProperty);
            set => SetValue(ClearFilterProperty, value);
        }
        public static readonly DependencyProperty FilterOptionsProperty = DependencyProperty.Register("FilterOptions", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string FilterOptions
        {
            get => (string)GetValue(FilterOptionsProperty);
            set => SetValue(FilterOptionsProperty, value);
        }
        public static readonly DependencyProperty TimeOfChangeProperty = DependencyProperty.Register("TimeOfChange", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string TimeOfChange
        {
            get => (string)GetValue(TimeOfChangeProperty);
            set => SetValue(TimeOfChangeProperty, value);
        }
        public static readonly DependencyProperty NewValueProperty = DependencyProperty.Register("NewValue", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string NewValue
        {
            get => (string)GetValue(NewValueProperty);
            set => SetValue(NewValueProperty, value);
        }
        /// <summary>
        /// ButtonSpinnerContent defaults to an empty string, which int.TryParse in
        /// ButtonSpinner_Spin rejects, so the first spin starts from 0. An increase then gives 1,
        /// and a decrease is clamped up to 1.
        /// </summary>
        public static readonly DependencyProperty ButtonSpinnerContentProperty = DependencyProperty.Register("ButtonSpinnerContent", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string ButtonSpinnerContent
        {
            get => (string)GetValue(ButtonSpinnerContentProperty);
            set => SetValue(ButtonSpinnerContentProperty, value);
        }
        /// <summary>
        /// Progress and ProgressMax both start at 0. Nothing in this file changes either one, so
        /// any progress display depends entirely on the values a parent supplies.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(int), typeof(UC_ErrorHistory), new PropertyMetadata(0));
        public int Progress
        {
            get => (int)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }
        public static readonly DependencyProperty ProgressMaxProperty = DependencyProperty.Register("ProgressMax", typeof(int), typeof(UC_ErrorHistory), new PropertyMetadata(0));
        public int ProgressMax
        {
            get => (int)GetValue(ProgressMaxProperty);
            set => SetValue(ProgressMaxProperty, value);
        }
        public static readonly DependencyProperty ProgressLabelProperty = DependencyProperty.Register("ProgressLabel", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata("XXX"));
        public string ProgressLabel
        {
            get => (string)GetValue(ProgressLabelProperty);
            set => SetValue(ProgressLabelProperty, value);
        }
        /// <summary>
        /// The progress, settings and alarm areas start Collapsed. Of these three, this file
        /// changes only AlarmsVisible, in DataGrid_SelectedCellsChanged.
        /// </summary>
        public static readonly DependencyProperty ProgressVisibleProperty = DependencyProperty.Register("ProgressVisible", typeof(Visibility), typeof(UC_ErrorHistory), new PropertyMetadata(Visibility.Collapsed));
        public Visibility ProgressVisible
        {
            get => (Visibility)GetValue(ProgressVisibleProperty);
            set => SetValue(ProgressVisibleProperty, value);
        }
        public static readonly DependencyProperty SettingsVisibleProperty = DependencyProperty.Register("SettingsVisible", typeof(Visibility), typeof(UC_ErrorHistory), new PropertyMetadata(Visibility.Collapsed));
        public Visibility SettingsVisible
        {
            get => (Visibility)GetValue(SettingsVisibleProperty);
            set => SetValue(SettingsVisibleProperty, value);
        }
        public static readonly DependencyProperty AlarmsVisibleProperty = DependencyProperty.Register("AlarmsVisible", typeof(Visibility), typeof(UC_ErrorHistory), new PropertyMetadata(Visibility.Collapsed));
        public Visibility AlarmsVisible
        {
            get => (Visibility)GetValue(AlarmsVisibleProperty);
            set => SetValue(AlarmsVisibleProperty, value);
        }
        /// <summary>
        /// SelectedLog is typed as object and defaults to null. This file only reads it, as a null
        /// check in DataGrid_SelectedCellsChanged, so whatever binding sets it decides whether the
        /// alarm area shows.
        /// </summary>
        public static readonly DependencyProperty SelectedLogProperty = DependencyProperty.Register("SelectedLog", typeof(object), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public object SelectedLog
        {
            get => GetValue(SelectedLogProperty);
            set => SetValue(SelectedLogProperty, value);
        }
        public static readonly DependencyProperty FromTextProperty = DependencyProperty.Register("FromText", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string FromText
        {
            get => (string)GetValue(FromTextProperty);
            set => SetValue(FromTextProperty, value);
        }
        public static readonly DependencyProperty CountTextProperty = DependencyProperty.Register("CountText", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string CountText
        {
            get => (string)GetValue(CountTextProperty);
            set => SetValue(CountTextProperty, value);
        }

        /// <summary>
        /// The three SNMPCommandField properties default to null and this file never reads them.
        /// Any use they have comes through the XAML bindings that consume them.
        /// </summary>
        public static readonly DependencyProperty AlarmIntervalProperty = DependencyProperty.Register("AlarmInterval", typeof(SNMPCommandField), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public SNMPCommandField AlarmInterval
        {
            get => (SNMPCommandField)GetValue(AlarmIntervalProperty);
            set => SetValue(AlarmIntervalProperty, value);
        }
        public static readonly DependencyProperty HeartbeatIntervalProperty = DependencyProperty.Register("HeartbeatInterval", typeof(SNMPCommandField), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public SNMPCommandField HeartbeatInterval
        {
            get => (SNMPCommandField)GetValue(HeartbeatIntervalProperty);
            set => SetValue(HeartbeatIntervalProperty, value);
        }
        public static readonly DependencyProperty HeartbeatEnableProperty = DependencyProperty.Register("HeartbeatEnable", typeof(SNMPCommandField), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public SNMPCommandField HeartbeatEnable
        {
            get => (SNMPCommandField)GetValue(HeartbeatEnableProperty);
            set => SetValue(HeartbeatEnableProperty, value);
        }
        public static readonly DependencyProperty FilterSettingsProperty = DependencyProperty.Register("FilterSettings", typeof(object), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public object FilterSettings
        {
            get => GetValue(FilterSettingsProperty);
            set => SetValue(FilterSettingsProperty, value);
        }
        public static readonly DependencyProperty FilterPhraseProperty = DependencyProperty.Register("FilterPhrase", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string FilterPhrase
        {
            get => (string)GetValue(FilterPhraseProperty);
            set => SetValue(FilterPhraseProperty, value);
        }
        public static readonly DependencyProperty MemoryUsageProperty = DependencyProperty.Register("MemoryUsage", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string MemoryUsage
        {
            get => (string)GetValue(MemoryUsageProperty);
            set => SetValue(MemoryUsageProperty, value);
        }
        /// <summary>
        /// EntryCount is the upper clamp for ButtonSpinner_Spin. Because that clamp runs after the
        /// lower clamp of 1, an EntryCount of 0 (the default) always leaves the spinner at 0. For
        /// example, 0 + 1 = 1 passes the lower check, then 0 &lt; 1 sets it to 0.
        /// </summary>
        public static readonly DependencyProperty EntryCountProperty = DependencyProperty.Register("EntryCount", typeof(int), typeof(UC_ErrorHistory), new PropertyMetadata(0));
        public int EntryCount
        {
            get => (int)GetValue(EntryCountProperty);
            set => SetValue(EntryCountProperty, value);
        }
        public static readonly DependencyProperty DeviceTimeProperty = DependencyProperty.Register("DeviceTime", typeof(string), typeof(UC_ErrorHistory), new PropertyMetadata(""));
        public string DeviceTime
        {
            get => (string)GetValue(DeviceTimeProperty);
            set => SetValue(DeviceTimeProperty, value);
        }
        /// <summary>
        /// IsRefreshEnabled defaults to true and is never changed in this file.
        /// </summary>
        public static readonly DependencyProperty IsRefreshEnabledProperty = DependencyProperty.Register("IsRefreshEnabled", typeof(bool), typeof(UC_ErrorHistory), new PropertyMetadata(true));
        public bool IsRefreshEnabled
        {
            get => (bool)GetValue(IsRefreshEnabledProperty);
            set => SetValue(IsRefreshEnabledProperty, value);
        }
        /// <summary>
        /// HistoryItems is a non-generic IList that defaults to null, so any list type can be bound
        /// here.
        /// </summary>
        public static readonly DependencyProperty HistoryItemsProperty = DependencyProperty.Register("HistoryItems", typeof(IList), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public IList HistoryItems
        {
            get => (IList)GetValue(HistoryItemsProperty);
            set => SetValue(HistoryItemsProperty, value);
        }




        /***************************************************************************************/
        /***************************************************************************************/
        // Commands
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register("ExportCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        /// <summary>
        /// All the command properties default to null. A control bound to one has no command to run
        /// until a parent sets it.
        /// </summary>
        public ICommand ExportCommand
        {
            get => (ICommand)GetValue(ExportCommandProperty);
            set => SetValue(ExportCommandProperty, value);
        }
        public static readonly DependencyProperty SetDateCommandProperty = DependencyProperty.Register("SetDateCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand SetDateCommand
        {
            get => (ICommand)GetValue(SetDateCommandProperty);
            set => SetValue(SetDateCommandProperty, value);
        }
        public static readonly DependencyProperty RefreshCommandProperty = DependencyProperty.Register("RefreshCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }
        public static readonly DependencyProperty RefreshPortionCommandProperty = DependencyProperty.Register("RefreshPortionCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand RefreshPortionCommand
        {
            get => (ICommand)GetValue(RefreshPortionCommandProperty);
            set => SetValue(RefreshPortionCommandProperty, value);
        }
        public static readonly DependencyProperty PageTransferCommandProperty = DependencyProperty.Register("PageTransferCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand PageTransferCommand
        {
            get => (ICommand)GetValue(PageTransferCommandProperty);
            set => SetValue(PageTransferCommandProperty, value);
        }
        public static readonly DependencyProperty RemoveFilterCommandProperty = DependencyProperty.Register("RemoveFilterCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand RemoveFilterCommand
        {
            get => (ICommand)GetValue(RemoveFilterCommandProperty);
            set => SetValue(RemoveFilterCommandProperty, value);
        }
        public static readonly DependencyProperty SetFilterCommandProperty = DependencyProperty.Register("SetFilterCommand", typeof(ICommand), typeof(UC_ErrorHistory), new PropertyMetadata(null));
        public ICommand SetFilterCommand
        {
            get => (ICommand)GetValue(SetFilterCommandProperty);
            set => SetValue(SetFilterCommandProperty, value);
        }

        /***************************************************************************************/
        /***************************************************************************************/

        public UC_ErrorHistory()
        {
            // InitializeComponent builds the XAML tree and the named elements. It must run before
            // DeviceTimePicker is touched on the next line, or that field would still be null.
            InitializeComponent();
            // The picker starts at the local time when the control is constructed. This is a local
            // value, so a binding applied later to Value can replace it.
            DeviceTimePicker.Value = DateTime.Now;
        }
        /// <summary>
        /// Runs once for each column the DataGrid generates from the item properties. At that point
        /// the column header is the property name as a string, which is why it can be compared by
        /// name.
        /// </summary>
        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Exact, case-sensitive matches on seven property names. Columns with other headers
            // keep their default visibility.
            if ((string)e.Column.Header == "AlarmValues" | (string)e.Column.Header == "DKFUpValues" |
                (string)e.Column.Header == "DKFDownValues" | (string)e.Column.Header == "DKFValues1" |
                (string)e.Column.Header == "DKFValues2" | (string)e.Column.Header == "DKFValues3" | (string)e.Column.Header == "DKFMode" )
            {
                // Collapsing the column keeps it in the grid's Columns collection and keeps its
                // binding. It is not removed from the grid.
                e.Column.Visibility = Visibility.Collapsed;
            }  
        }

        /***************************************************************************************/

        private void ButtonSpinner_Spin(object sender, SpinEventArgs e)
        {
            // Maps the spin direction to a bool: Increase becomes true, and anything else becomes
            // false.
            bool direction;
            if (e.Direction == SpinDirection.Increase)
            {
                direction = true;
            } else
            {
                direction = false;
            }
            int OldValue = 0;
            // If parsing fails, for example on empty or non-numeric text, OldValue stays 0 and
            // stepping starts from there.
            int.TryParse(ButtonSpinnerContent, out OldValue);
            // 20 + 1 -> 21
            // 20 - 1 -> 19
            double NewValue;
            // The step size is 1 by default, 5 while either Shift key is held, and 100 while A is
            // held. The A check comes last, so Shift+A also gives 100.
            double Steps = 1;

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                Steps = 5;
            }
            if (Keyboard.IsKeyDown(Key.A))
            {
                Steps = 100;
            }
            // Doubles hold the arithmetic so the clamps below can compare against EntryCount
            // before converting back to text. For example, 20 + 1 gives 21, and 20 - 5 with Shift
            // held gives 15.
            if (direction)
            {
                NewValue = OldValue + Steps;
            }
            else
            {
                NewValue = OldValue - Steps;
            }
            // Lower clamp. With 3 shown and Shift held on a decrease, 3 - 5 = -2, which becomes 1.
            if (1 > NewValue)
            {
                NewValue = 1;
            }
            // Upper clamp, applied last so it wins over the lower clamp. With EntryCount 50 and 20
            // shown, holding A on an increase gives 120, which becomes 50.
            if (EntryCount< NewValue)
            {
                NewValue = EntryCount;
            }
            // Every step and bound is a whole number, so the double formats with no fractional
            // part and parses back cleanly on the next spin.
            ButtonSpinnerContent = NewValue.ToString();
        }

        /***************************************************************************************/
        /***************************************************************************************/

        private void SpinnerBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Acts only on Return. It hands the sender and the current TextBox text to
        /// CommandField.OnSpinnerKeyHitEvent and uses the returned string as the new text.
        /// </summary>
        private void SpinnerKeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var newText = CommandField.OnSpinnerKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
                // A null or empty result leaves the typed text as it is. Only a non-empty result
                // replaces it.
                if (newText != null && newText != string.Empty)
                {
                    (e.OriginalSource as TextBox).Text = newText;
                }
            }
        }
        /// <summary>
        /// Like SpinnerKeyPress_Event, this forwards the TextBox text on Return, but it ignores
        /// anything returned and never changes the text.
        /// </summary>
        private void KeyPress_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommandField.OnKeyHitEvent(sender, (e.OriginalSource as TextBox).Text);
            }
        }

        /***************************************************************************************/
        /***************************************************************************************/

        private void Spin_Event(object sender, SpinEventArgs e)
        {
            // Turns the spin direction into a bool the same way ButtonSpinner_Spin does, then
            // leaves all stepping to CommandField.OnSpinEvent. No clamping happens here.
            bool direction;
            if (e.Direction == SpinDirection.Increase)
            {
                direction = true;
            }
            else
            {
                direction = false;
            }
            CommandField.OnSpinEvent(sender, direction);
        }
        /// <summary>
        /// Each wheel event counts as one step whatever its size. Any positive Delta means
        /// increase, so a Delta of 240 from a fast scroll still gives a single call with true.
        /// </summary>
        private void Mouse_Spin(object sender, MouseWheelEventArgs e)
        {
            // e.Delta -> up = 120 ,  down = -120
            bool direction = (e.Delta > 0);
            CommandField.OnSpinEvent(sender, direction);
        }

        /***************************************************************************************/
        /***************************************************************************************/
        // Checker Click

        private void Check_Event(object sender, RoutedEventArgs e)
        {
        }

        /***************************************************************************************/

        private void Click_Event(object sender, RoutedEventArgs e)
        {
            // Only ParameterChecker senders are forwarded. The CheckBox state is sent as text:
            // checked gives "1", and both unchecked and indeterminate (null) give "0" through
            // GetValueOrDefault.
            if (sender is ParameterChecker)
            {
                CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked.GetValueOrDefault() ? "1" : "0");
            }
        }

        /***************************************************************************************/
        /***************************************************************************************/
        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // SelectedLog is re-checked each time the grid's selected cells change. A non-null log
            // shows the alarm area and null hides it.
            if (SelectedLog != null)
            {
                AlarmsVisible = Visibility.Visible;
            }
            else
            {
                AlarmsVisible = Visibility.Collapsed;
            }
        }

        /***************************************************************************************/
        // Sorting

        public class StringNumberComparer : IComparer<ErrorItem>, IComparer
        {
            /// <summary>
            /// The direction is fixed when the comparer is created. DataGrid_Sorting builds a new
            /// comparer on each header click, so changing the order means creating a new instance.
            /// </summary>
            private ListSortDirection direction;
            public StringNumberComparer(ListSortDirection direction)
            {
                this.direction = direction;
            }
            /// <summary>
            /// Orders ErrorItem rows by their ID string read as an integer rather than as text. For
            /// example, "9" and "10" become 9 and 10, so ascending order puts 9 first, while a
            /// string comparison would put "10" first.
            /// </summary>
            public int Compare(ErrorItem x, ErrorItem y)
            {
                if (x != null && y != null)
                {
                    int dir = 1;
                    if (direction == ListSortDirection.Descending)
                    {
                        dir = -1;
                    }
                    int idx;
                    // An ID that fails to parse counts as 0, so non-numeric IDs sort together with
                    // an ID of "0".
                    int.TryParse(x.ID, out idx);
                    int idy;
                    int.TryParse(y.ID, out idy);
                    // Multiplying by -1 reverses the order for Descending without a second
                    // comparison branch.
                    return dir * (idx.CompareTo(idy));
                }
                else if (x == null)
                {
                    // A null item compares as greater than the other item, and the sign is not
                    // flipped by dir. Null items therefore sink to the end in both directions.
                    return 1;
                }
                else if (y == null)
                {
                    return -1;
                }
                return 0;

            }
            /// <summary>
            /// The non-generic overload is what ListCollectionView.CustomSort calls. Any object
            /// that is not an ErrorItem becomes null through the as casts and is ordered like a
            /// null item.
            /// </summary>
            public int Compare(object x, object y)
            {
                return Compare(x as ErrorItem, y as ErrorItem);
            }
        }
        /// <summary>
        /// Takes over sorting only for the ID column. Clicks on any other header leave e.Handled
        /// false, so the DataGrid's built-in sort still runs for them.
        /// </summary>
        private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var col = e.Column;
            // The column is identified by its header text. If the ID column's header is renamed or
            // localized, this check stops matching and that column falls back to the default
            // string sort.
            string columnTag = e.Column.Header.ToString();
            IComparer customSort = null;
            // Toggles the direction: a column that is unsorted (null) or Descending goes to
            // Ascending, and an Ascending column goes to Descending. The first click therefore
            // sorts ascending.
            ListSortDirection direction = (col.SortDirection != ListSortDirection.Ascending) ? 
                ListSortDirection.Ascending : ListSortDirection.Descending;
            if (columnTag == "ID")
            {
                // The default view of an IList item source is a ListCollectionView, and only that
                // type offers CustomSort, which is why the cast is made.
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView((sender as DataGrid).ItemsSource);
                customSort = new StringNumberComparer(direction);
                // The direction is set by hand because the event is marked handled, so the
                // DataGrid does not update it. It drives the header arrow and the toggle on the
                // next click.
                col.SortDirection = direction;
                // Setting CustomSort makes the view re-sort with the comparer. ListCollectionView
                // also clears its SortDescriptions when CustomSort is set, so earlier column sorts
                // are dropped.
                lcv.CustomSort = customSort;
                // Marking the event handled stops the DataGrid from adding its own SortDescription
                // for this column, which would replace the numeric comparer with a plain property
                // sort.
                e.Handled = true;
            }
        }

        /***************************************************************************************/

    }
}
