using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using MelveTro.SNMPChannel;
using RF_SWITCH;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.RF_SWITCH
{
    /// <summary>
    /// The parts of 030 that load no WPF type: the value converters and features of its parameter
    /// set, the name-to-OID catalogue, and the detection and the config upload of DeviceConfigData
    /// against the device stand-in on 127.0.0.1.
    /// </summary>
    public class SwitchTests : IDisposable
    {
        private const string IdenOid = "1.3.6.1.4.1.38142.5.1.50.20.2.9.0";
        private const string HwOid = "1.3.6.1.4.1.38142.5.1.50.20.2.25.0";
        private const string TypeOid = "1.3.6.1.4.1.38142.5.1.50.20.2.2.0";
        private const string SaveIniOid = "1.3.6.1.4.1.38142.5.1.50.20.1.2.0";
        private const string DetectTypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string DetectSerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private readonly Agent _agent;

        public SwitchTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "RF_SWITCH.txt")));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private static Dictionary<string, string> Settings(int port)
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        [Theory]
        [InlineData("0", "DISABLED")]
        [InlineData("1\0", "ENABLED")]
        [InlineData("7", "N/A")]
        public void InEnabledDisabledConverter_NamesTheSwitchState(string raw, string expected)
        {
            Assert.Equal(expected, SwitchBaseParameters.InEnabledDisabledConverter(raw));
        }

        [Theory]
        [InlineData("2.5", "2")]
        [InlineData("3.5", "4")]
        [InlineData("x", "0")]
        public void TruncConverter_RoundsHalfToEven(string raw, string expected)
        {
            Assert.Equal(expected, SwitchBaseParameters.TruncConverter(raw));
        }

        [Theory]
        [InlineData("2.25", "2.2")]
        [InlineData("31", "31.0")]
        [InlineData("n/a", "-")]
        public void LimitDecPlacesConverter_KeepsOneDecimal(string raw, string expected)
        {
            Assert.Equal(expected, SwitchBaseParameters.LimitDecPlacesConverter(raw));
        }

        /// <summary>
        /// The protection-time spinner steps by these limits; without them every spin wrote 0.
        /// </summary>
        [Fact]
        public void ProtectionTime_HasTheRangeItsSpinnerSteps()
        {
            var parameters = new SwitchBaseParameters();
            Assert.Equal(60000, parameters.GetParam("SWITCHCYCLETIME", "", "MAX"));
            Assert.Equal(100, parameters.GetParam("SWITCHCYCLETIME", "", "STEP"));
        }

        /// <summary>
        /// CoreSwitchDevice.DeviceWork reads only power-manager fields while FeatureID.FactoryData is
        /// unavailable, and reads and writes the communities only with feature 1013; the switch's
        /// parameter set reports both, so DevCapabilities finds them before any field is read.
        /// </summary>
        [Theory]
        [InlineData((int)global::RF_SWITCH.REF.FeatureID.FactoryData)]
        [InlineData(1013)]
        public void SwitchParameters_ReportTheFeaturesTheCoreReadsBy(int feature)
        {
            Assert.True(new SwitchBaseParameters().IsFeatureSupported(feature));
        }

        [Fact]
        public void MibGetEntry_FindsARegisteredName_AndNotAnUnknownOne()
        {
            Assert.True(global::RF_SWITCH.Mib.Mib.GetEntry("ixvefenBUSW18SerialNumber").HasValue);
            Assert.Null(global::RF_SWITCH.Mib.Mib.GetEntry("no such entry"));
        }

        [Theory]
        [InlineData("ixvefenBUSW18SaveIni", ".1.3.6.1.4.1.38142.5.1.50.20.1.2.0")]
        [InlineData("ixvefenBUSW18RecallFactory", ".1.3.6.1.4.1.38142.5.1.50.20.1.4.0")]
        [InlineData("ixvefenBUSW18Tamper", ".1.3.6.1.4.1.38142.5.1.50.20.3.1.5.0")]
        [InlineData("ixvefenBPBS84PAM1EndFETCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.2")]
        public void MibGetEntry_FindsTheSwitchCommands_AndTableColumns(string name, string oid)
        {
            Assert.Equal(oid, global::RF_SWITCH.Mib.Mib.GetEntry(name)?.Oid);
        }

        /// <summary>
        /// PluginSwitch hands this message out on SNMPV2 and scores 100 when it found the device;
        /// the plug-in itself loads WPF, so the message runs here on its own.
        /// </summary>
        [Theory]
        [InlineData("BUSW18", "18001", true)]
        [InlineData("BRTM19", "18001", false)]
        [InlineData("BUSW18", "", false)]
        public void DetectMessage_FindsTheSwitchType_WithASerial(string type, string serial, bool found)
        {
            var changes = new Dictionary<string, string> { { DetectTypeOid, type }, { DetectSerialOid, serial } };
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "RF_SWITCH.txt"))
                .Select(v => changes.TryGetValue(v.Id.ToString().TrimStart('.'), out var text) ? new Variable(v.Id, new OctetString(text)) : v)
                .ToList();
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.Equal(found, message.ExecuteMessage(settings, null));
                Assert.Equal(found, message.DevFound);
            }
        }

        [Fact]
        public void ApplyConfig_WritesOnlyValidSetFields_ThenSaveIni()
        {
            var channel = new ChannelSNMPBase();
            Assert.True(channel.Connect(Settings(_agent.Port)));
            var config = new DeviceConfigData(null, null, oid => oid, oid => oid != HwOid, () => false);
            var file = new List<SNMPConfigParameter>
            {
                new SNMPConfigParameter(IdenOid, "SITE-7", 4, "Iden", true),
                new SNMPConfigParameter(HwOid, "9.9", 4, "HW. Version", true),
                new SNMPConfigParameter(TypeOid, "OTHER", 4, "Device Type", false),
                new SNMPConfigParameter(SaveIniOid, "1", 2, "SAVEINI", true, true),
            };

            Assert.True(config.ApplyConfig(file, channel));

            var readback = new List<object>
            {
                new SNMPConfigParameter(IdenOid, null, 4, "Iden", false),
                new SNMPConfigParameter(HwOid, null, 4, "HW. Version", false),
                new SNMPConfigParameter(TypeOid, null, 4, "Device Type", false),
                new SNMPConfigParameter(SaveIniOid, null, 2, "SAVEINI", false),
            };
            Assert.True(channel.Read(readback, out _));
            Assert.Equal(new[] { "SITE-7", "1.0", "BUSW18", "1" },
                readback.ConvertAll(x => ((SNMPConfigParameter)x).FieldReadbackValue));
        }

        [Fact]
        public void ApplyConfig_WithNothingToWrite_SaysNotAConfigFile()
        {
            var channel = new ChannelSNMPBase();
            Assert.True(channel.Connect(Settings(_agent.Port)));
            var config = new DeviceConfigData();
            var file = new List<SNMPConfigParameter> { new SNMPConfigParameter(TypeOid, "OTHER", 4, "Device Type", false) };

            Assert.False(config.ApplyConfig(file, channel));
            Assert.Equal("Not a Config File", config.AppliedFileName);
        }
    }
}
