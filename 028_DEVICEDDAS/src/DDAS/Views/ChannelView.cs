using DEVICE_DDAS.DDAS.ParameterBlocks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_DDAS.DDAS.Views
{
#if LOCAL_COPY // ChannelView is built in 003 (CommonDeviceModules.SDR)
    /// <summary>
    /// Holds the uplink and downlink data for one channel pair, with one LinkView per direction
    /// built from the same constructor arguments.
    /// </summary>
    public class ChannelView
    {
        private DKFLinkData _linkup;
        private DKFLinkData _linkdown;
        private ChannelData _channelup;
        private ChannelData _channeldown;
        private DevParamBlock _sawup;
        private DevParamBlock _sawdown;

        private LinkView _uplinkview;
        private LinkView _downlinkview;

        public ChannelView(DKFLinkData linkdataup, ChannelData channelup, DevParamBlock sawup, DKFLinkData linkdatadown, ChannelData channeldown, DevParamBlock sawdown)
        {
            _linkup = linkdataup;
            _channelup = channelup;
            _sawup = sawup;
            _linkdown = linkdatadown;
            _channeldown = channeldown;
            _sawdown = sawdown;

            _uplinkview = new LinkView(linkdataup, channelup, sawup);
            _downlinkview = new LinkView(linkdatadown, channeldown, sawdown);
        }

        public DKFLinkData LinkUp { get { return _linkup; } }
        public DKFLinkData LinkDown {  get { return _linkdown; } }

        public ChannelData ChannelUp { get { return _channelup; } }
        public ChannelData ChannelDown {  get { return _channeldown; } }

        public DevParamBlock SawUp { get { return _sawup; } }
        public DevParamBlock SawDown { get { return _sawdown; } }

        public LinkView UplinkView { get { return _uplinkview; } }
        public LinkView DownlinkView { get { return _downlinkview; } }

        /// <summary>
        /// Switches both directions' input and output frequency fields between channel-number and
        /// MHz display. Only 1 selects "Ch"; every other value selects "MHz". Always returns true.
        /// </summary>
        public bool ChangeTetraDisplay(int displaymode)
        {
            String unit = (displaymode == 1) ? "Ch" : "MHz";

            _uplinkview.Channel.ChannelInFreq.FieldObject.CustomProp = (int)displaymode;
            _uplinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = (int)displaymode;

            // Downlink fields get the mode plus 10, so each direction carries its own value for
            // the same mode. Mode 1 gives uplink 1 and downlink 11; mode 2 gives 2 and 12.
            _downlinkview.Channel.ChannelInFreq.FieldObject.CustomProp = (int)displaymode+10;
            _downlinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = (int)displaymode+10;

            _uplinkview.Channel.ChannelInFreq.FieldObject.Unit = unit;
            _uplinkview.Channel.ChannelOutFreq.FieldObject.Unit = unit;

            _downlinkview.Channel.ChannelInFreq.FieldObject.Unit = unit;
            _downlinkview.Channel.ChannelOutFreq.FieldObject.Unit = unit;

            return true;
        }
    }

#endif

    /// <summary>
    /// Holds the fields for the device mode, the band/channel mode, the active channel index and
    /// the per-channel mode fields Ch1–Ch8. It also holds the list of modes offered for selection.
    /// </summary>
    public class DKFModeView
    {
        private CommonHelpers.CommandField _actdevmode;
        private System.Collections.ObjectModel.ObservableCollection<String> _dkfmodes;

        private CommonHelpers.CommandField _actDKFmode;
        private DKFChannelMode _actchannelmode;
        private CommonHelpers.CommandField _actDKFchannelindex;

        //Bandmode and channel modes will be set dynamically according to channel ports
        private CommonHelpers.CommandField _bandmode;
        private CommonHelpers.CommandField _ch1mode;
        private CommonHelpers.CommandField _ch2mode;
        private CommonHelpers.CommandField _ch3mode;
        private CommonHelpers.CommandField _ch4mode;
        private CommonHelpers.CommandField _ch5mode;
        private CommonHelpers.CommandField _ch6mode;
        private CommonHelpers.CommandField _ch7mode;
        private CommonHelpers.CommandField _ch8mode;

        public DKFModeView()
        {
            InitFields();
        }

        public CommonHelpers.CommandField ActDevMode { get { return _actdevmode; } }
        public System.Collections.ObjectModel.ObservableCollection<String> DKFModes { get { return _dkfmodes; } }

        public CommonHelpers.CommandField ActDKFMode { get { return _actDKFmode; } }
        public DKFChannelMode ActChannelMode { get { return _actchannelmode; } }
        public CommonHelpers.CommandField ActDKFChannelIndex {  get { return _actDKFchannelindex; } }

        public CommonHelpers.CommandField BandMode { get {return _bandmode; } }
        public CommonHelpers.CommandField Ch1Mode { get {return _ch1mode; } }
        public CommonHelpers.CommandField Ch2Mode { get {return _ch2mode; } }
        public CommonHelpers.CommandField Ch3Mode { get {return _ch3mode; } }
        public CommonHelpers.CommandField Ch4Mode { get {return _ch4mode; } }
        public CommonHelpers.CommandField Ch5Mode { get {return _ch5mode; } }
        public CommonHelpers.CommandField Ch6Mode { get {return _ch6mode; } }
        public CommonHelpers.CommandField Ch7Mode { get {return _ch7mode; } }
        public CommonHelpers.CommandField Ch8Mode { get {return _ch8mode; } }

        /// <summary>
        /// Rebuilds the offered mode list from the smaller of the uplink and downlink channel
        /// counts, so only modes both directions support are offered. For example, up 8 and down 4
        /// gives BAND, Ch1, Ch2, Ch4. Counts of 0 and 3 leave only BAND, and 5 or more adds Ch8.
        /// </summary>
        public void ValidateandChangeModesCollection(int maxuplinkchannels, int maxdownlinkchannels)
        {
            int minchannels = Math.Min(maxuplinkchannels, maxdownlinkchannels);
            List<String> newlist = new List<string>();
            newlist.Add("BAND");

            switch (minchannels)
            {
                case 0:
                case 3:
                    break;
                case 1:
                    newlist.Add("Ch1");
                    break;
                case 2:
                    newlist.Add("Ch1");
                    newlist.Add("Ch2");
                    break;
                case 4:
                    newlist.Add("Ch1");
                    newlist.Add("Ch2");
                    newlist.Add("Ch4");
                    break;
                default:
                    newlist.Add("Ch1");
                    newlist.Add("Ch2");
                    newlist.Add("Ch4");
                    newlist.Add("Ch8");
                    break;
            }

            if (_dkfmodes != null)
            {
                // The collection is replaced only when its size differs or an entry is missing. An
                // unchanged list then raises no Clear/Add notifications to bound controls.
                bool newcollection = (_dkfmodes.Count != newlist.Count) ? true : false;

                foreach(String s in newlist)
                {
                    if (!_dkfmodes.Contains(s))
                    {
                        newcollection = true;
                    }
                }

                if (newcollection)
                {
                    _dkfmodes.Clear();
                    foreach(String item in newlist)
                    {
                        _dkfmodes.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Starts with the full mode list. The mode, channel-index and band fields start visible,
        /// Ch1–Ch8 start hidden, and every field shows "---" until a value arrives.
        /// </summary>
        private void InitFields()
        {
            _dkfmodes = new System.Collections.ObjectModel.ObservableCollection<String>();
            _dkfmodes.Add("BAND");
            _dkfmodes.Add("Ch1");
            _dkfmodes.Add("Ch2");
            _dkfmodes.Add("Ch4");
            _dkfmodes.Add("Ch8");

            CommonHelpers.CommandFieldConfig cfgActiveDKFMode = new CommonHelpers.CommandFieldConfig()
                .SetControlVisible(System.Windows.Visibility.Visible)
                .SetDisplayName("Mode");

            _actDKFmode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _actDKFchannelindex = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _bandmode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");

            // Reassigning this variable does not touch the fields already built above; they keep
            // the visible config they were given.
            cfgActiveDKFMode = new CommonHelpers.CommandFieldConfig()
                .SetControlVisible(System.Windows.Visibility.Hidden);

            _ch1mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch2mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch3mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch4mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch5mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch6mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch7mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
            _ch8mode = new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");

            cfgActiveDKFMode = new CommonHelpers.CommandFieldConfig()
                .SetControlVisible(System.Windows.Visibility.Visible);

            _actdevmode= new CommonHelpers.CommandField(cfgActiveDKFMode, null, "---");
        }

        /// <summary>
        /// Only 1 to 3 are shown as given; anything else shows "0". For example, 2 shows "2", while
        /// 5 and -1 show "0". Always returns true.
        /// </summary>
        public bool SetDevMode(int devmode)
        {
            _actdevmode.MomText = ((devmode > 0) && (devmode <  4)) ?  devmode.ToString() : "0";
            return true;
        }

        /// <summary>
        /// valuetype selects the target. 0 sets the momentary mode and updates visibility and
        /// channel index, 1 sets the init text, and 2 sets the factory text. Mode codes are BAND
        /// "0", Ch1 "1", Ch2 "2", Ch4 "3", Ch8 "4" and anything else "100".
        /// </summary>
        public void ValidateChannelSettings(int maxuplinkchannels, int maxdownlinkchannels, DKFMode actmode, int actchannelnumber, int valuetype = 0, bool autorefresh = true, bool forcerefresh = false)
        {
            int minchannels = Math.Min(maxuplinkchannels, maxdownlinkchannels);
            int minindex = 0;

            // Turns the smaller channel count into the highest allowed mode index: 0–1 gives 0
            // (Ch1), 2 gives 1 (Ch2), 3–4 gives 2 (Ch4), and 5 or more gives 3 (Ch8).
            switch(minchannels)
            {
                case 0:
                case 1:
                    minindex = 0;
                    break;
                case 2:
                    minindex = 1;
                    break;
                case 3:
                case 4:
                    minindex = 2;
                    break;
                default:
                    minindex = 3;
                    break;
            }
            minchannels = minindex;

            // Caps the requested index at that maximum. For example, a request of 3 with 4
            // channels becomes 2.
            int validatedchno = (actchannelnumber > minchannels) ? minchannels : actchannelnumber;

            if (valuetype == 0)
            {
                if (actmode == DKFMode.CHANNELMODE)
                {
                    BandMode.ControlVisible = System.Windows.Visibility.Hidden;
                    // Index 0 shows Ch1, 1 shows Ch1–Ch2, 2 shows Ch1–Ch4 and 3 shows all eight. A
                    // negative index hides them all.
                    Ch1Mode.ControlVisible = (validatedchno < 0) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch2Mode.ControlVisible = (validatedchno < 1) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch3Mode.ControlVisible = (validatedchno < 2) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch4Mode.ControlVisible = (validatedchno < 2) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch5Mode.ControlVisible = (validatedchno < 3) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch6Mode.ControlVisible = (validatedchno < 3) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch7Mode.ControlVisible = (validatedchno < 3) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    Ch8Mode.ControlVisible = (validatedchno < 3) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                }
                else if (actmode == DKFMode.BANDMODE)
                {
                    BandMode.ControlVisible = System.Windows.Visibility.Visible;
                    Ch1Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch2Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch3Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch4Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch5Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch6Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch7Mode.ControlVisible = System.Windows.Visibility.Hidden;
                    Ch8Mode.ControlVisible = System.Windows.Visibility.Hidden;
                }
            }

            // If actmode is neither band nor channel mode, _actchannelmode keeps its previous
            // value for the index step below.
            if (actmode == DKFMode.BANDMODE)
            {
                switch (valuetype)
                {
                    case 1:
                        _actDKFmode.INITEXT = "0";
                        break;
                    case 2:
                        _actDKFmode.FactoryText = "0";
                        break;
                    case 0:
                        _actchannelmode = DKFChannelMode.BANDMODE;
                        _actDKFmode.SetMomValue("0", !autorefresh, forcerefresh, true);
                        break;
                }
            }
            else if (actmode == DKFMode.CHANNELMODE)
            {
                switch (actchannelnumber)
                {
                    case 0:
                        switch(valuetype)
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

            // Runs after the mode switch so it sees the mode just set. A failed parse leaves 0,
            // which is out of range for multi-channel modes and so resets the index to "1".
            if (valuetype == 0)
            {
                int channelindex = 0;
                int.TryParse(_actDKFchannelindex.MomText, out channelindex);

                switch (_actchannelmode)
                {
                    case DKFChannelMode.BANDMODE:
                        _actDKFchannelindex.SetMomValue("0", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE1:
                        _actDKFchannelindex.SetMomValue("1", false, false, true);
                        break;
                    case DKFChannelMode.CHANNELMODE2:
                        // In multi-channel modes, a current index inside 1..n is kept and anything
                        // else becomes 1. For example, index 3 survives in Ch4 mode but resets in
                        // Ch2 mode.
                        if ((channelindex < 1) | (channelindex > 2))
                        {
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        }
                        break;
                    case DKFChannelMode.CHANNELMODE4:
                        if ((channelindex < 1) | (channelindex > 4))
                        {
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        }
                        break;
                    case DKFChannelMode.CHANNELMODE8:
                        if ((channelindex < 1) | (channelindex > 8))
                        {
                            _actDKFchannelindex.SetMomValue("1", false, false, true);
                        }
                        break;
                    default:
                        _actDKFchannelindex.SetMomValue("0", false, false, true);
                        break;
                }
            }
        }

    }

#if LOCAL_COPY // LinkView is built in 003 (CommonDeviceModules.SDR)
    public class LinkView
    {
        private DKFLinkData _link;
        private ChannelData _channel;
        private DevParamBlock _saw;

        public LinkView(DKFLinkData linkdata, ChannelData channel, DevParamBlock saw)
        {
            _link = linkdata;
            _channel = channel;
            _saw = saw;
        }

        public DKFLinkData Link { get { return _link; } }

        public ChannelData Channel { get { return _channel; } }

        public DevParamBlock Saw { get { return _saw; } }

    }
#endif
}
