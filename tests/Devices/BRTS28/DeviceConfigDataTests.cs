using System;
using System.Collections.Generic;
using System.IO;
using CommonHelpers;
using DEVICE_BRTS28.BRTS28.ConfigManagement;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTS28
{
    /// <summary>
    /// 025's DeviceConfigData queue as CoreBRTS28 drives it (Addaction from ParseCommand or the
    /// factory first-time setup, then ExecuteAction in the worker's pass): save the device's fields
    /// to a file, apply a configuration to the device stand-in.
    /// </summary>
    public class DeviceConfigDataTests : IDisposable
    {
        private const string RemarkOid = "1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0";

        private readonly Agent _agent;
        private readonly ChannelSNMPBase _channel;
        private Dictionary<DeviceConfigData.InfoID, string> _info;

        public DeviceConfigDataTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTS28.txt")));
            _agent.Start(0);
            _channel = new ChannelSNMPBase();
            Assert.True(_channel.Connect(new Dictionary<string, string>
            {
                { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            }));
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
        public void SaveConfig_RoundsALCLevelsAndStoresSaveIniAsCommand()
        {
            var fields = new List<object>
            {
                new SNMPConfigParameter("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.3.1.2.1", "22.6", 4, "Uplink ALC Level", false),
                new SNMPConfigParameter(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0", "0", 2, "SAVEINI", false),
                new SNMPConfigParameter(RemarkOid, "TUNNEL-NORTH", 4, "Remark", false),
            };
            var config = new DeviceConfigData(x => _info = x, (bheuser, onlyconfig) => fields);
            var file = Path.Combine(Path.GetTempPath(), "brts28_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                config.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, file, true, true);
                config.ExecuteAction();

                var saved = HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>(file);
                Assert.Equal(file, _info[DeviceConfigData.InfoID.LASTSAVE]);
                Assert.Equal(new[] { "23", "1", "TUNNEL-NORTH" }, saved.ConvertAll(x => x.FieldValue));
                Assert.Equal(new[] { false, true, false }, saved.ConvertAll(x => x.IsDoCommand));
                Assert.True(saved.TrueForAll(x => x.IsSetField));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ApplyConfig_SendsOnlyTheSetFieldsToTheDevice()
        {
            var config = new DeviceConfigData(x => _info = x);
            var parameters = new List<SNMPConfigParameter>
            {
                new SNMPConfigParameter(RemarkOid, "TUNNEL-EAST", 4, "Remark", true),
                new SNMPConfigParameter("1.3.6.1.4.1.38142.3.2.0", "BRTS31", 4, "Device Type", false),
            };

            Assert.True(config.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, parameters, _channel));
            config.ExecuteAction();

            Assert.Equal("TUNNEL-EAST", ReadBack(RemarkOid));
            Assert.Equal("BRTS28", ReadBack("1.3.6.1.4.1.38142.3.2.0"));
            Assert.Empty(config.ActionList);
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
            Assert.Equal("TUNNEL-NORTH", ReadBack(RemarkOid));
        }
    }
}
