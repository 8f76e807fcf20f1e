using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DEVICE_BRSC10;
using DeviceAgent;
using MelveTro;
using Lextm.SharpSnmpLib;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRSC10
{
    /// <summary>
    /// 013's detection against the device stand-in on a free port of 127.0.0.1, built as
    /// PluginBRSC10.GetDetectMessage builds it (TCP/IP channel). PluginBRSC10 itself does not load
    /// without the WPF runtime, so its GetCompatibility (10 when DevFound) does not run here.
    /// </summary>
    public class DetectMessageTests
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private static List<Variable> Table(string type = null, string serial = null)
        {
            var changes = new Dictionary<string, string>();
            if (type != null) changes.Add(TypeOid, type);
            if (serial != null) changes.Add(SerialOid, serial);
            return Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRSC10.txt"))
                .Select(v => changes.TryGetValue(v.Id.ToString().TrimStart('.'), out var text) ? new Variable(v.Id, new OctetString(text)) : v)
                .ToList();
        }

        private static Dictionary<string, string> Settings(int port)
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        private static DetectMessage Detect(List<Variable> table, bool stopAgent = false)
        {
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                if (stopAgent)
                {
                    agent.Dispose();
                }
                var message = new DetectMessage(CommunicationChannels.TCPIP, settings);
                bool result = message.ExecuteMessage(settings, null);
                Assert.Equal(result, message.DevFound);
                return message;
            }
        }

        [Fact]
        public void BRSC10Device_IsFound()
        {
            Assert.True(Detect(Table()).DevFound);
        }

        [Theory]
        [InlineData("BRSC10-B", null, true)]
        [InlineData("BRSC14", null, false)]
        [InlineData("BRVF12", null, false)]
        [InlineData(null, "", false)]
        public void TypeAndSerial_DecideDetection(string type, string serial, bool found)
        {
            Assert.Equal(found, Detect(Table(type, serial)).DevFound);
        }

        [Fact]
        public void NoAnswer_IsNotFound()
        {
            Assert.False(Detect(Table(), stopAgent: true).DevFound);
        }
    }
}
