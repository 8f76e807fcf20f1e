// Device stand-in (not part of the product): starts the agent from the command line.
using System;
using System.Linq;
using System.Threading;

namespace DeviceAgent
{
    public static class Program
    {
        /// <summary>
        /// DeviceAgent PORT DATAFILE [READCOMMUNITY] [WRITECOMMUNITY] [--v3 USERSFILE]; runs until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            int v3 = Array.IndexOf(args, "--v3");
            var users = v3 >= 0 && v3 + 1 < args.Length ? args[v3 + 1] : null;
            args = args.Where((x, i) => v3 < 0 || (i != v3 && i != v3 + 1)).ToArray();
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DeviceAgent PORT DATAFILE [READCOMMUNITY] [WRITECOMMUNITY] [--v3 USERSFILE]");
                return 2;
            }
            var table = Agent.LoadTable(args[1]);
            using (var agent = new Agent(table, args.Length > 2 ? args[2] : "public", args.Length > 3 ? args[3] : "private"))
            {
                if (users != null)
                {
                    agent.LoadUsers(users);
                }
                agent.Start(int.Parse(args[0]));
                Console.WriteLine("DeviceAgent: {0} OIDs from {1} on 127.0.0.1:{2}", table.Count, args[1], agent.Port);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
