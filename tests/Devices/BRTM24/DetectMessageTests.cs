using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DEVICE_BRTM24;
using DeviceAgent;
using MelveTro;
using Lextm.SharpSnmpLib;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTM24
{
    /// <summary>
    /// 023's detection against the device stand-in on a free port of 127.0.0.1: the BRTM24 table,
    /// and the same table with another type or serial.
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
            return Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM24.txt"))
                .Select(v => changes.TryGetValue(v.Id.ToString().TrimStart('.'), out var text) ? new Variable(v.Id, new OctetString(text)) : v)
                .ToList();
        }

        private static Dictionary<string, string> Settings(int port)
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        private static DetectMessage Detect(List<Variable> table)
        {
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
                bool result = message.ExecuteMessage(settings, null);
                Assert.Equal(result, message.DevFound);
                return message;
            }
        }

        [Fact]
        public void BRTM24Device_IsFound()
        {
            Assert.True(Detect(Table()).DevFound);
        }

        [Theory]
        [InlineData("RTM14", true)]
        [InlineData("BRTM24-X", true)]
        [InlineData("BRTM19", false)]
        [InlineData("", false)]
        public void TypeText_DecidesDetection(string type, bool found)
        {
            Assert.Equal(found, Detect(Table(type: type)).DevFound);
        }

        [Fact]
        public void EmptySerial_IsNotFound_EvenWithItsType()
        {
            Assert.False(Detect(Table(serial: "")).DevFound);
        }

        [Fact]
        public void NoAnswer_IsNotFound()
        {
            int port;
            using (var agent = new Agent(Table()))
            {
                agent.Start(0);
                port = agent.Port;
            }
            var settings = Settings(port);
            settings.Add("SNMPTIMEOUT", "300");
            var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

            Assert.False(message.ExecuteMessage(settings, null));
            Assert.False(message.DevFound);
        }
    }
}
