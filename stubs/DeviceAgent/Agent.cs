// Device stand-in (not part of the product): an SNMP v2c agent on 127.0.0.1 that serves an OID
// table read from a plain text file, one "OID TYPE VALUE" a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

namespace DeviceAgent
{
    /// <summary>
    /// Answers get, get-next and set. The read community may get, the write community may get and
    /// set; a set with the read community gets noAccess; any other community is dropped without an
    /// answer, as real agents do. An unknown OID gets noSuchName with the index of its varbind; a
    /// set with another type than the table's gets wrongType. A set changes the table.
    /// </summary>
    public sealed partial class Agent : IDisposable
    {
        private readonly SortedList<ObjectIdentifier, ISnmpData> _table = new SortedList<ObjectIdentifier, ISnmpData>(new OidComparer());
        private readonly object _lock = new object();
        private readonly string _readCommunity;
        private readonly string _writeCommunity;
        private Socket _socket;
        private Thread _thread;

        public Agent(IEnumerable<Variable> table, string readCommunity = "public", string writeCommunity = "private")
        {
            foreach (var variable in table)
            {
                _table[variable.Id] = variable.Data;
            }
            _readCommunity = readCommunity;
            _writeCommunity = writeCommunity;
        }

        public int Port { get; private set; }

        /// <summary>Lines "OID TYPE VALUE"; blank lines and lines starting with # are skipped.</summary>
        public static List<Variable> LoadTable(string path)
        {
            var table = new List<Variable>();
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                var parts = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                var value = parts.Length > 2 ? parts[2] : string.Empty;
                table.Add(new Variable(new ObjectIdentifier(parts[0]), CreateData(parts[1], value)));
            }
            return table;
        }

        private static ISnmpData CreateData(string type, string value)
        {
            switch (type.ToLowerInvariant())
            {
                case "integer32":
                case "integer":
                    return new Integer32(int.Parse(value, CultureInfo.InvariantCulture));
                case "octetstring":
                case "string":
                    return new OctetString(value);
                case "gauge32":
                    return new Gauge32(uint.Parse(value, CultureInfo.InvariantCulture));
                case "counter32":
                    return new Counter32(uint.Parse(value, CultureInfo.InvariantCulture));
                case "timeticks":
                    return new TimeTicks(uint.Parse(value, CultureInfo.InvariantCulture));
                case "ipaddress":
                    return new IP(value);
                case "objectidentifier":
                case "oid":
                    return new ObjectIdentifier(value);
                default:
                    throw new FormatException("unknown type " + type);
            }
        }

        /// <summary>Binds 127.0.0.1:port (0 picks a free port) and answers on a background thread.</summary>
        public void Start(int port)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_socket.LocalEndPoint).Port;
            _thread = new Thread(Serve) { IsBackground = true, Name = "DeviceAgent" };
            _thread.Start();
        }

        private void Serve()
        {
            var buffer = new byte[Messenger.MaxMessageSize];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int count;
                try
                {
                    count = _socket.ReceiveFrom(buffer, ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                try
                {
                    var answer = AnswerAny(buffer, count);
                    if (answer != null)
                    {
                        _socket.SendTo(answer, from);
                    }
                }
                catch (Exception ex) when (ex is SnmpException || ex is NotSupportedException)
                {
                    // not a v1/v2c message this agent understands: dropped
                }
            }
        }

        private byte[] Answer(byte[] buffer, int count)
        {
            var request = MessageFactory.ParseMessages(buffer, 0, count, new UserRegistry()).First() as CommunityMessage;
            var community = request.Community.ToString();
            bool canRead = community == _readCommunity || community == _writeCommunity;
            if (!canRead)
            {
                return null;
            }
            var variables = request.Variables();
            var result = new List<Variable>();
            ErrorCode error = ErrorCode.NoError;
            int index = 0;
            lock (_lock)
            {
                switch (request.TypeCode())
                {
                    case SnmpType.GetRequestPdu:
                        for (int i = 0; i < variables.Count && error == ErrorCode.NoError; i++)
                        {
                            ISnmpData data;
                            if (_table.TryGetValue(variables[i].Id, out data))
                            {
                                result.Add(new Variable(variables[i].Id, data));
                            }
                            else
                            {
                                error = ErrorCode.NoSuchName;
                                index = i + 1;
                            }
                        }
                        break;
                    case SnmpType.GetNextRequestPdu:
                        foreach (var variable in variables)
                        {
                            var next = _table.Keys.FirstOrDefault(x => x.CompareTo(variable.Id) > 0);
                            result.Add(next != null ? new Variable(next, _table[next]) : new Variable(variable.Id, new EndOfMibView()));
                        }
                        break;
                    case SnmpType.SetRequestPdu:
                        if (community != _writeCommunity)
                        {
                            error = ErrorCode.NoAccess;
                            index = 1;
                            break;
                        }
                        for (int i = 0; i < variables.Count && error == ErrorCode.NoError; i++)
                        {
                            ISnmpData data;
                            if (!_table.TryGetValue(variables[i].Id, out data))
                            {
                                error = ErrorCode.NoSuchName;
                                index = i + 1;
                            }
                            else if (data.TypeCode != variables[i].Data.TypeCode)
                            {
                                error = ErrorCode.WrongType;
                                index = i + 1;
                            }
                        }
                        if (error == ErrorCode.NoError)
                        {
                            foreach (var variable in variables)
                            {
                                _table[variable.Id] = variable.Data;
                            }
                            result.AddRange(variables);
                        }
                        break;
                    default:
                        return null;
                }
            }
            // On an error the request's variables go back unchanged.
            var response = new ResponseMessage(request.RequestId, request.Version, request.Community, error, index,
                error == ErrorCode.NoError ? result : variables);
            return response.ToBytes();
        }

        public void Dispose()
        {
            _socket?.Close();
            _thread?.Join(1000);
        }

        private sealed class OidComparer : IComparer<ObjectIdentifier>
        {
            public int Compare(ObjectIdentifier x, ObjectIdentifier y)
            {
                return x.CompareTo(y);
            }
        }
    }
}
