using System.Collections.Generic;
using System.Net;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Probes a device over SNMP for serial number and type; the device is a BRNL13 when its type
    /// contains "RNL13".
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        protected SNMPConfig snmpconfig;
        protected SNMPField _devtypefield;
        protected SNMPField _serialfield;
        bool _devfound;

        public DetectMessage(CommunicationChannels actchannel, Dictionary<string, string> parameters)
        {
            snmpconfig = SNMPConfig.GetConfig(parameters);
            _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", SnmpType.OctetString, snmpconfig, "", -1, 2, 1500);
            _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", SnmpType.OctetString, snmpconfig, "", -1, 2, 1500);
            _devfound = false;
        }

        public bool DevFound { get { return _devfound; } }

        public byte[] GetByteMessage() { return null; }

        public List<CommunicationChannels> GetSupportedChannels() { return new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }; }

        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            _devfound = false;
            if (HelperClass.IpParser(executionparameters["IP"], out IPAddress ip) &&
                _serialfield.TryGetValue(ip, out object serial) && serial.ToString() != string.Empty &&
                _devtypefield.TryGetValue(ip, out object devType))
            {
                _devfound = devType.ToString().Contains("RNL13");
            }
            return _devfound;
        }

        DetectMessageType IDetectMessage.GetMessageType() { return DetectMessageType.EXECUTEABLE; }
    }
}
