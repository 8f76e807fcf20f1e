using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRPL38;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRPL38
{
    /// <summary>
    /// BRPL38 detection against the device stand-in on a free port of 127.0.0.1. PluginBRPL38
    /// itself does not load without the WPF runtime (its CoreBRPL38 field holds WPF windows), so
    /// the probe is run as the plug-in hands it to the host.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRPL38.txt")));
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
        public void ExecuteMessage_FindsTheBRPL38()
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData(TypeOid, "BRTL44")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRPL38.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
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
        [InlineData("12.25", "12.2")]
        [InlineData("12.35", "12.4")]
        [InlineData("abc", "0.0")]
        public void LimitDecPlacesConverter_RoundsToOneDecimalHalfToEven(string read, string shown)
        {
            Assert.Equal(shown, BRPL38Parameters.LimitDecPlacesConverter(read));
        }

        [Theory]
        [InlineData("overdrive", "1", BRPL38Parameters.WARNING)]
        [InlineData("overdrive", "4", BRPL38Parameters.ERROR)]
        [InlineData("overdrive", "5", BRPL38Parameters.NOALARM)]
        [InlineData("pam", "3", BRPL38Parameters.ERROR)]
        [InlineData("pam", "0", BRPL38Parameters.NOALARM)]
        [InlineData("onoff", "0", BRPL38Parameters.ERROR)]
        [InlineData("onoff", "x", BRPL38Parameters.ERROR)]
        [InlineData("onoff", "1", BRPL38Parameters.NOALARM)]
        [InlineData("active", "1", BRPL38Parameters.ERROR)]
        [InlineData("active", "x", BRPL38Parameters.NOALARM)]
        public void AlarmConverters_GiveTheAlarmLevelOfTheReading(string converter, string read, int level)
        {
            var converters = new Dictionary<string, Func<object, object[], int>>
            {
                { "overdrive", BRPL38Parameters.OverdriveAlarmConverter },
                { "pam", BRPL38Parameters.PamAlarmConverter },
                { "onoff", BRPL38Parameters.OnOffAlarmConverter },
                { "active", BRPL38Parameters.ActiveAlarmConverter },
            };

            Assert.Equal(level, converters[converter](read, new object[0]));
        }

        [Theory]
        [InlineData("onofferror", "255", "ERROR")]
        [InlineData("onofferror", "7", "N/A")]
        [InlineData("overdrive", "4", "OVERDRIVE OVER 30 min")]
        [InlineData("trunc", "22.5\0", "22")]
        public void TextConverters_ShowTheReading(string converter, string read, string shown)
        {
            var converters = new Dictionary<string, Func<object, object[], string>>
            {
                { "onofferror", BRPL38Parameters.InOnOffErrorConverter },
                { "overdrive", BRPL38Parameters.InOverdriveConverter },
                { "trunc", BRPL38Parameters.TruncConverter },
            };

            Assert.Equal(shown, converters[converter](read.Replace("\\0", "\0"), new object[0]));
        }
    }
}
