using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DEVICE_BRTS31;
using DeviceAgent;
using MelveTro;
using Lextm.SharpSnmpLib;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTS31
{
    /// <summary>
    /// 026's detection message, as PluginBRTS31.GetDetectMessage hands it out on SNMPV2, executed
    /// against the device stand-in on a free port of 127.0.0.1. PluginBRTS31 itself loads WPF
    /// (IPlugin returns a UserControl), so its GetCompatibility (10 when DevFound, BRTS33Parameters
    /// when DevType holds RTS33) does not run here.
    /// </summary>
    public class DetectionTests
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private static List<Variable> Table(string type = null, string serial = null)
        {
            var changes = new Dictionary<string, string>();
            if (type != null) changes.Add(TypeOid, type);
            if (serial != null) changes.Add(SerialOid, serial);
            return Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTS31.txt"))
                .Select(v => changes.TryGetValue(v.Id.ToString().TrimStart('.'), out var text) ? new Variable(v.Id, new OctetString(text)) : v)
                .ToList();
        }

        private static DetectMessage Detect(List<Variable> table)
        {
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = new Dictionary<string, string>
                {
                    { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", agent.Port.ToString() },
                    { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
                };
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
                Assert.Equal(message.ExecuteMessage(settings, null), message.DevFound);
                return message;
            }
        }

        [Fact]
        public void BRTS31Device_IsFound()
        {
            var message = Detect(Table());
            Assert.True(message.DevFound);
            Assert.Equal("BRTS31", message.DevType);
        }

        [Theory]
        [InlineData("MAR-BRTS33", "31001", true)]
        [InlineData("BRTS28", "31001", false)]
        [InlineData("BRTS31", "", false)]
        public void TypeAndSerial_DecideDetection(string type, string serial, bool found)
        {
            Assert.Equal(found, Detect(Table(type, serial)).DevFound);
        }

        [Fact]
        public void UnknownOids_AreNotFound()
        {
            var message = Detect(new List<Variable>());
            Assert.False(message.DevFound);
            Assert.Equal(string.Empty, message.DevType);
        }
    }
}
