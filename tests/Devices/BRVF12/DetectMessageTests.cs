using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DEVICE_BRVF12;
using DEVICE_BRVF12.BRVF12;
using DeviceAgent;
using MelveTro;
using Lextm.SharpSnmpLib;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRVF12
{
    /// <summary>
    /// 027's detection against the device stand-in on a free port of 127.0.0.1: the BRVF12 table,
    /// and the same table with another type, serial or hardware version.
    /// </summary>
    public class DetectMessageTests
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";
        private const string HwOid = "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.25.0";

        private static List<Variable> Table(string type = null, string serial = null, string hw = null)
        {
            var changes = new Dictionary<string, string>();
            if (type != null) changes.Add(TypeOid, type);
            if (serial != null) changes.Add(SerialOid, serial);
            if (hw != null) changes.Add(HwOid, hw);
            return Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRVF12.txt"))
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
                message.ExecuteMessage(settings, null);
                return message;
            }
        }

        [Fact]
        public void BRVF12Device_IsFound_WithItsParameterSet()
        {
            var message = Detect(Table());

            Assert.True(message.DevFound);
            Assert.IsType<BRVF12Parameters>(message.GetDeviceParameters());
        }

        [Fact]
        public void BRSD10Device_KeepsTheHardwareNumberItWasCheckedWith()
        {
            var message = Detect(Table(type: "BRSD10", hw: "2.3"));

            Assert.True(message.DevFound);
            Assert.Equal((2, 3), (message.GetHardwareNumber().Major, message.GetHardwareNumber().Minor));
        }

        [Theory]
        [InlineData("BRSD10", "2.0", true)]
        [InlineData("BRSD10", "1.9", false)]
        [InlineData("BRSD11", "1.0", true)]
        [InlineData("BRTL44", "2.1", false)]
        public void Type_AndTheBRSD10HardwareRule_DecideDetection(string type, string hw, bool found)
        {
            Assert.Equal(found, Detect(Table(type: type, hw: hw)).DevFound);
        }

        [Fact]
        public void EmptySerial_IsNotFound()
        {
            Assert.False(Detect(Table(serial: "")).DevFound);
        }

        [Theory]
        [InlineData("BRSF10", typeof(BRSF10Parameters))]
        [InlineData("BRSD10", typeof(BRSD10Parameters))]
        [InlineData("BRSD11", typeof(BRSD11Parameters))]
        [InlineData("BRVF12", typeof(BRVF12Parameters))]
        [InlineData("BRVF12-BRSC14", typeof(BRSC14Parameters))]
        [InlineData("BRRV10", typeof(BRRV10Parameters))]
        [InlineData("BRXX00", typeof(BRVFBaseParameters))]
        public void GetDeviceParameters_MapsTheTypeToItsParameterSet(string type, Type expected)
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings(161));

            Assert.IsType(expected, message.GetDeviceParameters(type));
        }
    }
}
