/*
 * Bridges SNMP traffic between a local UDP socket and a TCP stream, wrapping each datagram in a
 * frame made of a head marker, the payload, a 4-byte checksum and an end marker. Connect picks a
 * free local UDP port from 161 upward and starts two BackgroundWorkers. sender_DoWork opens the
 * TCP connection, sends an identifying first message, and cuts incoming frames out of the stream.
 * receiver_DoWork binds the UDP socket, forwards one datagram at a time to TCP, and also writes
 * out data queued by the shared SnmpMessageExtensionSerial overlapped manager. A PendingSyncUDPMsg
 * shared by both workers remembers the single outstanding UDP request, so a verified TCP reply
 * that the overlapped manager does not claim is returned to that request's sender. Close cancels
 * the workers, waits, and clears the pending request and the manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using SimpleHash;
using SnmpSharpNet;

namespace MelveTro.TCPChannel
{
    /// <summary>
    /// Connection state (_clientTCP, udpPort, pendingSyncUDPMsg) is read and written both from the
    /// two worker threads and from callers of Connect and Close.
    /// </summary>
    public class ChannelTCPSNMP : ChannelSNMPBase
    {
        /// <summary>
        /// Tracks at most one outstanding UDP request. RecordPendingMessage arms it, and it is
        /// cleared either by StoreAndReset when a reply arrives or by IsTimeouted once Timeout
        /// milliseconds pass. Each clearing keeps a snapshot in LastSentSyncMsg or
        /// LastTimeoutedSyncMsg.
        /// </summary>
        public class PendingSyncUDPMsg
        {
            public bool IsPending
            {
                get;
                protected set;
            }

            public DateTime? TimeSentUTC
            {
                get;
                protected set;
            }

            public byte[] Data
            {
                get;
                protected set;
            }

            /// <summary>
            /// Stores the bytes and starts timing under the lock. The sender endpoint is copied
            /// into a new IPEndPoint, so later changes to the caller's object do not redirect the
            /// reply. Calling it again while pending overwrites the earlier request.
            /// </summary>
            public void RecordPendingMessage(byte[] originalData, IPEndPoint senderAddress)
            {
                lock (_lock)
                {
                    Data = originalData;
                    TimeSentUTC = DateTime.UtcNow;
                    // Restart zeroes and starts the stopwatch; IsTimeouted measures elapsed time
                    // from here rather than from TimeSentUTC.
                    TimeSentStopwatch.Restart();
                    SenderAddress = new IPEndPoint(senderAddress.Address, senderAddress.Port);
                    IsPending = true;
                }
            }

            public PendingSyncUDPMsg LastTimeoutedSyncMsg
            {
                get;
                protected set;
            }

            public PendingSyncUDPMsgWithResponse LastSentSyncMsg
            {
                get;
                protected set;
            }

            /// <summary>
            /// Shared by every instance and given in milliseconds. With the default 10000, a
            /// request recorded at stopwatch 0 still counts as pending at 10000 ms and times out
            /// from 10001 ms.
            /// </summary>
            public static int Timeout
            {
                get;
                set;
            } = 10000;


            /// <summary>
            /// Serves as the "ready for a new request" test, and reading it has side effects. It
            /// returns true when nothing is pending. It also returns true once the stopwatch passes
            /// Timeout, after snapshotting and clearing the request.
            /// </summary>
            public bool IsTimeouted
            {
                get
                {
                    if (!IsPending)
                    {
                        return true;
                    }
                    lock (_lock)
                    {
                        // The timeout is measured with the stopwatch, not by comparing wall-clock
                        // TimeSentUTC values, so system clock changes do not shift it.
                        bool bdone = (TimeSentStopwatch.ElapsedMilliseconds > Timeout);
                        if (bdone)
                        {
                            // The snapshot is a separate instance, so later RecordPendingMessage
                            // calls do not change what LastTimeoutedSyncMsg reports.
                            LastTimeoutedSyncMsg = null;
                            LastTimeoutedSyncMsg = new PendingSyncUDPMsg();
                            LastTimeoutedSyncMsg.Data = Data;
                            LastTimeoutedSyncMsg.TimeSentUTC = TimeSentUTC;
                            LastTimeoutedSyncMsg.SenderAddress = SenderAddress;

                            Reset();
                        }
                        return bdone;
                    }
                }
            }

            /// <summary>
            /// Clears the pending state without touching the stopwatch or TimeSentUTC; both callers
            /// hold _lock. The stopwatch keeps running but is ignored while IsPending is false.
            /// </summary>
            protected void Reset()
            {
                IsPending = false;
                Data = null;
                SenderAddress = new IPEndPoint(IPAddress.Any, 0);
            }

            /// <summary>
            /// Called once a reply has been handled. It keeps the request bytes, send time and
            /// sender together with the reply and its arrival time in LastSentSyncMsg, then clears
            /// the pending state.
            /// </summary>
            public void StoreAndReset(byte[] responseData)
            {
                lock (_lock)
                {
                    LastSentSyncMsg = null;
                    LastSentSyncMsg = new PendingSyncUDPMsgWithResponse(DateTime.UtcNow, responseData);
                    LastSentSyncMsg.Data = Data;
                    LastSentSyncMsg.TimeSentUTC = TimeSentUTC;
                    LastSentSyncMsg.SenderAddress = SenderAddress;

                    Reset();
                }
            }

            public Stopwatch TimeSentStopwatch
            {
                get;
                protected set;
            } = new Stopwatch();


            /// <summary>
            /// Endpoint that a forwarded reply is sent to; it is set back to Any:0 whenever the
            /// request is cleared.
            /// </summary>
            public IPEndPoint SenderAddress = new IPEndPoint(IPAddress.Any, 0);
            protected object _lock = new object();
        }

        /// <summary>
        /// Snapshot of a completed request together with its reply, created by StoreAndReset.
        /// </summary>
        public class PendingSyncUDPMsgWithResponse : PendingSyncUDPMsg
        {
            public DateTime? TimeRecievedUTC
            {
                get;
                protected set;
            }

            public byte[] DataResponse
            {
                get;
                protected set;
            }

            public PendingSyncUDPMsgWithResponse(DateTime _TimeRecieved, byte[] _DataResponse)
            {
                TimeRecievedUTC = _TimeRecieved;
                DataResponse = _DataResponse;
            }

            /// <summary>
            /// Reply arrival time minus send time, both in UTC; a reply received 250 ms after
            /// sending gives 250 ms. Returns zero when either time is missing.
            /// </summary>
            public TimeSpan GetSendRespondDelay
            {
                get
                {
                    if (TimeSentUTC.HasValue)
                    {
                        if (TimeRecievedUTC.HasValue)
                        {
                            return TimeRecievedUTC.Value - TimeSentUTC.Value;
                        }
                    }
                    return new TimeSpan(0);
                }
            }
        }

        /// <summary>
        /// Frame layout is a 4-byte MsgHead, the payload, a 4-byte big-endian checksum of the
        /// payload, then a 4-byte MsgEnd. PacketMinSize of 12 is the size of a frame with an empty
        /// payload.
        /// </summary>
        public class SerialFramedSNMP
        {
            public static readonly byte[] MsgHead = { 0x71, 0x50, 0xac, 0xc2 };
            public static readonly int MsgHeadLength = MsgHead.Length;
            public static readonly byte[] MsgEnd = { 0x3b, 0x85, 0x0d, 0x4a };
            public static readonly int MsgChksumLength = 4;
            public static readonly int MsgEndLength = MsgEnd.Length;
            public static readonly int PacketMinSize = MsgHeadLength + MsgChksumLength + MsgEndLength;
            public static readonly string LocalAddress = "127.0.0.1";


            /// <summary>
            /// Accepts a reusable receive buffer plus the count of valid bytes; when the array is
            /// longer, only the first length bytes are copied and framed. A 3-byte payload yields a
            /// 15-byte frame with the checksum at offsets 7 to 10. A length greater than the array
            /// makes Array.Copy throw.
            /// </summary>
            public static byte[] CreateSerialFrame(byte[] _data, int length)
            {
                byte[] data = _data;
                if (_data.Length != length)
                {
                    data = new byte[length];
                    Array.Copy(_data, data, length);
                }


                List<byte> buffer = new List<byte>();
                buffer.AddRange(MsgHead);
                buffer.AddRange(data);
                // ToByteArray keeps only the low 32 bits of the hash, most significant byte first.
                var arr = ChannelTCPSNMP.ToByteArray(SimpleHasher.Hash(data));
                buffer.AddRange(arr);
                buffer.AddRange(MsgEnd);


                return buffer.ToArray();
            }
        }


        /// <summary>
        /// Lower bound of the local UDP port search in GetAndFindLocalSNMPPort.
        /// </summary>
        public static int SerialLocalDefaultSNMPUDPPort => 161;
        /// <summary>
        /// Local UDP port that receiver_DoWork binds; replaced on every Connect.
        /// </summary>
        protected int _localSNMPPort = SerialLocalDefaultSNMPUDPPort;
        protected string _ipTCP = "";
        protected int _portTCP;
        protected TcpClient _clientTCP = null;
        /// <summary>
        /// Raw FIRSTMESSAGE text in "address:port" form, overwritten each time GetFirstMessage
        /// runs.
        /// </summary>
        protected string _firstMessage;

        /// <summary>
        /// Created and bound by receiver_DoWork and set back to null when that worker ends.
        /// sender_DoWork sends replies through it only while it is bound.
        /// </summary>
        protected Socket udpPort;

        /// <summary>
        /// Shared by both workers: receiver_DoWork records requests and checks for timeouts, while
        /// sender_DoWork completes them. Cleanup replaces it with a fresh instance.
        /// </summary>
        private PendingSyncUDPMsg pendingSyncUDPMsg = new PendingSyncUDPMsg();

        // needs locking as this executes on different threads
        protected object _lock = new object();

        public ChannelTCPSNMP()
        {
        }

        /// <summary>
        /// Counts frames whose head and end markers sender_DoWork located, whether or not the
        /// checksum then matches.
        /// </summary>
        protected static int msgCnt = 0;
        protected static bool EnableEventLog = false;
        /// <summary>
        /// Keys looked up in the connection parameter dictionary passed to Connect.
        /// </summary>
        public static readonly string Port = "TCP_PORT";
        public static readonly string AddressIP = "TCP_IP";
        public static readonly string FirstMessage = "FIRSTMESSAGE";
        public static readonly string TargetDeviceType = "TARGET_TYPE";
        public static readonly string TargetDeviceSerial = "TARGET_SERIAL";

        /// <summary>
        /// Incremented on every Read call.
        /// </summary>
        private static int readcnt = 0;
        public BackgroundWorker workerReceiver = null;
        public BackgroundWorker workerSender = null;

        /// <summary>
        /// Writes the value little-endian: byte i holds bits 8*i to 8*i+7, and bytes beyond size
        /// are dropped. 5100 (0x13EC) with size 2 gives {0xEC, 0x13}.
        /// </summary>
        protected static byte[] IntToArray(int value, int size)
        {
            int mask = 0xff;
            byte[] arr = new byte[size];
            for (int i = 0; i < size; i++)
            {
                int tt = value >> (8 * i);
                arr[i] = (byte)(mask & tt);
            }
            return arr;
        }

        protected virtual byte[] GetFirstMessage(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey(FirstMessage))
            {
                _firstMessage = parameters[FirstMessage];
            }
            else
            {
                // Used when FIRSTMESSAGE is absent: the loopback address with port 0.
                _firstMessage = "127.0.0.1:0";
            }

            // Text without a ':' has no atoms[1] and throws. An unparsable address leaves ipaddr
            // null, so GetAddressBytes throws. An unparsable port becomes 0.
            var atoms = _firstMessage.Split(':');
            IPAddress ipaddr;
            IPAddress.TryParse(atoms[0], out ipaddr);
            int intport;
            int.TryParse(atoms[1], out intport);
            // TARGET_TYPE and TARGET_SERIAL are read with the indexer, so a missing key throws
            // KeyNotFoundException. A type shorter than five characters makes Substring throw.
            string devtype = parameters[TargetDeviceType];
            devtype = devtype?.Substring((devtype?.Length ?? 5) - 5);
            string devserial = parameters[TargetDeviceSerial];
            int serialtemp;
            // A non-numeric serial parses as 0 and is sent as "00000"; values above 99999 produce
            // more than five digits and lengthen the message.
            int.TryParse(devserial, out serialtemp);
            devserial = serialtemp.ToString("00000");
            List<byte> buffer = new List<byte> { 0x26 };
            buffer.AddRange(ipaddr.GetAddressBytes());
            buffer.AddRange(IntToArray(intport, 2));
            buffer.AddRange(Encoding.ASCII.GetBytes(devtype));
            buffer.AddRange(Encoding.ASCII.GetBytes(devserial));
            buffer.Add(0x26);

            return buffer.ToArray();
        }

        /// <summary>
        /// Returns the TCP_PORT value when it is present and numeric, otherwise 5100.
        /// </summary>
        protected virtual int GetPort(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey(Port))
            {
                string strport = parameters[Port];
                int port = 0;
                if (int.TryParse(strport, out port))
                {
                    return port;
                }
            }
            //default
            return 5100;
        }

        /// <summary>
        /// Returns an empty string when parameters is null or TCP_IP is absent; the address itself
        /// is not checked here.
        /// </summary>
        protected string GetIP(Dictionary<string, string> parameters)
        {
            var ip = "";
            if ((parameters != null) && parameters.ContainsKey(AddressIP))
            {
                ip = parameters[AddressIP];
            }
            return ip;
        }

        /// <summary>
        /// Picks the first free UDP port in the range 161 to 1160. The port is written back into
        /// the dictionary only when the SNMPPort key already exists, so callers that supplied that
        /// key see the port actually used. Returns -1 when every port in the range is taken.
        /// </summary>
        protected int GetAndFindLocalSNMPPort(Dictionary<string, string> parameters)
        {
            var newport = GetNextAvailableUDPPort(SerialLocalDefaultSNMPUDPPort, 1000);
            if ((parameters != null) && parameters.ContainsKey(ChannelTCPSNMP.SNMPPort))
            {
                parameters[ChannelTCPSNMP.SNMPPort] = newport.ToString();
            }
            return newport;
        }

        /// <summary>
        /// A port counts as used when any active UDP listener on this host has that port number,
        /// whatever its local address. FirstOrDefault yields 0 when nothing in the range is free,
        /// and that is mapped to -1.
        /// </summary>
        public static int GetNextAvailableUDPPort(int startingAtPort, int maxNumberOfPortsToCheck)
        {
            var range = Enumerable.Range(startingAtPort, maxNumberOfPortsToCheck);
            var all = from p in range
                      join used in IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners()
                          on p equals used.Port
                      select p;
            var freePort = range.Except(all).FirstOrDefault();
            if (freePort > 0)
            {
                return freePort;
            }
            return -1;
        }

        /// <summary>
        /// Discards any existing client before connecting. Connect blocks until the TCP connection
        /// is made and throws on failure. The first message is written only when GetFirstMessage
        /// returns non-null, which lets an override skip it.
        /// </summary>
        protected virtual void CreateAndOpenSerialPort()
        {
            if (_clientTCP != null)
            {
                CloseAndFreeSerialport();
            }
            _clientTCP = new TcpClient();
            _clientTCP.Connect(_ipTCP, _portTCP);
            if (GetFirstMessage(_connectionParameters) != null)
            {
                var firstmsg = GetFirstMessage(_connectionParameters);
                _clientTCP.GetStream().Write(firstmsg, 0, firstmsg.Length);
            }
        }

        /// <summary>
        /// Returns the client, creating one if none exists. When a client exists and the endpoint
        /// comparison reports a difference from TCP_IP:TCP_PORT, it is closed and recreated, which
        /// resends the first message.
        /// </summary>
        public virtual TcpClient OpenSerialPort()
        {
            if (_clientTCP != null)
            {
                IPAddress ipaddress;
                // An unparsable TCP_IP leaves ipaddress null, and the IPEndPoint constructor then
                // throws.
                IPAddress.TryParse(_ipTCP, out ipaddress);
                var currendEndpoint = new IPEndPoint(ipaddress, _portTCP);

                if ((object)_clientTCP.Client.RemoteEndPoint != (object)currendEndpoint)
                {
                    CloseAndFreeSerialport();
                    CreateAndOpenSerialPort();
                }
                else if (_clientTCP.Connected == false)
                {
                    _clientTCP.Connect(_ipTCP, _portTCP);
                    if (GetFirstMessage(_connectionParameters) != null)
                    {
                        var firstmsg = GetFirstMessage(_connectionParameters);
                        _clientTCP.GetStream().Write(firstmsg, 0, firstmsg.Length);
                    }
                }
            }
            else
            {
                CreateAndOpenSerialPort();
            }
            return _clientTCP;
        }

        /// <summary>
        /// The 20 ms pause comes between Close and clearing the field, so other threads still see
        /// the closed instance during it.
        /// </summary>
        public virtual void CloseAndFreeSerialport()
        {
            _clientTCP?.Close();
            Thread.Sleep(20);
            _clientTCP = null;
        }

        /// <summary>
        /// Runs base.Close and Cleanup under _lock, so it cannot overlap a Connect. Returns true
        /// unless one of them throws.
        /// </summary>
        public override bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters)
        {
            bool ret = false;
            lock (_lock)
            {
                base.Close(closeparameters, extracloseparameters);

                Cleanup();

                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Cancellation is only a request. Each worker loop checks CancellationPending after
        /// sleeping a few milliseconds, and the fixed one-second wait gives the workers time to
        /// leave their loops and close the UDP socket and TCP client before they are disposed.
        /// Resetting pendingSyncUDPMsg and clearing the overlapped manager drops any outstanding
        /// request or queued data before a later Connect.
        /// </summary>
        protected virtual void Cleanup()
        {
            workerReceiver?.CancelAsync();
            workerSender?.CancelAsync();

            if ((workerReceiver != null) || (workerSender != null))
            {
                Thread.Sleep(1000);
            }
            workerReceiver?.Dispose();
            workerReceiver = null;
            workerSender?.Dispose();
            workerSender = null;


            pendingSyncUDPMsg = new PendingSyncUDPMsg();
            SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.Clear();
        }

        /// <summary>
        /// Under _lock, reads the TCP endpoint, picks a local UDP port and builds the first message
        /// before base.Connect. The workers start only if base.Connect succeeds. A null dictionary
        /// returns false without changing state.
        /// </summary>
        public override bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters)
        {
            bool ret = false;

            lock (_lock)
            {
                if (connectionparameters != null)
                {
                    _connectionParameters = connectionparameters;

                    _portTCP = GetPort(connectionparameters);
                    _ipTCP = GetIP(connectionparameters);
                    _localSNMPPort = GetAndFindLocalSNMPPort(connectionparameters);
                    // The result is unused, but a malformed FIRSTMESSAGE, TARGET_TYPE or
                    // TARGET_SERIAL throws here, before base.Connect runs.
                    var firtmsg = GetFirstMessage(connectionparameters);

                    if (base.Connect(connectionparameters, extraconnectionparameters))
                    {
                        StartWorkers();
                        ret = true;
                    }
                }
            }
            return ret;
        }

        public override bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            readcnt++;
            return base.Read(datatoread, out datareaded, readparameters);
        }

        public override bool Send(List<object> data, Dictionary<string, string> sendparameters)
        {
            return base.Send(data, sendparameters);
        }

        /// <summary>
        /// Both the TCP client and the bridged UDP socket must be up, so this stays false until
        /// receiver_DoWork has bound its port.
        /// </summary>
        public override bool IsConnected()
        {
            if (this._clientTCP?.Connected != true || udpPort?.IsBound != true)
            {
                return false;
            }
            return base.IsConnected();
        }

        public override object GetConnectionStatus()
        {
            // For TCP
            return base.GetConnectionStatus();
        }

        public override Dictionary<string, string> GetConnectionParameters()
        {
            return _connectionParameters;
        }

        /// <summary>
        /// SyncGet uses the base synchronous request. Otherwise the V2 get goes through
        /// SnmpMessageExtensionSerial.GetOverlappedV2, and true is returned as soon as that call
        /// returns. Replies that arrive over TCP are offered to the same overlapped manager by
        /// sender_DoWork. Timeout and socket errors report false.
        /// </summary>
        protected override bool GetFieldValueV2_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr, SNMP_Params parameters)
        {
            var p = parameters ?? new SNMP_Params();
            try
            {
                if (p.SyncGet)
                {
                    return base.GetFieldValueV2_GetChunk(fields, targetAddr, parameters); //sync
                }
                else
                {
                    var cfg = SNMPConfig.GetConfig(_connectionParameters);
                    SnmpMessageExtensionSerial.GetOverlappedV2(VersionCode.V2, new Lextm.SharpSnmpLib.OctetString(cfg.GetReadCommunity()), p, fields);
                }
            }
            catch (Lextm.SharpSnmpLib.Messaging.TimeoutException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same split as the V2 chunk get, but the overlapped request is built by ConfigGetRequest
        /// from the configuration and report. Every exception, not only timeout, socket and
        /// authentication errors, becomes false.
        /// </summary>
        protected override bool GetFieldValueV3_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr, SNMP_Params parameters, ReportMessage report)
        {
            var p = parameters ?? new SNMP_Params();
            try
            {
                if (p.SyncGet)
                {
                    return base.GetFieldValueV3_GetChunk(fields, targetAddr, parameters, report); // sync
                }
                else
                {
                    SnmpMessageExtensionSerial.GetOverlappedV3(ConfigGetRequest(SNMPConfig.GetConfig(_connectionParameters), report, fields), parameters, fields);
                }
            }
            catch (Lextm.SharpSnmpLib.Messaging.TimeoutException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
            catch (SnmpSharpNet.SnmpAuthenticationException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets udpPort to null first, so IsConnected reports false until the new receiver binds.
        /// sender_DoWork, which opens the TCP connection, starts before receiver_DoWork, and each
        /// 250 ms pause gives the worker just started time to begin before Connect continues.
        /// </summary>
        protected void StartWorkers()
        {
            udpPort = null;
            workerReceiver = new BackgroundWorker();
            workerSender = new BackgroundWorker();
            workerReceiver.DoWork += receiver_DoWork;
            workerSender.DoWork += sender_DoWork;

            workerReceiver.WorkerSupportsCancellation = true;
            workerSender.WorkerSupportsCancellation = true;

            // Make sure that SNMP port is opened first so we do not miss response
            workerSender.RunWorkerAsync();
            Thread.Sleep(250);

            workerReceiver.RunWorkerAsync();
            Thread.Sleep(250);
        }

        /// <summary>
        /// Returns the start offsets of non-overlapping occurrences of pattern within the first
        /// totalLength bytes, stopping after findMax matches. After a hit, the scan resumes just
        /// past it: pattern {A,B} in {A,B,A,B,X} with findMax 2 gives {0,2}. A findMax below 1
        /// returns an empty list, and totalLength must not exceed bytes.Length.
        /// </summary>
        public static List<int> SearchBytePattern(byte[] pattern, byte[] bytes, int totalLength, int findMax = int.MaxValue - 1)
        {
            List<int> positions = new List<int>();
            if (findMax < 1) return positions;
            int patternLength = pattern.Length;
            int totalLength1 = totalLength;
            byte firstMatchByte = pattern[0];
            for (int i = 0; i < totalLength1; i++)
            {
                // A candidate is compared only where the whole pattern still fits, so a pattern
                // cut off at the end of the data is not reported.
                if (firstMatchByte == bytes[i] && totalLength1 - i >= patternLength)
                {
                    byte[] match = new byte[patternLength];
                    Array.Copy(bytes, i, match, 0, patternLength);
                    if (match.SequenceEqual<byte>(pattern))
                    {
                        positions.Add(i);
                        if (findMax <= positions.Count) return positions;
                        i += patternLength - 1;
                    }
                }
            }
            return positions;
        }

        /// <summary>
        /// Writes the low 32 bits of data most significant byte first, dropping any higher bits:
        /// 0x11223344 gives {0x11,0x22,0x33,0x44}.
        /// </summary>
        public static byte[] ToByteArray(ulong data)
        {
            byte[] result = new byte[4];
            result[3] = (byte)(data & 0x000000FF);
            result[2] = (byte)((data & 0x0000FF00) >> 8);
            result[1] = (byte)((data & 0x00FF0000) >> 16);
            result[0] = (byte)((data & 0xFF000000) >> 24);
            return result;
        }

        /// <summary>
        /// Reads in the opposite order from ToByteArray, with data[0] as the least significant
        /// byte: {0x11,0x22,0x33,0x44} gives 0x44332211. A checksum written by ToByteArray is
        /// therefore recovered only after reversing the array, as sender_DoWork also does. Needs at
        /// least four bytes.
        /// </summary>
        public static uint ArrayToUInt(byte[] data)
        {
            return (uint)data[3] << 24 | (uint)data[2] << 16 | (uint)data[1] << 8 | data[0];

        }

        //Serial->UDP
        protected void receiver_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs for the lifetime of a connection and owns the UDP socket. It forwards one local
            // datagram at a time onto TCP as a frame, and on every pass also writes at most one
            // item from GetAnyUnsentOverlappedResponseToSend. Errors are swallowed, so the loop
            // continues until cancellation.
            var bw = (BackgroundWorker)sender;
            Thread.CurrentThread.Name = "Serial-UDP2Serial Worker";

            using (udpPort = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Short socket timeouts keep a blocked send or receive from delaying the
                // cancellation check for long.
                udpPort.ReceiveTimeout = 100;
                udpPort.SendTimeout = 100;

                // Binds on all local addresses. A -1 port from a failed search makes the
                // IPEndPoint constructor throw, which ends the worker with an error.
                udpPort.Bind(new IPEndPoint(IPAddress.Any, _localSNMPPort));
                // 128 KiB exceeds the largest IPv4 UDP payload of 65507 bytes, so a datagram is
                // never truncated here.
                var buffer = new byte[131072];
                int nbytes = 0;
                while (!bw.CancellationPending)
                {
                    try
                    {
                        // A new datagram is read only when no request is outstanding or the
                        // previous one has timed out, so at most one synchronous request is in
                        // flight. Datagrams arriving meanwhile wait in the socket's receive
                        // buffer.
                        if (pendingSyncUDPMsg.IsTimeouted)
                        {
                            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                            nbytes = 0;
                            try
                            {
                                // Poll waits up to DefaultTimeOut microseconds for data, so
                                // ReceiveFrom is called only when a datagram is ready.
                                if (udpPort.Poll(DefaultTimeOut, SelectMode.SelectRead))
                                {
                                    nbytes = udpPort.ReceiveFrom(buffer, SocketFlags.None, ref remote);
                                }
                            }
                            catch (SocketException) { /* common for no client connected */ }
                            catch (Exception) { /*ignore*/ }
                            if (nbytes > 0)
                            {
                                // only one has to be constructed.
                                var serialFrame = SerialFramedSNMP.CreateSerialFrame(buffer, nbytes);
                                if (_clientTCP != null && _clientTCP.Connected)
                                {
                                    // Recorded only when TCP is connected; otherwise the UDP
                                    // request is dropped and nothing waits for a reply. The stored
                                    // Data is the framed bytes, not the raw datagram. Recorded
                                    // before the write, so a reply within the 85 ms pause is not
                                    // dropped as unrequested.
                                    pendingSyncUDPMsg.RecordPendingMessage(serialFrame, (IPEndPoint)remote);
                                    try
                                    {
                                        _clientTCP.GetStream().Write(serialFrame, 0, serialFrame.Length);
                                        Thread.Sleep(85);
                                        // Dumps the raw datagram bytes, not the frame.
                                        UdpLiveDumper.Dump(buffer, nbytes);
                                    }
                                    catch (Exception) { /*ignore*/ }
                                }
                            }
                        }

                        // Checked on every pass, whether or not a synchronous request is pending,
                        // so overlapped traffic keeps flowing during a wait of up to Timeout.
                        byte[] responseData = GetAnyUnsentOverlappedResponseToSend();
                        if (responseData != null)
                        {
                            // responseData is exactly sized, so CreateSerialFrame makes no copy.
                            // The frame is built even when TCP is down and is then discarded.
                            var serialFrame = SerialFramedSNMP.CreateSerialFrame(responseData, responseData.Length);

                            try
                            {
                                if (_clientTCP != null && _clientTCP.Connected )
                                {
                                    _clientTCP.GetStream().Write(serialFrame, 0, serialFrame.Length);
                                    Thread.Sleep(100);
                                    UdpLiveDumper.Dump(responseData);
                                }
                            }
                            catch (Exception) { /* ignore */ }
                        }
                    }
                    catch (SocketException) { }
                    catch (Exception) { /*ignore*/ }

                    //super fast
                    Thread.Sleep(5);
                }
            }
            udpPort?.Close();
            udpPort?.Dispose();
            udpPort = null;
        }

        //UDP->Serial
        protected void sender_DoWork(object sender, DoWorkEventArgs e)
        {
            // Owns the TCP connection: it opens it, collects whatever arrives into a MemoryStream,
            // and cuts complete frames out of that stream. Each frame whose checksum matches is
            // offered to the overlapped manager first, and otherwise answers the pending UDP
            // request, if any. Frames that fail the checksum, or that match neither, are
            // discarded.
            var bw = (BackgroundWorker)sender;
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            Thread.CurrentThread.Name = "Serial-Serial2UDP Worker";
            // The using block disposes the client when the worker ends, and CloseAndFreeSerialport
            // afterwards clears the field. A failed connect here throws and ends the worker.
            using (var serialPort = _clientTCP = OpenSerialPort())
            {
                _clientTCP.GetStream().WriteTimeout = DefaultTimeOut;
                // Reads happen only after DataAvailable reports data, so Read normally returns at
                // once rather than waiting for the 5 s timeout.
                _clientTCP.GetStream().ReadTimeout = 5000;

                var buffer = new Byte[65536];
                int nbytes = 0;

                List<int> msgHeadIndexes = null;
                List<int> msgEndIndexes = null;
                byte[] streamarraycopy = null;

                // If the connection is not up at this point, the loop is skipped and the client is
                // closed straight away.
                if (_clientTCP.Connected)
                {
                    using (var agregator = new MemoryStream())
                    {
                        var agregatorBinReader = new BinaryReader(agregator);
                        while (!bw.CancellationPending)
                        {
                            try
                            {
                                // dynamic delay added to see how it impacts the visual react time and CPU
                                Thread.Sleep(5);
                                if (_clientTCP.Connected)
                                {
                                    nbytes = 0;
                                    // Checking DataAvailable keeps Read from blocking, so
                                    // cancellation is seen within a few milliseconds.
                                    if (_clientTCP.GetStream().DataAvailable)
                                    {
                                        nbytes = _clientTCP.GetStream().Read(buffer, 0, buffer.Length);
                                    }
                                    if (nbytes == 0)
                                        continue;

                                    // Appends at the current Position, which after a write or a
                                    // DiscardStreamFront is the end of the data. Bytes from
                                    // successive reads therefore accumulate until a whole frame is
                                    // present.
                                    agregator.Write(buffer, 0, nbytes);

                                    while (true)
                                    {
                                        // GetBuffer exposes the stream's own array, which can be
                                        // longer than its data, so the searches are limited to
                                        // agregator.Length. At most two heads and two ends are
                                        // located: the first pair is handled, and a second pair
                                        // tells the loop another frame may already be complete.
                                        streamarraycopy = agregator.GetBuffer();
                                        msgHeadIndexes = SearchBytePattern(SerialFramedSNMP.MsgHead, streamarraycopy, (int)agregator.Length, 2);
                                        if (msgHeadIndexes.Count == 0)
                                        {
                                            // With no head found, buffered data longer than an
                                            // empty frame is dropped. Position sits at the end of
                                            // the data here, so DiscardStreamFront empties the
                                            // stream; shorter data is kept.
                                            if (agregator.Length > SerialFramedSNMP.PacketMinSize)
                                            {
                                                DiscardStreamFront(agregator);
                                            }

                                            break;
                                        }

                                        msgEndIndexes = SearchBytePattern(SerialFramedSNMP.MsgEnd, streamarraycopy, (int)agregator.Length, 2);
                                        if (msgEndIndexes.Count == 0)
                                        {
                                            // A head without an end is a frame still arriving, so
                                            // the loop waits for more reads.
                                            break;
                                        }

                                        var msgHeadIndex = msgHeadIndexes[0];
                                        var msgEndIndex = msgEndIndexes[0];

                                        //if we found end byte sequence but no start, we supposedly trashed all other data befor the end
                                        if (msgHeadIndex >= msgEndIndex)
                                        {
                                            // Moving Position to the first head makes
                                            // DiscardStreamFront keep only the head onward, and
                                            // the loop then searches again.
                                            agregator.Position = msgHeadIndex;
                                            DiscardStreamFront(agregator);
                                            continue;
                                        }

                                        msgCnt++;

                                        UInt32 receivedChecksum = 0;
                                        UInt64 calulatedChecksum = 1;
                                        UInt64 receivedReversedChecksum = 0;
                                        byte[] snmpAndUDPData = null;
                                        try
                                        {
                                            // The BinaryReader reads from the same MemoryStream,
                                            // so the reads below advance agregator's Position past
                                            // the frame, and DiscardStreamFront later removes
                                            // everything before it.
                                            agregatorBinReader.BaseStream.Position = msgHeadIndex;

                                            agregatorBinReader.ReadBytes(SerialFramedSNMP.MsgHeadLength);


                                            // Payload length is the distance from head to end
                                            // marker minus the head and checksum sizes: head at 0
                                            // and end at 11 give 11-4-4-0 = 3 bytes. When head and
                                            // end are less than 8 bytes apart the result is
                                            // negative, ReadBytes throws, and the catch takes
                                            // over.
                                            var snmpAndUDPDataLength = msgEndIndex - SerialFramedSNMP.MsgHeadLength - SerialFramedSNMP.MsgChksumLength - msgHeadIndex;
                                            // Parse.
                                            snmpAndUDPData = agregatorBinReader.ReadBytes(snmpAndUDPDataLength);

                                            byte[] recivedCheckSum = agregatorBinReader.ReadBytes(SerialFramedSNMP.MsgChksumLength);
                                            receivedChecksum = ArrayToUInt(recivedCheckSum);

                                            // Both byte orders are compared because ArrayToUInt
                                            // reads little-endian while CreateSerialFrame writes
                                            // the checksum big-endian. The reversed value is the
                                            // one that matches frames built by CreateSerialFrame.
                                            var recivedCheckSumFlipped = recivedCheckSum.Reverse().ToArray();
                                            receivedReversedChecksum = ArrayToUInt(recivedCheckSumFlipped);

                                            agregatorBinReader.ReadBytes(SerialFramedSNMP.MsgEndLength);


                                            calulatedChecksum = SimpleHasher.Hash(snmpAndUDPData);
                                        }
                                        catch (Exception)
                                        {
                                            // These values make both comparisons below fail, so a
                                            // frame that cannot be parsed is treated like a
                                            // checksum failure.
                                            calulatedChecksum = 0;
                                            receivedReversedChecksum = 1;
                                            receivedChecksum = 1;
                                        }


                                        if (calulatedChecksum == receivedChecksum || calulatedChecksum == receivedReversedChecksum)
                                        {
                                            if ((snmpAndUDPData != null) && (snmpAndUDPData.Length > 0))
                                            {
                                                UdpLiveDumper.Dump(snmpAndUDPData);
                                                // The overlapped manager gets first claim on every
                                                // valid payload. Only when it does not claim the
                                                // payload and a synchronous request is still pending
                                                // is the payload sent over UDP to that request's
                                                // sender and the request completed. An unclaimed
                                                // payload with nothing pending is dropped.
                                                if (FindAnyMatchingOverlappedResponse(snmpAndUDPData) == false && pendingSyncUDPMsg.IsPending)
                                                {
                                                    if (udpPort != null && udpPort.IsBound)
                                                    {
                                                        try
                                                        {
                                                            udpPort.SendTo(snmpAndUDPData, snmpAndUDPData.Length, SocketFlags.None, pendingSyncUDPMsg.SenderAddress);
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // ignore
                                                        }
                                                    }
                                                    // Completes the request even when the UDP send
                                                    // failed or the socket was not bound, so
                                                    // receiver_DoWork can accept its next datagram.
                                                    pendingSyncUDPMsg.StoreAndReset(snmpAndUDPData);
                                                }
                                            }
                                        }

                                        // After a successful parse, Position is just past the end
                                        // marker, so the frame and anything before it are removed.
                                        // After a failed parse, only the bytes read up to that
                                        // point are removed.
                                        DiscardStreamFront(agregator);

                                        // Fewer than two heads or ends means no second complete
                                        // frame was seen, so the loop waits for more data;
                                        // otherwise it searches again from the new front.
                                        if (msgHeadIndexes.Count <= 1 || msgEndIndexes.Count <= 1)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (System.TimeoutException) { }
                            catch (Exception) { /* disposed */ }
                            Thread.Sleep(5);
                        }
                    }
                }
            }
            // Runs after cancellation, or straight away when the connection was not up, and leaves
            // _clientTCP null.
            CloseAndFreeSerialport();
        }

        /// <summary>
        /// Removes the bytes before Position, moves the rest to the front and leaves Position at
        /// the new end. With Length 20 and Position 15, the last 5 bytes are kept and Length
        /// becomes 5. Position 0 leaves the stream unchanged, and Position at the end empties it.
        /// </summary>
        protected static void DiscardStreamFront(MemoryStream stream)
        {
            if (stream.Position <= 0)
            {
                return;
            }
            if (stream.Position != stream.Length)
            {
                // first is a read-only view over the same array, not a copy; after SetLength(0),
                // the tail is written back starting at offset 0 of that array.
                MemoryStream first = new MemoryStream(stream.GetBuffer(), (int)stream.Position, (int)stream.Length - (int)stream.Position, writable: false, publiclyVisible: true);
                stream.SetLength(0L);
                first.WriteTo(stream);
            }
            else
            {
                stream.SetLength(0L);
            }
        }

        /// <summary>
        /// True when the overlapped manager parses the payload and returns a result; sender_DoWork
        /// then does not forward the payload over UDP.
        /// </summary>
        public bool FindAnyMatchingOverlappedResponse(byte[] payload)
        {
            var r = SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.ParseSNMP_AndProcessIfPossible(payload);
            return r != null;
        }



        /// <summary>
        /// Returns the next item held by the shared overlapped manager, which receiver_DoWork
        /// frames and writes to TCP, or null when there is none.
        /// </summary>
        public byte[] GetAnyUnsentOverlappedResponseToSend()
        {
            return SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.GetNextSendableJobData();
        }

    }
}
