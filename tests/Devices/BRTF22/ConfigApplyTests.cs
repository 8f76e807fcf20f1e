using System;
using System.Collections.Generic;
using System.IO;
using CommonDeviceModules;
using DEVICE_BRDF38.BRTS28.ConfigManagement;
using DeviceAgent;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTF22
{
    /// <summary>
    /// The config manager as CoreBRTF22 builds it (006's DeviceConfigData reporting to the
    /// DevConfigDisplay whose values UC_DevConfigManager shows), applying a configuration to the
    /// device stand-in.
    /// </summary>
    public class ConfigApplyTests
    {
        private const string RemarkOid = "1.3.6.1.4.1.38142.5.1.1.1.15.10.5.9.0";

        [Fact]
        public void ApplyConfig_ShowsItsProgressAndWritesTheDevice()
        {
            using (var agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTF22.txt"))))
            {
                agent.Start(0);
                var channel = new ChannelSNMPBase();
                Assert.True(channel.Connect(new Dictionary<string, string>
                {
                    { "SNMPVERSION", ((int)CommunicationChannels.SNMPV2).ToString() }, { "IP", "127.0.0.1" }, { "PORT", agent.Port.ToString() },
                    { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
                }));
                var display = new DevConfigDisplay();
                var shown = new List<string>();
                display.PropertyChanged += (s, e) => { if (e.PropertyName == "ProgressMax") shown.Add(display.Progress + "/" + display.ProgressMax); };
                var config = new DeviceConfigData(display.InfoChanged);

                config.Addaction(DeviceConfigData.ActionID.APPLYCONFIGTODEVICE,
                    new List<SNMPConfigParameter> { new SNMPConfigParameter(RemarkOid, "FIBRE-EAST", 4, "Remark", true) }, channel);
                config.ExecuteAction();

                Assert.Equal(new[] { "0/1", "1/1", "1/1", "0/1", "0/1" }, shown);
                var remark = new SNMPConfigParameter(RemarkOid, null, 4, "", false);
                Assert.True(channel.Read(new List<object> { remark }, out _));
                Assert.Equal("FIBRE-EAST", remark.FieldReadbackValue);
            }
        }

        /// <summary>
        /// A device that acknowledges every set but keeps its old value: each read-back round fails
        /// (about 30 s), so the apply is an upload error even though the final list send is
        /// acknowledged.
        /// </summary>
        [Fact]
        public void ApplyConfig_AValueTheDeviceDoesNotTake_IsAnUploadError()
        {
            var config = new DeviceConfigData();

            Assert.False(config.ApplyConfig(new List<SNMPConfigParameter> { new SNMPConfigParameter(RemarkOid, "FIBRE-WEST", 4, "Remark", true) },
                                            new KeepsItsValue()));
            Assert.Equal("Upload Error", config.AppliedFileName);
        }

        private sealed class KeepsItsValue : IConnection
        {
            public bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters) => true;
            public bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters) => true;
            public bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
            {
                datareaded = datatoread;
                return true;
            }
            public bool Send(List<object> data, Dictionary<string, string> sendparameters = null) => true;
            public bool IsConnected() => true;
            public object GetConnectionStatus() => null;
            public Dictionary<string, string> GetConnectionParameters() => new Dictionary<string, string>();
        }
    }
}
