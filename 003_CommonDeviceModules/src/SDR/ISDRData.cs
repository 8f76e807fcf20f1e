/*
 * Contract for SDR configuration data that is itself an SNMP block and holds one link-data block
 * each for uplink and downlink. It also enables or disables features by integer id, finds the
 * channels of a given link that relate to a channel mode, reports each link's module type, and
 * exposes capability flags and a maximum band number.
 */
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR.SDRData;
using System.Collections.Generic;

namespace CommonDeviceModules.SDR
{
    public interface ISDRData : ISNMPBlock
    {
        ISDRLinkData UplinkData { get; }
        ISDRLinkData DowninkData { get; }

        void ManageInstalledFeatures();

        bool ModifyFeature(int featureId, bool isEnabled);

        IEnumerable<ChannelData> GetRelatedChannels(LinkID link, DKFChannelMode mode);

        string UplinkModuleType { get; }

        string DownlinkModuleType { get; }

        bool IsSpectrumAnalyzerInstalled { get; }
        bool IsISOLMeasurementInstalled { get; }
        bool IsUnibandSupported { get; }
        bool IsTimedMuteSupported { get; }
        int MaxBandNumber { get; }
    }
}
