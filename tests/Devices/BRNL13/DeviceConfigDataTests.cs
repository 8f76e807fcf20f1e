using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRNL13.BRTS28.ConfigManagement;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRNL13
{
    /// <summary>
    /// 010's DeviceConfigData queue as 015's CoreBRTF22 drives it (Addaction, then ExecuteAction in the
    /// worker's pass): apply a configuration to the device stand-in, save the device's fields to a file.
    /// </summary>
    public class DeviceConfigDataTests : IDisposable
    {
        private const string RemarkOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0";
        private const string VersionOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0";

        private readonly Agent _agent;
        private readonly ChannelSNMPBase _channel;
        private readonly Dictionary<string, string> _settings;
        private Dictionary<DeviceConfigData.InfoID, string> _info;

        public DeviceConfigDataTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRNL13.txt")));
            _agent.Start(0);
            _settings = new Dictionary<string, string>
            {
                { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
            _channel = new ChannelSNMPBase();
            Assert.True(_channel.Connect(_settings));
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        private string ReadBack(string oid)
        {
            var field = new SNMPConfigParameter(oid, null, 4, "", false);
            Assert.True(_channel.Read(new List<object> { field }, out _));
            return field.FieldReadbackValue;
        }

        [Fact]
        public void ApplyConfig_SendsTheSetFieldsToTheDevice()
        {
            var config = new DeviceConfigData(x => _info = x);
            var parameters = new List<SNMPConfigParameter>
            {
                new SNMPConfigParameter(RemarkOid, "TUNNEL-EAST", 4, "Remark", true),
                new SNMPConfigParameter(VersionOid, "9.9.9", 4, "Version", false),
            };

            Assert.True(config.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, parameters, _channel));
            config.ExecuteAction();

            Assert.Equal("TUNNEL-EAST", ReadBack(RemarkOid));
            Assert.Equal("1.2.0", ReadBack(VersionOid));
            Assert.Empty(config.ActionList);
            Assert.Null(_info[DeviceConfigData.InfoID.LASTAPPLY]);
        }

        [Theory]
        [InlineData(false, true, "Not a Config File")]
        [InlineData(true, false, "Upload Error")]
        public void ApplyConfig_WithoutSetFieldsOrConnection_SaysWhy(bool isSetField, bool withConnection, string applied)
        {
            var config = new DeviceConfigData(x => _info = x);
            var parameters = new List<SNMPConfigParameter> { new SNMPConfigParameter(RemarkOid, "TUNNEL-EAST", 4, "Remark", isSetField) };

            config.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, parameters, withConnection ? _channel : null);
            config.ExecuteAction();

            Assert.Equal(applied, _info[DeviceConfigData.InfoID.LASTAPPLY]);
            Assert.Equal("TUNNEL-SOUTH", ReadBack(RemarkOid));
        }

        [Fact]
        public void SaveConfig_WritesTheDevicesFieldsToTheFile()
        {
            var remark = new SNMPField(RemarkOid, 4, SNMPConfig.GetConfig(_settings), "Remark");
            Assert.True(_channel.Read(new List<object> { remark }, out _));
            var config = new DeviceConfigData(x => _info = x, (bheuser, onlyconfig) => new List<object> { remark });
            var file = Path.Combine(Path.GetTempPath(), "brnl13_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                config.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, file, "false", "true");
                config.ExecuteAction();

                Assert.Equal(file, _info[DeviceConfigData.InfoID.LASTSAVE]);
                Assert.Contains("TUNNEL-SOUTH", File.ReadAllText(file));
                Assert.Contains(RemarkOid, File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
