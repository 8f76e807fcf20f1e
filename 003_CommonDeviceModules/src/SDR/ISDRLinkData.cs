/*
 * One link's SNMP block: it exposes its channels, filters them by DKF channel mode, and raises an
 * event when DKF state changes.
 */
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR.SDRData;
using System;
using System.Collections.Generic;

namespace CommonDeviceModules.SDR
{
    public interface ISDRLinkData : ISNMPBlock
    {
        event EventHandler<DKFStateChangedEventArgs> DKFStateChanged;

        IEnumerable<ChannelData> Channels { get; }

        IEnumerable<ChannelData> GetRelatedChannels(DKFChannelMode mode);
    }
}
