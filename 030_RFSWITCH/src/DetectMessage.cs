using System.Collections.Generic;
using System.Net;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using static RF_SWITCH.Mib.Mib.IXVEFEN;

namespace RF_SWITCH
{
    /// <summary>
    /// Probes a device over SNMP for serial number and type (the current-device OIDs of the part's
    /// Mib catalogue, the ones the sibling plug-ins read); the device is the switch when its type
    /// contains "BUSW18", the model the catalogue names.
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        SNMPField _devtypefield;
        SNMPField _serialfield;
        bool _devfound;

        public DetectMessage(CommunicationChannels actchannel, Dictionary<string, string> parameters)
        {
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(parameters);
            _devtypefield = new SNMPField(CurrentDeviceInfo.Oid.ixvefenCurrentDeviceType, 4, snmpconfig, "", -1, 2, 1500);
            _serialfield = new SNMPField(CurrentDeviceInfo.Oid.ixvefenCurrentDeviceSerial, 4, snmpconfig, "", -1, 2, 1500);
        }

        public bool DevFound { get { return _devfound; } }

        public byte[] GetByteMessage() { return null; }

        public List<CommunicationChannels> GetSupportedChannels() { return new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }; }

        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            _devfound = HelperClass.IpParser(executionparameters["IP"], out IPAddress ip)
                && _serialfield.TryGetValue(ip, out object serial) && serial.ToString() != string.Empty
                && _devtypefield.TryGetValue(ip, out object devType) && devType.ToString().Contains("BUSW18");
            return _devfound;
        }

        DetectMessageType IDetectMessage.GetMessageType() { return DetectMessageType.EXECUTEABLE; }
    }
}
