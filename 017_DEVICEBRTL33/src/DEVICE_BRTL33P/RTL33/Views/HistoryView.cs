using CommonHelpers;
using CommonDeviceModules.Views;
using DEVICE_BRTL33P.RTL33.ParameterBlocks.DeviceHistroy;
using FetchEventArgs = DEVICE_BRTL33P.RTL33.ParameterBlocks.DeviceHistroy.FetchEventArgs;
using System.Windows.Input;

namespace DEVICE_BRTL33P.RTL33.Views
{
    /// <summary>
    /// View of the device history: the history block it shows and the progress of a table read
    /// (the Core sets ProgressMax to the field count and steps Progress per field read, from 0 at
    /// each refresh). A refresh asks the block for its tables; the completed fetch, with its
    /// UserEntries and HistoryEntries, becomes LastFetch.
    /// </summary>
    public class HistoryView : NormalNotify
    {
        private int _progress;
        private int _progressmax;
        private FetchEventArgs _lastfetch;

        public HistoryView(HistorySettings historydata)
        {
            HistoryData = historydata;
            RefreshCommand = new RelayCommand(x => { Progress = 0; HistoryData.RequestTableFetch(); }, null);
            // The Core's polling reads the requested tables (FetchTables) on its worker thread.
            HistoryData.OnFetchCompleted += (sender, e) => LastFetch = e;
        }

        public HistorySettings HistoryData { get; }

        public ICommand RefreshCommand { get; }

        public FetchEventArgs LastFetch
        {
            get { return _lastfetch; }
            set
            {
                _lastfetch = value;
                OnPropertyChanged(nameof(LastFetch));
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        public int ProgressMax
        {
            get { return _progressmax; }
            set
            {
                _progressmax = value;
                OnPropertyChanged(nameof(ProgressMax));
            }
        }
    }
}
