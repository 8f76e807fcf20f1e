using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DeviceAgent;
using LineEnds;
using MelveTro;
using MelveTro.SNMPChannel;
using MelveTro.TCPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Channels
{
    /// <summary>
    /// The serial, CSD and TCP bridge channels share local UDP ports from 161 up, the overlapped
    /// queue and the modem state, so their tests run one at a time.
    /// </summary>
    [CollectionDefinition("Channels", DisableParallelization = true)]
    public class ChannelsCollection
    {
    }

    /// <summary>
    /// The channels as the plug-ins use them, each against its line stand-in (stubs/LineEnds) with
    /// the device stand-in (BRTL44 table) behind it, all on 127.0.0.1.
    /// </summary>
    [Collection("Channels")]
    public class LineChannelTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = ".1.3.6.1.4.1.38142.3.3.0";
        private const string MaxUplinkOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0";
        private const string VersionOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0";
        private const string IdenOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0";
        private const string ModemNumber = "0612345678";

        private readonly Agent _agent;
        private PtyPair _pty;
        private SerialDevice _device;
        private TcpBridge _bridge;
        private ChannelSNMPBase _channel;

        public LineChannelTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _channel?.Close(null);
            _device?.Dispose();
            _pty?.Dispose();
            _bridge?.Dispose();
            _agent.Dispose();
        }

        /// <summary>Starts the line and connects the channel of that kind to it.</summary>
        private bool Connect(string line, Dictionary<string, string> extra = null)
        {
            // The channels' BackgroundWorkers (and the overlapped queue's) register with the
            // current SynchronizationContext, and xunit's waits for them to end before the test
            // ends: the channels run without one, as on a plain thread.
            SynchronizationContext.SetSynchronizationContext(null);
            var settings = new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { ChannelSNMPBase.SNMPPort, "161" },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
            var agent = new IPEndPoint(IPAddress.Loopback, _agent.Port);
            if (line == "tcp")
            {
                _bridge = new TcpBridge();
                settings[ChannelTCPSNMP.AddressIP] = "127.0.0.1";
                settings[ChannelTCPSNMP.Port] = _bridge.Port.ToString();
                settings[ChannelTCPSNMP.FirstMessage] = "127.0.0.1:" + _agent.Port;
                settings[ChannelTCPSNMP.TargetDeviceType] = "BRTL44";
                settings[ChannelTCPSNMP.TargetDeviceSerial] = "44001";
                _channel = new ChannelTCPSNMP();
            }
            else
            {
                _pty = new PtyPair();
                settings[ChannelSerial.SerialPortName] = _pty.ChannelEnd;
                if (line == "csd")
                {
                    _device = new AtModem(_pty.DeviceEnd, agent, ModemNumber);
                    settings[ChannelCSD.ModemPhoneNumber] = ModemNumber;
                    _channel = new ChannelCSD();
                }
                else
                {
                    _device = new SerialDevice(_pty.DeviceEnd, agent);
                    _channel = new ChannelSerial();
                }
            }
            foreach (var item in extra ?? new Dictionary<string, string>())
            {
                settings[item.Key] = item.Value;
            }
            return _channel.Connect(settings);
        }

        private static SNMPField Field(string oid, byte type = 4)
        {
            return new SNMPField(oid, type, null);
        }

        [Theory]
        [InlineData("serial")]
        [InlineData("csd")]
        [InlineData("tcp")]
        public void Read_GetsTheAgentsValues_OverTheLine(string line)
        {
            Assert.True(Connect(line));
            var fields = new List<object> { Field(TypeOid), Field(SerialOid), Field(MaxUplinkOid, 2) };

            Assert.True(_channel.Read(fields, out var values, new ChannelSNMPBase.SNMP_Params { PreferredChunkSize = 2, ReqTimeout = 5000 }));

            Assert.Equal(new object[] { "BRTL44", "44001", "16" }, values);
        }

        [Theory]
        [InlineData("serial")]
        [InlineData("csd")]
        [InlineData("tcp")]
        public void Send_SetsTheValue_OverTheLine(string line)
        {
            Assert.True(Connect(line));

            Assert.True(_channel.Send(new List<object> { new SNMPConfigParameter(IdenOid, "SITE-7", 4, "Iden", true) }));

            var readback = new SNMPConfigParameter(IdenOid, null, 4, "Iden", false);
            Assert.True(_channel.Read(new List<object> { readback }, out _, new ChannelSNMPBase.SNMP_Params { ReqTimeout = 5000 }));
            Assert.Equal("SITE-7", readback.FieldReadbackValue);
        }

        [Fact]
        public void OverlappedRead_AnswersEachChunkInFlight_AndTimesOutWhenTheDeviceIsSilent()
        {
            Assert.True(Connect("serial"));
            var fields = new List<SNMPField> { Field(TypeOid), Field(SerialOid), Field(MaxUplinkOid, 2), Field(VersionOid), Field(IdenOid) };
            var answered = new CountdownEvent(3);
            var timedOut = new ManualResetEventSlim();
            Func<int, ChannelSNMPBase.SNMP_Params> overlapped = timeout => new ChannelSNMPBase.SNMP_Params
            {
                SyncGet = false, PreferredChunkSize = 2, ReqTimeout = timeout, FallbackToSingleReRequest = false,
                ResponseFunc = (job, context, response) => { ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response); answered.Signal(); },
                ResponseTimeoutFunc = (job, context) => timedOut.Set(),
            };

            // three chunks queued at once, each matched to its answer by request id
            Assert.True(_channel.Read(fields.Cast<object>().ToList(), out _, overlapped(10000)));
            Assert.True(answered.Wait(10000));
            Assert.Equal(new[] { "BRTL44", "44001", "16", "v2.1", "BRTL44-1" }, fields.Select(x => x.FieldValue));
            Assert.False(timedOut.IsSet);

            _agent.Dispose();
            var late = Field(TypeOid);
            Assert.True(_channel.Read(new List<object> { late }, out _, overlapped(1000)));
            Assert.True(timedOut.Wait(5000));
            Assert.Null(late.FieldValue);
        }

        [Theory]
        [InlineData("serial")]
        [InlineData("tcp")]
        public void V3SyncRead_UnknownOid_Fails(string line)
        {
            _agent.LoadUsers(Path.Combine(AppContext.BaseDirectory, "V3Users.txt"));
            Assert.True(Connect(line, new Dictionary<string, string>
            {
                { "SNMPVERSION", "5" }, { "SNMPUSER", "operator" }, { "SNMPSECURITY", "AP" },
                { "SNMPAUTHPROT", "MD5" }, { "SNMPAUTH", "maplesyrup" }, { "SNMPPRIVPROT", "DES" }, { "SNMPPRIV", "maplesyrup" },
            }));

            Assert.False(_channel.Read(new List<object> { Field("1.3.6.1.4.1.38142.99.0") }, out _, new ChannelSNMPBase.SNMP_Params { SyncGet = true, ReqTimeout = 5000 }));
        }

        [Fact]
        public void SerialRead_AnswerWithABadHash_IsDropped()
        {
            Assert.True(Connect("serial"));
            _device.CorruptHash = true;
            var field = Field(TypeOid);

            Assert.False(_channel.Read(new List<object> { field }, out _, new ChannelSNMPBase.SNMP_Params { ReqTimeout = 2000 }));

            Assert.Null(field.FieldValue);
        }

        [Fact]
        public void CSDConnect_ModemAnswersNoCarrier_Fails()
        {
            Assert.False(Connect("csd", new Dictionary<string, string> { { ChannelCSD.ModemPhoneNumber, "0699999999" } }));
        }

        [Fact]
        public void TCPConnect_FirstMessageNamesTarget_TypeByItsLastFiveCharacters_SerialInFiveDigits()
        {
            Assert.True(Connect("tcp", new Dictionary<string, string> { { ChannelTCPSNMP.TargetDeviceSerial, "7" } }));

            Assert.Equal(new IPEndPoint(IPAddress.Loopback, _agent.Port), _bridge.Target);
            Assert.Equal("RTL44", _bridge.TargetType);
            Assert.Equal("00007", _bridge.TargetSerial);
        }

        [Fact]
        public void UdpLiveDumper_SendsWhatItIsGiven_ToTheListener()
        {
            using (var listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                listener.ReceiveTimeout = 2000;
                UdpLiveDumper.Init((IPEndPoint)listener.LocalEndPoint);
                var received = new byte[16];

                UdpLiveDumper.Dump(new byte[] { 1, 2, 3 });
                UdpLiveDumper.Dump(new byte[] { 4, 5, 6, 7 }, 2);

                Assert.Equal(new byte[] { 1, 2, 3 }, received.Take(listener.Receive(received)));
                Assert.Equal(new byte[] { 4, 5 }, received.Take(listener.Receive(received)));
            }
        }
    }
}
