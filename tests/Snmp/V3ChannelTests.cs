using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPByteChannel;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Snmp
{
    /// <summary>
    /// SNMPv3 reads and sends (SNMPVERSION 5) through ChannelSNMPBase and ChannelSNMPByte against the device
    /// stand-in with its v3 users (V3Users.txt) on a free port of 127.0.0.1.
    /// </summary>
    public class V3ChannelTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = ".1.3.6.1.4.1.38142.3.3.0";
        private const string MaxUplinkOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0";
        private const string IdenOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0";

        private readonly Agent _agent;

        public V3ChannelTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
            _agent.LoadUsers(Path.Combine(AppContext.BaseDirectory, "V3Users.txt"));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        internal static Dictionary<string, string> Settings(int port, string user, string auth, string authKey, string priv, string privKey, string security = "AP")
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "5" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() }, { "SNMPUSER", user }, { "SNMPSECURITY", security },
                { "SNMPAUTHPROT", auth }, { "SNMPAUTH", authKey }, { "SNMPPRIVPROT", priv }, { "SNMPPRIV", privKey },
            };
        }

        private static List<SNMPField> Fields(Dictionary<string, string> settings)
        {
            var config = SNMPConfig.GetConfig(settings);
            return new List<SNMPField> { new SNMPField(TypeOid, 4, config), new SNMPField(SerialOid, 4, config), new SNMPField(MaxUplinkOid, 2, config) };
        }

        [Theory]
        [InlineData("operator", "MD5", "maplesyrup", "DES", "maplesyrup")]
        [InlineData("admin", "SHA1", "adminauth123", "AES", "adminpriv123")]
        public void Read_WithAuthAndPriv_GivesTheAgentsValues(string user, string auth, string authKey, string priv, string privKey)
        {
            var channel = new ChannelSNMPBase();
            channel.Connect(Settings(_agent.Port, user, auth, authKey, priv, privKey));
            var fields = Fields(channel.GetConnectionParameters());

            Assert.True(channel.Read(fields.Cast<object>().ToList(), out var values, new ChannelSNMPBase.SNMP_Params { PreferredChunkSize = 2 }));

            Assert.Equal(new object[] { "BRTL44", "44001", "16" }, values);
        }

        /// <summary>The agent refuses the request with a report (RFC 3414 3.2); nothing is read.</summary>
        [Theory]
        [InlineData("operator", "MD5", "wrongsyrup", "DES", "maplesyrup", "AP")]   // usmStatsWrongDigests
        [InlineData("operator", "MD5", "maplesyrup", "DES", "wrongsyrup", "AP")]   // usmStatsDecryptionErrors
        [InlineData("nobody", "MD5", "maplesyrup", "DES", "maplesyrup", "AP")]     // usmStatsUnknownUserNames
        [InlineData("operator", "MD5", "maplesyrup", "DES", "maplesyrup", "ANP")]  // usmStatsUnsupportedSecLevels
        public void Read_WrongKeyUserOrLevel_Fails(string user, string auth, string authKey, string priv, string privKey, string security)
        {
            var channel = new ChannelSNMPBase();
            channel.Connect(Settings(_agent.Port, user, auth, authKey, priv, privKey, security));
            var fields = Fields(channel.GetConnectionParameters());

            Assert.False(channel.Read(fields.Cast<object>().ToList(), out _, new ChannelSNMPBase.SNMP_Params { ReqTimeout = 1000 }));

            Assert.All(fields, x => Assert.Null(x.FieldValue));
        }

        [Fact]
        public void Send_AsAV3User_WritesTheValue_AndAReadGivesItBack()
        {
            var channel = new ChannelSNMPBase();
            channel.Connect(Settings(_agent.Port, "operator", "MD5", "maplesyrup", "DES", "maplesyrup"));

            Assert.True(channel.Send(new List<object> { new SNMPConfigParameter(IdenOid, "SITE-3", 4, "Iden", true) }));

            var readback = new SNMPConfigParameter(IdenOid, null, 4, "Iden", false);
            Assert.True(channel.Read(new List<object> { readback }, out _));
            Assert.Equal("SITE-3", readback.FieldReadbackValue);
        }

        [Fact]
        public void SNMPField_TrySetValue_AsAV3User_WritesTheValue_AndTryGetValueGivesItBack()
        {
            var settings = Settings(_agent.Port, "admin", "SHA1", "adminauth123", "AES", "adminpriv123");
            var field = new SNMPField(IdenOid, 4, SNMPConfig.GetConfig(settings));

            Assert.True(field.TrySetValue(System.Net.IPAddress.Loopback, "SITE-5"));

            Assert.True(new SNMPField(IdenOid, 4, SNMPConfig.GetConfig(settings)).TryGetValue(System.Net.IPAddress.Loopback, out var value));
            Assert.Equal("SITE-5", value);
        }

        [Fact]
        public void ChannelSNMPByte_ConvertReadRequest_V3_GivesTheFieldsTheAgentsValues()
        {
            var settings = Settings(_agent.Port, "admin", "SHA1", "adminauth123", "AES", "adminpriv123");
            var fields = Fields(settings);

            Assert.Null(new ChannelSNMPByte(settings, null).ConvertReadRequest(fields.Cast<object>().ToList(), out _));

            Assert.Equal(new object[] { "BRTL44", "44001", "16" }, fields.Select(x => x.FieldValue));
        }
    }
}
