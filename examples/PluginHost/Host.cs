using DEVICE_Amplifiers;
using DEVICE_BRNL13;
using DEVICE_BRSC10;
using DEVICE_BRTM21;
using DEVICE_BRVF12;
using EllaNix;
using MelveTro;
using OPTICAL_SLAVE;
using RF_SWITCH;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace PluginHost
{
    /// <summary>
    /// The host's part: the registered plug-ins, detection over a channel, start, one read, stop.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The registered plug-ins, each created from its class; every device part adds its own.
        /// </summary>
        public static readonly Dictionary<string, Func<IPlugin>> Registered = new Dictionary<string, Func<IPlugin>>
        {
            { "PluginOpticalSlave", () => new PluginOpticalSlave() },
            { "PluginBRVF12", () => new PluginBRVF12() },
            { "PluginSwitch", () => new PluginSwitch() },
            { "PluginBRNL13", () => new PluginBRNL13() },
            { "PluginBRSC10", () => new PluginBRSC10() },
            { "PluginBRTM24", () => new DEVICE_BRTM24.PluginBRTM24() },
            { "PluginBRTM21", () => new PluginBRTM21() },
            { "PluginBRTM19V1", () => new DEVICE_BRTM19V1.PluginBRTM19V1() },
            { "PluginBRSD10", () => new DEVICE_BRSD10.PluginBRSD10() },
            { "PluginBRTF22", () => new DEVICE_BRTF22.PluginBRTF22() },
            { "PluginBRDF38", () => new DEVICE_BRDF38.PluginBRDF38() },
            { "PluginBRPL38", () => new DEVICE_BRPL38.PluginBRPL38() },
            { "PluginBRTS28", () => new DEVICE_BRTS28.PluginBRTS28() },
            { "PluginBRTS31", () => new DEVICE_BRTS31.PluginBRTS31() },
            { "PluginBRMF38", () => new DEVICE_BRMF38.PluginBRMF38() },
            { "PluginBRMF47", () => new DEVICE_BRMF47.PluginBRMF47() },
            { "PluginBRPL25", () => new DEVICE_BRPL25.PluginBRPL25() },
            { "PluginBRTL38", () => new DEVICE_BRTL38.PluginBRTL38() },
            { "PluginBRMF55", () => new DEVICE_BRMF55.PluginBRMF55() },
            { "PluginBRTL33", () => new DEVICE_BRTL33.PluginBRTL33() },
            { "PluginBRTM39", () => new DEVICE_BRTM39.PluginBRTM39() },
            { "PluginBRTL44", () => new DEVICE_BRTL44.PluginBRTL44() },
            { "PluginDDAS", () => new DEVICE_DDAS.PluginDDAS() },
        };

        /// <summary>
        /// The registered sub-modules that are no plug-ins of their own: only a master's
        /// getSubModule creates them, from the module's settings.
        /// </summary>
        public static readonly Dictionary<string, Func<ISubModule>> RegisteredSubModules = new Dictionary<string, Func<ISubModule>>
        {
            { "AmplifierModule", () => new AmplifierModule() },
        };

        /// <summary>
        /// Creates the registered plug-ins. A plug-in class implements IPlugin.GetMainControl's
        /// UserControl, so it loads only where the Windows desktop runtime is; one line says so.
        /// </summary>
        public static List<IPlugin> CreatePlugins(TextWriter log)
        {
            return Create(Registered, log);
        }

        /// <summary>
        /// The sub-modules the getSubModule handed to masters chooses from: the plug-ins that are
        /// sub-modules too, and the registered sub-modules (one line each that does not load).
        /// </summary>
        public static List<ISubModule> CreateSubModules(List<IPlugin> plugins, TextWriter log)
        {
            return plugins.OfType<ISubModule>().Concat(Create(RegisteredSubModules, log)).ToList();
        }

        private static List<T> Create<T>(Dictionary<string, Func<T>> registry, TextWriter log)
        {
            var created = new List<T>();
            foreach (var registered in registry)
            {
                try
                {
                    created.Add(registered.Value());
                }
                catch (FileNotFoundException ex)
                {
                    log.WriteLine("{0}: not loaded, it needs the Windows desktop runtime ({1} not found)", registered.Key, ex.FileName);
                }
            }
            return created;
        }

        /// <summary>
        /// SNMPVERSION is the channel's number: 4 is SNMPV2, 5 is SNMPV3.
        /// </summary>
        public static CommunicationChannels ChannelOf(Dictionary<string, string> settings)
        {
            return (CommunicationChannels)int.Parse(settings["SNMPVERSION"]);
        }

        /// <summary>
        /// Asks every plug-in for its detect messages on the channel, executes them and scores the
        /// plug-in on the answers. Each score is printed with the devices the plug-in supports there.
        /// </summary>
        public static List<KeyValuePair<IPlugin, int>> Detect(List<IPlugin> plugins, IConnection channel, Dictionary<string, string> settings, TextWriter log)
        {
            var actchannel = ChannelOf(settings);
            var scores = new List<KeyValuePair<IPlugin, int>>();
            foreach (var plugin in plugins)
            {
                int score = 0;
                if (plugin.GetDetectMessage(actchannel, settings, out List<IDetectMessage> messages))
                {
                    foreach (var message in messages.Where(x => x.GetMessageType() == DetectMessageType.EXECUTEABLE))
                        message.ExecuteMessage(settings, channel);
                    score = plugin.GetCompatibility(messages);
                }
                var devices = plugin.GetSupportedDevices().Where(x => x.SupportedChannels.Contains(actchannel));
                log.WriteLine("{0,-20} score {1,4}   {2}: {3}", plugin.GetType().Name, score, actchannel, string.Join(", ", devices));
                scores.Add(new KeyValuePair<IPlugin, int>(plugin, score));
            }
            return scores;
        }

        /// <summary>
        /// The getSubModule handed to masters: the sub-module scoring best on the module's
        /// settings creates it; null when none scores. One line says what it chose.
        /// </summary>
        public static ISubModule GetSubModule(List<ISubModule> subModules, Dictionary<string, string> moduleSettings, TextWriter log)
        {
            var best = subModules.Select(x => new KeyValuePair<ISubModule, int>(x, x.GetCompatibility(moduleSettings)))
                .Where(x => x.Value > 0).OrderByDescending(x => x.Value).FirstOrDefault();
            log.WriteLine("getSubModule {0}: {1} score {2}", string.Join(", ", moduleSettings.Select(x => x.Key + "=" + x.Value)),
                best.Key?.GetType().Name ?? "none", best.Value);
            return best.Key?.CreateSubModule(moduleSettings);
        }

        /// <summary>
        /// Starts the plug-in, reads once, prints its IDs (and module type, serial and identity
        /// where it is a sub-module) and stops it. A start that fails for want of the Windows
        /// desktop runtime is said in one line.
        /// </summary>
        public static bool Run(IPlugin plugin, List<ISubModule> subModules, IConnection channel, TextWriter log)
        {
            string name = plugin.GetType().Name;
            Exception failure = null;
            EventHandler<FirstChanceExceptionEventArgs> watch = (s, e) => failure = failure ?? e.Exception;
            bool started = false;
            AppDomain.CurrentDomain.FirstChanceException += watch;
            try
            {
                started = plugin.StartPlugin(channel, x => GetSubModule(subModules, x, log), x => x());
            }
            catch (Exception ex)
            {
                failure = failure ?? ex;
            }
            finally
            {
                AppDomain.CurrentDomain.FirstChanceException -= watch;
            }
            if (!started)
            {
                var missing = failure as FileNotFoundException;
                log.WriteLine(missing != null ? "{0}: not started, it needs the Windows desktop runtime ({1} not found)" : "{0}: StartPlugin failed ({1})",
                    name, missing != null ? missing.FileName : failure?.Message);
                return false;
            }
            log.WriteLine("{0}: started, state {1}", name, plugin.GetPluginState());
            var module = plugin as ISubModule;
            if (module != null)
                log.WriteLine("{0}: read {1}; type {2}, serial {3}, identity {4}", name,
                    module.ReadAndSyncData(channel, refreshnow: true) ? "done" : "failed", module.GetModuleType(), module.GetModuleSerial(), module.GetModuleIden());
            log.WriteLine("{0}: device IDs {1}", name, plugin.GetDeviceIDs(out Dictionary<string, string> ids)
                ? string.Join(", ", ids.Select(x => x.Key + "=" + x.Value)) : "none");
            log.WriteLine("{0}: stopped {1}", name, plugin.StopPlugin());
            return true;
        }
    }
}
