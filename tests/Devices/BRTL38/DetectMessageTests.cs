using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRTL38;
using DEVICE_BRTL38.BRTL38.ParameterBlocks;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL38
{
    /// <summary>
    /// BRTL38 detection against the device stand-in on a free port of 127.0.0.1, and the
    /// converters its blocks read the device values through.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL38.txt")));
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
        public void ExecuteMessage_FindsTheBRTL38()
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData(TypeOid, "BRTL33")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL38.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
        }

        [Theory]
        [InlineData("0", BRTL38Parameters.NOALARM)]
        [InlineData("1", BRTL38Parameters.WARNING)]
        [InlineData("4", BRTL38Parameters.ERROR)]
        [InlineData("9", 0)]
        public void OverdriveAlarmConverter_RatesTheAlcStates(string value, int level)
        {
            Assert.Equal(level, BRTL38Parameters.OverdriveAlarmConverter(value));
        }

        [Theory]
        [InlineData("0", BRTL38Parameters.ERROR)]
        [InlineData("", BRTL38Parameters.ERROR)]
        [InlineData("1", BRTL38Parameters.NOALARM)]
        public void OnOffAlarmConverter_OffOrUnreadableIsAnError(string value, int level)
        {
            Assert.Equal(level, BRTL38Parameters.OnOffAlarmConverter(value));
        }

        [Theory]
        [InlineData("2.5", "2")]
        [InlineData("3.5", "4")]
        [InlineData("x", "0")]
        public void TruncConverter_RoundsHalfToEven(string value, string text)
        {
            Assert.Equal(text, BRTL38Parameters.TruncConverter(value));
        }

        [Theory]
        [InlineData("12.25", "12.2")]
        [InlineData("12.35", "12.4")]
        [InlineData("x", "0.0")]
        public void LimitDecPlacesConverter_ShowsSupplyVoltagesWithOneDecimal(string value, string text)
        {
            Assert.Equal(text, BRTL38Parameters.LimitDecPlacesConverter(value));
        }
    }
}
