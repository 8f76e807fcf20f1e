/*
 * Holds the display fields for the device mode, the DKF mode (band or channel mode), the active
 * channel index and ten per-channel mode fields, plus the list of mode names offered for
 * selection. ValidateandChangeModesCollection rebuilds that list from the smaller of the uplink
 * and downlink channel counts. ValidateChannelSettings uses the same count to decide which
 * per-channel fields are visible, and writes a mode code into the current, initial or factory
 * value of the mode field. After a current-value update it also brings the channel index back into
 * the range of the chosen mode. All fields are created in the constructor and later changed in
 * place.
 */
using EllaNix;
using CommonHelpers;
using DEVICE_BRTL33.BRTL33.ParameterBlocks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DEVICE_BRTL33.BRTL33.Views
{
    public class DKFModeView
    {
        private CommandField _actdevmode;

        /// <summary>
        /// Mode names offered for selection; the methods below refill this same collection instead
        /// of assigning a new one, so anything holding it sees the changes.
        /// </summary>
        private ObservableCollection<string> _dkfmodes;
        private CommandField _actDKFmode;
        /// <summary>
        /// Set only by a current-value update (valuetype 0) in ValidateChannelSettings, and read by
        /// the channel index check at its end; other calls leave the earlier value.
        /// </summary>
        private DKFChannelMode _actchannelmode;
        private CommandField _actDKFchannelindex;
        private CommandField _actDKFChannelOffset;

        /// <summary>
        /// Shown only in band mode, while the ten fields below are shown in channel mode in groups
        /// that grow with the channel count.
        /// </summary>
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
            // Runs first, so the mode list and every field exist before any other method is
            // called.
            InitFields();
        }

        public CommandField ActDevMode { get { return _actdevmode; } }

        public ObservableCollection<string> DKFModes { get { return _dkfmodes; } }

        public CommandField ActDKFMode { get { return _actDKFmode; } }
        public DKFChannelMode ActChannelMode { get { return _actchannelmode; } }
        public CommandField ActDKFChannelIndex { get { return _actDKFchannelindex; } }

        public CommandField ActDKFChannelOffset { get { return _actDKFChannelOffset; } }

        public CommandField BandMode { get { return _bandmode; } }
        public CommandField Ch1Mode { get { return _ch1mode; } }
        public CommandField Ch2Mode { get { return _ch2mode; } }
        public CommandField Ch3Mode { get { return _ch3mode; } }
        public CommandField Ch4Mode { get { return _ch4mode; } }
        public CommandField Ch5Mode { get { return _ch5mode; } }
        public CommandField Ch6Mode { get { return _ch6mode; } }
        public CommandField Ch7Mode { get { return _ch7mode; } }
        public CommandField Ch8Mode { get { return _ch8mode; } }
        public CommandField Ch9Mode { get { return _ch9mode; } }
        public CommandField Ch10Mode { get { return _ch10mode; } }

        /// <summary>
        /// Holds the raw smaller channel count from the last ValidateandChangeModesCollection call,
        /// not the 0 to 4 level used in ValidateChannelSettings.
        /// </summary>
        public int MaxChannelNumber { get; protected set; }

        public OffsetMode ValidateOffsetMode(Dictionary<int, OffsetMode> actualOffsetModes)
        {
            // The dictionary must contain key 1, or the indexer throws KeyNotFoundException; the
            // mode under that key is what gets returned.
            OffsetMode ch1offsetMode = actualOffsetModes[1];
            var invalidvalues = actualOffsetModes.Where(x => x.Value != ch1offsetMode).ToList();
            return ch1offsetMode;
        }

        public void ValidateandChangeModesCollection(int maxuplinkchannels, int maxdownlinkchannels)
        {
            // Both directions must support a channel count, so the smaller limit decides the
            // options. E.g. 6 uplink and 10 downlink channels give 6, which offers BAND, 1Ch, 2Ch,
            // 4Ch and 8Ch.
            int maxchannels = Math.Min(maxuplinkchannels, maxdownlinkchannels);
            MaxChannelNumber = maxchannels;
            List<string> newmodes = new List<string>();
            newmodes.Add("BAND");
            // BAND is always offered. Counts between steps round down to the last full step, and
            // any count above 10 or below 0 falls to the default and offers every option.
            switch (maxchannels)
            {
                case 0:
                    break;
                case 1:
                    newmodes.Add("1Ch");
                    break;
                case 2:
                    newmodes.Add("1Ch");
                    newmodes.Add("2Ch");
                    break;
                case 3:
                case 4:
                    newmodes.Add("1Ch");
                    newmodes.Add("2Ch");
                    newmodes.Add("4Ch");
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    newmodes.Add("1Ch");
                    newmodes.Add("2Ch");
                    newmodes.Add("4Ch");
                    newmodes.Add("8Ch");
                    break;
                case 9:
                case 10:
                default:
                    newmodes.Add("1Ch");
                    newmodes.Add("2Ch");
                    newmodes.Add("4Ch");
                    newmodes.Add("8Ch");
                    newmodes.Add("10Ch");
                    break;
            }

            // The collection is changed only when its size differs or a new name is missing; the
            // same names in another order count as unchanged.
            if (_dkfmodes != null)
            {
                bool dochange = false;
                if (_dkfmodes.Count != newmodes.Count)
                    dochange = true;

                foreach (string nm in newmodes)
                {
                    if (!_dkfmodes.Contains(nm))
                        dochange = true;
                }
                if (dochange)
                {
                    // Clearing and refilling the same ObservableCollection raises Reset and Add
                    // notifications, so bound lists update without a new collection.
                    _dkfmodes.Clear();
                    foreach (string nf in newmodes)
                    {
                        _dkfmodes.Add(nf);
                    }
                }
            }
        }

        private void InitFields()
        {
            // Starting list before the first channel-count check. Its names and size differ from
            // every list built in ValidateandChangeModesCollection, so the first call there always
            // replaces them.
            _dkfmodes = new ObservableCollection<string>();
            _dkfmodes.Add("BAND");
            _dkfmodes.Add("Ch1");
            _dkfmodes.Add("Ch2");
            _dkfmodes.Add("Ch4");
            _dkfmodes.Add("Ch8");

            // The mode, channel index, band and offset fields share one config with display name
            // and ID "Mode", and start visible.
            var fieldconfig = new CommandFieldConfig().SetControlVisible(Visibility.Visible).SetDisplayName("Mode").SetNameID("Mode");
            _actDKFmode = new CommandField(fieldconfig, null, "---");
            _actDKFchannelindex = new CommandField(fieldconfig, null, "---");
            _bandmode = new CommandField(fieldconfig, null, "---");
            _actDKFChannelOffset = new CommandField(fieldconfig, null, "---");

            // Per-channel fields start hidden until ValidateChannelSettings shows them for channel
            // mode.
            fieldconfig = new CommandFieldConfig().SetControlVisible(Visibility.Hidden);
            _ch1mode = new CommandField(fieldconfig, null, "---");
            _ch2mode = new CommandField(fieldconfig, null, "---");
            _ch3mode = new CommandField(fieldconfig, null, "---");
            _ch4mode = new CommandField(fieldconfig, null, "---");
            _ch5mode = new CommandField(fieldconfig, null, "---");
            _ch6mode = new CommandField(fieldconfig, null, "---");
            _ch7mode = new CommandField(fieldconfig, null, "---");
            _ch8mode = new CommandField(fieldconfig, null, "---");
            _ch9mode = new CommandField(fieldconfig, null, "---");
            _ch10mode = new CommandField(fieldconfig, null, "---");

            fieldconfig = new CommandFieldConfig().SetControlVisible(Visibility.Visible);
            _actdevmode = new CommandField(fieldconfig, null, "---");
        }

        public bool SetDevMode(int devmode)
        {
            // Only 1, 2 and 3 are kept; any other value, including 0 and negatives, shows "0". The
            // method always returns true.
            _actdevmode.MomText = devmode > 0 && devmode < 4 ? devmode.ToString() : "0";
            return true;
        }

        public void ValidateChannelSettings(int maxuplinkchannels, int maxdownlinkchannels, DKFMode actmode, int actchannelnumber, int valuetype = 0, bool autorefresh = true, bool forcerefresh = false)
        {
            // The smaller channel count becomes a level from 0 to 4, in steps like those of the
            // option list. 0 or 1 channel gives 0, 2 gives 1, 3 to 4 give 2, 5 to 8 give 3, and
            // anything else gives 4.
            int maxchannels = Math.Min(maxuplinkchannels, maxdownlinkchannels);

            int adjustedchannelcount = 0;
            switch (maxchannels)
            {
                case 1:
                case 0:
                    adjustedchannelcount = 0;
                    break;
                case 2:
                    adjustedchannelcount = 1;
                    break;
                case 3:
                case 4:
                    adjustedchannelcount = 2;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    adjustedchannelcount = 3;
                    break;
                case 9:
                case 10:
                default:
                    adjustedchannelcount = 4;
                    break;
            }

            maxchannels = adjustedchannelcount;

            // The requested level is capped at that limit. E.g. limits of 8 and 6 give level 3, so
            // a request of 4 becomes 3.
            int channelvaluetochange = actchannelnumber > maxchannels ? maxchannels : actchannelnumber;

            // Visibility changes only for current values (valuetype 0); initial and factory
            // updates leave it as it is.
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
                    // Fields are shown in groups by level. Level 0 shows Ch1, 1 adds Ch2, 2 adds
                    // Ch3 and Ch4, 3 adds Ch5 to Ch8, and 4 adds Ch9 and Ch10. A negative level
                    // hides all ten.
                    _ch1mode.ControlVisible = (channelvaluetochange < 0 ? Visibility.Hidden : Visibility.Visible);
                    _ch2mode.ControlVisible = (channelvaluetochange < 1 ? Visibility.Hidden : Visibility.Visible);
                    _ch3mode.ControlVisible = (channelvaluetochange < 2 ? Visibility.Hidden : Visibility.Visible);
                    _ch4mode.ControlVisible = (channelvaluetochange < 2 ? Visibility.Hidden : Visibility.Visible);
                    _ch5mode.ControlVisible = (channelvaluetochange < 3 ? Visibility.Hidden : Visibility.Visible);
                    _ch6mode.ControlVisible = (channelvaluetochange < 3 ? Visibility.Hidden : Visibility.Visible);
                    _ch7mode.ControlVisible = (channelvaluetochange < 3 ? Visibility.Hidden : Visibility.Visible);
                    _ch8mode.ControlVisible = (channelvaluetochange < 3 ? Visibility.Hidden : Visibility.Visible);
                    _ch9mode.ControlVisible = (channelvaluetochange < 4 ? Visibility.Hidden : Visibility.Visible);
                    _ch10mode.ControlVisible = (channelvaluetochange < 4 ? Visibility.Hidden : Visibility.Visible);
                }
            }

            // The mode code comes from the uncapped actchannelnumber: 0 writes "1", 1 writes "2",
            // 2 writes "3", 3 writes "4", 4 writes "5", and any other number writes "100" with
            // INVALIDMODE. valuetype 0 writes the current value and records the channel mode, 1
            // writes INITEXT and 2 writes FactoryText. Any other valuetype writes nothing.
            if (actmode == DKFMode.CHANNELMODE)
            {
                switch (actchannelnumber)
                {
                    case 0:
                        switch (valuetype)
                        {
                            case 0:
                                _actchannelmode = DKFChannelMode.CHANNELMODE1;
                                _actDKFmode.SetMomValue("1", !autorefresh, forcerefresh, true);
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
                                _actDKFmode.SetMomValue("2", !autorefresh, forcerefresh, true);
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
                                _actDKFmode.SetMomValue("3", !autorefresh, forcerefresh, true);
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
                                _actDKFmode.SetMomValue("4", !autorefresh, forcerefresh, true);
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
                                _actDKFmode.SetMomValue("5", !autorefresh, forcerefresh, true);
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
                                _actDKFmode.SetMomValue("100", !autorefresh, forcerefresh, true);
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
            else if (actmode == DKFMode.BANDMODE)
            {
                // Band mode writes code "0" into the target chosen by valuetype. If actmode is
                // neither band nor channel mode, no code is written and _actchannelmode keeps its
                // earlier value.
                switch (valuetype)
                {
                    case 0:
                        _actchannelmode = DKFChannelMode.BANDMODE;
                        _actDKFmode.SetMomValue("0", !autorefresh, forcerefresh, true);
                        break;
                    case 1:
                        _actDKFmode.INITEXT = "0";
                        break;
                    case 2:
                        _actDKFmode.FactoryText = "0";
                        break;
                }
            }

            // After a current-value update, the channel index is kept only if it lies within the
            // chosen mode's channel count. E.g. index 3 is kept in CHANNELMODE4 but becomes "1" in
            // CHANNELMODE2.
            if (valuetype == 0)
            {
                int chnum = 0;
                // If the text is not a number, TryParse leaves chnum at 0, which is outside the
                // range of every channel mode checked below and so resets the index to "1".
                int.TryParse(_actDKFchannelindex.MomText, out chnum);
                switch (_actchannelmode)
                {
                    case DKFChannelMode.BANDMODE:
                        // Band mode and any mode not listed force index "0", and the one-channel
                        // mode always forces "1".
                        _actDKFchannelindex.SetMomValue("0", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE1:
                        _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE2:
                        if (chnum < 1 || chnum > 2)
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE4:
                        if (chnum < 1 || chnum > 4)
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE8:
                        if (chnum < 1 || chnum > 8)
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE10:
                        if (chnum < 1 || chnum > 10)
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    default:
                        _actDKFchannelindex.SetMomValue("0", false, false, true);
                        break;
                }
            }
        }
    }
}
