using CommonDeviceModules.ErrorLog;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static CommonDeviceModules.Views.ViewModelHelper;

namespace CommonDeviceModules.Views
{
    /// <summary>
    /// Error history page over a device's error-log block: a refresh asks the block for its
    /// table, and each completed table fetch is handed to SyncAfterRead, where the device's view
    /// model turns the entries into its own items in HistoryItems.
    /// </summary>
    public abstract class ErrorLogView<T> : NormalNotify
    {
        protected ExecuteOnUIThread _executeOnUIThread;
        protected ErrorLogBase _errorHistory;
        protected ErrorLogFilterView _filterView;
        protected GetDeviceInfo _getDeviceDescription;
        protected Func<string, bool> _isParameterSupported;

        protected ObservableCollection<T> _historyItems;
        protected List<T> _historyItemsSource;

        private bool _pendingFetchRequest;
        private Visibility _progressVisible;
        private Visibility _settingsVisible;
        private T _selectedLog;

        /// <summary>
        /// Without a check every logged parameter counts as supported.
        /// </summary>
        protected ErrorLogView(ExecuteOnUIThread executeOnUIThread, ErrorLogBase errorLog, ErrorLogFilterView filterView, GetDeviceInfo getDeviceDescription, Func<string, bool> isParameterSupported = null)
        {
            _executeOnUIThread = executeOnUIThread;
            _errorHistory = errorLog;
            _filterView = filterView;
            _getDeviceDescription = getDeviceDescription;
            _isParameterSupported = isParameterSupported ?? (x => true);
            _historyItems = new ObservableCollection<T>();
            _historyItemsSource = new List<T>();
            _progressVisible = Visibility.Collapsed;
            _settingsVisible = Visibility.Visible;
            _errorHistory.DataFetchCompleted += (sender, e) => SyncAfterRead(e.ErrorEntries, e.FetchTime);
            RefreshCommand = new RelayCommand(x => RequestFetch(), null);
            ApplyFilterCommand = new RelayCommand(x => ShowItems(_filterView.FilterErrorHistory(_historyItemsSource.Cast<IErrorItem>().ToList()).Cast<T>()), null);
            RemoveFilterCommand = new RelayCommand(x => ShowItems(_historyItemsSource), null);
        }

        /// <summary>
        /// Shows the given items of the last fetch in HistoryItems, queued to the UI thread after
        /// the adds SyncAfterRead may still have pending.
        /// </summary>
        private void ShowItems(IEnumerable<T> items)
        {
            _executeOnUIThread(() => { _historyItems.Clear(); foreach (T item in items) _historyItems.Add(item); });
        }

        /// <summary>
        /// Asks the block for numberOfEntries entries (0: all); the Core's polling reads them.
        /// </summary>
        public void RequestFetch(int numberOfEntries = 0)
        {
            PendingFetchRequest = true;
            ProgressVisible = Visibility.Visible;
            _errorHistory.RequestTableFetch(numberOfEntries);
        }

        public ICommand RefreshCommand { get; }

        public ICommand ApplyFilterCommand { get; }

        public ICommand RemoveFilterCommand { get; }

        public ObservableCollection<T> HistoryItems { get { return _historyItems; } }

        public T SelectedLog
        {
            get { return _selectedLog; }
            set { _selectedLog = value; OnPropertyChanged("SelectedLog"); }
        }

        public ErrorLogBase ErrorHistory { get { return _errorHistory; } }

        public ErrorLogFilterView FilterView { get { return _filterView; } }

        public bool PendingFetchRequest
        {
            get { return _pendingFetchRequest; }
            set { _pendingFetchRequest = value; OnPropertyChanged("PendingFetchRequest"); }
        }

        public Visibility ProgressVisible
        {
            get { return _progressVisible; }
            set { _progressVisible = value; OnPropertyChanged("ProgressVisible"); }
        }

        public Visibility SettingsVisible
        {
            get { return _settingsVisible; }
            set { _settingsVisible = value; OnPropertyChanged("SettingsVisible"); }
        }

        /// <summary>
        /// Called with the entries of each completed fetch; null when the read failed.
        /// </summary>
        public abstract void SyncAfterRead(List<IErrorEntry> historyEntries, DateTime fetchTime);
    }
}
