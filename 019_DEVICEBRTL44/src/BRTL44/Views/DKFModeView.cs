/*
 * Builds the channel-mode view from standalone CommandFields. These are an operating-mode combo
 * with four fixed entries, a filter-mode list whose entries depend on the channel count, a
 * mode-index field, and sixteen per-channel fields whose visibility follows the active mode.
 * ValidateandChangeModesCollection rebuilds the filter-mode list and the map from each
 * DKFChannelMode to its list position. ValidateChannelSettings uses that map to set ModeIndex,
 * writes the mode code into the current, initial or factory value, and clamps the active channel
 * index. Until the first rebuild the map is empty, so every mode index resolves to -1.
 */
using EllaNix;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CommonHelpers;
using ChannelChangedEventArgs = CommonDeviceModules.SDR.ChannelChangedEventArgs;

using static SmallUCLibrary.ParamComboBoxWTabControlWCollection;

namespace DEVICE_BRTL44.BRTL44.Views
{
    public class DKFModeView
    {
        #region Constructor

        /// <summary>
        /// The filter-mode list starts with five entries and an empty index map; the first
        /// ValidateandChangeModesCollection call with at least one mode replaces both.
        /// </summary>
        public DKFModeView()
        {
            _modeIndexes = new ConcurrentDictionary<DKFChannelMode, int>();
            InitFields();
            InitDevModes();
        }

        #endregion

        #region Properties

        public CommandField NotIndMacro => _notIndMacro;

        public CommandField IndMacro => _indMacro;

        public CommandField NotIndOffset => _notIndOffset;

        public CommandField IndOffset => _indOffset;

        public CommandField ActDevMode => _actdevmode;

        public ObservableCollection<ICustomItem> DevModes => _devmodes;

        public ObservableCollection<ChannelMode> DKFModes => _dkfmodes;

        public CommandField ActDKFMode => _actDKFmode;

        public CommandField ModeIndex => _modeIndex;

        public DKFChannelMode ActChannelMode => _actchannelmode;

        public CommandField ActDKFChannelIndex => _actDKFchannelindex;

        public CommandField ActDKFChannelOffset => _actDKFChannelOffset;

        public event EventHandler<ChannelChangedEventArgs> ModeChanged;

        public CommandField BandMode => _bandmode;
        public CommandField Ch1Mode => _ch1mode;
        public CommandField Ch2Mode => _ch2mode;
        public CommandField Ch3Mode => _ch3mode;
        public CommandField Ch4Mode => _ch4mode;
        public CommandField Ch5Mode => _ch5mode;
        public CommandField Ch6Mode => _ch6mode;
        public CommandField Ch7Mode => _ch7mode;
        public CommandField Ch8Mode => _ch8mode;
        public CommandField Ch9Mode => _ch9mode;
        public CommandField Ch10Mode => _ch10mode;
        public CommandField Ch11Mode => _ch11mode;
        public CommandField Ch12Mode => _ch12mode;
        public CommandField Ch13Mode => _ch13mode;
        public CommandField Ch14Mode => _ch14mode;
        public CommandField Ch15Mode => _ch15mode;
        public CommandField Ch16Mode => _ch16mode;

        public int MaxChannelNumber { get; protected set; }

        public bool IsBandSupported { get; protected set; }

        #endregion

        #region Methods

        /// <summary>
        /// The mode of a mode list code: the codes count the modes in order (0 BAND, 1 1Ch, 2 2Ch,
        /// 3 4Ch, 4 8Ch, 5 10Ch), DKFChannelMode's values are channel counts.
        /// </summary>
        public static DKFChannelMode ModeOfCode(int modecode)
        {
            // Codes 6 and 7 map to CHANNELMODE16 and INVALIDMODE; a code below 0 or above 7 throws
            // IndexOutOfRangeException.
            return _modesByCode[modecode];
        }

        /// <summary>
        /// The position in this array is the mode code; ValidateandChangeModesCollection relies on
        /// this to key _modeIndexes.
        /// </summary>
        private static readonly DKFChannelMode[] _modesByCode =
        {
            DKFChannelMode.BANDMODE, DKFChannelMode.CHANNELMODE1, DKFChannelMode.CHANNELMODE2,
            DKFChannelMode.CHANNELMODE4, DKFChannelMode.CHANNELMODE8, DKFChannelMode.CHANNELMODE10,
            DKFChannelMode.CHANNELMODE16, DKFChannelMode.INVALIDMODE
        };

        /// <summary>
        /// Values 0 to 3 sit at list positions 0 to 3, which is how SetDevMode turns a value into
        /// the same display index.
        /// </summary>
        private void InitDevModes()
        {
            _devmodes = new ObservableCollection<ICustomItem>
            {
                new ChannelMode(0, "Ind. Offset"),
                new ChannelMode(1, "Not Ind. Offset"),
                new ChannelMode(2, "Ind. Macro"),
                new ChannelMode(3, "Not Ind. Macro")
            };

        }

        /// <summary>
        /// Returns channel 1's offset mode as is; the dictionary must contain key 1, or a
        /// KeyNotFoundException is thrown.
        /// </summary>
        public OffsetMode ValidateOffsetMode(
            Dictionary<int, OffsetMode> actualOffsetModes)
        {
            var CH1offsetMode = actualOffsetModes[1];

            var elements = actualOffsetModes
                .Where(x => x.Value != CH1offsetMode).ToList();

            return CH1offsetMode;
        }

        /// <summary>
        /// Uses the smaller of the two channel limits. For example, 16 uplink and 8 downlink give 8
        /// and the modes 1Ch, 2Ch, 4Ch and 8Ch, with BAND in front when supported. Limits of 11 to
        /// 16 add code 5 labelled "MAX Ch" instead of "10Ch". A limit of 0, a negative limit or one
        /// above 16 adds no channel modes.
        /// </summary>
        public void ValidateandChangeModesCollection(int maxuplinkchannels,
            int maxdownlinkchannels, bool bandSupported)
        {
            int maxchannelnumber = Math.Min(maxuplinkchannels,
                maxdownlinkchannels);
            MaxChannelNumber = maxchannelnumber;
            IsBandSupported = bandSupported;

            List<ChannelMode> newmodes = new List<ChannelMode>();

            if (bandSupported)
                newmodes.Add(new ChannelMode(0, "BAND"));

            switch (maxchannelnumber)
            {

                case 1:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    break;

                case 2:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    newmodes.Add(new ChannelMode(2, "2Ch"));
                    break;

                case 3:
                case 4:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    newmodes.Add(new ChannelMode(2, "2Ch"));
                    // ModeCode goes up by one per step while the labels double. The code is what
                    // gets turned into a DKFChannelMode (ModeOfCode) for the index map.
                    newmodes.Add(new ChannelMode(3, "4Ch"));
                    break;

                case 5:
                case 6:
                case 7:
                case 8:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    newmodes.Add(new ChannelMode(2, "2Ch"));
                    newmodes.Add(new ChannelMode(3, "4Ch"));
                    newmodes.Add(new ChannelMode(4, "8Ch"));
                    break;

                case 9:
                case 10:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    newmodes.Add(new ChannelMode(2, "2Ch"));
                    newmodes.Add(new ChannelMode(3, "4Ch"));
                    newmodes.Add(new ChannelMode(4, "8Ch"));
                    newmodes.Add(new ChannelMode(5, "10Ch"));
                    break;

                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    newmodes.Add(new ChannelMode(1, "1Ch"));
                    newmodes.Add(new ChannelMode(2, "2Ch"));
                    newmodes.Add(new ChannelMode(3, "4Ch"));
                    newmodes.Add(new ChannelMode(4, "8Ch"));
                    newmodes.Add(new ChannelMode(5, "MAX Ch"));
                    break;

                case 0:
                    break;
            }

            // The list and map are rebuilt only when a count differs or a needed code is missing.
            // A change that keeps the same codes, such as a limit moving from 10 to 12, leaves the
            // old "10Ch" label in place. Codes in newmodes are distinct, so TryAdd never meets a
            // duplicate key.
            if (_dkfmodes != null)
            {
                var overwrite = _dkfmodes.Count != newmodes.Count;

                overwrite = overwrite || newmodes.Count != _modeIndexes.Count;

                foreach (var item in newmodes)
                {
                    var elements = _dkfmodes.Where(
                        x => x.ModeCode == item.ModeCode).ToList();

                    if (elements.Count <= 0)
                        overwrite = true;
                }
                if (overwrite)
                {
                    // Clearing and refilling the ObservableCollection raises change notifications
                    // for bound controls; SyncMode posts this method to the dispatcher.
                    _dkfmodes.Clear();
                    _modeIndexes.Clear();

                    for (int i = 0; i < newmodes.Count; i++)
                    {
                        _dkfmodes.Add(newmodes[i]);
                        _modeIndexes.TryAdd(
                            ModeOfCode(newmodes[i].ModeCode), i);
                    }
                }

            }
        }

        private void InitFields()
        {
            _dkfmodes = new ObservableCollection<ChannelMode>
            {
                new ChannelMode(0, "BAND"),
                new ChannelMode(1, "Ch1"),
                new ChannelMode(2, "Ch2"),
                new ChannelMode(3, "Ch4"),
                new ChannelMode(4, "Ch8")
            };

            // The five mode fields share one config instance, as do the sixteen hidden channel
            // fields and the five operating-mode fields.
            var configBand = new CommandFieldConfig()
                .SetControlVisible(Visibility.Visible)
                .SetDisplayName("Mode");

            _actDKFmode = new CommandField(configBand);
            _actDKFchannelindex = new CommandField(configBand);
            _bandmode = new CommandField(configBand);
            _actDKFChannelOffset = new CommandField(configBand);
            _modeIndex = new CommandField(configBand);

            var configVisible = new CommandFieldConfig()
                .SetControlVisible(Visibility.Hidden);

            _ch1mode = new CommandField(configVisible);
            _ch2mode = new CommandField(configVisible);
            _ch3mode = new CommandField(configVisible);
            _ch4mode = new CommandField(configVisible);
            _ch5mode = new CommandField(configVisible);
            _ch6mode = new CommandField(configVisible);
            _ch7mode = new CommandField(configVisible);
            _ch8mode = new CommandField(configVisible);
            _ch9mode = new CommandField(configVisible);
            _ch10mode = new CommandField(configVisible);
            _ch11mode = new CommandField(configVisible);
            _ch12mode = new CommandField(configVisible);
            _ch13mode = new CommandField(configVisible);
            _ch14mode = new CommandField(configVisible);
            _ch15mode = new CommandField(configVisible);
            _ch16mode = new CommandField(configVisible);

            var configDevMode = new CommandFieldConfig()
                .SetDisplayName("Op. Mode:")
                .SetControlVisible(Visibility.Visible);

            _actdevmode = new CommandField(configDevMode);

            _indMacro = new CommandField(configDevMode);
            _notIndMacro = new CommandField(configDevMode);
            _indOffset = new CommandField(configDevMode);
            _notIndOffset = new CommandField(configDevMode);

        }

        /// <summary>
        /// Negative values are rejected with false. While UpdateCount is positive, the call only
        /// consumes one pending update, leaves the field alone, and still returns true. Otherwise
        /// values 1 to 3 are written as they are and anything else as "0" (5 becomes "0"), and the
        /// display index is set to the position of the matching entry.
        /// </summary>
        public bool SetDevMode(int devmode)
        {
            if (devmode < 0)
                return false;

            if (_actdevmode.UpdateCount > 0)
            {
                _actdevmode.UpdateCount--;
            }
            else
            {
                _actdevmode.MomText = devmode > 0 && devmode < 4 ? devmode
                    .ToString() : "0";
                for (int i = 0; i < _devmodes.Count; i++)
                {
                    if (_actdevmode.MomText == _devmodes[i].SelectValue.ToString()
                        && ActDevMode.MomDisplayText != i.ToString())
                    {
                        ActDevMode.MomDisplayText = i.ToString();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// valuetype 0 updates the current value, field visibility, mode index and channel index; 1
        /// writes only the initial text, and 2 only the factory text.
        /// </summary>
        public void ValidateChannelSettings(int maxuplinkchannels,
            int maxdownlinkchannels, DKFMode actmode,
            int actchannelnumber, int valuetype = 0,
            bool autorefresh = true, bool forcerefresh = false)

        {
            // Returns -1 for a mode that has no entry in the current list.
            int GetModeIndex(DKFChannelMode mode)
            {
                if (_modeIndexes.TryGetValue(mode, out int index))
                    return index;

                return -1;
            }

            int maxchannelnumber = Math.Min(maxuplinkchannels,
                maxdownlinkchannels);

            int maxchnumber = 0;

            // Turns the channel count into a step: 0 or 1 → 0, 2 → 1, 3–4 → 2, 5–8 → 3, 9–10 → 4.
            // Everything else, including negative counts, → 5.
            switch (maxchannelnumber)
            {
                case 0:
                case 1:
                    maxchnumber = 0;
                    break;
                case 2:
                    maxchnumber = 1;
                    break;
                case 3:
                case 4:
                    maxchnumber = 2;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    maxchnumber = 3;
                    break;
                case 9:
                case 10:
                    maxchnumber = 4;
                    break;
                default:
                    maxchnumber = 5;
                    break;
            }

            maxchannelnumber = maxchnumber;

            // The requested channel step is capped at the device step. For example, limits 8 and
            // 16 give step 3, so a request of 4 becomes 3.
            int chnumber = (actchannelnumber > maxchannelnumber) ?
                maxchannelnumber : actchannelnumber;

            if (valuetype == 0)
            {
                // In the default (zero) mode, channel fields are shown in groups: 1 from step 0, 2
                // from step 1, 3–4 from step 2, 5–8 from step 3, 9–10 from step 4. Fields 11–16
                // are shown only when the capped step is at least 4 and the device step is 5. With
                // chnumber 3, channels 1 to 8 are shown and 9 to 16 hidden; a negative chnumber
                // hides all sixteen.
                if (actmode == default(DKFMode))
                {
                    _bandmode.ControlVisible = Visibility.Hidden;

                    _ch1mode.ControlVisible = chnumber < 0
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch2mode.ControlVisible = chnumber < 1
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch3mode.ControlVisible = chnumber < 2
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch4mode.ControlVisible = chnumber < 2
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch5mode.ControlVisible = chnumber < 3
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch6mode.ControlVisible = chnumber < 3
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch7mode.ControlVisible = chnumber < 3
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch8mode.ControlVisible = chnumber < 3
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch9mode.ControlVisible = chnumber < 4
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch10mode.ControlVisible = chnumber < 4
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch11mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch12mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch13mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch14mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch15mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                    _ch16mode.ControlVisible = chnumber < 4 || maxchnumber < 5
                        ? Visibility.Hidden : Visibility.Visible;
                }
                else if (actmode == DKFMode.BANDMODE)
                {
                    // Band mode shows only the band field and hides all sixteen channel fields.
                    // Any other mode leaves visibility untouched.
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
                    _ch11mode.ControlVisible = Visibility.Hidden;
                    _ch12mode.ControlVisible = Visibility.Hidden;
                    _ch13mode.ControlVisible = Visibility.Hidden;
                    _ch14mode.ControlVisible = Visibility.Hidden;
                    _ch15mode.ControlVisible = Visibility.Hidden;
                    _ch16mode.ControlVisible = Visibility.Hidden;
                }
            }

            // The written codes match the positions in _modesByCode, so "1" is CHANNELMODE1 and
            // "5" is CHANNELMODE10. Modes other than band and the default write nothing and keep
            // the previous _actchannelmode.
            if (actmode == DKFMode.BANDMODE)
            {
                switch (valuetype)
                {
                    case 0:
                        _actchannelmode = DKFChannelMode.BANDMODE;
                        _actDKFmode.SetMomValue("0", !autorefresh,
                            forcerefresh);
                        break;
                    case 1:
                        _actDKFmode.INITEXT = "0";
                        break;
                    case 2:
                        _actDKFmode.FactoryText = "0";
                        break;
                }
            }
            else if (actmode == default(DKFMode))
            {
                // This switch uses the uncapped requested step, so a request of 5 writes "100"
                // (INVALIDMODE) even though the visibility above used the capped value.
                switch (actchannelnumber)
                {
                    case 0:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE1;
                                _actDKFmode.SetMomValue("1", !autorefresh,
                                    forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "1";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "1";
                                break;
                        }
                        break;
                    case 1:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE2;
                                _actDKFmode.SetMomValue("2", !autorefresh,
                                    forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "2";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "2";
                                break;
                        }
                        break;
                    case 2:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE4;
                                _actDKFmode.SetMomValue("3", !autorefresh,
                                    forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "3";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "3";
                                break;
                        }
                        break;
                    case 3:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE8;
                                _actDKFmode.SetMomValue("4", !autorefresh,
                                    forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "4";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "4";
                                break;
                        }
                        break;
                    case 4:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE10;
                                _actDKFmode.SetMomValue("5", !autorefresh,
                                    forcerefresh);
                                break;
                            case 1:
                                _actDKFmode.INITEXT = "5";
                                break;
                            case 2:
                                _actDKFmode.FactoryText = "5";
                                break;
                        }
                        break;
                    default:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.INVALIDMODE;
                                _actDKFmode.SetMomValue("100", !autorefresh,
                                    forcerefresh);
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
            if (valuetype == 0)
            {
                // The mode's list position goes into ModeIndex. A refresh is forced when the
                // displayed index is negative, for example after an earlier -1 for a mode missing
                // from the list.
                var indexVal = GetModeIndex(_actchannelmode);
                int.TryParse(_modeIndex.MomDisplayText, out int disp);
                _modeIndex.SetMomValue(indexVal.ToString(), !autorefresh,
                    forcerefresh || disp < 0);

                // Keeps the active channel index inside the mode's range. Band and the default
                // case (INVALIDMODE or CHANNELMODE16) force "0", and one channel forces "1". The
                // other modes reset the index to "1" when the current value is out of range, for
                // example 6 under CHANNELMODE4. CHANNELMODE10 accepts values up to 16; code 5
                // covers both the "10Ch" and the "MAX Ch" entries.
                int.TryParse(_actDKFchannelindex.MomText, out int chvalue);

                switch (_actchannelmode)
                {
                    case DKFChannelMode.BANDMODE:
                        _actDKFchannelindex.SetMomValue("0", false);
                        break;
                    case DKFChannelMode.CHANNELMODE1:
                        _actDKFchannelindex.SetMomValue("1", false);
                        break;
                    case DKFChannelMode.CHANNELMODE2:
                        if (chvalue < 1 | chvalue > 2)
                            _actDKFchannelindex.SetMomValue("1", false);

                        break;
                    case DKFChannelMode.CHANNELMODE4:
                        if (chvalue < 1 | chvalue > 4)
                            _actDKFchannelindex.SetMomValue("1", false);

                        break;
                    case DKFChannelMode.CHANNELMODE8:
                        if (chvalue < 1 | chvalue > 8)
                            _actDKFchannelindex.SetMomValue("1", false);

                        break;
                    case DKFChannelMode.CHANNELMODE10:
                        if (chvalue < 1 | chvalue > 16)
                            _actDKFchannelindex.SetMomValue("1", false);
                        break;
                    default:
                        _actDKFchannelindex.SetMomValue("0", false);
                        break;
                }
            }
        }

        #endregion

        #region Fields

        CommandField _notIndMacro;
        CommandField _indMacro;
        CommandField _notIndOffset;
        CommandField _indOffset;

        CommandField _actdevmode;
        ObservableCollection<ICustomItem> _devmodes;

        ObservableCollection<ChannelMode> _dkfmodes;
        /// <summary>
        /// Maps each DKFChannelMode to its position in _dkfmodes; it is filled only when
        /// ValidateandChangeModesCollection rebuilds the list.
        /// </summary>
        protected ConcurrentDictionary<DKFChannelMode, int> _modeIndexes;
        CommandField _actDKFmode;
        CommandField _modeIndex;
        /// <summary>
        /// Set only by ValidateChannelSettings with valuetype 0; it starts as the enum's default
        /// value.
        /// </summary>
        DKFChannelMode _actchannelmode;

        CommandField _actDKFchannelindex;
        CommandField _actDKFChannelOffset;
        CommandField _bandmode;

        CommandField _ch1mode;
        CommandField _ch2mode;
        CommandField _ch3mode;
        CommandField _ch4mode;
        CommandField _ch5mode;
        CommandField _ch6mode;
        CommandField _ch7mode;
        CommandField _ch8mode;
        CommandField _ch9mode;
        CommandField _ch10mode;
        CommandField _ch11mode;
        CommandField _ch12mode;
        CommandField _ch13mode;
        CommandField _ch14mode;
        CommandField _ch15mode;
        CommandField _ch16mode;

        #endregion
    }

}
