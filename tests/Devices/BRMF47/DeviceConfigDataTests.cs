using System;
using System.Collections.Generic;
using System.IO;
using CommonHelpers;
using DEVICE_BRMF47;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF47
{
    /// <summary>
    /// The DeviceConfigData queue that 007's and 008's Cores drive (Addaction from ParseCommand,
    /// then ExecuteAction in the worker's pass): save the master's fields to a file, apply a
    /// configuration to the device stand-in.
    /// </summary>
    public class DeviceConfigDataTests : IDisposable
    {
        private const string RemarkOid = "1.3.6.1.4.1.38142.5.1.1.2.15.1.9.0";

        private readonly Agent _agent;
        private readonly ChannelSNMPBase _channel;
        private Dictionary<DeviceConfigData.InfoID, string> _info;

        public DeviceConfigDataTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRMF47.txt")));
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

        /// <summary>
        /// ALC levels are rounded; the save-factory and SAVEINI commands are stored as "1" and
        /// marked as commands to run on apply.
        /// </summary>
        [Fact]
        public void SaveConfig_StoresTheSaveCommandsAsCommands()
        {
            var fields = new List<object>
            {
                new SNMPConfigParameter("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.1.2.0", "22.6", 4, "Uplink ALC Level", false),
                new SNMPConfigParameter(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.1.5.0", "0", 2, "Save Factory", false),
                new SNMPConfigParameter(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0", "0", 2, "SAVEINI", false),
                new SNMPConfigParameter(RemarkOid, "SITE-SOUTH", 4, "Remark", false),
            };
            var config = new DeviceConfigData(x => _info = x, (bheuser, onlyconfig) => fields);
            var file = Path.Combine(Path.GetTempPath(), "brmf47_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                config.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, file, "false", "true");
                config.ExecuteAction();

                var saved = HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>(file);
                Assert.Equal(file, _info[DeviceConfigData.InfoID.LASTSAVE]);
                Assert.Equal(new[] { "23", "1", "1", "SITE-SOUTH" }, saved.ConvertAll(x => x.FieldValue));
                Assert.Equal(new[] { false, true, true, false }, saved.ConvertAll(x => x.IsDoCommand));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ApplyConfig_WritesTheSetFieldsToTheDevice()
        {
            var config = new DeviceConfigData(x => _info = x);
            var parameters = new List<SNMPConfigParameter> { new SNMPConfigParameter(RemarkOid, "SITE-EAST", 4, "Remark", true) };

            Assert.True(config.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE, parameters, _channel));
            config.ExecuteAction();

            var readback = new SNMPConfigParameter(RemarkOid, null, 4, "", false);
            Assert.True(_channel.Read(new List<object> { readback }, out _));
            Assert.Equal("SITE-EAST", readback.FieldReadbackValue);
            Assert.Empty(config.ActionList);
        }
    }
}
