/*
 * Factory contract that builds a parameter object from a device type and serial, with firmware and
 * hardware versions as optional strings.
 */
using EllaNix;

namespace CommonDeviceModules.TetraDKFparameters
{
    public interface IParametersFactory
    {
        IParam CreateDeviceParameters(string deviceType, string DeviceSerial, string firmwareVersion = "", string hardwareVersion = "");
    }
}
