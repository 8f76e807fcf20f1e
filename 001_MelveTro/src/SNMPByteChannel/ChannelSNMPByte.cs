/*
 * Turns lists of SNMP fields into get requests and decodes raw SNMP packets. Reads enter through
 * ConvertReadRequest, which picks the version from an SNMPConfig built from the connection
 * parameters. For v2c it returns encoded bytes, which the caller can pass to Sendrequest and from
 * there to the supplied delegate. For v3 it runs discovery and the get over the network itself and
 * writes the results straight into the ISNMP fields. Static helpers build privacy providers,
 * convert values to SNMP data by type tag, join OIDs, and classify or flatten packets; the two
 * instance parsers share one user registry.
 */
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace MelveTro.SNMPByteChannel
{
    public class ChannelSNMPByte
    {
        /// <summary>
        /// Holds a received report message with its arrival time and sender; GetReportMessage reads
        /// it through _lastReport.
        /// </summary>
        protected class ReportCache
        {
            public ReportMessage Report { get; protected set; }
            public DateTime ReceiveTime { get; protected set; }
            public IPEndPoint ReceivedFrom { get; protected set; }
        }

        /// <summary>
        /// Pairs a list of fields with a callback that takes that list; the setters are protected,
        /// so only this type or a subclass can assign them.
        /// </summary>
        public class SNMPOperationRequest
        {
            public List<ISNMP> fields { get; protected set; }
            public Action<List<ISNMP>> callback { get; protected set; }
        }

        /// <summary>
        /// Public string constants for the SNMP connection settings, such as port, IP, version,
        /// communities, v3 user, keys and protocols. They also hold the option strings MD5, DES,
        /// AES and SHA1 and the security level codes NANP, ANP and AP.
        /// </summary>
        public const string SNMPPort = "PORT";
        public const string SNMPIPAddress = "IP";
        public const string SNMPVersion = "SNMPVERSION";
        public const string SNMPReadCommunity = "READCOMMUNITY";
        public const string SNMPWriteCommunity = "WRITECOMMUNITY";
        public const string SNMPUser = "SNMPUSER";
        public const string SNMPPriv = "SNMPPRIV";
        public const string SNMPAuth = "SNMPAUTH";
        public const string SNMPPrivProtocol = "SNMPPRIVPROT";
        public const string SNMPAuthProtocol = "SNMPAUTHPROT";
        public const string ModeMD5 = "MD5";
        public const string ModeDES = "DES";
        public const string ModeAES = "AES";
        public const string ModeSHA1 = "SHA1";
        public const string SNMPSecurity = "SNMPSECURITY";
        public const string SNMPNoAuthNoPriv = "NANP";
        public const string SNMPAuthNoPriv = "ANP";
        public const string SNMPAuthPriv = "AP";

        /// <summary>
        /// Settings given to the constructor; every SNMPConfig.GetConfig call in this class is
        /// built from this dictionary, so the version, communities, credentials, IP and port all
        /// come from here.
        /// </summary>
        Dictionary<string, string> _connectionParameters;
        private ReportCache _lastReport;
        /// <summary>
        /// Registry handed to MessageFactory.ParseMessages by both instance ParseResponse
        /// overloads; it starts empty in the constructor.
        /// </summary>
        private UserRegistry userRegistry;
        /// <summary>
        /// Field lists waiting for values, keyed by SNMP request id; HandleResponse looks up
        /// incoming responses here.
        /// </summary>
        ConcurrentDictionary<int, List<ISNMP>> _pendingGetRequests = new ConcurrentDictionary<int, List<ISNMP>>();
        /// <summary>
        /// Delegate through which Sendrequest pushes encoded bytes; when it is null, Sendrequest
        /// returns false.
        /// </summary>
        private Func<byte[], bool> _sendData;
        private Func<byte[], byte[]> _sendAndWaitForResponse;

        /// <summary>
        /// Stores the settings and the send delegate and creates an empty registry; nothing is
        /// validated and no network activity happens here.
        /// </summary>
        public ChannelSNMPByte(Dictionary<string, string> connectionParameters, Func<byte[], bool> sendData)
        {
            _connectionParameters = connectionParameters;
            _sendData = sendData;
            userRegistry = new UserRegistry();
        }

        /// <summary>
        /// Only request ids found in _pendingGetRequests are handled. Entries stay in the
        /// dictionary after handling. OIDs are compared as dotted strings, a leading dot ignored.
        /// </summary>
        private void HandleResponse(ISnmpMessage message)
        {
            // The PDU's request id links a response to the field list registered under it;
            // responses with unknown ids change nothing.
            int reqid = message.Pdu().RequestId.ToInt32();
            if (_pendingGetRequests.ContainsKey(reqid))
            {
                if (_pendingGetRequests.TryGetValue(reqid, out var pendingFields))
                {
                    foreach (var received in message.Pdu().Variables)
                    {
                        // Each received variable goes, as its Data text, to the first pending
                        // field with the same OID. For example, a field with OID
                        // .1.3.6.1.2.1.1.5.0 matches a received id of 1.3.6.1.2.1.1.5.0 once
                        // TrimStart has removed the dot.
                        pendingFields.Where(x => x.GetOid().TrimStart('.') == received.Id.ToString()).FirstOrDefault().ParseFieldValue(received.Data.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Parses every message in the buffer with the shared registry and switches on its type
        /// code, but takes no action for any type. The method returns false whenever it returns,
        /// and parse errors from MessageFactory are not caught.
        /// </summary>
        public bool ParseResponse(byte[] data)
        {
            var messages = MessageFactory.ParseMessages(data, userRegistry);
            foreach (var message in messages)
            {
                var type = message.TypeCode();
                switch (type)
                {
                    case (SnmpType)SNMPPduType.Response:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Hands the bytes to the send delegate and returns its result, or false when no delegate
        /// was given.
        /// </summary>
        public bool Sendrequest(byte[] data)
        {
            bool ret = false;
            if (_sendData != null)
            {
                ret = _sendData(data);
            }
            return ret;
        }

        /// <summary>
        /// Each item is cast to ISNMP with as, and the version read from SNMPConfig decides the
        /// result. v2c returns the encoded GetRequest bytes for sending. v3 runs the whole exchange
        /// inside ConvertGetRequestV3, puts the values into the fields and returns null. v1, any
        /// other version, or a null list also give null, and datareaded is always null.
        /// </summary>
        public byte[] ConvertReadRequest(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            datareaded = null;
            if (datatoread != null)
            {
                List<ISNMP> fieldlist = new List<ISNMP>();
                foreach (var item in datatoread)
                {
                    var snmpitem = item as ISNMP;
                    fieldlist.Add(snmpitem);
                }

                SNMPConfig config = SNMPConfig.GetConfig(_connectionParameters);

                switch (config.GetSNMPVersion())
                {
                    case SNMPVersions.SNMPv2c:
                        return ConvertGetRequestV2(fieldlist, null, readparameters);
                    case SNMPVersions.SNMPv3:
                        return ConvertGetRequestV3(fieldlist, config.GetIP());
                }
            }
            return null;
        }

        /// <summary>
        /// Works like the other overload but reports, through packetType, the type code of the last
        /// message in the buffer, and returns true when at least one message parsed. With no
        /// messages, packetType stays SnmpType.Null and the result is false.
        /// </summary>
        public bool ParseResponse(byte[] data, out SnmpType packetType)
        {
            packetType = SnmpType.Null;
            IList<ISnmpMessage> messages = MessageFactory.ParseMessages(data, userRegistry);
            if ((messages != null) && (messages.Count > 0))
            {
                foreach (var current in messages)
                {
                    packetType = current.TypeCode();
                    var type = current.TypeCode();
                    switch (type)
                    {
                        case (SnmpType)SNMPPduType.Response:
                            break;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a v2c GetRequest with one empty-valued Variable per field OID, in list order, and
        /// the configured read community. The request id comes from Messenger.NextMessageId. Any
        /// exception while creating or encoding the message is swallowed, and the result is then
        /// null.
        /// </summary>
        private byte[] ConvertGetRequestV2(List<ISNMP> fieldlist, params object[] parameters)
        {

            byte[] ret = null;
            List<Variable> vars = new List<Variable>();
            foreach (var item in fieldlist)
            {
                vars.Add(new Variable(new ObjectIdentifier(item.GetOid())));
            }


            var actconfig = SNMPConfig.GetConfig(_connectionParameters);
            try
            {
                var messagebase = new GetRequestMessage(Messenger.NextMessageId, VersionCode.V2, new OctetString(actconfig.GetReadCommunity()), vars);
                ret = messagebase.ToBytes();
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        /// <summary>
        /// Builds a v3 GetRequest with fresh message and request ids, the configured user name, the
        /// provider from ConfigPrivProvider and the library's maximum message size. The discovery
        /// report supplies the agent engine data that an SNMPv3 request must carry. A null config
        /// gives null.
        /// </summary>
        internal static GetRequestMessage ConfigGetRequestv3(SNMPConfig actconfig, ReportMessage report, List<Variable> fields)
        {
            GetRequestMessage ret = null;
            if (actconfig != null)
            {
                IPrivacyProvider privacyprov = ConfigPrivProvider(actconfig);
                ret = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId,
                    new OctetString(actconfig.GetUserName()), fields, privacyprov, Messenger.MaxMessageSize, report);
            }
            return ret;
        }

        /// <summary>
        /// The security level overrides the per-protocol settings: AuthNoPriv drops privacy,
        /// NoAuthNoPriv drops both, and AuthPriv keeps what is configured. For example, AuthNoPriv
        /// with SHA1 and AES set gives a DefaultPrivacyProvider around a SHA1 provider, so messages
        /// are authenticated but not encrypted. A null config gives null.
        /// </summary>
        internal static IPrivacyProvider ConfigPrivProvider(SNMPConfig actconfig)
        {
            if (actconfig != null)
            {
                var authtype = actconfig.GetAuthType();
                var privtype = actconfig.GetPrivType();
                switch (actconfig.GetAuthMode())
                {
                    case SNMPv3Security.AuthNoPriv:
                        privtype = SNMPv3PrivModes.None;
                        break;
                    case SNMPv3Security.NoAuthNoPriv:
                        authtype = SNMPv3AuthModes.None;
                        privtype = SNMPv3PrivModes.None;
                        break;
                    default:
                        break;
                }

                // Only MD5 and SHA1 build an authentication provider from the auth key; any other
                // mode leaves auth null.
                IAuthenticationProvider auth;
                switch (authtype)
                {
                    case SNMPv3AuthModes.MD5:
                        auth = new MD5AuthenticationProvider(new OctetString(actconfig.GetAuthKey()));
                        break;
                    case SNMPv3AuthModes.SHA1:
                        auth = new SHA1AuthenticationProvider(new OctetString(actconfig.GetAuthKey()));
                        break;

                    default:
                        auth = null;
                        break;
                }
                // DES and AES wrap the chosen auth provider, which may be null, together with the
                // privacy key; every other privacy mode falls back to DefaultPrivacyProvider
                // around auth.
                IPrivacyProvider privacyProvider;
                switch (privtype)
                {
                    case SNMPv3PrivModes.DES:
                        privacyProvider = new DESPrivacyProvider(new OctetString(actconfig.GetPrivKey()), auth);
                        break;
                    case SNMPv3PrivModes.AES:
                        privacyProvider = new AESPrivacyProvider(new OctetString(actconfig.GetPrivKey()), auth);
                        break;
                    default:
                        privacyProvider = new DefaultPrivacyProvider(auth);
                        break;
                }

                return privacyProvider;
            }
            return null;
        }

        /// <summary>
        /// Reuses the cached report only while it is less than 100 ms old: one received 80 ms ago
        /// is returned, one from 150 ms ago gives null, and with no cache the result is null.
        /// endPoint plays no part in the choice.
        /// </summary>
        private ReportMessage GetReportMessage(IPEndPoint endPoint)
        {
            if (_lastReport != null && (DateTime.Now - _lastReport.ReceiveTime).TotalMilliseconds < 100)
            {
                return _lastReport.Report;
            }
            return null;
        }

        /// <summary>
        /// Runs discovery on the configured port with a 3000 ms timeout, then the get with a 1500 ms timeout.
        /// Values go into the fields. The result is always null.
        /// </summary>
        private byte[] ConvertGetRequestV3(List<ISNMP> fieldlist, IPAddress targetip)
        {
            try
            {
                // Discovery asks the agent for its engine data. If it fails or times out within
                // 3000 ms, report stays null, no get is sent and the fields keep their old values.
                var act = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu);
                int port = SNMPConfig.GetConfig(_connectionParameters).GetPort();
                ReportMessage report = null;
                try
                {
                    report = act.GetResponse(3000, new IPEndPoint(targetip, port));
                }
                catch (Exception ex)
                {
                    report = null;
                }

                if (report != null)
                {
                    // The field list is wrapped in a one-element list, so this loop body runs once
                    // for the whole list.
                    foreach (var field in new List<List<ISNMP>>() { fieldlist })
                    {
                        List<Variable> vars = new List<Variable>();
                        foreach (var item in field)
                        {
                            vars.Add(new Variable(new ObjectIdentifier(item.GetOid())));
                        }
                        var message = ConfigGetRequestv3(SNMPConfig.GetConfig(_connectionParameters), report, vars);
                        try
                        {
                            var response = message.GetResponse(1500, new IPEndPoint(targetip, port));
                            // A non-zero error index fails the whole request. Retrying each field
                            // in a call of its own, each with a new discovery, lets the fields
                            // that resolve still get values. A single field is set to the text
                            // Null instead, so the retry goes at most one level deep.
                            if (response.Pdu().ErrorIndex.ToInt32() != 0)
                            {
                                //flat parse
                                if (field.Count>1)
                                {
                                    foreach (var item in field)
                                    {
                                        ConvertGetRequestV3(new List<ISNMP>() { item }, targetip);
                                    }
                                }
                                else
                                {
                                    field[0].ParseFieldValue("Null");
                                }
                            }
                            else
                            { //parse one for one
                                // Values are matched to fields by position, not by OID; fields
                                // beyond the number of returned variables keep their old values.
                                for (int i = 0; i < field.Count; i++)
                                {
                                    if (response.Variables().Count > i)
                                    {
                                        string valuevalue = "";
                                        if (response.Variables()[i].Data.TypeCode == SnmpType.OctetString)
                                        {
                                            try
                                            {
                                                valuevalue = System.Text.Encoding.UTF8.GetString(response.Variables()[i].Data.ToBytes()).Trim();
                                                valuevalue = new string(valuevalue.Where(c => !char.IsControl(c)).ToArray());
                                            }
                                            catch (Exception ex)
                                            {
                                                valuevalue = response.Variables()[i].Data.ToString();
                                            }
                                        }
                                        else
                                        {
                                            valuevalue = response.Variables()[i].Data.ToString();
                                        }
                                        field[i].ParseFieldValue(valuevalue);
                                    }
                                }
                            }
                        }
                        catch (SocketException ex)
                        {
                            // Socket errors and timeouts end the call at once with null and leave
                            // the fields untouched, without the per-field retry.
                            return null;
                        }
                        catch (Lextm.SharpSnmpLib.Messaging.TimeoutException ex)
                        {
                            return null;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure takes the same path as a non-zero error index: a
                            // per-field retry when there are several fields, the text Null for a
                            // single one.
                            if (field.Count > 1)
                            {
                                foreach (var item in field)
                                {
                                    ConvertGetRequestV3(new List<ISNMP>() { item }, targetip);
                                }
                            }
                            else
                            {
                                field[0].ParseFieldValue("Null");
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        /// <summary>
        /// Joins two dotted OIDs by parsing each into numeric arcs and appending the second list to
        /// the first; for example, 1.3.6.1.2.1 and 1.1.0 give 1.3.6.1.2.1.1.1.0.
        /// </summary>
        public static string ConcatOids(string oid1, string oid2)
        {
            uint[] parts1 = Lextm.SharpSnmpLib.ObjectIdentifier.Convert(oid1);
            uint[] parts2 = Lextm.SharpSnmpLib.ObjectIdentifier.Convert(oid2);
            uint[] array = new uint[parts1.Length + parts2.Length];
            int index = 0;
            foreach(uint part in parts1)
            {
                array[index] = part;
                index++;
            }
            foreach (uint part in parts2)
            {
                array[index] = part;
                index++;
            }
            var val = new ObjectIdentifier(array);
            return val.ToString();
        }

        /// <summary>
        /// Maps a value to SNMP data by its BER type tag: 0x02 Integer32, 0x04 OctetString, 0x05
        /// Null, 0x06 ObjectIdentifier, 0x40 IP, 0x42 Gauge32, 0x43 TimeTicks and 0x82
        /// EndOfMibView. Any other tag gives null.
        /// </summary>
        internal static ISnmpData ConvertSendValue(byte vartype,object fieldvalue)
        {
            ISnmpData ret = null;
            double tmp = 0;
            switch (vartype)
            {
                case 0x42:
                    // Numbers are parsed with the invariant culture and NumberStyles.Number, which
                    // accepts a sign, thousands separators and a decimal point, and the cast then
                    // truncates them: "1,234.9" becomes 1234. Text that does not parse throws
                    // InvalidCastException, as do the Integer32 and TimeTicks branches.
                    if (double.TryParse(fieldvalue.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out tmp))
                    {
                        ret = new Lextm.SharpSnmpLib.Gauge32((uint)tmp);
                    }
                    else
                    {
                        throw new InvalidCastException("Invalid uinteger format");
                    }
                    break;
                case 0x02:
                    if (double.TryParse(fieldvalue.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out tmp))
                    {
                        ret = new Lextm.SharpSnmpLib.Integer32((int)tmp);
                    }
                    else
                    {
                        throw new InvalidCastException("Invalid integer format");
                    }
                    break;
                case 0x40:
                    ret = new Lextm.SharpSnmpLib.IP(fieldvalue.ToString());
                    break;
                case 0x05:
                    // The Null tag does not read fieldvalue.
                    ret = new Lextm.SharpSnmpLib.Null();
                    break;
                case 0x04:
                    // A byte array is kept as raw octets; any other value is first turned into
                    // text through ToString.
                    if (fieldvalue.GetType() == typeof(byte[]))
                    {
                        ret = new Lextm.SharpSnmpLib.OctetString(fieldvalue as byte[]);
                    }
                    else
                    {
                        ret = new Lextm.SharpSnmpLib.OctetString(fieldvalue.ToString());
                    }
                    break;
                case 0x06:
                    ret = new Lextm.SharpSnmpLib.ObjectIdentifier(fieldvalue.ToString());
                    break;
                case 0x43:
                    if (double.TryParse(fieldvalue.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out tmp))
                    {
                        ret = new Lextm.SharpSnmpLib.TimeTicks((uint)tmp);
                    }
                    else
                    {
                        throw new InvalidCastException("Invalid timeticks format");
                    }
                    break;
                default:
                    if (vartype == 0x82)
                    {
                        ret = new Lextm.SharpSnmpLib.EndOfMibView();
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Flattens every variable in the packet into a map from OID text to value text, using a
        /// fresh empty UserRegistry rather than the channel's. When an OID repeats, the first value
        /// is kept. Any parse error is swallowed, and the entries gathered before it are returned,
        /// possibly none.
        /// </summary>
        public static Dictionary<string, string> ParsePacket(byte[] data)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            try
            {
                var messages = MessageFactory.ParseMessages(data, new UserRegistry());
                foreach (var message in messages)
                {
                    foreach (var variable in message.Variables())
                    {
                        if (!ret.ContainsKey(variable.Id.ToString()))
                        {
                            ret.Add(variable.Id.ToString(), variable.Data.ToString());
                        }
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        /// <summary>
        /// True when any message in the buffer has the Trap or V2Trap type code. The values are
        /// compared as ints because SNMPPduType and the library's SnmpType are separate enums. An
        /// empty parse gives false, and parse errors are not caught.
        /// </summary>
        public static bool IsTrap(byte[] data)
        {
            bool ret = false;
            var messages = MessageFactory.ParseMessages(data, new UserRegistry());
            foreach (var message in messages)
            {
                if ((int)SNMPPduType.Trap == (int)message.TypeCode() || (int)SNMPPduType.V2Trap == (int)message.TypeCode())
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// The same scan as IsTrap, but for the Set type code.
        /// </summary>
        public static bool IsSet(byte[] data)
        {
            bool ret = false;
            var messages = MessageFactory.ParseMessages(data, new UserRegistry());
            foreach (var message in messages)
            {
                if ((int)SNMPPduType.Set == (int)message.TypeCode())
                {
                    ret = true;
                }
            }
            return ret;
        }
    }
}
