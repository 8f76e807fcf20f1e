using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using MelveTro.SNMPByteChannel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace MelveTro
{
    /// <summary>
    /// SNMP over UDP: reads and writes ISNMP fields at IP:PORT of the connection settings. The
    /// serial and TCP channels derive from it and point PORT at their local UDP loop.
    /// </summary>
    public class ChannelSNMPBase : IConnection
    {
        public const string SNMPPort = "PORT";

        /// <summary>
        /// Read settings: SyncGet false queues the request for overlapped delivery (serial and TCP
        /// channels only); a chunk holds at most PreferredChunkSize fields; after an error status
        /// FallbackToSingleReRequest reads each field of the chunk alone.
        /// </summary>
        public class SNMP_Params : SnmpMessageExtensionSerial.SNMPOverlappedResponseParams
        {
            public bool SyncGet { get; set; } = true;
            public int PreferredChunkSize { get; set; } = 8;
            public bool FallbackToSingleReRequest { get; set; } = true;
        }

        protected Dictionary<string, string> _connectionParameters;
        /// <summary>
        /// Milliseconds for requests without SNMP_Params.
        /// </summary>
        protected int DefaultTimeOut = 1500;
        private bool _connected = false;

        public ChannelSNMPBase()
        {
        }

        public virtual bool Connect(Dictionary<string, string> connectionparameters, params object[] extraconnectionparameters)
        {
            _connectionParameters = connectionparameters;
            _connected = SNMPConfig.GetConfig(connectionparameters)?.GetIP() != null;
            return _connected;
        }

        public virtual bool Close(Dictionary<string, string> closeparameters, params object[] extracloseparameters)
        {
            _connected = false;
            return true;
        }

        /// <summary>
        /// readparameters[0] is an SNMP_Params or the target IPAddress. The fields are read in
        /// chunks and get their values through ParseFieldValue; datareaded holds the values in the
        /// order of datatoread. False when a chunk failed; a timeout ends the read.
        /// </summary>
        public virtual bool Read(List<object> datatoread, out List<object> datareaded, params object[] readparameters)
        {
            datareaded = new List<object>();
            SNMPConfig config = SNMPConfig.GetConfig(_connectionParameters);
            if (datatoread == null || config == null)
            {
                return false;
            }

            SNMP_Params parameters = null;
            IPAddress targetip = config.GetIP();
            if (readparameters != null && readparameters.Length > 0)
            {
                parameters = readparameters[0] as SNMP_Params;
                if (readparameters[0] is IPAddress)
                {
                    targetip = (IPAddress)readparameters[0];
                }
            }
            IPEndPoint target = new IPEndPoint(targetip, config.GetPort());
            List<ISNMP> fields = datatoread.OfType<ISNMP>().ToList();
            int chunksize = Math.Max(1, parameters?.PreferredChunkSize ?? new SNMP_Params().PreferredChunkSize);

            bool result = true;
            ReportMessage report = null;
            try
            {
                for (int i = 0; i < fields.Count; i += chunksize)
                {
                    List<ISNMP> chunk = fields.GetRange(i, Math.Min(chunksize, fields.Count - i));
                    if (config.GetSNMPVersion() == SNMPVersions.SNMPv3)
                    {
                        report = report ?? Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(DefaultTimeOut, target);
                        result &= GetFieldValueV3_GetChunk(chunk, target, parameters, report);
                    }
                    else
                    {
                        result &= GetFieldValueV2_GetChunk(chunk, target, parameters);
                    }
                }
            }
            catch (OperationException)
            {
                result = false;
            }
            catch (SocketException)
            {
                result = false;
            }
            catch (SnmpException)
            {
                result = false;
            }
            datareaded = fields.Select(x => (object)x.GetFieldValue()).ToList();
            return result;
        }

        /// <summary>
        /// Sets every ISNMP of data to its GetFieldValue() in one request with the write community,
        /// or for v3 as the configured user after engine discovery. True when the agent answers
        /// without error status.
        /// </summary>
        public virtual bool Send(List<object> data, Dictionary<string, string> sendparameters = null)
        {
            SNMPConfig config = SNMPConfig.GetConfig(_connectionParameters);
            if (data == null || config == null)
            {
                return false;
            }
            try
            {
                List<Variable> vars = data.OfType<ISNMP>().Select(x => new Variable(new ObjectIdentifier(x.GetOid()),
                    ChannelSNMPByte.ConvertSendValue(x.GetFieldType(), x.GetFieldValue()))).ToList();
                IPEndPoint target = new IPEndPoint(config.GetIP(), config.GetPort());
                ISnmpMessage request;
                if (config.GetSNMPVersion() == SNMPVersions.SNMPv3)
                {
                    var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(DefaultTimeOut, target);
                    request = new SetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(config.GetUserName()), vars,
                        ChannelSNMPByte.ConfigPrivProvider(config), Messenger.MaxMessageSize, report);
                }
                else
                {
                    request = new SetRequestMessage(Messenger.NextRequestId, VersionCode.V2, new OctetString(config.GetWriteCommunity()), vars);
                }
                var response = request.GetResponse(DefaultTimeOut, target);
                return response.Pdu().ErrorStatus.ToInt32() == 0;
            }
            catch (SnmpException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        public virtual bool IsConnected()
        {
            return _connected;
        }

        public virtual object GetConnectionStatus()
        {
            return _connected ? "Connected" : "Disconnected";
        }

        public virtual Dictionary<string, string> GetConnectionParameters()
        {
            return _connectionParameters;
        }

        /// <summary>
        /// Synchronous v2c get of one chunk with the read community. Timeouts and socket errors are
        /// thrown to the caller.
        /// </summary>
        protected virtual bool GetFieldValueV2_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr, SNMP_Params parameters)
        {
            SNMPConfig config = SNMPConfig.GetConfig(_connectionParameters);
            List<Variable> vars = fields.Select(x => new Variable(new ObjectIdentifier(x.GetOid()))).ToList();
            var request = new GetRequestMessage(Messenger.NextRequestId, VersionCode.V2, new OctetString(config.GetReadCommunity()), vars);
            var response = request.GetResponse(parameters?.ReqTimeout ?? DefaultTimeOut, targetAddr);
            return ParseChunkResponse(response, fields, parameters, x => GetFieldValueV2_GetChunk(x, targetAddr, parameters));
        }

        /// <summary>
        /// Synchronous v3 get of one chunk; report is the engine discovery answer.
        /// </summary>
        protected virtual bool GetFieldValueV3_GetChunk(List<ISNMP> fields, IPEndPoint targetAddr, SNMP_Params parameters, ReportMessage report)
        {
            var request = ConfigGetRequest(SNMPConfig.GetConfig(_connectionParameters), report, fields);
            var registry = new UserRegistry();
            registry.Add(request.Parameters.UserName, request.Privacy);
            var response = request.GetResponse(parameters?.ReqTimeout ?? DefaultTimeOut, targetAddr, registry);
            return ParseChunkResponse(response, fields, parameters, x => GetFieldValueV3_GetChunk(x, targetAddr, parameters, report));
        }

        /// <summary>
        /// A non-zero error status fails the chunk: with several fields and the fallback on, each
        /// field is read again alone; a single failing field gets "Null".
        /// </summary>
        private static bool ParseChunkResponse(ISnmpMessage response, List<ISNMP> fields, SNMP_Params parameters, Func<List<ISNMP>, bool> singleRequest)
        {
            if (response.Pdu().ErrorStatus.ToInt32() != 0)
            {
                if (fields.Count > 1)
                {
                    if (parameters?.FallbackToSingleReRequest ?? true)
                    {
                        bool ret = true;
                        foreach (var field in fields)
                        {
                            ret &= singleRequest(new List<ISNMP>() { field });
                        }
                        return ret;
                    }
                }
                else if (fields.Count == 1)
                {
                    fields[0].ParseFieldValue("Null");
                }
                return false;
            }
            ParseResponseFieldValues(fields, response.Pdu().Variables);
            return true;
        }

        protected internal static GetRequestMessage ConfigGetRequest(SNMPConfig config, ReportMessage report, List<ISNMP> fields)
        {
            return ChannelSNMPByte.ConfigGetRequestv3(config, report, fields.Select(x => new Variable(new ObjectIdentifier(x.GetOid()))).ToList());
        }

        /// <summary>
        /// Gives each field the value received for its OID; OIDs match with or without a leading
        /// dot.
        /// </summary>
        public static void ParseResponseFieldValues(List<ISNMP> fields, IList<Variable> response)
        {
            foreach (var field in fields)
            {
                var received = response.FirstOrDefault(x => x.Id.ToString() == field.GetOid().Trim().TrimStart('.'));
                if (received != null)
                {
                    field.ParseFieldValue(received.Data.ToString());
                }
            }
        }
    }
}
