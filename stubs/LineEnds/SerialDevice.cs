// Line stand-in (not part of the product): the device at the far end of a serial line.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Threading;

namespace LineEnds
{
    /// <summary>
    /// Opens the device end of the line and answers every framed SNMP request with the agent's
    /// framed answer. Frames with a wrong hash, and requests the agent leaves unanswered, get no
    /// answer. CorruptHash makes the answers carry a wrong hash.
    /// </summary>
    public class SerialDevice : IDisposable
    {
        protected readonly SerialPort Port;
        private readonly IPEndPoint _agent;
        private readonly Thread _thread;
        private volatile bool _stop;

        public SerialDevice(string portName, IPEndPoint agent)
        {
            _agent = agent;
            Port = new SerialPort(portName, 9600) { ReadTimeout = 100, Encoding = System.Text.Encoding.ASCII };
            Port.Open();
            _thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
            _thread.Start();
        }

        public bool CorruptHash { get; set; }

        private void Run()
        {
            var buffer = new List<byte>();
            var chunk = new byte[4096];
            while (!_stop)
            {
                int count;
                try
                {
                    count = Port.Read(chunk, 0, chunk.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                for (int i = 0; i < count; i++)
                {
                    buffer.Add(chunk[i]);
                }
                Received(buffer);
            }
        }

        /// <summary>Handles what has arrived so far; what is left in buffer waits for more.</summary>
        protected virtual void Received(List<byte> buffer)
        {
            bool found;
            do
            {
                var request = Frames.Take(buffer, out found);
                var answer = request != null ? Frames.Ask(_agent, request) : null;
                if (answer != null)
                {
                    var frame = Frames.Make(answer, CorruptHash);
                    Port.Write(frame, 0, frame.Length);
                }
            }
            while (found);
        }

        public void Dispose()
        {
            _stop = true;
            _thread.Join(2000);
            Port.Close();
        }
    }
}
