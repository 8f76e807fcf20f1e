/*
 * Builds two fixed option lists for combo-box binding, one of channel limits and one of band
 * limits. Each holds ChannelMode items that pair a number with a display label. Both lists are
 * filled once in the constructor.
 */
using CommonDeviceModules.SDR;
using DEVICE_BRTM39.BRTM39.Views;
using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;
using System.Collections.ObjectModel;

namespace DEVICE_BRTM39.Views
{
    public class BandChannelLimitView {

        private ObservableCollection<ICustomItem> _dkfChannelLimit;
        private ObservableCollection<ICustomItem> _dkfBandLimit;

        public BandChannelLimitView()
        {
            InitChannels();
            InitBands();
        }

        /// <summary>
        /// These getters return the same collection instances each time and have no setters.
        /// </summary>
        public ObservableCollection<ICustomItem> DKFChannelLimit { get { return _dkfChannelLimit; } }
        public ObservableCollection<ICustomItem> DKFBandLimit { get { return _dkfBandLimit; } }

        private void InitChannels()
        {
            _dkfChannelLimit = new ObservableCollection<ICustomItem>();
            // -1 goes with the NO LIMIT label; every other entry's number is the channel cap shown
            // in its label, for example 4 with "MAX 4 CH".
            _dkfChannelLimit.Add(new ChannelMode(-1, "NO LIMIT"));
            _dkfChannelLimit.Add(new ChannelMode(1, "MAX 1 CH"));
            _dkfChannelLimit.Add(new ChannelMode(2, "MAX 2 CH"));
            _dkfChannelLimit.Add(new ChannelMode(4, "MAX 4 CH"));
            _dkfChannelLimit.Add(new ChannelMode(8, "MAX 8 CH"));
            _dkfChannelLimit.Add(new ChannelMode(10, "MAX 10 CH"));
        }

        private void InitBands()
        {
            _dkfBandLimit = new ObservableCollection<ICustomItem>();
            _dkfBandLimit.Add(new ChannelMode(-1, "NO LIMIT"));
            // In the band list, -1 (NO LIMIT) and 0 (NO BAND) are separate choices, and 1 allows
            // one band.
            _dkfBandLimit.Add(new ChannelMode(0, "NO BAND"));
            _dkfBandLimit.Add(new ChannelMode(1, "1 BAND"));
        }
    }
}
