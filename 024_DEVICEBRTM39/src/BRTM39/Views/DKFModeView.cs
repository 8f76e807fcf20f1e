/*
 * Builds and keeps in step the channel-mode choices and mode fields of the DKF view.
 * ValidateandChangeModesCollection turns the uplink and downlink channel counts into a list of
 * ChannelMode entries, plus a map from each mode to its list position, and raises ModeChanged.
 * ValidateChannelSettings turns the active mode and a channel level into the chosen mode code. It
 * also sets the visibility of the per-channel fields and, through that map, writes the mode index
 * and the active channel index. ValidateChannelSettings finds a mode's index only after the
 * collection method has filled the map; until then GetModeIndex returns -1.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CommonHelpers;
using CommonDeviceModules.SDR;
using EllaNix;
using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;

namespace DEVICE_BRTM39.BRTM39.Views
{
    /// <summary>
    /// One selectable entry in the mode list, pairing a DKFChannelMode code with its label.
    /// DisplayValue and SelectValue route through the DisplayName and ModeCode setters. Writing
    /// them therefore raises change notifications under the names "DisplayName" and "ModeCode", not
    /// under their own names.
    /// </summary>
    public class ChannelMode : NormalNotify, ICustomItem
    {
        protected int _modeCode;
        protected string _displayName;

        public ChannelMode(int modeCode, string displayName)
        {
            _modeCode = modeCode;
            _displayName = displayName;
        }

        public int ModeCode
        {
            get => _modeCode;
            set
            {
                _modeCode = value;
                OnPropertyChanged("ModeCode");
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public string DisplayValue
        {
            get => DisplayName;
            set => DisplayName = value;
        }

        public int SelectValue
        {
            get => ModeCode;
            set => ModeCode = value;
        }

        /// <summary>
        /// Returns the label so the entry shows its name wherever it is turned into text.
        /// </summary>
        public override string ToString()
        {
            return _displayName;
        }
    }

    public class DKFModeView
    {
        private CommandField _notIndMacro;
        private CommandField _indMacro;
        private CommandField _notIndOffset;
        private CommandField _indOffset;
        private CommandField _actdevmode;
        private ObservableCollection<ChannelMode> _dkfmodes;
        /// <summary>
        /// Maps each mode in _dkfmodes to its position in that collection. It is cleared and
        /// refilled together with _dkfmodes, so both stay the same size;
        /// ValidateandChangeModesCollection treats a size mismatch as a reason to rebuild.
        /// </summary>
        protected ConcurrentDictionary<DKFChannelMode, int> _modeIndexes;
        private CommandField _actDKFmode;
        private CommandField _modeIndex;
        /// <summary>
        /// The mode last chosen by ValidateChannelSettings with valuetype 0. It is set to
        /// (DKFChannelMode)int.MinValue when the channel level is outside 0..4.
        /// </summary>
        private DKFChannelMode _actchannelmode;
        private CommandField _actDKFchannelindex;
        private CommandField _actDKFChannelOffset;
        private CommandField _bandmode;
        private CommandField _ch1mode;
        private CommandField _ch2mode;
        private CommandField _ch3mode;
        private CommandField _ch4mode;
        private CommandField _ch5mode;
        private CommandField _ch6mode;
        private CommandField _ch7mode;
        private CommandField _ch8mode;
        private CommandField _ch9mode;
        private CommandField _ch10mode;

        public DKFModeView()
        {
            _modeIndexes = new ConcurrentDictionary<DKFChannelMode, int>();
            InitFields();
        }

        public event EventHandler<ChannelChangedEventArgs> ModeChanged;

        public CommandField NotIndMacro { get => _notIndMacro; }
        public CommandField IndMacro { get => _indMacro; }
        public CommandField NotIndOffset { get => _notIndOffset; }
        public CommandField IndOffset { get => _indOffset; }
        public CommandField ActDevMode { get => _actdevmode; }


#region Modes

        public ObservableCollection<ChannelMode> DKFModes { get => _dkfmodes; }

        public CommandField ActDKFMode { get => _actDKFmode;  }
        public CommandField ModeIndex { get => _modeIndex; }
        public DKFChannelMode ActChannelMode { get => _actchannelmode; }
        public CommandField ActDKFChannelIndex { get => _actDKFchannelindex; }
        public CommandField ActDKFChannelOffset { get => _actDKFChannelOffset; }

        public CommandField BandMode { get => _bandmode; }
        public CommandField Ch1Mode { get => _ch1mode; }
        public CommandField Ch2Mode { get => _ch2mode; }
        public CommandField Ch3Mode { get => _ch3mode; }
        public CommandField Ch4Mode { get => _ch4mode; }
        public CommandField Ch5Mode { get => _ch5mode; }
        public CommandField Ch6Mode { get => _ch6mode; }
        public CommandField Ch7Mode { get => _ch7mode; }
        public CommandField Ch8Mode { get => _ch8mode; }
        public CommandField Ch9Mode { get => _ch9mode; }
        public CommandField Ch10Mode { get => _ch10mode; }

#endregion

        /// <summary>
        /// The smaller of the uplink and downlink channel counts from the last
        /// ValidateandChangeModesCollection call. ModeChanged passes it on.
        /// </summary>
        public int MaxChannelNumber { get; protected set; }

        /// <summary>
        /// Returns the offset mode stored under key 1. The dictionary must contain that key; the
        /// indexer throws KeyNotFoundException otherwise.
        /// </summary>
        public OffsetMode ValidateOffsetMode(Dictionary<int, OffsetMode> actualOffsetModes)
        {
            var ch1offsetMode = actualOffsetModes[1];
            var diffrentOffsetModes = actualOffsetModes.Where(x => x.Value != ch1offsetMode).ToList();
            return ch1offsetMode;

        }

        /// <summary>
        /// The direction with fewer channels limits the offer. For example, uplink 8 and downlink 4
        /// give 4, so the list is BAND (if supported), 1Ch, 2Ch and 4Ch. Zero channels leave BAND
        /// at most, and more than 10 channels offer the level-4 mode (CHANNELMODE10) as 16Ch.
        /// </summary>
        public void ValidateandChangeModesCollection(int maxuplinkchannels, int maxdownlinkchannels, bool bandSupported)
        {
            int maxchannels = Math.Min(maxuplinkchannels, maxdownlinkchannels);
            // The field is set before the list is built, so ModeChanged below always carries the
            // new limit.
            MaxChannelNumber = maxchannels;

            List<ChannelMode> modes = new List<ChannelMode>();



            if (bandSupported)
            {
                modes.Add(new ChannelMode((int)DKFChannelMode.BANDMODE, "BAND"));
            }

            switch (maxchannels)
            {
                case 0:
                    break;
                case 1:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    break;
                case 2:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE2, "2Ch"));
                    break;
                case 3:
                case 4:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE2, "2Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE4, "4Ch"));
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE2, "2Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE4, "4Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE8, "8Ch"));
                    break;
                case 9:
                case 10:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE2, "2Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE4, "4Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE8, "8Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE10, "10Ch"));
                    break;
                default:
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE1, "1Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE2, "2Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE4, "4Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE8, "8Ch"));
                    modes.Add(new ChannelMode((int)DKFChannelMode.CHANNELMODE10, "16Ch"));
                    break;
            }

            // Example: after construction the collection holds the five InitFields entries but the
            // index map is empty. The count check therefore forces a rebuild on the first call,
            // even if the codes match.
            if (_dkfmodes != null)
            {
                // A rebuild is needed when the counts differ, or when any new code is missing from
                // the current list. A change of label alone does not trigger one; for example,
                // "10Ch" and "16Ch" share CHANNELMODE10.
                bool actualchanmode = _dkfmodes.Count != modes.Count || _dkfmodes.Count !=_modeIndexes.Count;
                foreach (ChannelMode mode in modes)
                {
                    var exmode = _dkfmodes.Where(x => x.ModeCode == mode.ModeCode).ToList();
                    if (exmode.Count <= 0)
                    {
                        actualchanmode = true;
                    }
                }
                if (actualchanmode)
                {
                    // The existing ObservableCollection instance is cleared and refilled rather
                    // than replaced. The DKFModes property keeps returning the same object, and
                    // the index map is rebuilt alongside in list order.
                    _dkfmodes.Clear();
                    _modeIndexes.Clear();
                    for (int i = 0; i<modes.Count;i++)
                    {
                        _dkfmodes.Add(modes[i]);
                        _modeIndexes.TryAdd((DKFChannelMode)modes[i].ModeCode, i);
                    }
                }
            }
            // Raised on every call, whether or not the list changed.
            ModeChanged?.Invoke(this, new ChannelChangedEventArgs(MaxChannelNumber));
        }

        /// <summary>
        /// Called once from the constructor. It seeds the mode list with BAND, 1, 2, 4 and 8
        /// channel entries, leaving the index map empty, and creates every CommandField with the
        /// text "---".
        /// </summary>
        private void InitFields()
        {
            _dkfmodes = new ObservableCollection<ChannelMode>();
            _dkfmodes.Add(new ChannelMode(((int)DKFChannelMode.BANDMODE), "BAND"));
            _dkfmodes.Add(new ChannelMode(((int)DKFChannelMode.CHANNELMODE1), "Ch1"));
            _dkfmodes.Add(new ChannelMode(((int)DKFChannelMode.CHANNELMODE2), "Ch2"));
            _dkfmodes.Add(new ChannelMode(((int)DKFChannelMode.CHANNELMODE4), "Ch4"));
            _dkfmodes.Add(new ChannelMode(((int)DKFChannelMode.CHANNELMODE8), "Ch8"));

            // The five mode-related fields use a visible configuration labelled "Mode".
            CommandFieldConfig cfconf  = new CommandFieldConfig()
                .SetControlVisible(Visibility.Visible)
                .SetDisplayName("Mode");

            _actDKFmode = new CommandField(cfconf,null,"---");
            _actDKFchannelindex = new CommandField(cfconf, null, "---");
            _bandmode = new CommandField(cfconf, null, "---");
            _actDKFChannelOffset = new CommandField(cfconf, null, "---");
            _modeIndex = new CommandField(cfconf, null, "---");

            // The ten per-channel fields start hidden. ValidateChannelSettings shows them
            // according to the active mode and channel level.
            cfconf = new CommandFieldConfig()
                .SetControlVisible(Visibility.Hidden);
            
            _ch1mode = new CommandField(cfconf, null, "---");
            _ch2mode = new CommandField(cfconf, null, "---");
            _ch3mode = new CommandField(cfconf, null, "---");
            _ch4mode = new CommandField(cfconf, null, "---");
            _ch5mode = new CommandField(cfconf, null, "---");
            _ch6mode = new CommandField(cfconf, null, "---");
            _ch7mode = new CommandField(cfconf, null, "---");
            _ch8mode = new CommandField(cfconf, null, "---");
            _ch9mode = new CommandField(cfconf, null, "---");
            _ch10mode = new CommandField(cfconf, null, "---");

            // The device-mode and macro/offset fields use a visible configuration with no display
            // name.
            cfconf = new CommandFieldConfig()
                .SetControlVisible(Visibility.Visible);
            _actdevmode = new CommandField(cfconf, null, "---");

            _indMacro = new CommandField(cfconf,null,"---");
            _notIndMacro = new CommandField(cfconf, null, "---");
            _indOffset = new CommandField(cfconf, null, "---");
            _notIndOffset = new CommandField(cfconf, null, "---");
        }

        /// <summary>
        /// Writes the device mode to ActDevMode and returns true in every case.
        /// </summary>
        public bool SetDevMode(int devmode)
        {
            // While the field's UpdateCount is positive, an incoming value is dropped and the
            // count goes down by one. Example: UpdateCount 2 skips the next two calls, and the
            // third writes.
            if (_actdevmode.UpdateCount <= 0)
            {
                // Only 1, 2 and 3 are shown as given. Any other value, including 0 and negatives,
                // shows "0".
                if (devmode > 0 && devmode < 4)
                {
                    _actdevmode.MomText = devmode.ToString();
                }
                else
                {
                    _actdevmode.MomText = (0).ToString();
                }
            }
            else
            {
                _actdevmode.UpdateCount--;
            }

            return true;
        }

        /// <summary>
        /// valuetype picks the target: 0 sets the current value, the active mode and the visibility
        /// and index fields; 1 writes INITEXT only; 2 writes FactoryText only. The negation of
        /// autorefresh goes in as the second SetMomValue argument and forcerefresh as the third.
        /// </summary>
        public void ValidateChannelSettings(int maxuplinkchannels, int maxdownlinkchannels, DKFMode actmode, int actchannelnumber, int valuetype = 0, bool autorefresh = true, bool forcerefresh = false)
        {
            // Returns the list position of a mode from the index map, or -1 if the mode is not in
            // the map.
            int GetModeIndex(DKFChannelMode mode)
            {
                if (_modeIndexes.TryGetValue(mode, out int modeindex))
                {
                    return modeindex;
                }
                return -1;
            }

            // The smaller channel count becomes a channel level: 0 or 1 channels give 0, 2 gives
            // 1, 3 or 4 give 2, 5 to 8 give 3, and anything else gives 4. These levels match the
            // channel-number cases 0 to 4 in the switch further down.
            int max1chan = Math.Min(maxuplinkchannels, maxdownlinkchannels);
            int max2chan;
            switch (max1chan)
            {
                case 0:
                    max2chan = 0;
                    break;
                case 1:
                    max2chan = 0;
                    break;
                case 2:
                    max2chan = 1;
                    break;
                case 3:
                    max2chan = 2;
                    break;
                case 4:
                    max2chan = 2;
                    break;
                case 5:
                    max2chan = 3;
                    break;
                case 6:
                    max2chan = 3;
                    break;
                case 7:
                    max2chan = 3;
                    break;
                case 8:
                    max2chan = 3;
                    break;
                default:
                    max2chan = 4;
                    break;
            }

            max1chan = max2chan;

            // The requested level is capped at the highest allowed one; for example, a request for
            // 4 with 6 channels gives 3. The cap only affects which fields are shown. The mode
            // switch below uses actchannelnumber as passed.
            int value = actchannelnumber > max1chan ? max1chan : actchannelnumber;

            // Visibility is only touched for valuetype 0. In BAND mode only the band field shows;
            // a DKFMode outside BANDMODE and CHANNELMODE leaves visibility as it was.
            if (valuetype == 0)
            {
                if (actmode == DKFMode.BANDMODE)
                {
                    _bandmode.ControlVisible = Visibility.Visible;
                    _ch1mode.ControlVisible = Visibility.Hidden;
                    _ch2mode.ControlVisible = Visibility.Hidden;
                    _ch3mode.ControlVisible = Visibility.Hidden;
                    _ch4mode.ControlVisible = Visibility.Hidden;
                    _ch5mode.ControlVisible = Visibility.Hidden;
                    _ch6mode.ControlVisible = Visibility.Hidden;
                    _ch7mode.ControlVisible = Visibility.Hidden;
                    _ch8mode.ControlVisible = Visibility.Hidden;
                    _ch9mode.ControlVisible = Visibility.Hidden;
                    _ch10mode.ControlVisible = Visibility.Hidden;
                }
                else if (actmode == DKFMode.CHANNELMODE)
                {
                    _bandmode.ControlVisible = Visibility.Hidden;
                    // Level 0 shows field 1, level 1 adds field 2, level 2 shows fields 1 to 4,
                    // level 3 fields 1 to 8 and level 4 all ten. Example: level 2 shows Ch1Mode to
                    // Ch4Mode and hides Ch5Mode to Ch10Mode.
                    _ch1mode.ControlVisible = value < 0 ? Visibility.Hidden : Visibility.Visible;
                    _ch2mode.ControlVisible = value < 1 ? Visibility.Hidden : Visibility.Visible;
                    _ch3mode.ControlVisible = value < 2 ? Visibility.Hidden : Visibility.Visible;
                    _ch4mode.ControlVisible = value < 2 ? Visibility.Hidden : Visibility.Visible;
                    _ch5mode.ControlVisible = value < 3 ? Visibility.Hidden : Visibility.Visible;
                    _ch6mode.ControlVisible = value < 3 ? Visibility.Hidden : Visibility.Visible;
                    _ch7mode.ControlVisible = value < 3 ? Visibility.Hidden : Visibility.Visible;
                    _ch8mode.ControlVisible = value < 3 ? Visibility.Hidden : Visibility.Visible;
                    _ch9mode.ControlVisible = value < 4 ? Visibility.Hidden : Visibility.Visible;
                    _ch10mode.ControlVisible = value < 4 ? Visibility.Hidden : Visibility.Visible;
                }
            }
          

            if (actmode == DKFMode.BANDMODE)
            {
                switch (valuetype)
                {
                    case 0:
                        _actchannelmode = DKFChannelMode.BANDMODE;
                        _actDKFmode.SetMomValue(((int)DKFChannelMode.BANDMODE).ToString(), !autorefresh, forcerefresh);
                        break;
                    case 1:
                        _actDKFmode.INITEXT = ((int) DKFChannelMode.BANDMODE).ToString();
                        break;
                    case 2:
                        _actDKFmode.FactoryText = ((int)DKFChannelMode.BANDMODE).ToString();
                        break;
                }
            }
            else if (actmode == DKFMode.CHANNELMODE)
            {
                // Channel levels 0 to 4 select CHANNELMODE1, 2, 4, 8 and 10.
                switch (actchannelnumber)
                {
                    case 0:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE1;
                                _actDKFmode.SetMomValue(((int)DKFChannelMode.CHANNELMODE1).ToString(), !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = ((int) DKFChannelMode.CHANNELMODE1).ToString();
                                break;
                            case 2:
                                _actDKFmode.FactoryText = ((int)DKFChannelMode.CHANNELMODE1).ToString();
                                break;
                        }
                        break;
                    case 1:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE2;
                                _actDKFmode.SetMomValue(((int) DKFChannelMode.CHANNELMODE2).ToString(), !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = ((int) DKFChannelMode.CHANNELMODE2).ToString();
                                break;
                            case 2:
                                _actDKFmode.FactoryText = ((int)DKFChannelMode.CHANNELMODE2).ToString();
                                break;
                        }
                        break;
                    case 2:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE4;
                                _actDKFmode.SetMomValue(((int)DKFChannelMode.CHANNELMODE4).ToString(), !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = ((int)DKFChannelMode.CHANNELMODE4).ToString();
                                break;
                            case 2:
                                _actDKFmode.FactoryText = ((int)DKFChannelMode.CHANNELMODE4).ToString();
                                break;
                        }
                        break;
                    case 3:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE8;
                                _actDKFmode.SetMomValue(((int)DKFChannelMode.CHANNELMODE8).ToString(), !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = ((int)DKFChannelMode.CHANNELMODE8).ToString();
                                break;
                            case 2:
                                _actDKFmode.FactoryText = ((int)DKFChannelMode.CHANNELMODE8).ToString();
                                break;
                        }
                        break;
                    case 4:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE10;
                                _actDKFmode.SetMomValue(((int)DKFChannelMode.CHANNELMODE10).ToString(), !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = ((int)DKFChannelMode.CHANNELMODE10).ToString();
                                break;
                            case 2:
                                _actDKFmode.FactoryText = ((int)DKFChannelMode.CHANNELMODE10).ToString();
                                break;
                        }
                        break;
                    // Levels outside 0..4 write the literal "100". With valuetype 0 they also
                    // store int.MinValue as the mode, which the index map never holds.
                    default:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = (DKFChannelMode)int.MinValue;
                                _actDKFmode.SetMomValue("100", !autorefresh, forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "100";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "100";
                                break;
                        }
                        break;
                }
            }

            // The mode index and channel index are only written for valuetype 0, after
            // _actchannelmode is set above.
            if (valuetype == 0)
            {
                int index = GetModeIndex(_actchannelmode);
                // If the displayed index does not parse, oldindex is 0. A previously shown
                // negative index forces the refresh even when forcerefresh is false.
                int.TryParse(_modeIndex.MomDisplayText, out int oldindex);
                _modeIndex.SetMomValue(index.ToString(), !autorefresh, forcerefresh || oldindex < 0);
                // An unparsable current channel index reads as 0. In the multi-channel modes that
                // falls outside 1..n and resets the index to "1".
                int.TryParse(_actDKFchannelindex.MomText, out int actchanvalue);
                // BAND mode shows channel index 0 and single-channel mode always shows 1. In the
                // other modes the index is kept if it fits the new channel count and reset to 1 if
                // not; for example, index 6 survives in 8-channel mode but is reset on a switch to
                // 4-channel mode.
                switch (_actchannelmode)
                {
                    case DKFChannelMode.BANDMODE:
                        _actDKFchannelindex.SetMomValue("0", false);
                        break;
                    case DKFChannelMode.CHANNELMODE1:
                        _actDKFchannelindex.SetMomValue("1", false);
                        break;
                    case DKFChannelMode.CHANNELMODE2:
                        if (actchanvalue < 1 || actchanvalue > 2)
                        {
                            _actDKFchannelindex.SetMomValue("1", false);
                        }
                        break;
                    case DKFChannelMode.CHANNELMODE4:
                        if (actchanvalue < 1 || actchanvalue > 4)
                        {
                            _actDKFchannelindex.SetMomValue("1", false);
                        }
                        break;
                    case DKFChannelMode.CHANNELMODE8:
                        if (actchanvalue < 1 || actchanvalue > 8)
                        {
                            _actDKFchannelindex.SetMomValue("1", false);
                        }
                        break;
                    case DKFChannelMode.CHANNELMODE10:
                        if (actchanvalue < 1 || actchanvalue > 10)
                        {
                            _actDKFchannelindex.SetMomValue("1", false);
                        }
                        break;
                    default:
                        // This branch covers the int.MinValue mode from an out-of-range level, and
                        // any mode not listed above.
                        _actDKFchannelindex.SetMomValue("0", false);
                        break;
                }
            }
        }
    }
}
