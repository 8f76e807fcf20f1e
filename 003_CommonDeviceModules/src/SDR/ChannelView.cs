using CommonHelpers;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR.SDRData;

namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// Pairs the uplink and downlink link data, channel data and parameter block for one channel,
    /// and builds one LinkView per direction from them.
    /// </summary>
    public class ChannelView
    {
        private CommandField _channelOffset;
        private DevParamBlock _linkup, _linkdown;
        private ChannelData _channelup, _channeldown;
        private DevParamBlock _sawup, _sawdown;
        private LinkView _uplinkview, _downlinkview;

        public ChannelView(DevParamBlock linkdataup, ChannelData channelup, DevParamBlock sawup, DevParamBlock linkdatadown, ChannelData channeldown, DevParamBlock sawdown)
        {
            _linkup = linkdataup;
            _channelup = channelup;
            _sawup = sawup;

            _linkdown = linkdatadown;
            _channeldown = channeldown;
            _sawdown = sawdown;

            _uplinkview = new LinkView(linkdataup, channelup, sawup);
            _downlinkview = new LinkView(linkdatadown, channeldown, sawdown);

            _channelOffset = new CommandField("Channel Offset", "", "", "", null, "---");
        }

        public CommandField ChannelOffset { get { return _channelOffset; } }
        public DevParamBlock LinkUp { get { return _linkup; } }
        public DevParamBlock LinkDown { get { return _linkdown; } }
        public ChannelData ChannelUp { get { return _channelup; } }
        public ChannelData ChannelDown { get { return _channeldown; } }
        public DevParamBlock SawUp { get { return _sawup; } }
        public DevParamBlock SawDown { get { return _sawdown; } }

        public LinkView UplinkView { get { return _uplinkview; } }
        public LinkView DownlinkView { get { return _downlinkview; } }

        public void RefreshOffsetMode()
        {
            OffsetMode upmodetry = ChannelUp.CurrentOffset;
            OffsetMode dwmodetry = ChannelDown.CurrentOffset;
            // The offset field shows only the uplink offset mode, as its integer value.
            ChannelOffset.MomText = ((int)upmodetry).ToString();
         }

        public bool ChangeTetraDisplay(int displaymode, bool isReversedFreq = false)
        {
            // Display mode 1 shows channel numbers ("Ch"). Any other value shows MHz.
            string displayunit = "MHz";
            if (displaymode == 1)
                displayunit = "Ch";

            // Reversal swaps which direction gets the +10 tag. For example, display mode 1 gives
            // uplink 1 and downlink 11, or uplink 11 and downlink 1 when reversed.
            int modeup = isReversedFreq ? displaymode + 10 : displaymode;
            int modedw = isReversedFreq ? displaymode : displaymode + 10;

            // If either direction has no channel, nothing changes, and the method still returns
            // true.
            if (_uplinkview.Channel != null && _downlinkview.Channel != null)
            {
                _uplinkview.Channel.ChannelInFreq.FieldObject.CustomProp = modeup;
                _uplinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = modeup;

                _downlinkview.Channel.ChannelInFreq.FieldObject.CustomProp = modedw;
                _downlinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = modedw;
                _uplinkview.Channel.ChannelInFreq.FieldObject.Unit = displayunit;
                _uplinkview.Channel.ChannelOutFreq.FieldObject.Unit = displayunit;

                _downlinkview.Channel.ChannelInFreq.FieldObject.Unit = displayunit;
                _downlinkview.Channel.ChannelOutFreq.FieldObject.Unit = displayunit;
            }

            return true;
        }
    }
}
