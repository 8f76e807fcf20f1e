using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceAgent;
using MelveTro;
using OPTICAL_SLAVE;
using PluginHost;
using Xunit;

namespace RepeaterPlugins.Tests.Host
{
    /// <summary>
    /// Skipped where the registered plug-in classes can't be created: they implement
    /// IPlugin.GetMainControl, whose UserControl needs the Windows desktop runtime to load.
    /// </summary>
    public sealed class PluginsLoadFactAttribute : FactAttribute
    {
        public PluginsLoadFactAttribute()
        {
            var log = new StringWriter();
            if (PluginHost.Host.CreatePlugins(log).Count < PluginHost.Host.Registered.Count)
                Skip = log.ToString().Trim();
        }
    }

    /// <summary>
    /// The host's detection step against the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class DetectionTests : IDisposable
    {
        private readonly Agent _agent;

        public DetectionTests()
        {
            _agent = new Agent(Agent.LoadTable(Path.Combine(AppContext.BaseDirectory, "BRTF26.txt")));
            _agent.Start(0);
        }

        public void Dispose()
        {
            _agent.Dispose();
        }

        [PluginsLoadFact]
        public void Detect_TheOpticalSlaveWinsWithItsScore()
        {
            var settings = new Dictionary<string, string>
            {
                { "SNMPVERSION", "4" }, { "IP", "127.0.0.1" }, { "PORT", _agent.Port.ToString() },
                { "READCOMMUNITY", "public" }, { "WRITECOMMUNITY", "private" },
            };
            var channel = new ChannelSNMPBase();
            Assert.True(channel.Connect(settings));

            var scores = PluginHost.Host.Detect(PluginHost.Host.CreatePlugins(TextWriter.Null), channel, settings, TextWriter.Null);

            var best = scores.OrderByDescending(x => x.Value).First();
            Assert.IsType<PluginOpticalSlave>(best.Key);
            Assert.Equal(100, best.Value);
        }

        /// <summary>
        /// A master's module settings naming an amplifier model: the getSubModule creates 005's
        /// amplifier at the amplifier index given; settings naming no known module create none.
        /// </summary>
        [PluginsLoadFact]
        public void GetSubModule_CreatesTheAmplifierOfTheSettings()
        {
            var subModules = PluginHost.Host.CreateSubModules(PluginHost.Host.CreatePlugins(TextWriter.Null), TextWriter.Null);
            var settings = new Dictionary<string, string> { { "DeviceType", "BRRV25" }, { "RFIndex", "1" }, { "SlaveIndex", "2" }, { "AmpIndex", "3" } };

            var module = PluginHost.Host.GetSubModule(subModules, settings, TextWriter.Null);

            Assert.IsType<DEVICE_Amplifiers.AmplifierModule>(module);
            Assert.Equal(3, module.GetModuleIndex());
            Assert.Null(PluginHost.Host.GetSubModule(subModules, new Dictionary<string, string> { { "DeviceType", "XYZ" } }, TextWriter.Null));
        }
    }
}
