using MelveTro;
using System;
using System.Linq;

namespace PluginHost
{
    public static class Program
    {
        /// <summary>
        /// PluginHost SNMPVERSION=4 IP=.. PORT=.. READCOMMUNITY=.. WRITECOMMUNITY=.. [PLUGINCLASS]:
        /// detects the device and runs the best plug-in, or the one named.
        /// </summary>
        public static int Main(string[] args)
        {
            var settings = args.Where(x => x.Contains('=')).ToDictionary(x => x.Substring(0, x.IndexOf('=')), x => x.Substring(x.IndexOf('=') + 1));
            var name = args.FirstOrDefault(x => !x.Contains('='));
            if (!settings.ContainsKey("SNMPVERSION") || !settings.ContainsKey("IP") || !settings.ContainsKey("PORT"))
            {
                Console.Error.WriteLine("usage: PluginHost SNMPVERSION=4 IP=127.0.0.1 PORT=16100 READCOMMUNITY=public WRITECOMMUNITY=private [PLUGINCLASS]");
                return 2;
            }
            var channel = new ChannelSNMPBase();
            if (!channel.Connect(settings))
            {
                Console.WriteLine("The SNMP channel does not connect.");
                return 1;
            }
            var plugins = Host.CreatePlugins(Console.Out);
            var subModules = Host.CreateSubModules(plugins, Console.Out);
            var scores = Host.Detect(plugins, channel, settings, Console.Out);
            var chosen = name != null ? scores.FirstOrDefault(x => x.Key.GetType().Name == name)
                                      : scores.OrderByDescending(x => x.Value).FirstOrDefault(x => x.Value > 0);
            if (chosen.Key == null)
            {
                Console.WriteLine(name != null ? "No plug-in named " + name + " is loaded." : "No plug-in detects the device.");
                return 1;
            }
            Console.WriteLine("Starting {0} (score {1}).", chosen.Key.GetType().Name, chosen.Value);
            return Host.Run(chosen.Key, subModules, channel, Console.Out) ? 0 : 1;
        }
    }
}
