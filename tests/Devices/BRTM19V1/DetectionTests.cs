using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DEVICE_BRTM19V1;
using DeviceAgent;
using MelveTro;
using Lextm.SharpSnmpLib;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTM19V1
{
    /// <summary>
    /// 020's detection message, as PluginBRTM19V1.GetDetectMessage hands it out on SNMPV2, executed
    /// against the device stand-in on a free port of 127.0.0.1. PluginBRTM19V1 itself loads WPF
    /// (IPlugin returns a UserControl), so its GetCompatibility (10 when DevFound) does not run here.
    /// </summary>
    public class DetectionTests
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";
        private const string HardwareOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0";

        private static List<Variable> Table(string type = null, string serial = null, string hardware = null)
        {
            var changes = new Dictionary<string, string>();
            if (type != null) changes.Add(TypeOid, type);
            if (serial != null) changes.Add(SerialOid, serial);
            if (hardware != null) changes.Add(HardwareOid, hardware);
            return Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM19.txt"))
                .Select(v => changes.TryGetValue(v.Id.ToString().TrimStart('.'), out var text) ? new Variable(v.Id, new OctetString(text)) : v)
                .ToList();
        }

        private static bool Detect(List<Variable> table)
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
                return message.DevFound;
            }
        }

        [Fact]
        public void BRTM19V1Device_IsFound()
        {
            Assert.True(Detect(Table()));
        }

        [Theory]
        [InlineData("MAR-22-WM", "19001", "v1.5", true)]
        [InlineData("BRTM21", "19001", "v1.5", false)]
        [InlineData("BRTM19", "", "v1.5", false)]
        [InlineData("BRTM19", "19001", "v2.0", false)]
        [InlineData("BRTM19", "19001", "unknown", true)]
        public void TypeSerialAndHardware_DecideDetection(string type, string serial, string hardware, bool found)
        {
            Assert.Equal(found, Detect(Table(type, serial, hardware)));
        }

        [Fact]
        public void UnknownOids_AreNotFound()
        {
            Assert.False(Detect(new List<Variable>()));
        }
    }
}
