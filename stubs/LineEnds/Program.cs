// Line stand-in (not part of the product): starts a line end from the command line.
using System;
using System.Net;
using System.Threading;

namespace LineEnds
{
    public static class Program
    {
        /// <summary>
        /// LineEnds serial AGENTPORT | modem AGENTPORT NUMBER | tcp TCPPORT; the agent is the
        /// DeviceAgent on 127.0.0.1. Runs until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[0] == "modem" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: LineEnds serial AGENTPORT | modem AGENTPORT NUMBER | tcp TCPPORT");
                return 2;
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            if (args[0] == "tcp")
            {
                using (var bridge = new TcpBridge(int.Parse(args[1])))
                {
                    Console.WriteLine("LineEnds: TCP bridge on 127.0.0.1:{0}", bridge.Port);
                    stop.WaitOne();
                }
                return 0;
            }
            var agent = new IPEndPoint(IPAddress.Loopback, int.Parse(args[1]));
            using (var pty = new PtyPair())
            using (SerialDevice device = args[0] == "modem" ? new AtModem(pty.DeviceEnd, agent, args[2]) : new SerialDevice(pty.DeviceEnd, agent))
            {
                Console.WriteLine("LineEnds: {0} at SERIALPORTNAME {1}", args[0], pty.ChannelEnd);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
