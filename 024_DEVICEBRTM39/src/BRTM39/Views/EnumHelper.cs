/*
 * Extension method returning the integer value of a DKFChannelMode.
 */
using CommonDeviceModules.SDR;

namespace DEVICE_BRTM39.BRTM39.Views
{
    public static class EnumHelper
    {
        public static int ValueAsint(this DKFChannelMode mode)
        {
            return (int)mode;
        }
    }
}
