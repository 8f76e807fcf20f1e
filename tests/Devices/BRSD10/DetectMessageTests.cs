using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRSD10;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRSD10
{
    /// <summary>
    /// BRSD10 detection, as PluginBRSD10.GetDetectMessage hands it out on SNMPV2, against the device
    /// stand-in on a free port of 127.0.0.1. PluginBRSD10 itself loads WPF (GetMainControl).
    /// </summary>
    public class DetectMessageTests
    {
        private static Dictionary<string, string> Settings(int port)
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        /// <summary>
        /// A BRSD10 table is found; another model (BRTL44) answers both OIDs but is not an SD10.
        /// </summary>
        [Theory]
        [InlineData("BRSD10.txt", true)]
        [InlineData("BRTL44.txt", false)]
        public void ExecuteMessage_FindsOnlyASD10(string table, bool found)
        {
            using (var agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, table))))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.Equal(found, message.ExecuteMessage(settings, null));
                Assert.Equal(found, message.DevFound);
            }
        }

        /// <summary>
        /// An empty serial number stops detection before the type is read.
        /// </summary>
        [Fact]
        public void ExecuteMessage_EmptySerial_IsNotFound()
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRSD10.txt"));
            table.RemoveAll(v => v.Id.ToString() == "1.3.6.1.4.1.38142.3.3.0");
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.3.3.0"), new OctetString("")));
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.False(message.ExecuteMessage(settings, null));
            }
        }

        /// <summary>
        /// A BRSD10 below hardware 2.0 is not claimed by 027's detection, so this part's is the one
        /// that finds it.
        /// </summary>
        [Fact]
        public void BRVF12Detection_LeavesAHardware1BRSD10()
        {
            using (var agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRSD10.txt"))))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DEVICE_BRVF12.DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.False(message.ExecuteMessage(settings, null));
            }
        }
    }
}
