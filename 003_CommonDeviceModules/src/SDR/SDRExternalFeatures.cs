/*
 * Integer ids for two features; being const, their values are compiled into every caller.
 */
namespace CommonDeviceModules.SDR
{
    public static class SDRExternalFeatures
    {
        public const int ExternalUnmute = 10;
        public const int IndependentChannelGain = 20;
    }
}
