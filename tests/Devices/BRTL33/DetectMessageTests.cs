using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DEVICE_BRTL33;
using DeviceAgent;
using Lextm.SharpSnmpLib;
using MelveTro;
using Xunit;

namespace RepeaterPlugins.Tests.Devices.BRTL33
{
    /// <summary>
    /// BRTL33-P detection against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectMessageTests : IDisposable
    {
        private const string TypeOid = "1.3.6.1.4.1.38142.3.2.0";
        private const string SerialOid = "1.3.6.1.4.1.38142.3.3.0";

        private Agent _agent;

        public DetectMessageTests()
        {
            StartAgent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL33.txt")));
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
        public void ExecuteMessage_FindsTheBRTL33()
        {
            var message = new DetectMessage(CommunicationChannels.UDP, Settings());

            Assert.True(message.ExecuteMessage(Settings(), null));
            Assert.True(message.DevFound);
            // the larger of the uplink (8) and downlink (10) channel counts goes to the Core
            Assert.Equal(10, message.MaxSupportedChannel());
        }

        [Theory]
        [InlineData(TypeOid, "BRTL44")]
        [InlineData(SerialOid, "")]
        public void ExecuteMessage_OtherModelOrEmptySerialIsNotFound(string oid, string value)
        {
            var table = Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTL33.txt"));
            table[table.FindIndex(v => v.Id.ToString() == oid)] = new Variable(new ObjectIdentifier(oid), new OctetString(value));
            StartAgent(table);
            var message = new DetectMessage(CommunicationChannels.UDP, Settings());

            Assert.False(message.ExecuteMessage(Settings(), null));
            Assert.False(message.DevFound);
        }

        [Fact]
        public void ExecuteMessage_SlowDeviceWithinTheDefaultTimeoutIsFound()
        {
            // a relay that answers each request 2 s late: within the 3000 ms default, past 1500 ms
            using (var relay = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var agent = new IPEndPoint(IPAddress.Loopback, _agent.Port);
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var client = new IPEndPoint(IPAddress.Any, 0);
                            var request = relay.Receive(ref client);
                            new Thread(() =>
                            {
                                Thread.Sleep(2000);
                                using (var upstream = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                                {
                                    upstream.Send(request, request.Length, agent);
                                    var from = new IPEndPoint(IPAddress.Any, 0);
                                    var reply = upstream.Receive(ref from);
                                    try { relay.Send(reply, reply.Length, client); } catch (ObjectDisposedException) { }
                                }
                            }) { IsBackground = true }.Start();
                        }
                    }
                    catch (SocketException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true }.Start();
                var settings = Settings();
                settings["PORT"] = ((IPEndPoint)relay.Client.LocalEndPoint).Port.ToString();
                var message = new DetectMessage(CommunicationChannels.UDP, settings);

                Assert.True(message.ExecuteMessage(settings, null));
            }
        }

        [Fact]
        public void ExecuteMessage_SilentAgentIsNotFound()
        {
            var settings = Settings();
            settings["PORT"] = "1";
            settings.Add("SNMPTIMEOUT", "300");
            var message = new DetectMessage(CommunicationChannels.UDP, settings);

            Assert.False(message.ExecuteMessage(settings, null));
        }
    }
}
