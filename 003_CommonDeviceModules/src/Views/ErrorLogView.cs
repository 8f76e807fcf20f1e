using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;

namespace CommonDeviceModules.Views
{
    /// <summary>
    /// Error log page of a device: its error log block, the general properties it is shown with,
    /// which logged parameters the device supports, and whether the log settings are shown. A
    /// refresh asks the block for its table; the entries of the completed fetch (the block's own
    /// ErrorEntry objects) become HistoryItems.
    /// </summary>
    public class ErrorLogView : NormalNotify
    {
        private DevParamBlock _errorLog;

        private DevParamBlock _genprops;

        private Func<string, bool> _isParameterSupported;

        private int _channelNumber;

        private Visibility _settingsVisible;

        private int _progress;

        private int _progressMax;

        private IList _historyItems;

        private object _selectedLog;

        private bool _pendingFetchRequest;

        private Visibility _progressVisible = Visibility.Collapsed;

        /// <summary>
        /// Without a check every logged parameter counts as supported.
        /// </summary>
        public ErrorLogView(DevParamBlock errorLog, DevParamBlock genprops, Func<string, bool> isParameterSupported = null, int channelNumber = 0)
        {
            this._errorLog = errorLog;
            this._genprops = genprops;
            this._isParameterSupported = isParameterSupported ?? (x => true);
            this._channelNumber = channelNumber;
            this._settingsVisible = Visibility.Visible;
            this.RefreshCommand = new RelayCommand(x => RequestFetch(), null);
            // The blocks raise the completed fetch under DataFetchCompleted (ErrorLogBase) or
            // OnFetchCompleted (the devices' own ErrorLog), each with its own FetchEventArgs.
            var fetchCompleted = errorLog.GetType().GetEvent("DataFetchCompleted") ?? errorLog.GetType().GetEvent("OnFetchCompleted");
            Action<object, EventArgs> completed = (sender, e) => TakeFetch(e);
            fetchCompleted.AddEventHandler(errorLog, Delegate.CreateDelegate(fetchCompleted.EventHandlerType, completed.Target, completed.Method));
            // ErrorLogBase blocks report their progress (FetchProgresChanged); the devices' own
            // ErrorLog has none, there the Core steps Progress in its read.
            var progressChanged = errorLog.GetType().GetEvent("FetchProgresChanged");
            Action<object, EventArgs> progress = (sender, e) => { ProgressMax = ((dynamic)e).ProgressMax; Progress = ((dynamic)e).CurrentValue; };
            progressChanged?.AddEventHandler(errorLog, Delegate.CreateDelegate(progressChanged.EventHandlerType, progress.Target, progress.Method));
        }

        /// <summary>
        /// Asks the block for numberOfEntries entries (0: all); the Core's polling reads them and
        /// steps Progress from 0.
        /// </summary>
        public void RequestFetch(int numberOfEntries = 0)
        {
            PendingFetchRequest = true;
            Progress = 0;
            ProgressVisible = Visibility.Visible;
            ((dynamic)_errorLog).RequestTableFetch(numberOfEntries);
        }

        /// <summary>
        /// The block hands null instead of its event arguments when the read failed.
        /// </summary>
        private void TakeFetch(EventArgs e)
        {
            PendingFetchRequest = false;
            ProgressVisible = Visibility.Collapsed;
            HistoryItems = e == null ? null : (IList)((dynamic)e).ErrorEntries;
        }

        public ICommand RefreshCommand { get; }

        public IList HistoryItems
        {
            get { return _historyItems; }
            set { _historyItems = value; OnPropertyChanged("HistoryItems"); }
        }

        public object SelectedLog
        {
            get { return _selectedLog; }
            set { _selectedLog = value; OnPropertyChanged("SelectedLog"); }
        }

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

        public ErrorLogFilterView FilterView { get; set; }

        public Visibility SettingsVisible
        {
            get
            {
                return this._settingsVisible;
            }
            set
            {
                this._settingsVisible = value;
                base.OnPropertyChanged("SettingsVisible");
            }
        }

        public int Progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                this._progress = value;
                base.OnPropertyChanged("Progress");
            }
        }

        public int ProgressMax
        {
            get
            {
                return this._progressMax;
            }
            set
            {
                this._progressMax = value;
                base.OnPropertyChanged("ProgressMax");
            }
        }
    }
}
