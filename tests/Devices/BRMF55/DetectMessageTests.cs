using System;
using System.Collections.Generic;
using System.IO;
using DEVICE_BRMF55;
using DEVICE_BRMF55.BRMF55.RFModule;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRMF55
{
    /// <summary>
    /// BRMF55 detection against the device stand-in on a free port of 127.0.0.1, run as
    /// PluginBRMF55 hands the probe to the host (the plug-in class needs the WPF runtime), and the
    /// master's and RF modules' parameter rules.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRMF55.txt")));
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
        public void ExecuteMessage_FindsTheBRMF55()
        {
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
        }

        [Theory]
        [InlineData(TypeOid, "BRMF63-2", true)]
        [InlineData(TypeOid, "MMU-1", true)]
        [InlineData(TypeOid, "BRMF47", false)]
        [InlineData(SerialOid, "", false)]
        public void ExecuteMessage_FindsOnlyTheFamilyWithASerial(string oid, string value, bool found)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRMF55.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.SNMPV2, Settings());

            Assert.Equal(found, message.ExecuteMessage(Settings(), null));
            Assert.Equal(found, message.DevFound);
        }

        [Theory]
        [InlineData("enabled", "1", "ENABLED")]
        [InlineData("enabled", "x", "DISABLED")]
        [InlineData("configstate", "254", "NOT SAVED")]
        [InlineData("configstate", "255", "UPDATING")]
        [InlineData("configstate", "7", "Unknown")]
        [InlineData("connected", "0", "NOT CONNECTED")]
        [InlineData("lowok", "0", "LOW")]
        [InlineData("relay", "1", "UPS")]
        [InlineData("relay", "2", "N/A")]
        [InlineData("decplaces", "12.25", "12.2")]
        [InlineData("trunc", "22.5\\0", "22")]
        public void Converters_ShowTheReading(string converter, string read, string shown)
        {
            var converters = new Dictionary<string, Func<object, object[], string>>
            {
                { "enabled", BRMF55Parameters.InEnabledDisabledConverter },
                { "configstate", BRMF55Parameters.InConfigStateConverter },
                { "connected", BRMF55Parameters.InConnectedConverter },
                { "lowok", BRMF55Parameters.InLowOkConverter },
                { "relay", BRMF55Parameters.InRelayConverter },
                { "decplaces", BRMF55Parameters.LimitDecPlacesConverter },
                { "trunc", BRMF55Parameters.TruncConverter },
            };

            Assert.Equal(shown, converters[converter](read.Replace("\\0", "\0"), new object[0]));
        }

        [Theory]
        [InlineData("short", "newpassword", "newpassword", false, "Old key must be at least 8 characters!")]
        [InlineData("oldpassword", "short", "short", false, "New key must be at least 8 characters!")]
        [InlineData("oldpassword", "newpassword", "newpassworD", false, "Error: the 'New key' and 'Confirm new key' fields do not match. The password was not changed!")]
        [InlineData("oldpassword", "newpassword", "newpassword", true, "")]
        public void PasswordValidator_NeedsEightCharactersAndAMatchingConfirmation(string oldPw, string newPw, string newPw2, bool valid, string message)
        {
            Assert.Equal(valid, BRMF55Parameters.PasswordValidator(oldPw, newPw, newPw2, out _, out _, out _, out string msg));
            Assert.Equal(message, msg);
        }

        [Theory]
        [InlineData("TFI", "90.7", true, "90")]
        [InlineData("THBI", "2000000", true, "1209600")]
        [InlineData("TFI", "-5", false, "")]
        [InlineData("REMARK", "any text", true, "any text")]
        public void ValidateValue_ClampsAndSnapsTheTrapIntervals(string id, string entered, bool valid, string result)
        {
            Assert.Equal(valid, new BRMF55Parameters().ValidateValue(id, "", "", entered, out string validvalue));
            Assert.Equal(result, validvalue);
        }

        [Theory]
        [InlineData("ERRINT", "MIN", 1)]
        [InlineData("ERRINTHB", "MAX", 10080)]
        [InlineData("TFI", "STEP", 1)]
        [InlineData("REMARK", "MAX", 0)]
        [InlineData("NTPSYNCINTERVAL", "MAX", 31536000)]
        [InlineData("NTPTIMEOFFSET", "MIN", -12)]
        [InlineData("SMSMININTERVAL", "MIN", 30)]
        [InlineData("SMSALARMINTERVAL", "STEP", 1)]
        [InlineData("SENSOROFFSET", "MIN", -3)]
        [InlineData("VOLTAGECORRECTION", "STEP", 0.01)]
        public void GetParam_GivesTheMasterLimits(string id, string range, double value)
        {
            Assert.Equal(value, new BRMF55Parameters().GetParam(id, "", range));
        }

        [Theory]
        [InlineData("GAINUP", "MAX", 30)]
        [InlineData("AGCLEVEL", "MIN", -40)]
        [InlineData("GAINDOWN", "STEP", 1)]
        [InlineData("GAINDOWN", "INI", 0)]
        public void GetParam_GivesTheBRMF58ModuleLimits(string id, string range, double value)
        {
            Assert.Equal(value, new BRMF58Parameters().GetParam(id, "", range));
        }
    }
}
