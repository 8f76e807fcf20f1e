// Stand-in for SnmpSharpNet (not served here): own code written from the callers in this repository.
// SNMPv3 requests over UDP to port 161 of an agent: engine discovery, then requests authenticated
// and encrypted as the SecureAgentParameters ask.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Lex = Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

namespace SnmpSharpNet
{
    public class UdpTarget : IDisposable
    {
        private const int Port = 161;
        private const int Timeout = 2000;
        private readonly IPEndPoint _target;
        private readonly Socket _socket;

        public UdpTarget(IPAddress peer)
        {
            _target = new IPEndPoint(peer, Port);
            _socket = new Socket(peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp) { ReceiveTimeout = Timeout };
        }

        /// <summary>Fills in the agent's engine ID, boots and time from its report; false when none comes.</summary>
        public bool Discovery(SecureAgentParameters param)
        {
            var request = new UsmMessage
            {
                MessageId = Messenger.NextMessageId, Flags = UsmMessage.FlagReportable,
                Pdu = new SnmpPdu(Lex.SnmpType.GetRequestPdu, Messenger.NextRequestId, 0, 0, new List<Lex.Variable>())
            };
            try
            {
                var report = Exchange(request.ToBytes(null, null, null), request.MessageId);
                if (report.Pdu?.TypeCode != Lex.SnmpType.ReportPdu)
                {
                    return false;
                }
                param.Discovered(report.EngineId, report.EngineBoots, report.EngineTime);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// The agent's answer: a response, or a report when it refused the request. A timeout throws
        /// SocketException; an answer that fails authentication, SnmpAuthenticationException.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, SecureAgentParameters param)
        {
            var privacy = param.ToPrivacyProvider();
            var engineId = param.EngineId.ToArray();
            var request = new UsmMessage
            {
                MessageId = Messenger.NextMessageId, Flags = (byte)(UsmMessage.FlagsFor(privacy) | UsmMessage.FlagReportable), EngineId = engineId,
                EngineBoots = param.EngineBoots, EngineTime = param.EngineTime, UserName = new Lex.OctetString(param.UserName), ContextEngineId = engineId,
                Pdu = pdu.ToSnmpPdu(Messenger.NextRequestId)
            };
            byte[] authKey;
            byte[] privKey;
            UsmMessage.LocalizeKeys(privacy, engineId, out authKey, out privKey);
            var response = Exchange(request.ToBytes(privacy, authKey, privKey), request.MessageId);
            if (response.IsAuthenticated && (!response.Authenticate(privacy.AuthenticationProvider, authKey)
                || (response.IsEncrypted && !response.Decrypt(privacy, privKey))))
            {
                throw new SnmpAuthenticationException("the answer failed authentication or decryption");
            }
            return new SnmpPacket(SnmpVersion.Ver3, Pdu.FromSnmpPdu(response.Pdu));
        }

        /// <summary>Sends the message and waits for the one that carries its message id.</summary>
        private UsmMessage Exchange(byte[] message, int messageId)
        {
            _socket.SendTo(message, _target);
            var buffer = new byte[Messenger.MaxMessageSize];
            while (true)
            {
                EndPoint from = new IPEndPoint(_target.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                int count = _socket.ReceiveFrom(buffer, ref from);
                var answer = UsmMessage.Read(buffer, 0, count);
                if (answer.MessageId == messageId)
                {
                    return answer;
                }
            }
        }

        public void Close()
        {
            _socket.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
