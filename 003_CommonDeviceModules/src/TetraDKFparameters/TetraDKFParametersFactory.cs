/*
 * A device-parameter factory whose CreateDeviceParameters returns null for every device type and
 * version; a null deviceType makes the Contains call throw NullReferenceException.
 */
namespace CommonDeviceModules.TetraDKFparameters
{
    using System.Diagnostics.CodeAnalysis;
    using EllaNix;
    using CommonDeviceModules.Support;

    public class TetraDKFParametersFactory
    {
        public IParam CreateDeviceParameters(string deviceType, string DeviceSerial, string firmwareVersion = "", string hardwareVersion = "")
        {
            deviceType.Contains("");

            return null;
        }
    }
}
