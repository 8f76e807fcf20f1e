// Line stand-in (not part of the product): the TCP bridge in front of the devices.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LineEnds
{
    /// <summary>
    /// Listens on 127.0.0.1:port (0 picks a free port). Each client first sends 0x26, the target's
    /// 4 IP bytes, its UDP port (2 bytes, low first), a 5-character device type, a 5-digit serial
    /// and 0x26; a client whose first message is not of that form is dropped. Then every framed
    /// SNMP request goes to the target and its answer comes back framed.
    /// </summary>
    public sealed class TcpBridge : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Thread _thread;

        public TcpBridge(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Accept) { IsBackground = true, Name = "TcpBridge" };
            _thread.Start();
        }

        public int Port { get; }

        /// <summary>Target, type and serial of the last first message.</summary>
        public IPEndPoint Target { get; private set; }

        public string TargetType { get; private set; }

        public string TargetSerial { get; private set; }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TcpBridge client" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var first = new byte[18];
                try
                {
                    stream.ReadExactly(first, 0, first.Length);
                }
                catch (Exception ex) when (ex is System.IO.IOException || ex is System.IO.EndOfStreamException)
                {
                    return;
                }
                if (first[0] != 0x26 || first[17] != 0x26)
                {
                    return;
                }
                var target = new IPEndPoint(new IPAddress(new[] { first[1], first[2], first[3], first[4] }), first[5] | first[6] << 8);
                Target = target;
                TargetType = Encoding.ASCII.GetString(first, 7, 5);
                TargetSerial = Encoding.ASCII.GetString(first, 12, 5);
                var buffer = new List<byte>();
                var chunk = new byte[4096];
                while (true)
                {
                    int count;
                    try
                    {
                        count = stream.Read(chunk, 0, chunk.Length);
                    }
                    catch (System.IO.IOException)
                    {
                        return;
                    }
                    if (count == 0)
                    {
                        return;
                    }
                    for (int i = 0; i < count; i++)
                    {
                        buffer.Add(chunk[i]);
                    }
                    bool found;
                    do
                    {
                        var request = Frames.Take(buffer, out found);
                        var answer = request != null ? Frames.Ask(target, request) : null;
                        if (answer != null)
                        {
                            var frame = Frames.Make(answer, false);
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                    while (found);
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _thread.Join(1000);
        }
    }
}
