using System.Collections.Generic;
using System.Net;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Probes a device over SNMP for serial number and type (the OIDs of 020's DetectMessage); the
    /// device is a BRTS31 when its type contains "RTS31", its BRTS33 variant when it contains "RTS33".
    /// </summary>
    public class DetectMessage : IDetectMessage
    {
        protected SNMPConfig snmpconfig;
        protected SNMPField _devtypefield;
        protected SNMPField _serialfield;
        bool _devfound;
        string _devtype;

        public DetectMessage(CommunicationChannels actchannel, Dictionary<string, string> parameters)
        {
            snmpconfig = SNMPConfig.GetConfig(parameters);
            _devtypefield = new SNMPField("1.3.6.1.4.1.38142.3.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, "", -1, 2, 3000);
            _serialfield = new SNMPField("1.3.6.1.4.1.38142.3.3.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, "", -1, 2, 3000);
            _devfound = false;
        }

        public bool DevFound { get { return _devfound; } }

        /// <summary>
        /// The type text read by the last ExecuteMessage; empty until a device answered.
        /// </summary>
        public string DevType { get { return _devtype ?? string.Empty; } }

        public byte[] GetByteMessage() { return null; }

        public List<CommunicationChannels> GetSupportedChannels() { return new List<CommunicationChannels>() { CommunicationChannels.SNMPV2, CommunicationChannels.SNMPV3 }; }

        public bool ExecuteMessage(Dictionary<string, string> executionparameters, IConnection actConnection)
        {
            _devfound = false;
            _devtype = null;
            if (HelperClass.IpParser(executionparameters["IP"], out IPAddress ip) &&
                _serialfield.TryGetValue(ip, out object serial) && serial.ToString() != string.Empty &&
                _devtypefield.TryGetValue(ip, out object devType))
            {
                _devtype = devType.ToString();
                _devfound = _devtype.Contains("RTS31") || _devtype.Contains("RTS33");
            }
            return _devfound;
        }

        DetectMessageType IDetectMessage.GetMessageType() { return DetectMessageType.EXECUTEABLE; }
    }
}
