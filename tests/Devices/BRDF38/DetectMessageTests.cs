using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRDF38;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRDF38
{
    /// <summary>
    /// BRDF38 detection against the device stand-in on a free port of 127.0.0.1.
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
        /// A BRDF38 table is found; another model (BRTL44) answers both OIDs but is not a BRDF38.
        /// </summary>
        [Theory]
        [InlineData("BRDF38.txt", true)]
        [InlineData("BRTL44.txt", false)]
        public void ExecuteMessage_FindsOnlyABRDF38(string table, bool found)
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
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRDF38.txt"));
            table.RemoveAll(v => v.Id.ToString() == "1.3.6.1.4.1.38142.3.3.0");
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.3.3.0"), new OctetString("")));
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.False(message.ExecuteMessage(settings, null));
                Assert.False(message.DevFound);
            }
        }
    }
}
