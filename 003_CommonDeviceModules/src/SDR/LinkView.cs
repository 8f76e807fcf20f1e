using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR.SDRData;

namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// One direction of a channel: the link block, the channel block and the SAW module block.
    /// The link is taken as a DevParamBlock, so every part's own link block fits.
    /// </summary>
    public class LinkView
    {
        private DevParamBlock _link;
        private ChannelData _channel;
        private DevParamBlock _saw;

        public LinkView(DevParamBlock linkdata, ChannelData channel, DevParamBlock saw)
        {
            _link = linkdata;
            _channel = channel;
            _saw = saw;
        }

        public DevParamBlock Link { get { return _link; } }

        public ChannelData Channel { get { return _channel; } }

        public DevParamBlock Saw { get { return _saw; } }

    }
}
