// Line stand-in (not part of the product): an AT modem with the device behind its data call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace LineEnds
{
    /// <summary>
    /// In command mode answers each AT command line (ended by CR) with OK; ATD with the device's
    /// number answers CONNECT 9600 after ConnectDelay ms and goes online, any other number NO
    /// CARRIER; lines not starting with AT get ERROR. Online, the device answers framed SNMP as on
    /// a serial line, and "+++" returns to command mode with OK.
    /// </summary>
    public sealed class AtModem : SerialDevice
    {
        private readonly string _number;
        private bool _online;

        public AtModem(string portName, IPEndPoint agent, string number) : base(portName, agent)
        {
            _number = number;
        }

        public int ConnectDelay { get; set; } = 500;

        protected override void Received(List<byte> buffer)
        {
            if (_online)
            {
                if (buffer.Count >= 3 && Encoding.ASCII.GetString(buffer.Skip(buffer.Count - 3).ToArray()) == "+++")
                {
                    buffer.Clear();
                    _online = false;
                    Reply("OK");
                    return;
                }
                base.Received(buffer);
                return;
            }
            int cr;
            while ((cr = buffer.IndexOf((byte)'\r')) >= 0)
            {
                var line = Encoding.ASCII.GetString(buffer.Take(cr).ToArray()).Trim();
                buffer.RemoveRange(0, cr + 1);
                if (line.Length > 0)
                {
                    Command(line);
                }
            }
        }

        private void Command(string line)
        {
            if (!line.StartsWith("AT", StringComparison.OrdinalIgnoreCase))
            {
                Reply("ERROR");
            }
            else if (line.StartsWith("ATD", StringComparison.OrdinalIgnoreCase))
            {
                Thread.Sleep(ConnectDelay);
                _online = line.Substring(3).Trim() == _number;
                Reply(_online ? "CONNECT 9600" : "NO CARRIER");
            }
            else
            {
                Reply("OK");
            }
        }

        private void Reply(string result)
        {
            Port.Write("\r\n" + result + "\r\n");
        }
    }
}
