// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. SNMP v1/v2c messages (get, get-next, set, response, traps) with their BER form,
// the parser, the request/message id counters and the UDP request/response exchange.
// SNMPv3 messages go through UsmMessage: engine discovery, authentication and privacy.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib
{
    public class SnmpException : Exception
    {
        public SnmpException(string message) : base(message) { }
    }
}

namespace Lextm.SharpSnmpLib.Messaging
{
    public class OperationException : SnmpException
    {
        public OperationException(string message) : base(message) { }
        public IPAddress Agent { get; protected set; }

        public static OperationException Create(string message, IPAddress agent)
        {
            return new OperationException(message) { Agent = agent };
        }
    }

    public class TimeoutException : OperationException
    {
        public TimeoutException(string message) : base(message) { }
        public int Timeout { get; private set; }

        public static TimeoutException Create(IPAddress agent, int timeout)
        {
            return new TimeoutException(string.Format("request timed out after {0} ms ({1})", timeout, agent)) { Agent = agent, Timeout = timeout };
        }
    }

    public interface ISnmpPdu
    {
        SnmpType TypeCode { get; }
        Integer32 RequestId { get; }
        Integer32 ErrorStatus { get; }
        Integer32 ErrorIndex { get; }
        IList<Variable> Variables { get; }
    }

    public sealed class SecurityParameters
    {
        public SecurityParameters(OctetString userName) { UserName = userName; }

        internal SecurityParameters(OctetString userName, byte[] engineId, int engineBoots, int engineTime) : this(userName)
        {
            EngineId = engineId;
            EngineBoots = engineBoots;
            EngineTime = engineTime;
        }

        /// <summary>The user with the engine values of the discovery report (none without one).</summary>
        internal static SecurityParameters Of(OctetString userName, ISnmpMessage report)
        {
            var engine = report?.Parameters;
            return new SecurityParameters(userName, engine?.EngineId ?? new byte[0], engine?.EngineBoots ?? 0, engine?.EngineTime ?? 0);
        }

        public OctetString UserName { get; private set; }
        /// <summary>The authoritative engine (the agent) and its boots and time.</summary>
        internal byte[] EngineId { get; private set; } = new byte[0];
        internal int EngineBoots { get; private set; }
        internal int EngineTime { get; private set; }
    }

    public interface ISnmpMessage
    {
        VersionCode Version { get; }
        SecurityParameters Parameters { get; }
        IPrivacyProvider Privacy { get; }
        ISnmpPdu Pdu();
        byte[] ToBytes();
    }

    /// <summary>
    /// A PDU: request id, error status, error index and variable bindings. A v1 trap carries its
    /// own header fields instead and has request id 0.
    /// </summary>
    public sealed class SnmpPdu : ISnmpPdu
    {
        public SnmpPdu(SnmpType type, int requestId, int errorStatus, int errorIndex, IList<Variable> variables)
        {
            TypeCode = type;
            RequestId = new Integer32(requestId);
            ErrorStatus = new Integer32(errorStatus);
            ErrorIndex = new Integer32(errorIndex);
            Variables = variables ?? new List<Variable>();
        }

        public SnmpType TypeCode { get; private set; }
        public Integer32 RequestId { get; private set; }
        public Integer32 ErrorStatus { get; private set; }
        public Integer32 ErrorIndex { get; private set; }
        public IList<Variable> Variables { get; private set; }

        // v1 trap header
        public ObjectIdentifier Enterprise { get; internal set; }
        public IP AgentAddress { get; internal set; }
        public int Generic { get; internal set; }
        public int Specific { get; internal set; }
        public TimeTicks TimeStamp { get; internal set; }

        internal byte[] ToBytes()
        {
            var varbinds = Ber.Sequence((byte)SnmpType.Sequence, Variables.Select(v => v.ToBytes()));
            if (TypeCode == SnmpType.TrapV1Pdu)
            {
                return Ber.Sequence((byte)TypeCode, new[] { Enterprise.ToBytes(), AgentAddress.ToBytes(),
                    new Integer32(Generic).ToBytes(), new Integer32(Specific).ToBytes(), TimeStamp.ToBytes(), varbinds });
            }
            return Ber.Sequence((byte)TypeCode, new[] { RequestId.ToBytes(), ErrorStatus.ToBytes(), ErrorIndex.ToBytes(), varbinds });
        }

        internal static SnmpPdu Read(BerReader reader)
        {
            byte tag = reader.PeekTag();
            var pdu = reader.ReadNested(tag);
            if ((SnmpType)tag == SnmpType.TrapV1Pdu)
            {
                var enterprise = ObjectIdentifier.FromContent(pdu.Read((byte)SnmpType.ObjectIdentifier));
                var agent = (IP)pdu.ReadData();
                var generic = (Integer32)pdu.ReadData();
                var specific = (Integer32)pdu.ReadData();
                var time = (TimeTicks)pdu.ReadData();
                return new SnmpPdu(SnmpType.TrapV1Pdu, 0, 0, 0, ReadVariables(pdu))
                {
                    Enterprise = enterprise, AgentAddress = agent, Generic = generic.ToInt32(), Specific = specific.ToInt32(), TimeStamp = time
                };
            }
            var requestId = ((Integer32)pdu.ReadData()).ToInt32();
            var errorStatus = ((Integer32)pdu.ReadData()).ToInt32();
            var errorIndex = ((Integer32)pdu.ReadData()).ToInt32();
            return new SnmpPdu((SnmpType)tag, requestId, errorStatus, errorIndex, ReadVariables(pdu));
        }

        private static IList<Variable> ReadVariables(BerReader pdu)
        {
            var list = new List<Variable>();
            var varbinds = pdu.ReadNested((byte)SnmpType.Sequence);
            while (varbinds.HasMore)
            {
                list.Add(Variable.Read(varbinds));
            }
            return list;
        }
    }

    /// <summary>
    /// A community-based (v1/v2c) message: SEQUENCE { version, community, PDU }.
    /// </summary>
    public abstract class CommunityMessage : ISnmpMessage
    {
        private readonly SnmpPdu _pdu;

        protected CommunityMessage(VersionCode version, OctetString community, SnmpPdu pdu)
        {
            Version = version;
            Community = community;
            _pdu = pdu;
        }

        /// <summary>v3 form: the message id, the user with the engine values, and its privacy.</summary>
        protected CommunityMessage(VersionCode version, int messageId, SecurityParameters parameters, IPrivacyProvider privacy, SnmpPdu pdu)
        {
            Version = version;
            V3MessageId = messageId;
            Parameters = parameters;
            Privacy = privacy;
            _pdu = pdu;
        }

        public VersionCode Version { get; private set; }
        public OctetString Community { get; private set; }
        public SecurityParameters Parameters { get; private set; }
        public IPrivacyProvider Privacy { get; private set; }
        public int RequestId { get { return _pdu.RequestId.ToInt32(); } }
        internal int V3MessageId { get; private set; }

        public ISnmpPdu Pdu() { return _pdu; }

        public byte[] ToBytes()
        {
            if (Version == VersionCode.V3)
            {
                var message = new UsmMessage
                {
                    MessageId = V3MessageId, Flags = UsmMessage.FlagsFor(Privacy), EngineId = Parameters.EngineId, EngineBoots = Parameters.EngineBoots,
                    EngineTime = Parameters.EngineTime, UserName = Parameters.UserName, ContextEngineId = Parameters.EngineId, Pdu = _pdu
                };
                switch (_pdu.TypeCode)
                {
                    case SnmpType.GetRequestPdu:
                    case SnmpType.GetNextRequestPdu:
                    case SnmpType.SetRequestPdu:
                        message.Flags |= UsmMessage.FlagReportable;
                        break;
                }
                byte[] authKey;
                byte[] privKey;
                UsmMessage.LocalizeKeys(Privacy, Parameters.EngineId, out authKey, out privKey);
                return message.ToBytes(Privacy, authKey, privKey);
            }
            return Ber.Sequence((byte)SnmpType.Sequence, new[] { new Integer32((int)Version).ToBytes(), Community.ToBytes(), _pdu.ToBytes() });
        }

        /// <summary>A parsed v3 message takes the header of the USM message it came in.</summary>
        internal CommunityMessage WithV3(UsmMessage message, IPrivacyProvider privacy)
        {
            V3MessageId = message.MessageId;
            Parameters = new SecurityParameters(message.UserName, message.EngineId, message.EngineBoots, message.EngineTime);
            Privacy = privacy;
            return this;
        }
    }

    public sealed class GetRequestMessage : CommunityMessage
    {
        public GetRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables)) { }

        public GetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(version, messageId, SecurityParameters.Of(userName, report), privacy, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables)) { }

        internal GetRequestMessage(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    public sealed class GetNextRequestMessage : CommunityMessage
    {
        public GetNextRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetNextRequestPdu, requestId, 0, 0, variables)) { }
        internal GetNextRequestMessage(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    public sealed class SetRequestMessage : CommunityMessage
    {
        public SetRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.SetRequestPdu, requestId, 0, 0, variables)) { }

        public SetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(version, messageId, SecurityParameters.Of(userName, report), privacy, new SnmpPdu(SnmpType.SetRequestPdu, requestId, 0, 0, variables)) { }
        internal SetRequestMessage(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    public sealed class ResponseMessage : CommunityMessage
    {
        public ResponseMessage(int requestId, VersionCode version, OctetString community, ErrorCode error, int index, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetResponsePdu, requestId, (int)error, index, variables)) { }
        internal ResponseMessage(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    public sealed class TrapV2Message : CommunityMessage
    {
        private static readonly ObjectIdentifier SysUpTime = new ObjectIdentifier("1.3.6.1.2.1.1.3.0");
        private static readonly ObjectIdentifier SnmpTrapOid = new ObjectIdentifier("1.3.6.1.6.3.1.1.4.1.0");

        /// <summary>The variables follow sysUpTime.0 and snmpTrapOID.0, as RFC 3416 orders them.</summary>
        public TrapV2Message(int requestId, VersionCode version, OctetString community, ObjectIdentifier enterprise, uint time, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.TrapV2Pdu, requestId, 0, 0,
                new[] { new Variable(SysUpTime, new TimeTicks(time)), new Variable(SnmpTrapOid, enterprise) }.Concat(variables ?? new List<Variable>()).ToList())) { }
        internal TrapV2Message(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    public sealed class TrapV1Message : CommunityMessage
    {
        public TrapV1Message(VersionCode version, IPAddress agent, OctetString community, ObjectIdentifier enterprise, int generic, int specific, uint time, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.TrapV1Pdu, 0, 0, 0, variables)
            {
                Enterprise = enterprise, AgentAddress = new IP(agent.GetAddressBytes()), Generic = generic, Specific = specific, TimeStamp = new TimeTicks(time)
            }) { }
        internal TrapV1Message(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    /// <summary>SNMPv3 report: the answer to engine discovery, or the reason a request was refused.</summary>
    public sealed class ReportMessage : CommunityMessage
    {
        internal ReportMessage(VersionCode version, OctetString community, SnmpPdu pdu) : base(version, community, pdu) { }
    }

    /// <summary>SNMPv3 engine discovery: an empty get request without a user, answered by a report.</summary>
    public sealed class Discovery
    {
        internal Discovery(SnmpType type) { }

        /// <summary>The report carries the agent's engine ID, boots and time.</summary>
        public ReportMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            var request = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(string.Empty),
                new List<Variable>(), new DefaultPrivacyProvider(null), Messenger.MaxMessageSize, null);
            var report = SnmpMessageExtension.Exchange(request, timeout, receiver, new UserRegistry()) as ReportMessage;
            if (report == null)
            {
                throw OperationException.Create("discovery was not answered with a report", receiver.Address);
            }
            return report;
        }
    }

    public sealed class UserRegistry
    {
        private readonly Dictionary<string, IPrivacyProvider> _users = new Dictionary<string, IPrivacyProvider>();

        public UserRegistry Add(OctetString userName, IPrivacyProvider privacy)
        {
            _users[userName.ToString()] = privacy;
            return this;
        }

        public IPrivacyProvider Find(OctetString userName)
        {
            IPrivacyProvider privacy;
            return _users.TryGetValue(userName.ToString(), out privacy) ? privacy : null;
        }
    }

    public static class MessageFactory
    {
        public static IList<ISnmpMessage> ParseMessages(byte[] buffer, UserRegistry registry)
        {
            return ParseMessages(buffer, 0, buffer.Length, registry);
        }

        /// <summary>Every message found in the range, one after another.</summary>
        public static IList<ISnmpMessage> ParseMessages(byte[] buffer, int index, int length, UserRegistry registry)
        {
            var result = new List<ISnmpMessage>();
            var reader = new BerReader(buffer, index, length);
            while (reader.HasMore)
            {
                int start = reader.Position;
                var message = reader.ReadNested((byte)SnmpType.Sequence);
                var version = (VersionCode)((Integer32)message.ReadData()).ToInt32();
                if (version == VersionCode.V3)
                {
                    // authenticated and decrypted with the user's provider from the registry
                    var usm = UsmMessage.Read(buffer, start, reader.Position - start);
                    var privacy = usm.Open(registry);
                    result.Add(Create(version, null, usm.Pdu).WithV3(usm, privacy));
                    continue;
                }
                var community = (OctetString)message.ReadData();
                result.Add(Create(version, community, SnmpPdu.Read(message)));
            }
            return result;
        }

        internal static CommunityMessage Create(VersionCode version, OctetString community, SnmpPdu pdu)
        {
            switch (pdu.TypeCode)
            {
                case SnmpType.GetRequestPdu:
                    return new GetRequestMessage(version, community, pdu);
                case SnmpType.GetNextRequestPdu:
                    return new GetNextRequestMessage(version, community, pdu);
                case SnmpType.SetRequestPdu:
                    return new SetRequestMessage(version, community, pdu);
                case SnmpType.GetResponsePdu:
                    return new ResponseMessage(version, community, pdu);
                case SnmpType.TrapV1Pdu:
                    return new TrapV1Message(version, community, pdu);
                case SnmpType.TrapV2Pdu:
                    return new TrapV2Message(version, community, pdu);
                case SnmpType.ReportPdu:
                    return new ReportMessage(version, community, pdu);
                default:
                    throw new SnmpException(string.Format("unsupported PDU type {0}", pdu.TypeCode));
            }
        }
    }

    public static class Messenger
    {
        private static int _requestId;
        private static int _messageId;

        public static int NextRequestId { get { return Interlocked.Increment(ref _requestId); } }
        public static int NextMessageId { get { return Interlocked.Increment(ref _messageId); } }

        /// <summary>The largest UDP payload.</summary>
        public static int MaxMessageSize { get { return 65507; } }

        public static Discovery GetNextDiscovery(SnmpType type)
        {
            return new Discovery(type);
        }
    }

    public static class SnmpMessageExtension
    {
        public static SnmpType TypeCode(this ISnmpMessage message) { return message.Pdu().TypeCode; }
        public static IList<Variable> Variables(this ISnmpMessage message) { return message.Pdu().Variables; }
        public static int RequestId(this ISnmpMessage message) { return message.Pdu().RequestId.ToInt32(); }

        /// <summary>v1/v2c have no message id: the request id stands for it.</summary>
        public static int MessageId(this ISnmpMessage message)
        {
            if (message.Version == VersionCode.V3)
            {
                return ((CommunityMessage)message).V3MessageId;
            }
            return message.RequestId();
        }

        /// <summary>A v3 answer is read with the request's own user and privacy.</summary>
        public static ISnmpMessage GetResponse(this ISnmpMessage request, int timeout, IPEndPoint receiver)
        {
            var registry = new UserRegistry();
            if (request.Version == VersionCode.V3)
            {
                registry.Add(request.Parameters.UserName, request.Privacy);
            }
            return request.GetResponse(timeout, receiver, registry);
        }

        /// <summary>
        /// As Exchange; a report answering a v3 request names the reason the agent refused it
        /// (unknown engine or user, wrong digest, ...) and is thrown as an OperationException.
        /// </summary>
        public static ISnmpMessage GetResponse(this ISnmpMessage request, int timeout, IPEndPoint receiver, UserRegistry registry)
        {
            var response = Exchange(request, timeout, receiver, registry);
            if (request.Version == VersionCode.V3 && response.TypeCode() == SnmpType.ReportPdu)
            {
                throw OperationException.Create("refused by the agent: " + string.Join(", ", response.Variables()), receiver.Address);
            }
            return response;
        }

        /// <summary>
        /// Sends the request over UDP and waits up to timeout ms for the response or report that
        /// carries its id; datagrams with another id are skipped.
        /// </summary>
        internal static ISnmpMessage Exchange(ISnmpMessage request, int timeout, IPEndPoint receiver, UserRegistry registry)
        {
            var bytes = request.ToBytes();
            using (var socket = receiver.GetSocket())
            {
                socket.SendTo(bytes, receiver);
                var buffer = new byte[Messenger.MaxMessageSize];
                var watch = Stopwatch.StartNew();
                while (true)
                {
                    int left = timeout - (int)watch.ElapsedMilliseconds;
                    if (left <= 0)
                    {
                        throw TimeoutException.Create(receiver.Address, timeout);
                    }
                    socket.ReceiveTimeout = left;
                    EndPoint from = new IPEndPoint(receiver.Address.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int count;
                    try
                    {
                        count = socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        throw TimeoutException.Create(receiver.Address, timeout);
                    }
                    var response = MessageFactory.ParseMessages(buffer, 0, count, registry).FirstOrDefault();
                    if (response != null && (response.TypeCode() == SnmpType.GetResponsePdu || response.TypeCode() == SnmpType.ReportPdu)
                        && response.MessageId() == request.MessageId())
                    {
                        return response;
                    }
                }
            }
        }

        /// <summary>A fresh UDP socket for the endpoint's address family.</summary>
        public static Socket GetSocket(this EndPoint endpoint)
        {
            return new Socket(endpoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
        }
    }
}
