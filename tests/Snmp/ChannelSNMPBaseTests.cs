using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Snmp
{
    /// <summary>
    /// ChannelSNMPBase and SNMPField against the device stand-in (BRTL44 table) on a free port of
    /// 127.0.0.1.
    /// </summary>
    public class ChannelSNMPBaseTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = ".1.3.6.1.4.1.38142.3.3.0";
        private const string MaxUplinkOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0";
        private const string IdenOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0";
        private const string UnknownOid = "1.3.6.1.4.1.38142.9.9.9.0";

        private readonly Agent _agent;

        public ChannelSNMPBaseTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private static Dictionary<string, string> Settings(int port, string readCommunity = "public", string writeCommunity = "private")
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", readCommunity }, { "WRITECOMMUNITY", writeCommunity },
            };
        }

        private ChannelSNMPBase Connect(string readCommunity = "public", string writeCommunity = "private")
        {
            var channel = new ChannelSNMPBase();
            Assert.True(channel.Connect(Settings(_agent.Port, readCommunity, writeCommunity)));
            return channel;
        }

        private SNMPField Field(string oid, byte type)
        {
            return new SNMPField(oid, type, SNMPConfig.GetConfig(Settings(_agent.Port)));
        }

        [Fact]
        public void Read_GivesEachFieldTheAgentsValue_InChunks()
        {
            var channel = Connect();
            var fields = new List<object> { Field(TypeOid, 4), Field(SerialOid, 4), Field(MaxUplinkOid, 2) };

            Assert.True(channel.Read(fields, out var values, new ChannelSNMPBase.SNMP_Params { PreferredChunkSize = 2 }));

            Assert.Equal(new object[] { "BRTL44", "44001", "16" }, values);
            Assert.Equal("44001", ((SNMPField)fields[1]).FieldValue);
        }

        [Fact]
        public void Send_WritesTheValue_AndAReadGivesItBack()
        {
            var channel = Connect();

            Assert.True(channel.Send(new List<object> { new SNMPConfigParameter(IdenOid, "SITE-7", 4, "Iden", true) }));

            var readback = new SNMPConfigParameter(IdenOid, null, 4, "Iden", false);
            Assert.True(channel.Read(new List<object> { readback }, out _));
            Assert.Equal("SITE-7", readback.FieldReadbackValue);
        }

        [Theory]
        [InlineData(true, "BRTL44", "Null", "44001")]
        [InlineData(false, null, null, null)]
        public void Read_UnknownOid_FailsAndFallsBackToSingleFieldsWhenAsked(bool fallback, string type, string unknown, string serial)
        {
            var channel = Connect();
            var fields = new List<SNMPField> { Field(TypeOid, 4), Field(UnknownOid, 4), Field(SerialOid, 4) };

            Assert.False(channel.Read(fields.Cast<object>().ToList(), out _, new ChannelSNMPBase.SNMP_Params { FallbackToSingleReRequest = fallback }));

            Assert.Equal(new object[] { type, unknown, serial }, fields.Select(x => x.FieldValue));
        }

        [Fact]
        public void Send_WithTheReadCommunity_IsRefusedAndChangesNothing()
        {
            var channel = Connect(writeCommunity: "public");

            Assert.False(channel.Send(new List<object> { new SNMPConfigParameter(IdenOid, "SITE-7", 4, "Iden", true) }));

            var field = Field(IdenOid, 4);
            Assert.True(field.TryGetValue(IPAddress.Loopback, out var value));
            Assert.Equal("BRTL44-1", value);
        }

        [Fact]
        public void Read_WrongCommunity_GetsNoAnswerAndFails()
        {
            var channel = Connect(readCommunity: "secret");
            var field = Field(TypeOid, 4);

            Assert.False(channel.Read(new List<object> { field }, out _, new ChannelSNMPBase.SNMP_Params { ReqTimeout = 300 }));
            Assert.Null(field.FieldValue);
        }

        [Fact]
        public void Read_NothingAnswers_TimesOutAfterReqTimeout()
        {
            using (var silent = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                silent.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                var channel = new ChannelSNMPBase();
                channel.Connect(Settings(((IPEndPoint)silent.LocalEndPoint).Port));
                var watch = Stopwatch.StartNew();

                Assert.False(channel.Read(new List<object> { Field(TypeOid, 4), Field(SerialOid, 4) }, out _,
                    new ChannelSNMPBase.SNMP_Params { ReqTimeout = 500, PreferredChunkSize = 1 }));

                // the first timeout ends the read: the second chunk is not sent
                Assert.InRange(watch.ElapsedMilliseconds, 450, 950);
            }
        }

        [Fact]
        public void SNMPField_SetsAndGetsDirectly_AndAnUnknownOidFails()
        {
            var field = Field(IdenOid, 4);

            Assert.True(field.TrySetValue(IPAddress.Loopback, "SITE-9"));
            Assert.True(field.TryGetValue(IPAddress.Loopback, out var value));
            Assert.Equal("SITE-9", value);
            Assert.False(Field(UnknownOid, 4).TryGetValue(IPAddress.Loopback, out _));
        }
    }
}
