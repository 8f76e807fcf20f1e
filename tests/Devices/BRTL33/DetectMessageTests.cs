using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRTL33;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL33
{
    /// <summary>
    /// BRTL33-P detection against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL33.txt")));
        }

        private void StartAgent(List<Variable> table)
        {
            _agent?.Dispose();
            _agent = new Agent(table);
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private Dictionary<string, string> Settings()
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        [Fact]
        public void ExecuteMessage_FindsTheBRTL33()
        {
            var message = new DetectMessage(CommunicationChannels.UDP, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
            // the larger of the uplink (8) and downlink (10) channel counts goes to the Core
            Assert.Equal(10, message.MaxSupportedChannel());
        }

        [Theory]
        [InlineData(TypeOid, "BRTL44")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL33.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.UDP, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
        }

        [Fact]
        public void ExecuteMessage_SilentAgentIsNotFound()
        {
            var settings = Settings();
            settings["PORT"] = "1";
            settings.Add("SNMPTIMEOUT", "300");
            var message = new DetectMessage(CommunicationChannels.UDP, settings);

            Assert.False(message.ExecuteMessage(settings, null));
        }
    }
}
