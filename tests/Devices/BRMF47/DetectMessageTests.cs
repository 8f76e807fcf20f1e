using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRMF47;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF47
{
    /// <summary>
    /// BRMF47 detection against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectMessageTests
    {
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private static Dictionary<string, string> Settings(int port)
        {
            return new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
        }

        private static bool Detect(List<Variable> table, out bool devFound)
        {
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = Settings(agent.Port);
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);
                bool found = message.ExecuteMessage(settings, null);
                devFound = message.DevFound;
                return found;
            }
        }

        /// <summary>
        /// A BRMF47 table is found; another model (BRDF38) answers both OIDs but is not a BRMF47.
        /// </summary>
        [Theory]
        [InlineData("BRMF47.txt", true)]
        [InlineData("BRDF38.txt", false)]
        public void ExecuteMessage_FindsOnlyABRMF47(string table, bool found)
        {
            Assert.Equal(found, Detect(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, table)), out bool devFound));
            Assert.Equal(found, devFound);
        }

        /// <summary>
        /// An empty serial number stops detection before the type is read.
        /// </summary>
        [Fact]
        public void ExecuteMessage_EmptySerial_IsNotFound()
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRMF47.txt"));
            table.RemoveAll(v => v.Id.ToString() == SerialOid);
            table.Add(new Variable(new ObjectIdentifier(SerialOid), new OctetString("")));

            Assert.False(Detect(table, out bool devFound));
            Assert.False(devFound);
        }
    }
}
