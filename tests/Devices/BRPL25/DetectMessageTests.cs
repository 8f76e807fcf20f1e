using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRPL25;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRPL25
{
    /// <summary>
    /// BRPL25 detection against the device stand-in on a free port of 127.0.0.1, as
    /// PluginBRPL25 hands the probe to the host (the plug-in class itself needs the WPF runtime).
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRPL25.txt")));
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
        public void ExecuteMessage_FindsTheBRPL25()
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData(TypeOid, "BRPL38")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRPL25.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
        }
    }
}
