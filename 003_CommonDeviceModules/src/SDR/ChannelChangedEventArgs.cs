using System;

namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// Carries the channel number a channel mode was changed to.
    /// </summary>
    public class ChannelChangedEventArgs : EventArgs
    {
        public ChannelChangedEventArgs(int channelNumber)
        {
            this.ChannelNumber = channelNumber;
        }

        public int ChannelNumber { get; protected set; }
    }
}
