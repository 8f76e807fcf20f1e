// Line stand-in (not part of the product): the device side of the framed SNMP on the lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MelveTro;

namespace LineEnds
{
    /// <summary>
    /// Frames are head 71 50 AC C2, the SNMP datagram, its 4-byte hash, end 3B 85 0D 4A; the device
    /// builds them as the channel does (ChannelSerial.SerialFramedSNMP.CreateSerialFrame).
    /// </summary>
    public static class Frames
    {
        /// <summary>
        /// Takes the first complete frame out of buffer (with anything before it) and gives its
        /// datagram, or null when the hash does not match. found is false while no complete frame
        /// is buffered yet.
        /// </summary>
        public static byte[] Take(List<byte> buffer, out bool found)
        {
            var head = ChannelSerial.SerialFramedSNMP.MsgHead;
            var end = ChannelSerial.SerialFramedSNMP.MsgEnd;
            found = false;
            int start = IndexOf(buffer, head, 0);
            if (start < 0)
            {
                return null;
            }
            int stop = IndexOf(buffer, end, start + head.Length + 4);
            if (stop < 0)
            {
                return null;
            }
            found = true;
            var frame = buffer.GetRange(start, stop + end.Length - start).ToArray();
            buffer.RemoveRange(0, stop + end.Length);
            var datagram = frame.Skip(head.Length).Take(frame.Length - head.Length - 4 - end.Length).ToArray();
            if (datagram.Length == 0 || !ChannelSerial.SerialFramedSNMP.CreateSerialFrame(datagram, datagram.Length).SequenceEqual(frame))
            {
                return null;
            }
            return datagram;
        }

        /// <summary>The frame of datagram; corrupt flips a bit of the hash.</summary>
        public static byte[] Make(byte[] datagram, bool corrupt)
        {
            var frame = ChannelSerial.SerialFramedSNMP.CreateSerialFrame(datagram, datagram.Length);
            if (corrupt)
            {
                frame[frame.Length - ChannelSerial.SerialFramedSNMP.MsgEndLength - 1] ^= 1;
            }
            return frame;
        }

        /// <summary>Sends the datagram to the agent and gives its answer, or null after one second.</summary>
        public static byte[] Ask(IPEndPoint agent, byte[] datagram)
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.ReceiveTimeout = 1000;
                var answer = new byte[65507];
                try
                {
                    socket.SendTo(datagram, agent);
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int count = socket.ReceiveFrom(answer, ref from);
                    return answer.Take(count).ToArray();
                }
                catch (SocketException)
                {
                    return null;
                }
            }
        }

        private static int IndexOf(List<byte> buffer, byte[] pattern, int from)
        {
            for (int i = from; i <= buffer.Count - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
