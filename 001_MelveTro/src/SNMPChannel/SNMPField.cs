using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using MelveTro.SNMPByteChannel;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// One device value at an OID. A channel read puts the received text into FieldValue through
    /// ParseFieldValue; TryGetValue and TrySetValue talk to the device directly with the field's
    /// config, trying retries more times after a timeout.
    /// </summary>
    public class SNMPField : ISNMP
    {
        private readonly string _oid;
        private readonly byte _fieldtype;
        private readonly IConfigSNMP _config;
        private readonly string _displayname;
        private readonly int _index;
        private readonly int _retries;
        private readonly int _timeout;

        public SNMPField(string oid, byte fieldtype, IConfigSNMP config, string displayname = "", int index = -1, int retries = 2, int timeout = 1500)
        {
            _oid = oid;
            _fieldtype = fieldtype;
            _config = config;
            _displayname = displayname;
            _index = index;
            _retries = retries;
            _timeout = timeout;
        }

        public SNMPField(string oid, SnmpType fieldtype, IConfigSNMP config, string displayname = "", int index = -1, int retries = 2, int timeout = 1500)
            : this(oid, (byte)fieldtype, config, displayname, index, retries, timeout)
        {
        }

        /// <summary>
        /// The last value read or set; null until then.
        /// </summary>
        public object FieldValue { get; protected set; }
        public string FieldOID { get { return _oid; } }
        public string FieldDescription { get { return _displayname; } }
        public int FieldIndex { get { return _index; } }

        public SNMPResponsePacket GetValue(IPAddress targetip)
        {
            ISnmpMessage request;
            if (_config.GetSNMPVersion() == SNMPVersions.SNMPv3)
            {
                try
                {
                    var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(_timeout, new IPEndPoint(targetip, _config.GetPort()));
                    request = ChannelSNMPBase.ConfigGetRequest(_config as SNMPConfig, report, new List<ISNMP>() { this });
                }
                catch (System.Exception)
                {
                    return null;
                }
            }
            else
            {
                request = new GetRequestMessage(Messenger.NextRequestId, VersionCode.V2, new OctetString(_config.GetReadCommunity()),
                    new List<Variable>() { new Variable(new ObjectIdentifier(_oid)) });
            }
            return Exchange(request, targetip);
        }

        public SNMPResponsePacket SetValue(IPAddress targetip, object value)
        {
            ISnmpMessage request;
            var vars = new List<Variable>() { new Variable(new ObjectIdentifier(_oid), ChannelSNMPByte.ConvertSendValue(_fieldtype, value)) };
            if (_config.GetSNMPVersion() == SNMPVersions.SNMPv3)
            {
                try
                {
                    var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(_timeout, new IPEndPoint(targetip, _config.GetPort()));
                    request = new SetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(_config.GetUserName()), vars,
                        ChannelSNMPByte.ConfigPrivProvider(_config as SNMPConfig), Messenger.MaxMessageSize, report);
                }
                catch (System.Exception)
                {
                    return null;
                }
            }
            else
            {
                request = new SetRequestMessage(Messenger.NextRequestId, VersionCode.V2, new OctetString(_config.GetWriteCommunity()), vars);
            }
            return Exchange(request, targetip);
        }

        private SNMPResponsePacket Exchange(ISnmpMessage request, IPAddress targetip)
        {
            for (int attempt = 0; attempt <= _retries; attempt++)
            {
                try
                {
                    var registry = new UserRegistry();
                    if (request.Version == VersionCode.V3)
                    {
                        registry.Add(request.Parameters.UserName, request.Privacy);
                    }
                    return new SNMPResponsePacket(request.GetResponse(_timeout, new IPEndPoint(targetip, _config.GetPort()), registry));
                }
                catch (TimeoutException)
                {
                }
                catch (SocketException)
                {
                    return null;
                }
                catch (System.NotSupportedException)
                {
                    return null;
                }
            }
            return null;
        }

        public bool TryGetValue(IPAddress targetip, out object value)
        {
            value = null;
            var response = GetValue(targetip);
            if (response == null || response.ErrorStatus != 0 || response.Variables.Count == 0)
            {
                return false;
            }
            ParseFieldValue(response.Variables[0].Data.ToString());
            value = FieldValue;
            return true;
        }

        public bool TrySetValue(IPAddress targetip, object value)
        {
            var response = SetValue(targetip, value);
            if (response == null || response.ErrorStatus != 0)
            {
                return false;
            }
            ParseFieldValue(value);
            return true;
        }

        public IConfigSNMP GetConfig()
        {
            return _config;
        }

        public byte GetFieldType()
        {
            return _fieldtype;
        }

        public string GetOid()
        {
            return _oid;
        }

        public bool ParseFieldValue(object value)
        {
            FieldValue = value;
            return true;
        }

        public string GetFieldValue()
        {
            return FieldValue?.ToString();
        }

        public string GetFieldDescription()
        {
            return _displayname;
        }
    }
}
