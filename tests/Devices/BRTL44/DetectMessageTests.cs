using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRTL44;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL44
{
    /// <summary>
    /// BRTL44 detection against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";
        private const string HwOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0";
        private const string UpChannelsOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.1.5.30.0";
        private const string DownChannelsOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.5.5.30.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt")));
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
        public void ExecuteMessage_FindsTheBRTL44()
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData(TypeOid, "BRTM24")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
        }

        /// <summary>
        /// What PluginBRTL44.GetCompatibility scores a found device by: the hardware version
        /// (score 10 x version), the larger channel count and the model's parameter set.
        /// </summary>
        [Theory]
        [InlineData("BRTL44", "v2.1", 4, 8, 2.1, 8, typeof(BRTL44Parameters))]
        [InlineData("BRTL31", "v2.55", 16, 10, 2.55, 16, typeof(BRTL42Parameters))]
        [InlineData("BRTM37", "", 16, 16, 0, 16, typeof(BRTM37Parameters))]
        public void ExecuteMessage_ReadsWhatTheDeviceIsScoredBy(string type, string hw, int upChannels, int downChannels, double hwNumber, int channels, Type parameters)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL44.txt"));
            table[table.FindIndex(v => v.Id.ToString() == TypeOid)] = new Variable(new ObjectIdentifier(TypeOid), new OctetString(type));
            table[table.FindIndex(v => v.Id.ToString() == HwOid)] = new Variable(new ObjectIdentifier(HwOid), new OctetString(hw));
            table[table.FindIndex(v => v.Id.ToString() == UpChannelsOid)] = new Variable(new ObjectIdentifier(UpChannelsOid), new Integer32(upChannels));
            table[table.FindIndex(v => v.Id.ToString() == DownChannelsOid)] = new Variable(new ObjectIdentifier(DownChannelsOid), new Integer32(downChannels));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.Equal(hwNumber, message.GetHardwareNumber());
            Assert.Equal(channels, message.MaxSupportedChannel());
            Assert.IsType(parameters, message.GetDeviceParameters());
        }

        [Fact]
        public void ExecuteMessage_SilentAgentIsNotFound()
        {
            var settings = Settings();
            settings["PORT"] = "1";
            settings.Add("SNMPTIMEOUT", "300");
            var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

            Assert.False(message.ExecuteMessage(settings, null));
        }

        [Theory]
        [InlineData("GAINUP", 70, 100)]
        [InlineData("GAINDOWN", 70, 100)]
        public void BRTL34Parameters_NarrowTheGainLimits(string field, double min, double max)
        {
            var parameters = new BRTL34Parameters();

            Assert.Equal(min, parameters.GetMin(field, "", ""));
            Assert.Equal(max, parameters.GetMax(field, "", ""));
        }

        [Fact]
        public void BRTL34Parameters_SupportOnlyFeature1012()
        {
            var parameters = new BRTL34Parameters();

            Assert.True(parameters.IsFeatureSupported(1012));
            Assert.False(parameters.IsFeatureSupported(1013));
        }
    }
}
