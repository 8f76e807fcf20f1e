/*
 * Holds the uplink and downlink sides of one channel together. The constructor stores each
 * direction's link data, channel data and parameter block, and wraps each set in its own LinkView.
 * The methods then push changes into both directions at once: the frequency display unit and type,
 * the adaptive gain state and the offset readout.
 */
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.SDR;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR.SDRData;

namespace DEVICE_BRTM39.BRTM39.Views
{
    public class ChannelView 
    {
        /// <summary>
        /// Both CommandFields start with the text "---". Only ChannelOffset is written in this
        /// class, by RefreshOffsetMode.
        /// </summary>
        private CommandField _channelSupported;
        private CommandField _channelOffset;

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

            // Each LinkView gets exactly the three arguments of its own direction.
            // ChangeTetraDisplay reaches the frequency fields through these LinkViews rather than
            // through the stored data.
            _uplinkview = new LinkView(linkdataup, channelup, sawup);
            _downlinkview = new LinkView(linkdatadown, channeldown, sawdown);


            _channelOffset = new CommandField("Channel Offset", "", "", "", null, "---", System.Windows.Visibility.Visible);
            _channelSupported = new CommandField("Channel Supported",  "", "", "", null, "---", System.Windows.Visibility.Visible);

        }

        public CommandField ChannelSupported { get => _channelSupported; }
        public CommandField ChannelOffset { get => _channelOffset; }
        public DKFLinkData LinkUp { get => _linkup; }
        public DKFLinkData LinkDown { get => _linkdown; }
        public ChannelData ChannelUp { get => _channelup; }
        public ChannelData ChannelDown { get => _channeldown; }
        public DevParamBlock SawUp { get => _sawup; }
        public DevParamBlock SawDown { get => _sawdown; }
        public LinkView UplinkView { get => _uplinkview;}
        public LinkView DownlinkView { get => _downlinkview; }

        public void RefreshOffsetMode()
        {
            // Only the uplink offset reaches the display. It is cast to int and written as the
            // ChannelOffset text.
            var offsetUp = ChannelUp.CurrentOffset;
            var offsetDown = ChannelDown.CurrentOffset;
            this.ChannelOffset.MomText = ((int) offsetUp).ToString();
        }

        /// <summary>
        /// Sets the unit and the type code of the in and out frequency fields in both directions.
        /// Exactly one direction gets displaymode + 10: the downlink normally, the uplink when
        /// isReversedFreq is set. For example, displaymode 1 without reversal gives uplink 1,
        /// downlink 11 and unit "Ch"; any other displaymode uses "MHz". The method returns true on
        /// every call.
        /// </summary>
        public bool ChangeTetraDisplay(int displaymode, bool isReversedFreq)
        {
            string unit = displaymode != 1 ? "MHz" : "Ch";
            int uplinktype = isReversedFreq ? displaymode + 10 : displaymode;
            int downlinktype = isReversedFreq ? displaymode : displaymode + 10;

            _uplinkview.Channel.ChannelInFreq.FieldObject.CustomProp = uplinktype;
            _uplinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = uplinktype;
            _downlinkview.Channel.ChannelInFreq.FieldObject.CustomProp = downlinktype;
            _downlinkview.Channel.ChannelOutFreq.FieldObject.CustomProp = downlinktype;

            _uplinkview.Channel.ChannelInFreq.FieldObject.Unit = unit;
            _uplinkview.Channel.ChannelOutFreq.FieldObject.Unit = unit;
            _downlinkview.Channel.ChannelInFreq.FieldObject.Unit = unit;
            _downlinkview.Channel.ChannelOutFreq.FieldObject.Unit = unit;

            return true;
        }

        public void SetAdaptiveGain(bool adapstate)
        {
            // Only channel data whose runtime type is LocalChannelData takes the gain state. Any
            // other type fails the as-cast and is skipped without error, and each direction is
            // checked on its own.
            var chup = ChannelUp as ParameterBlocks.ChannelParameters.LocalChannelData;
            if (chup != null)
            {
                chup.SetAdaptiveGain(adapstate);
            }

            var chdown = ChannelDown as ParameterBlocks.ChannelParameters.LocalChannelData;
            if (chdown != null)
            {
                chdown.SetAdaptiveGain(adapstate);
            }
        }


    }
}
