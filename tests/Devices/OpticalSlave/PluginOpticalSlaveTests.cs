using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using OPTICAL_SLAVE;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.OpticalSlave
{
    /// <summary>
    /// The optical slave (029) below WPF: the detection message PluginOpticalSlave hands out, run
    /// against the device stand-in serving BRTF26.txt, the slave value converters and the service
    /// attenuation range.
    /// PluginOpticalSlave itself loads WPF (IPlugin returns UserControls), so its GetCompatibility
    /// does not run here.
    /// </summary>
    public class PluginOpticalSlaveTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public void Dispose()
        {
            _agent?.Dispose();
        }

        /// <summary>
        /// Starts the stand-in on BRTF26.txt, with the type and serial replaced where given.
        /// </summary>
        private Dictionary<string, string> StartAgent(string deviceType = null, string serial = null)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTF26.txt"));
            if (deviceType != null)
                table = table.Select(v => v.Id.ToString().TrimStart('.') == TypeOid ? new Variable(v.Id, new OctetString(deviceType)) : v).ToList();
            if (serial != null)
                table = table.Select(v => v.Id.ToString().TrimStart('.') == SerialOid ? new Variable(v.Id, new OctetString(serial)) : v).ToList();
            _agent = new Agent(table);
            _agent.Start(0);
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        [Fact]
        public void Detection_FindsTheBRTF26()
        {
            var settings = StartAgent();
            var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
            Assert.True(message.ExecuteMessage(settings, null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData("MRU-24-WM", "1", true)]
        [InlineData("BRTF42/R", "1", true)]
        [InlineData("BRTL44", "1", false)]
        [InlineData("BRTF26", "", false)]
        public void Detection_NeedsASerialAndASupportedType(string deviceType, string serial, bool found)
        {
            var settings = StartAgent(deviceType, serial);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
            Assert.Equal(found, message.ExecuteMessage(settings, null));
            Assert.Equal(found, message.DevFound);
        }

        [Fact]
        public void Detection_ClearsAnEarlierFind_WhenTheUnitStopsAnswering()
        {
            var settings = StartAgent();
            var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
            Assert.True(message.ExecuteMessage(settings, null));
            _agent.Dispose();
            Assert.False(message.ExecuteMessage(settings, null));
            Assert.False(message.DevFound);
        }

        [Theory]
        [InlineData("MAX", 6.5)]
        [InlineData("STEP", 0.5)]
        public void ServiceAttenuation_SpinsInItsRange(string range, double value)
        {
            Assert.Equal(value, new SlaveBaseParameters().GetParam("SERATT", "", range));
        }

        [Theory]
        [InlineData("0", 0)]
        [InlineData("1", 1)]
        [InlineData("4", 2)]
        [InlineData("9", 0)]
        public void OverdriveAlarmConverter_GivesTheAlarmLevel(string value, int level)
        {
            Assert.Equal(level, SlaveBaseParameters.OverdriveAlarmConverter(value));
        }

        [Theory]
        [InlineData("0", 2, 0)]
        [InlineData("1", 0, 2)]
        [InlineData("x", 2, 0)]
        public void OnOffAndActiveAlarmConverters(string value, int onOffLevel, int activeLevel)
        {
            Assert.Equal(onOffLevel, SlaveBaseParameters.OnOffAlarmConverter(value));
            Assert.Equal(activeLevel, SlaveBaseParameters.ActiveAlarmConverter(value));
        }

        [Theory]
        [InlineData("2.25", "2.2")]
        [InlineData("abc", "-")]
        public void LimitDecPlacesConverter_RoundsToOneDecimal(string value, string shown)
        {
            Assert.Equal(shown, SlaveBaseParameters.LimitDecPlacesConverter(value));
        }

        [Theory]
        [InlineData("0", "OFF")]
        [InlineData("1", "ON")]
        [InlineData("255", "ERROR")]
        [InlineData("7", "N/A")]
        public void InOnOffErrorConverter_NamesTheState(string value, string shown)
        {
            Assert.Equal(shown, SlaveBaseParameters.InOnOffErrorConverter(value));
        }
    }
}
