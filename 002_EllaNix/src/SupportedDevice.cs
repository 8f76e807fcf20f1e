/*
 * Pairs a device name with its communication channels; ToString returns only the name.
 */
using MelveTro;
using System.Collections.Generic;

namespace EllaNix
{
    public class SupportedDevice
    {
        public SupportedDevice(string deviceName, List<CommunicationChannels> supportedChannels)
        {
            DeviceName = deviceName;
            // The caller's list is stored by reference, so the caller's later changes show up
            // here.
            SupportedChannels = supportedChannels;
        }
        /// <summary>
        /// Only this class and derived classes can replace these values after construction.
        /// </summary>
        public string DeviceName { get; protected set; }
        public List<CommunicationChannels> SupportedChannels { get; protected set; }

        public override string ToString()
        {
            return DeviceName;
        }
    }
}
