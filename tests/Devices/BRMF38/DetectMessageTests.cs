using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRMF38;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF38
{
    /// <summary>
    /// BRMF38 detection against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectMessageTests
    {
        /// <summary>
        /// The three master models are found; another model (a BRDF38 slave) and an empty serial
        /// number are not.
        /// </summary>
        [Theory]
        [InlineData("BRMF38", "38101", true)]
        [InlineData("BRMF65", "38101", true)]
        [InlineData("BRMF36", "38101", true)]
        [InlineData("BRDF38", "38101", false)]
        [InlineData("BRMF38", "", false)]
        public void ExecuteMessage_FindsTheMasterModels(string type, string serial, bool found)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRMF38.txt"));
            table.RemoveAll(v => v.Id.ToString() == "1.3.6.1.4.1.38142.3.2.0" || v.Id.ToString() == "1.3.6.1.4.1.38142.3.3.0");
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.3.2.0"), new OctetString(type)));
            table.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.38142.3.3.0"), new OctetString(serial)));
            using (var agent = new Agent(table))
            {
                agent.Start(0);
                var settings = new Dictionary<string, string>
                {
                    { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", agent.Port.ToString() },
                    { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
                };
                var message = new DetectMessage(CommunicationChannels.SNMPV2, settings);

                Assert.Equal(found, message.ExecuteMessage(settings, null));
                Assert.Equal(found, message.DevFound);
            }
        }
    }
}
