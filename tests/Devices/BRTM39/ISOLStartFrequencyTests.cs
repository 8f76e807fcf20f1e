using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using MelveTro.SNMPChannel;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTM39
{
    /// <summary>
    /// The ISOL uplink start frequency (ISOLData.StartFreq, ID FREQUP, Integer32) is edited with
    /// the spinner, as typed text validates to nothing under 003's FREQUP rule and an empty set
    /// ended the polling. CommandField (WPF) does not load here, so the value is taken the way
    /// CommandField.OnSpinEvent takes it from the BRTM39's parameter set, and written to the
    /// stand-in.
    /// </summary>
    public class ISOLStartFrequencyTests : IDisposable
    {
        private const string UplinkStartFreqOid = "1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75.3.0";

        private readonly Agent _agent;

        public ISOLStartFrequencyTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTM39.txt")));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        [Fact]
        public void SpinUp_FromTheUnreadField_SendsTheBandStartAsANumberTheFieldAccepts()
        {
            // the frequency code as GeneralProperties.SyncData hands it on (stand-in: 390)
            var parameters = new DEVICE_BRTL44.BRTM39Parameters();
            parameters.SetValue("FREQCODE", "", "", "390");

            // OnSpinEvent: the display ("---" counts 0) plus STEP, held within MIN..MAX, in FORMAT
            double next = Math.Max(0 + parameters.GetParam("FREQUP", "", "STEP"), parameters.GetParam("FREQUP", "", "MIN"));
            next = Math.Min(next, parameters.GetParam("FREQUP", "", "MAX"));
            string sent = next.ToString(parameters.GetFormat("FREQUP", "", ""), CultureInfo.InvariantCulture);

            var settings = new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
            var field = new SNMPField(UplinkStartFreqOid, SnmpType.Integer32, SNMPConfig.GetConfig(settings));
            Assert.Equal("380000000", sent);
            Assert.True(field.TrySetValue(IPAddress.Loopback, sent));
        }
    }
}
