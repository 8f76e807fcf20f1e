using System;
using System.Collections.Generic;
using System.IO;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using DEVICE_BRTM39;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTM39
{
    /// <summary>
    /// BRTM39 detection against the device stand-in on a free port of 127.0.0.1, as PluginBRTM39
    /// hands the message to the host on a TCPIP channel (SNMPVERSION 2). The plug-in itself does
    /// not load without the WPF runtime, so its GetCompatibility is followed through the getters
    /// it reads.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM39.txt")));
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
                { "SNMPVERSION", "2" }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        [Fact]
        public void ExecuteMessage_FindsTheBRTM39AndReadsWhatItsCoreIsBuiltWith()
        {
            var message = new DetectMessage(CommunicationChannels.TCPIP, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
            // uplink 8, downlink 4: the core gets the larger count
            Assert.Equal(8, message.MaxSupportedChannel());
            Assert.Equal(2.0, message.GetHardwareNumber());
            Assert.Equal("390", message.GetFrequencyCode());
            Assert.Equal(1, message.GetUplinkBandIndex());
        }

        [Theory]
        [InlineData(TypeOid, "BRTM48", true)]
        [InlineData(TypeOid, "BRTM47", true)]
        [InlineData(TypeOid, "MAR-24", true)]
        [InlineData(TypeOid, "BRTM37", true)]
        [InlineData(TypeOid, "BRTM32", true)]
        [InlineData(TypeOid, "BRTL44", false)]
        [InlineData(SerialOid, "", false)]
        public void ExecuteMessage_FindsThePluginsModelsOnly(string oid, string value, bool found)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM39.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.TCPIP, Settings());

            Assert.Equal(found, message.ExecuteMessage(Settings(), null));
            Assert.Equal(found, message.DevFound);
        }

        [Theory]
        [InlineData("BRTM37", typeof(DEVICE_BRTL44.BRTM37Parameters))]
        [InlineData("BRTM48", typeof(TetraDigitOffAirParameterBase))]
        public void GetDeviceParameters_TakesTheModelsParameterSetFrom019(string model, Type parameters)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM39.txt"));
            table[table.FindIndex(v => v.Id.ToString() == TypeOid)] = new Variable(new ObjectIdentifier(TypeOid), new OctetString(model));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.TCPIP, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.IsType(parameters, message.GetDeviceParameters());
        }

        [Fact]
        public void ExecuteMessage_SilentAgentIsNotFound()
        {
            var settings = Settings();
            settings["PORT"] = "1";
            settings.Add("SNMPTIMEOUT", "300");
            var message = new DetectMessage(CommunicationChannels.TCPIP, settings);

            Assert.False(message.ExecuteMessage(settings, null));
        }
    }
}
