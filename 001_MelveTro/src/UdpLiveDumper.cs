using System.Net;
using System.Net.Sockets;

namespace MelveTro
{
    /// <summary>
    /// Additional UDP - dump on every recieveing - send to serial - before inner processing (expensive!!!)
    /// Used if somebody would really like to see - what is going on
    /// </summary>
    public class UdpLiveDumper
    {
        /// <summary>
        /// UDP port to dump data to upon recieving on serial line
        /// </summary>
        public static Socket udpPort { get; protected set; } = null;
        /// <summary>
        /// Address to dump data on udpPort
        /// </summary>
        public static IPEndPoint SenderAddr { get; protected set; } = null;
        /// <summary>
        /// Static constructor for UPD reservation
        /// </summary>
        /// <param name="targetAddr"></param>
        public static void Init(IPEndPoint targetAddr)
        {
            // Calling Init again replaces the existing socket, and errors while closing it are
            // ignored.
            if (udpPort != null)
            {
                try
                {
                    udpPort?.Close();
                    udpPort?.Dispose(); udpPort = null;
                }
                catch { } finally { udpPort = null; }
            }
            // Left unbound, so the first SendTo binds it to a local port chosen by the system.
            udpPort = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udpPort.ReceiveTimeout = 100;
            udpPort.SendTimeout = 100;
            SenderAddr = targetAddr;
        }
        /// <summary>
        /// Live dump of data IF EVER ENABLED
        /// </summary>
        /// <param name="data"></param>
        public static void Dump(byte[] data)
        {
            // Dumping stays off until Init has run. Exceptions from SendTo reach the caller.
            if (udpPort == null)
                return;
            udpPort.SendTo(data, SocketFlags.None, SenderAddr);
        }
        /// <summary>
        /// Small variation that takes count of data for dump
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        public static void Dump(byte[] data, int length)
        {
            // Sends only the first length bytes, so a reused receive buffer can be dumped without
            // copying.
            if (udpPort == null)
                return;
            udpPort.SendTo(data, 0, length, SocketFlags.None, SenderAddr);
        }
    }
}
