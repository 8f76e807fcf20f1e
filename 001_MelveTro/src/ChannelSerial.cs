using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.IO.Ports;
using System.IO;
using SimpleHash;

namespace MelveTro
{
    /// <summary>
    /// Serial-UDP type of channel - converts SNMP from any UDP application to Serial# protocol
    /// and later on integrate with another serial SNMP master Device (or sample solution project Serial#-UDP)
    /// </summary>
    public class ChannelSerial : ChannelSNMPBase
    {
        /// <summary>
        /// Define if you want to have advanced option of EventLog onto Debug persistent storage
        /// </summary>
        protected static bool EnableEventLog = false;
        /// <summary>
        /// Under assumption that SNMP UDP read port is the standard SNMP port 
        /// (SNMP port is the 161 for agent (receiver to send query) and 162 for management application - sender of query)
        /// </summary>
        public static int SerialLocalDefaultSNMPUDPPort { get { return 161; } }
        /// <summary>
        /// Configuration parameter for SERIAL baud rate
        /// </summary>
        public const string SerialBaudRate = "SERIALBAUDRATE";
        /// <summary>
        /// Configuration parameter for SERIAL port name
        /// </summary>
        public const string SerialPortName = "SERIALPORTNAME";

        #region Private and protected

        /// <summary>
        /// Get base baudrate or default
        /// </summary>
        /// <param name="parameters">magic configuration dictionary</param>
        /// <returns></returns>
        protected virtual int GetBaudRate(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey(SerialBaudRate))
            {
                string strbaudrate = parameters[SerialBaudRate];
                int baudrate = 0;
                // Any parsed integer is returned as is. A value of zero or less makes the
                // SerialPort constructor throw.
                if (int.TryParse(strbaudrate, out baudrate))
                    return baudrate;
            }
            // Used when the key is missing or the value is not an integer.
            return 9600;
        }
        /// <summary>
        /// Get base port name 
        /// </summary>
        /// <param name="parameters">magic configuration dictionary</param>
        /// <returns></returns>
        protected string GetPortName(Dictionary<string, string> parameters)
        {
            // Empty when the key is missing, and SerialPort rejects an empty name when the port is
            // created.
            string pname = "";
            if (parameters != null && parameters.ContainsKey(SerialPortName))
            {
                pname = parameters[SerialPortName];
            }
            return pname;
        }
        /// <summary>
        /// Retrieve parameter for SNMP or if not defined find and set one
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected int GetAndFindLocalSNMPPort(Dictionary<string, string> parameters)
        {
            // Scans ports 161 to 1160. The result is -1 when all of them are taken, and the
            // IPEndPoint in receiver_DoWork rejects that value.
            int udpPort = GetNextAvailableUDPPort(SerialLocalDefaultSNMPUDPPort, 1000);
            if (parameters != null)
            {
                if (parameters.ContainsKey(ChannelSNMPBase.SNMPPort))
                    parameters[ChannelSNMPBase.SNMPPort] = udpPort.ToString();
            }
            return udpPort;
        }
        /// <summary>
        /// From static/base port number return actually available one
        /// </summary>
        /// <param name="startingAtPort"></param>
        /// <param name="maxNumberOfPortsToCheck"></param>
        /// <returns></returns>
        public static int GetNextAvailableUDPPort(int startingAtPort, int maxNumberOfPortsToCheck)
        {
            // Candidates run from startingAtPort to startingAtPort + maxNumberOfPortsToCheck - 1,
            // so 161 and 1000 cover 161 to 1160.
            IEnumerable<int> range = Enumerable.Range(startingAtPort, maxNumberOfPortsToCheck);

            // Ports that are used by this computer.
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            var activeTcpListeners = properties.GetActiveUdpListeners();
            // Ports are matched on number only, across all local addresses. The result is a
            // snapshot, so a port may be taken before it is bound.
            IEnumerable<int> inUse  = from p in range
                                  join used in activeTcpListeners
                                  on p equals used.Port
                                  select p;

            // Excluded: ports in use.
            int firstFreePort = range.Except(inUse).FirstOrDefault();

            // FirstOrDefault gives 0 when every candidate is in use, which maps to -1.
            if (firstFreePort > 0)
                return firstFreePort;
            return -1;
        }
        /// <summary>
        /// Create and open serial port
        /// </summary>
        /// <returns></returns>
        protected virtual void CreateAndOpenSerialPort()
        {
            //Protection if port was actually opended and we want to change communication parameter
            if (serialPort != null)
                CloseAndFreeSerialport();
            // 8 data bits, no parity and one stop bit. Both ends of the line must use the same
            // settings.
            serialPort = new System.IO.Ports.SerialPort(_portname, _baudrate);
            serialPort.DataBits = 8;
            serialPort.DiscardNull = false;
            serialPort.Parity = Parity.None;
            // sender_DoWork raises these 200 ms timeouts to 500 ms for reads and 1000 ms for
            // writes.
            serialPort.ReadTimeout = 200;
            serialPort.WriteTimeout = 200;
            serialPort.StopBits = StopBits.One;
            // The 128 KiB driver buffers hold what arrives between the sender loop's reads, which
            // are at least 250 ms apart. At 9600 baud with 10 bits per byte, that is about 240
            // bytes per pause.
            serialPort.ReadBufferSize = 128*1024;
            serialPort.WriteBufferSize = 128 * 1024;
            serialPort.Open();
        }
        
        #endregion
        /// <summary>
        /// Open serial port based on configured parameters 
        /// </summary>
        /// <returns></returns>
        public virtual System.IO.Ports.SerialPort OpenSerialPort()
        {
            // The existing port object is reopened only when its name and baud rate still match.
            // Otherwise it is replaced.
            if (serialPort != null)
            {
                //Emergency close and re-open (on different parameters)
                if (serialPort.PortName != this._portname)
                {
                    CloseAndFreeSerialport();
                    CreateAndOpenSerialPort();
                }
                else if (serialPort.BaudRate != this._baudrate)
                {
                    CloseAndFreeSerialport();
                    CreateAndOpenSerialPort();
                }
                else if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
            }
            else
                CreateAndOpenSerialPort();
            return serialPort;
        }
        /// <summary>
        /// Close and free all resource allocation associated with configured serial port
        /// </summary>
        public virtual void CloseAndFreeSerialport()
        {
            if (serialPort != null)
                serialPort.Close();
            if (serialPort != null)
                serialPort.Dispose();
            serialPort = null;
        }
        /// <summary>
        /// Override base close operation - just ignore results from base, shutdown workers and
        /// receive queue
        /// </summary>
        /// <param name="closeparameters">ignored</param>
        /// <param name="extracloseparameters">ignored</param>
        /// <returns>TRUE allway (no error)</returns>
        public override bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters)
        {
            lock (_lock)
            {
                //We don't responed on this result - just make a sequence
                base.Close(closeparameters, extracloseparameters);

                // Cleanup runs whatever the base result was, and Close always returns true.
                Cleanup();
            }
            return true;
        }
        /// <summary>
        /// Shutdown workers, port, queue etc.
        /// </summary>
        protected virtual void Cleanup()
        {
            if (workerReceiver != null)
                workerReceiver.CancelAsync();
            if (workerSender != null)
                workerSender.CancelAsync();
            // Gives both loops time to see CancellationPending, since one serial pass can take the
            // 500 ms read timeout plus a 250 ms pause. Close holds _lock for these 2 s, so Connect
            // waits meanwhile.
            if (workerReceiver != null || workerSender != null)
                Thread.Sleep(2000);
            if (workerReceiver != null)
                workerReceiver.Dispose();
            workerReceiver = null;
            if (workerSender != null)
                workerSender.Dispose();
            workerSender = null;
            // Drops any outstanding synchronous request so a reconnect does not wait on a reply
            // from the previous session.
            pendingSyncUDPMsg = new PendingSyncUDPMsg();
            // Clears the shared overlapped manager instance, discarding its queued jobs.
            SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.Clear();
        }
        /// <summary>
        /// Override base connect operation - translate communication parameters to base configuration
        /// parameters
        /// </summary>
        /// <param name="connectionparameters">magical parameters dictionary, <see cref="ConnectionChannelParameterList"/></param>
        /// <param name="extraconnectionparameters">extra parameters to be parsed/passed</param>
        /// <returns></returns>
        public override bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters)
        {
            lock (_lock)
            {
                // With null parameters nothing changes and false is returned.
                if (connectionparameters != null)
                {
                	_connectionParameters = connectionparameters;
                	_baudrate = this.GetBaudRate(connectionparameters);
                	_portname = this.GetPortName(connectionparameters);
                	// Also rewrites the SNMP port entry in the caller's dictionary, but only if
                	// that key already exists.
                	_localSNMPPort = this.GetAndFindLocalSNMPPort(connectionparameters);

                	// Workers start only after base.Connect succeeded.
                	if (base.Connect(connectionparameters, extraconnectionparameters))
                	{
                		this.StartWorkers();
                		return true;
                	}
                }
            }
            return false;
        }
        /// <summary>
        /// Read oriented operation (not supported - base will do for now)
        /// </summary>
        /// <param name="datatoread"></param>
        /// <param name="datareaded"></param>
        /// <param name="readparameters"></param>
        /// <returns></returns>
        public override bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            return base.Read(datatoread, out datareaded, readparameters);
        }
        /// <summary>
        /// Send operation is based on SNMP v2c/v3 (base class - nothing changes for now)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sendparameters"></param>
        /// <returns></returns>
        public override bool Send(List<object> data, Dictionary<string, string> sendparameters)
        {
            return base.Send(data, sendparameters);
        }
        /// <summary>
        /// Override base test operation (returns internal channel status)
        /// </summary>
        /// <returns>status of the internal property eg. if recieve queue and port are active 
        /// (connected)</returns>
        public override bool IsConnected()
        {
            bool isAlive = true;
            // Both the serial port and the UDP socket must be up before the base state is
            // consulted.
            isAlive &= ((serialPort != null && serialPort.IsOpen) ? true : false);
            isAlive &= ((udpPort != null && udpPort.IsBound) ? true : false);
            if (!isAlive)
                return false;
            return base.IsConnected();
        }
        /// <summary>
        /// Get channel connection parameter's
        /// </summary>
        /// <returns></returns>
        public override object GetConnectionStatus()
        {
            return base.GetConnectionStatus();
        }
        /// <summary>
        /// Override base get configuration (translate to Serial values to serial port ports etc.)
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> GetConnectionParameters()
        {
            return this._connectionParameters;
        }
        /// <summary>
        /// Internal - get values from SNMP In version V2c
        /// </summary>
        /// <param name="fields">list of fields from SNMP v2c</param>
        /// <param name="targetAddr">target address of SNMP agent (communication subsystem address in
        /// our estate)</param>
        /// <param name="parameters">if defined at all (we don't use it at this stage)</param>
        /// <returns>TRUE if result is produced</returns>
        protected override bool GetFieldValueV2_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr, SNMP_Params parameters)
        {
            var sp = parameters ?? new SNMP_Params();
            // Only timeout and socket errors become false here, and other exceptions reach the
            // caller.
            try
            {
                // SyncGet goes through the base class. Otherwise the request is queued for
                // overlapped delivery, and true means only that it was queued.
                if (sp.SyncGet)
                {
                    return base.GetFieldValueV2_GetChunk(fields, targetAddr, parameters);
                }
                else
                {
                    var cfgc = SNMPConfig.GetConfig(this._connectionParameters);

                    SnmpMessageExtensionSerial.GetOverlappedV2(VersionCode.V2,
                        new OctetString(cfgc.GetReadCommunity()), sp, fields);

                    return true;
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
        }
        /// <summary>
        /// Internal - get values from SNMP In version V3
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="targetAddr"></param>
        /// <param name="parameters"></param>
        /// <param name="report">if engine ID is not set - will do V3 handshake to retrieve engine ID
        /// if not null parameter</param>
        /// <returns></returns>
        protected override bool GetFieldValueV3_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr,
            SNMP_Params parameters, ReportMessage report)
        {
            SNMP_Params sp = parameters ?? new SNMP_Params();
            try
            {
                if (sp.SyncGet)
                {
                    return base.GetFieldValueV3_GetChunk(fields, targetAddr, parameters, report);
                }
                else
                {
                    // Builds the V3 request from the channel configuration and the report, then
                    // queues it for overlapped delivery.
                    SnmpMessageExtensionSerial.GetOverlappedV3(ConfigGetRequest(SNMPConfig.
                        GetConfig(this._connectionParameters), report, fields), parameters, fields);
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
                // Unlike the V2 path, every exception here gives false.
                return false;
            }
            return true;
        }
        protected void StartWorkers()
        {
            // udpPort stays null until receiver_DoWork binds it, and IsConnected returns false
            // until then.
            udpPort = null;
            workerReceiver = new BackgroundWorker();
            workerSender = new BackgroundWorker();
            workerReceiver.DoWork += new DoWorkEventHandler(receiver_DoWork);
            workerSender.DoWork += new DoWorkEventHandler(sender_DoWork);
            workerReceiver.WorkerSupportsCancellation = true;
            workerSender.WorkerSupportsCancellation = true;
            // The serial worker starts first and gets 250 ms to open the port before the UDP
            // worker begins forwarding. The receiver still checks IsOpen before every write.
            workerSender.RunWorkerAsync();
            System.Threading.Thread.Sleep(250);
            workerReceiver.RunWorkerAsync();
            System.Threading.Thread.Sleep(250);
        }
        /// <summary>
        /// Synchronous UDP request forwarded over the serial line and waiting for its response;
        /// the response is sent back to the recorded sender address.
        /// </summary>
        public class PendingSyncUDPMsg
        {
            /// <summary>
            /// In milliseconds and shared by every instance, so 10000 expires a request 10 s after
            /// RecordPendingMessage.
            /// </summary>
            static public int Timeout { get; set; } = 10000;
            /// <summary>
            /// If pending
            /// </summary>
            public bool IsPending { get; protected set; }
            /// <summary>
            /// Sent at
            /// </summary>
            public DateTime? TimeSentUTC { get; protected set; }
            /// <summary>
            /// Data sent 
            /// </summary>
            public byte[] Data { get; protected set; }

            protected object _lock = new object();
            /// <summary>
            /// From who is coming back
            /// </summary>
            public IPEndPoint SenderAddress = new IPEndPoint(IPAddress.Any, 0);
            /// <summary>
            /// Prepare pending send operation
            /// </summary>
            /// <param name="originalData">data</param>
            /// <param name="senderAddress">from whom</param>
            public void RecordPendingMessage(byte[] originalData, IPEndPoint senderAddress)
            {
                lock (_lock)
                {
                    this.Data = originalData;
                    this.TimeSentUTC = DateTime.UtcNow;
                    // Elapsed time comes from the stopwatch, so changes to the system clock do not
                    // shorten or extend the timeout.
                    this.TimeSentStopwatch.Restart();
                    // The endpoint is copied so the reply address does not follow later changes to
                    // the caller's object.
                    this.SenderAddress = new IPEndPoint(senderAddress.Address, senderAddress.Port);
                    IsPending = true;
                }
            }
            /// <summary>
            /// Just keep timeouted value for checking
            /// </summary>
            public PendingSyncUDPMsg LastTimeoutedSyncMsg { get; protected set; } = null;
            /// <summary>
            /// Last send and recieved reponse
            /// </summary>
            public PendingSyncUDPMsgWithResponse LastSentSyncMsg { get; protected set; } = null;
            /// <summary>
            /// Yeah we track this one also
            /// </summary>
            public Stopwatch TimeSentStopwatch { get; protected set; } = new Stopwatch();
            /// <summary>
            /// determine if timeout operation is being performed (no matter pending or not!)
            /// </summary>
            public bool IsTimeouted
            {
                // Reading this property has side effects. When the request has expired, it
                // snapshots it into LastTimeoutedSyncMsg and resets it, and that is what frees the
                // slot for the next request.
                get
                {
                    if (!IsPending)
                        return true;
                    lock (_lock)
                    {
                        var bx = (TimeSentStopwatch.ElapsedMilliseconds > Timeout);
                        // Keeps a copy of the expired request, and the copy's IsPending is false.
                        if (bx) //Store it just for checking
                        {
                            LastTimeoutedSyncMsg = null;
                            LastTimeoutedSyncMsg = new PendingSyncUDPMsg();
                            LastTimeoutedSyncMsg.Data = Data;
                            LastTimeoutedSyncMsg.TimeSentUTC = this.TimeSentUTC;
                            LastTimeoutedSyncMsg.SenderAddress = this.SenderAddress;
                            this.Reset();
                        }
                        return bx;
                    }
                }
            }
            /// <summary>
            /// Reset values
            /// </summary>
            protected void Reset()
            {
                // Callers hold _lock. TimeSentUTC and the stopwatch are left unchanged.
                IsPending = false;
                Data = null;
                SenderAddress = new IPEndPoint(IPAddress.Any, 0);
            }
            /// <summary>
            /// Store current (pending) data plus response
            /// </summary>
            /// <param name="responseData"></param>
            public void StoreAndReset(byte[] responseData)
            {
                lock (_lock)
                {
                    LastSentSyncMsg = null;
                    // A snapshot of the completed exchange that stays readable after this instance
                    // is reset.
                    LastSentSyncMsg = new PendingSyncUDPMsgWithResponse(DateTime.UtcNow, responseData);
                    LastSentSyncMsg.Data = this.Data;
                    LastSentSyncMsg.TimeSentUTC = this.TimeSentUTC;
                    LastSentSyncMsg.SenderAddress = this.SenderAddress;

                    this.Reset();
                }
            }
        }
        /// <summary>
        /// Pending message with respond (response could be null if timeouted)
        /// </summary>
        public class PendingSyncUDPMsgWithResponse : PendingSyncUDPMsg
        {
            /// <summary>
            /// Recived when
            /// </summary>
            public DateTime? TimeRecievedUTC { get; protected set; }
            
            /// <summary>
            /// Data response OR TIMEOUTED!
            /// </summary>
            public byte[] DataResponse { get; protected set; }
            /// <summary>
            /// Create finished (having a response) transaction SYNC transaction
            /// </summary>
            /// <param name="_TimeRecieved"></param>
            /// <param name="_DataResponse"></param>
            public PendingSyncUDPMsgWithResponse(DateTime _TimeRecieved, byte[] _DataResponse)
            {
                TimeRecievedUTC = _TimeRecieved;
                DataResponse = _DataResponse;
            }
            /// <summary>
            /// Test difference in miliseconds
            /// </summary>
            /// <returns></returns>
            public TimeSpan GetSendRespondDelay
            {
                get
                {
                    // Zero when either time is missing. Sent at t and received at t plus 350 ms
                    // gives 00:00:00.350.
                    if (TimeSentUTC != null && TimeRecievedUTC != null)
                        return (TimeRecievedUTC.Value - TimeSentUTC.Value);
                    return new TimeSpan();
                }
            }
        }
        /// <summary>
        /// Because we are sending UDP messages over the serial line we need to frame message
        /// to be recognized inside sparatingly send packets (sometimes nothing is sent in large
        /// measure of time).
        /// </summary>
        public class SerialFramedSNMP
        {
            public static readonly byte[] MsgHead = new byte[] { 0x71, 0x50, 0xAC, 0xC2 };
            public static readonly int MsgHeadLength = MsgHead.Length;
            public static readonly byte[] MsgEnd = new byte[] { 0x3B, 0x85, 0x0D, 0x4A };
            public static readonly int MsgChksumLength = 4;
            public static readonly int MsgEndLength = MsgEnd.Length;
            /// <summary>
            /// 4 + 4 + 4 = 12 bytes, the size of a frame with an empty payload.
            /// </summary>
            public static readonly int PacketMinSize = 
                (ChannelSerial.SerialFramedSNMP.MsgHeadLength +
                    ChannelSerial.SerialFramedSNMP.MsgChksumLength +
                    ChannelSerial.SerialFramedSNMP.MsgEndLength);
            public static readonly string LocalAddress = "127.0.0.1";
            /// <summary>
            /// Wrap data into a serial frame: head, data, checksum and end sequence
            /// </summary>
            /// <param name="_data">Original data to be wrapped</param>
            /// <param name="length">Usually datagram length to be wrapped with formular</param>
            /// <returns></returns>
            public static byte[] CreateSerialFrame(byte[] _data, int length)
            {
                byte[] data = _data;
                // Copies only the first length bytes so a larger reused buffer adds no stale tail.
                // length must not exceed _data.Length.
                if (_data.Length != length)
                {
                    data = new byte[length];
                    Array.Copy(_data, data, length);
                }
                List<byte> bframe = new List<byte>();
                bframe.AddRange(MsgHead);
                bframe.AddRange(data);
                // The checksum covers the payload only. A 40-byte datagram becomes a 4 + 40 + 4 +
                // 4 = 52-byte frame.
                bframe.AddRange(ToByteArray(SimpleHasher.Hash(data)));
                bframe.AddRange(MsgEnd);
                return bframe.ToArray();
            }
        }

        protected System.Net.Sockets.Socket udpPort = null;
        protected System.IO.Ports.SerialPort serialPort = null;
        public BackgroundWorker workerReceiver;
        public BackgroundWorker workerSender;
        private PendingSyncUDPMsg pendingSyncUDPMsg = new PendingSyncUDPMsg();
        protected int _localSNMPPort = SerialLocalDefaultSNMPUDPPort;
        protected int _receiverDelay = 250;
        protected int _baudrate = 0;
        protected string _portname = "";

        protected object _lock = new object();
        /// <summary>
        /// Default constructor - case when configuration is not transfered back upon creation
        /// Used in delayed configuration operation
        /// </summary>
        public ChannelSerial() : base()
        {
        }

        /// <summary>
        /// Search byte pattern in byte array
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="bytes"></param>
        /// <param name="totalLength"></param>
        /// <param name="findMax"></param>
        /// <returns></returns>
        public static List<int> SearchBytePattern(byte[] pattern, byte[] bytes, int totalLength,
            int findMax = 0x7FFFFFFE)
        {
            List<int> lRet = new List<int>();
            // A limit below 1 returns an empty list.
            if (findMax < 1)
                return lRet;
            // pattern needs at least one byte, and totalLength must not exceed bytes.Length. Start
            // indices come back in ascending order, at most findMax of them, and a match must fit
            // within totalLength.
            int segmentLength = pattern.Length;
            byte firstByte = pattern[0];
            for (int iFirstCheck = 0; iFirstCheck < totalLength; iFirstCheck++)
            {
                if (firstByte == bytes[iFirstCheck])
                {
                    //Do remaining bytes fit?
                    if ((totalLength - iFirstCheck) >= segmentLength)
                    {
                        byte[] testSegment = new byte[segmentLength];
                        Array.Copy(bytes, iFirstCheck, testSegment, 0, segmentLength);
                        if (testSegment.SequenceEqual(pattern))
                        {
                            lRet.Add(iFirstCheck);
                            if (findMax <= lRet.Count)
                            {
                                return lRet;
                            }
                            // Jumps past the match so found occurrences never overlap. With a
                            // four-byte pattern, the loop increment plus 3 resumes at the byte
                            // right after the match.
                            iFirstCheck += (segmentLength - 1);
                        } //Not same continue with firsta primary loop
                    } //Curren remaining not enough
                }
            }
            return lRet;
        }
        /// <summary>
        /// Convert data (4-byte lenght) to byte array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] ToByteArray(ulong data)
        {
            // Keeps the low 32 bits, most significant byte first, so 0x1A2B3C4D becomes 1A 2B 3C
            // 4D. Higher bits are dropped.
            byte[] bret = new byte[4];

            bret[3] = (byte)((data & (0x0000000000ff)));
            bret[2] = (byte)((data & (0x00000000ff00)) >> 8);
            bret[1] = (byte)((data & (0x000000ff0000)) >> (8 * 2));
            bret[0] = (byte)((data & (0x0000ff000000)) >> (8 * 3));

            return bret;
        }
        /// <summary>
        /// Needs at least four bytes. ReadBytes returns fewer at the end of the stream, and the
        /// resulting IndexOutOfRangeException is caught by sender_DoWork as an unreadable frame.
        /// </summary>
        public static uint ArrayToUInt(byte[] data)
        {
            return ((UInt32)(data[3])) << 24 | ((UInt32)(data[2])) << 16 | ((UInt32)(data[1])) << 8 | (data[0]);
        }
        /// <summary>
        /// UDP Port reciever of data towards local base machine of SNMPAgents and unblock (if SYNC request was made)
        /// send and forget on other side (Serial#) - Try to find any matching "overlapped" reposne upon
        /// recieving of SNMP messages from any direction.
        /// If it was matching one - stop recived communication subsystem and deliver SNMP repsone
        /// </summary>
        protected void receiver_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            System.Threading.Thread.CurrentThread.Name = "Serial-UDP2Serial Worker";
            EndPoint rsfrom;
            // The socket is stored in the field so sender_DoWork can reply through it. The field
            // is null before the bind and after the loop.
            using (udpPort = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                udpPort.ReceiveTimeout = 100;
                udpPort.SendTimeout = 100;
                IPEndPoint ipendp = new IPEndPoint(IPAddress.Any,
                    _localSNMPPort);
                udpPort.Bind(ipendp);
                byte[] psend = new byte[128*1024];
                
                int iReceivedData = 0;

                while (!worker.CancellationPending)
                {
                    try
                    {
                        // IsTimeouted is also true when nothing is pending. A new datagram is
                        // therefore read only when no synchronous request is outstanding or the
                        // last one expired (10 s by default), so at most one request is in flight
                        // at a time.
                        if (pendingSyncUDPMsg.IsTimeouted)
                        {
                            /*RESPONDS WITH SENDER OF DATA*/
                            rsfrom = new IPEndPoint(IPAddress.Any, 0); //recieve only at local windows bound address and any port!
                            iReceivedData = 0;
                            try
                            {
                                // Poll waits up to DefaultTimeOut microseconds, so ReceiveFrom is
                                // called only when a datagram is waiting.
                                if (udpPort.Poll(DefaultTimeOut, SelectMode.SelectRead))
                                {
                                    iReceivedData = udpPort.ReceiveFrom(psend, SocketFlags.None, ref rsfrom);
                                }
                            }
                            catch (SocketException)
                            {

                            }
                            catch (Exception)
                            {

                            }

                            if (iReceivedData > 0)
                            {
                                // psend is reused. Only the first iReceivedData bytes are framed,
                                // and CreateSerialFrame copies them out.
                                byte[] psendframed = SerialFramedSNMP.CreateSerialFrame(psend, iReceivedData);
                                if (serialPort != null && serialPort.IsOpen)
                                {
                                    // Recorded before the write, so an answer that comes back at
                                    // once finds the request pending, and kept even if the write
                                    // throws. The request then waits for a reply or the timeout.
                                    pendingSyncUDPMsg.RecordPendingMessage(psendframed, (IPEndPoint)rsfrom);
                                    try
                                    {
                                        serialPort.Write(psendframed, 0, psendframed.Length);
                                        // Dumps the raw datagram, not the frame.
                                        UdpLiveDumper.Dump(psend, iReceivedData);
                                    }
                                    catch (Exception)
                                    {
                                        //We cannot know what to do eg. ports could be changed in the meantime
                                        //we will just keep going for now...
                                    }
                                }
                            }
                        } //Sync Request timeouted... nothing to do for now with SYNC request...
                        //Send any pending OVERLAPPED response:
                        var anyOverlappedResposendata = this.GetAnyUnsentOverlappedResponseToSend();
                        // Overlapped responses are forwarded on every pass, independently of any
                        // pending synchronous request.
                        if (anyOverlappedResposendata != null)
                        {
                            var anyOverlappedResposendataframed =
                                    SerialFramedSNMP.CreateSerialFrame(anyOverlappedResposendata, anyOverlappedResposendata.Length);
                            try
                            {
                                //if there is a port close/re-open operation pending - just try again later
                                if (serialPort != null && serialPort.IsOpen)
                                {
                                    serialPort.Write(anyOverlappedResposendataframed,
                                        0, anyOverlappedResposendataframed.Length);
                                    UdpLiveDumper.Dump(anyOverlappedResposendata);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (SocketException)
                    {
                        //Nothing to be done for now
                    }
                    catch (Exception)
                    {
                        //Plain bad...
                    }
                    // Paces the loop, so at most one UDP datagram is taken per 250 ms pass.
                    System.Threading.Thread.Sleep(_receiverDelay);
                }
            }
            // The using block already disposed the socket. Nulling the field stops sender_DoWork
            // from replying and makes IsConnected return false.
            udpPort?.Close();
            udpPort?.Dispose(); udpPort = null;
        }
        /// <summary>
        /// Serial port recieve and process operation
        /// SerialPort data recieve as is - parse to SNMP operand and unblock (if request was sync)
        /// no matter what - send and forget operation on other side of the transmission. but if it was matching
        /// one - spread result back through UDP with SYNC operation - send result on server side as response
        /// </summary>
        protected void sender_DoWork(object sender, DoWorkEventArgs e)
        {

            BackgroundWorker worker = (BackgroundWorker)sender;
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            System.Threading.Thread.CurrentThread.Name = "Serial-Serial2UDP Worker";
            // The using block disposes the port when the loop ends. CloseAndFreeSerialport
            // afterwards also clears the field, so IsConnected returns false.
            using (serialPort = this.OpenSerialPort())
            {
                // Replaces the 200 ms timeouts set in CreateAndOpenSerialPort.
                serialPort.WriteTimeout = 1000;
                serialPort.ReadTimeout = 500;
                byte[] byteBuffer = new byte[64 * 1024];
                int iNumberOfBytesRead = 0;
                List<int> posStarts = null;
                List<int> posEnds = null;
                byte[] olddata = null;
                if (serialPort.IsOpen)
                {
                    using (System.IO.MemoryStream mstream = new System.IO.MemoryStream())
                    {
                        System.IO.BinaryReader srStream =
                            new System.IO.BinaryReader(mstream);
                        while (!worker.CancellationPending)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(5);
                                if (serialPort.IsOpen)
                                {
                                    // With no data, Read blocks for ReadTimeout (500 ms) and
                                    // throws TimeoutException, which the loop ignores.
                                    iNumberOfBytesRead = serialPort.Read(byteBuffer, 0, byteBuffer.Length);
                                    if (iNumberOfBytesRead == 0)
                                        continue;

                                    mstream.Write(byteBuffer, 0, iNumberOfBytesRead);
                                    //May be we found couple of complete transmissions (or every single search will fail until we wwrite additional data
                                    while (true)
                                    {
                                        // GetBuffer hands out the backing array without copying,
                                        // including unused capacity, so the searches are limited
                                        // to Length. It is fetched again on each pass because
                                        // DiscardStreamFront rewrites the stream. A limit of 2
                                        // hits is enough to tell whether a second frame follows.
                                        olddata = mstream.GetBuffer();
                                        //Search for prepended and terminated sequences
                                        posStarts = SearchBytePattern(SerialFramedSNMP.MsgHead, olddata,
                                            (int)mstream.Length, 2);//we need just couple of them...
                                        // The write left Position at the end, so
                                        // DiscardStreamFront empties the buffer when there is no
                                        // header. Up to PacketMinSize (12) bytes are kept and
                                        // searched again after the next read.
                                        if (posStarts.Count == 0)
                                        {
                                            //This is a bad packet or we have a big chunk of BYTE data recieved and processed but
                                            //it doesn't contain primary (pulling) sepeartion message
                                            if (mstream.Length > SerialFramedSNMP.PacketMinSize)
                                                DiscardStreamFront(mstream);
                                            break;
                                        }
                                        posEnds = SearchBytePattern(SerialFramedSNMP.MsgEnd, olddata,
                                            (int)mstream.Length, 2);
                                        if (posEnds.Count == 0)
                                        {
                                            //We cannot find end of transmission - let's wait for a while to recieve
                                            //actual packet
                                            break;
                                        }
                                        int startIx = posStarts[0];
                                        int endIz = posEnds[0];
                                        // An end marker before the first header belongs to a frame
                                        // whose head was lost. Everything before the header is
                                        // dropped and the search repeats. startIx is above zero
                                        // here, because the two four-byte markers differ and
                                        // cannot start at the same index.
                                        if (startIx >= endIz)
                                        {
                                            //Drop incomplete data in front of the next header
                                            mstream.Position = startIx;
                                            DiscardStreamFront(mstream);
                                        }
                                        else
                                        {
                                            // Start unequal so a frame is accepted only after its
                                            // checksum was read and compared. The catch below
                                            // forces a mismatch as well.
                                            uint chksum = 0;
                                            ulong crc = 1;
                                            byte[] udpdatagram = null;
                                            try
                                            {
                                                srStream.BaseStream.Position = startIx;
                                                srStream.ReadBytes(SerialFramedSNMP.MsgHeadLength);//No need to test header!

                                                // The payload is what lies between the header and
                                                // the checksum, endIz - startIx - 4 - 4 bytes. A
                                                // header at 0 and an end marker at 30 give a 22-byte
                                                // datagram, with the checksum at 26 to 29 and the
                                                // end marker at 30 to 33.
                                                udpdatagram = srStream.ReadBytes(
                                                    (endIz - SerialFramedSNMP.MsgHeadLength
                                                    - SerialFramedSNMP.MsgChksumLength) - startIx);
                                                chksum = ChannelSerial.ArrayToUInt(
                                                    srStream.ReadBytes(SerialFramedSNMP.MsgChksumLength))
                                                    ;
                                                // Reading the end marker leaves Position just past
                                                // this frame, so DiscardStreamFront below drops
                                                // exactly one frame.
                                                srStream.ReadBytes(SerialFramedSNMP.MsgEndLength);

                                                crc = SimpleHasher.Hash(udpdatagram);
                                            }catch (Exception)
                                            {
                                                //Wrong message - cannot verify...
                                                crc = 0;
                                                chksum = 1;
                                            }

                                            // Empty or unverified payloads are dropped without a
                                            // reply, and the pending request keeps waiting until
                                            // its timeout. The checksum is accepted in either
                                            // byte order, as ChannelTCPSNMP does: CreateSerialFrame
                                            // writes it most significant byte first.
                                            if ((crc == chksum || crc == System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(chksum)) && udpdatagram != null && udpdatagram.Length > 0)
                                            {
                                                UdpLiveDumper.Dump(udpdatagram);
                                                //We are unable to locally filter responses for other active devices
                                                if (!this.FindAnyMatchingOverlappedResponse(udpdatagram))
                                                {
                                                    // Reached only when no overlapped request took the
                                                    // datagram, so a datagram is never delivered both
                                                    // ways.
                                                    if (pendingSyncUDPMsg.IsPending)
                                                    {
                                                        //Respont to sender back with data recieved!
                                                        if (udpPort != null)
                                                        {
                                                            if(udpPort.IsBound)
                                                            {
                                                                try
                                                                {
                                                                    // Replies go out through the receiver worker's bound
                                                                    // socket, so the client sees the answer come from
                                                                    // the port it sent to.
                                                                    udpPort.SendTo(udpdatagram, udpdatagram.Length,
                                                                        SocketFlags.None, pendingSyncUDPMsg.SenderAddress);
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            }
                                                        }
                                                        // The reset happens even when SendTo failed or the
                                                        // socket was not bound. Clearing IsPending is what
                                                        // lets receiver_DoWork accept the next UDP request.
                                                        pendingSyncUDPMsg.StoreAndReset(udpdatagram);
                                                    }
                                                }
                                            }
                                            // Each search stops at two hits, so a second header
                                            // and a second end marker mean another frame may
                                            // already be buffered. Otherwise wait for more serial
                                            // data.
                                            DiscardStreamFront(mstream);
                                            //Find out, if we have two or more copmlete messages
                                            if (posStarts.Count <= 1 || posEnds.Count <= 1)
                                                break;
                                        }
                                    }
                                } //Port is closed - because we are forced to!!!
                            }
                            catch (System.TimeoutException)
                            {
                                //Nothing to do...
                            } //Larger exception that we cannot completelly protect version
                            catch (Exception)
                            {
                            }
                            System.Threading.Thread.Sleep(_receiverDelay);
                        }//End of workder cancelation test
                    }
                }
            }
            CloseAndFreeSerialport();
        }

        /// <summary>
        /// Remove content in a stream before Position field so that in the end content of the stream is from
        /// Position until the end (Length). Of course Position is set to be 0 until the end
        /// </summary>
        /// <param name="stream"></param>
        protected static void DiscardStreamFront(MemoryStream stream)
        {
            // Position 0 keeps everything, and Position at Length empties the stream.
            if ((stream.Position > 0))
            {
                if (stream.Position != stream.Length)
                {
                    //return bytes from the front (Position) until the end!
                    MemoryStream mstemp = new MemoryStream(stream.GetBuffer(), (int)stream.Position, ((int)stream.Length) - ((int)stream.Position),
                        false, true);
                    // mstemp wraps the same buffer without copying. After SetLength(0), WriteTo
                    // moves the remaining bytes to the front and leaves Position at the new end,
                    // where the next Write appends.
                    stream.SetLength(0);
                    mstemp.WriteTo(stream);
                }
                else
                {
                    stream.SetLength(0);
                }
            }
        }
        /// <summary>
        /// From recieve stream - log only - this is the standard solution - we are unable to differentiate
        /// the right place for overlaped response - until received from serial port end send to UDP
        /// port back - where overlapped object is verifying the beginning of SNMP UDP packet
        /// </summary>
        /// <param name="payload"></param>
        /// <returns></returns>
        public bool FindAnyMatchingOverlappedResponse(byte[] payload)
        {
            // True when the shared overlapped manager returns a result for the payload. The
            // datagram is then not passed to the synchronous sender.
            return (SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.ParseSNMP_AndProcessIfPossible(payload) != null);
        }
        /// <summary>
        /// Test if there is anything we need to send to our base application
        /// </summary>
        /// <returns></returns>
        public byte[] GetAnyUnsentOverlappedResponseToSend()
        {
            // Returns null when nothing is queued, and receiver_DoWork checks for that.
            return SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.Instance.GetNextSendableJobData();
        }
    }
}
