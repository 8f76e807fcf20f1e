using CommonHelpers;
using DEVICE_BRTL33P.RTL33.ParameterBlocks.DeviceHistroy;

namespace DEVICE_BRTL33P.RTL33.Views
{
    /// <summary>
    /// View of the device history: the history block it shows and the progress of a table read
    /// (the Core sets ProgressMax to the field count and steps Progress per field read).
    /// </summary>
    public class HistoryView : NormalNotify
    {
        private int _progress;
        private int _progressmax;

        public HistoryView(HistorySettings historydata)
        {
            HistoryData = historydata;
        }

        public HistorySettings HistoryData { get; }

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
