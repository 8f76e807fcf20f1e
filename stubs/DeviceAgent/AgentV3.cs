// Device stand-in (not part of the product): the SNMPv3 side of the agent. USM users with their
// localized keys (RFC 3414), engine discovery and the reports that refuse a request, and the
// usmUserTable with clone, delete, enable, disable and key change; the vendor user table
// (1.3.6.1.4.1.38142.2.1.6.50.1.{5,20}) is served as ordinary OIDs. Any other v3 request that
// passes is answered as the write community's v2c request would be.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;

namespace DeviceAgent
{
    public sealed partial class Agent
    {
        private const string UsmUserEntry = "1.3.6.1.6.3.15.1.2.2.1";
        /// <summary>usmStats: .1 unsupportedSecLevels, .3 unknownUserNames, .4 unknownEngineIDs, .5 wrongDigests, .6 decryptionErrors.</summary>
        private const string UsmStats = "1.3.6.1.6.3.15.1.1";
        private const string VendorUserEntry = "1.3.6.1.4.1.38142.2.1.6.50.1";
        private const int EngineBoots = 1;
        private const int Active = 1, NotInService = 2, CreateAndGo = 4, Destroy = 6;

        private readonly Dictionary<string, V3User> _users = new Dictionary<string, V3User>();
        private readonly Dictionary<string, uint> _reports = new Dictionary<string, uint>();
        private readonly Stopwatch _uptime = Stopwatch.StartNew();
        /// <summary>Null until users are loaded: v3 messages are dropped then.</summary>
        private byte[] _engineId;

        private sealed class V3User
        {
            public string Name;
            public IPrivacyProvider Privacy;
            public byte[] AuthKey;
            public byte[] PrivKey;
            public int Status = Active;
        }

        /// <summary>
        /// "engine HEX", then one user a line: NAME AUTH AUTHPASSWORD PRIV PRIVPASSWORD LEVEL (AUTH
        /// MD5, SHA1 or none; PRIV DES, AES or none; LEVEL goes to the vendor privilege table).
        /// </summary>
        public void LoadUsers(string path)
        {
            int row = 0;
            lock (_lock)
            {
                foreach (var raw in File.ReadAllLines(path))
                {
                    var parts = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0 || parts[0].StartsWith("#"))
                    {
                        continue;
                    }
                    if (parts[0] == "engine")
                    {
                        _engineId = Convert.FromHexString(parts[1]);
                        continue;
                    }
                    IAuthenticationProvider auth = null;
                    if (parts[1] != "none")
                    {
                        auth = parts[1] == "SHA1" ? new SHA1AuthenticationProvider(new OctetString(parts[2])) : (IAuthenticationProvider)new MD5AuthenticationProvider(new OctetString(parts[2]));
                    }
                    var user = new V3User { Name = parts[0] };
                    user.Privacy = parts[3] == "DES" ? new DESPrivacyProvider(new OctetString(parts[4]), auth)
                        : parts[3] == "AES" ? new AESPrivacyProvider(new OctetString(parts[4]), auth) : (IPrivacyProvider)new DefaultPrivacyProvider(auth);
                    UsmMessage.LocalizeKeys(user.Privacy, _engineId, out user.AuthKey, out user.PrivKey);
                    _users[user.Name] = user;
                    PutRow(user);
                    row++;
                    _table[new ObjectIdentifier(VendorUserEntry + ".5." + row)] = new OctetString(user.Name);
                    _table[new ObjectIdentifier(VendorUserEntry + ".20." + row)] = new Integer32(int.Parse(parts[5]));
                }
            }
        }

        private byte[] AnswerAny(byte[] buffer, int count)
        {
            var version = ((Integer32)new BerReader(buffer, 0, count).ReadNested((byte)SnmpType.Sequence).ReadData()).ToInt32();
            if (version != (int)VersionCode.V3)
            {
                return Answer(buffer, count);
            }
            return _engineId == null ? null : AnswerV3(buffer, count);
        }

        /// <summary>
        /// RFC 3414 3.2: another engine ID, an unknown or inactive user, another security level than
        /// the user's, a wrong digest or undecryptable data each get their report.
        /// </summary>
        private byte[] AnswerV3(byte[] buffer, int count)
        {
            var request = UsmMessage.Read(buffer, 0, count);
            V3User user;
            lock (_lock)
            {
                _users.TryGetValue(request.UserName.ToString(), out user);
            }
            if (!request.EngineId.SequenceEqual(_engineId))
            {
                return Report(request, "4");
            }
            if (user == null || user.Status != Active)
            {
                return Report(request, "3");
            }
            if (request.IsAuthenticated != (user.AuthKey != null) || request.IsEncrypted != (user.PrivKey != null))
            {
                return Report(request, "1");
            }
            if (request.IsAuthenticated && !request.Authenticate(user.Privacy.AuthenticationProvider, user.AuthKey))
            {
                return Report(request, "5");
            }
            if (request.IsEncrypted && !request.Decrypt(user.Privacy, user.PrivKey))
            {
                return Report(request, "6");
            }

            // the answer goes with the keys the request came with, even when it changes them
            var privacy = user.Privacy;
            var authKey = user.AuthKey;
            var privKey = user.PrivKey;
            var pdu = request.Pdu;
            SnmpPdu answer;
            if (pdu.TypeCode == SnmpType.SetRequestPdu && pdu.Variables.Any(x => x.Id.ToString().StartsWith(UsmUserEntry + ".")))
            {
                answer = SetUsers(pdu);
            }
            else
            {
                var v2 = MessageFactory.Create(VersionCode.V2, new OctetString(_writeCommunity), pdu).ToBytes();
                var bytes = Answer(v2, v2.Length);
                if (bytes == null)
                {
                    return null;
                }
                answer = (SnmpPdu)MessageFactory.ParseMessages(bytes, new UserRegistry())[0].Pdu();
            }
            var response = new UsmMessage
            {
                MessageId = request.MessageId, Flags = (byte)(request.Flags & (UsmMessage.FlagAuth | UsmMessage.FlagPriv)), EngineId = _engineId,
                EngineBoots = EngineBoots, EngineTime = EngineTime, UserName = request.UserName, ContextEngineId = _engineId, Pdu = answer
            };
            return response.ToBytes(privacy, authKey, privKey);
        }

        private int EngineTime { get { return (int)_uptime.Elapsed.TotalSeconds; } }

        /// <summary>Unauthenticated report with the counter usmStats.N, sent only when the request asks for reports.</summary>
        private byte[] Report(UsmMessage request, string counter)
        {
            if ((request.Flags & UsmMessage.FlagReportable) == 0)
            {
                return null;
            }
            uint count;
            lock (_lock)
            {
                _reports.TryGetValue(counter, out count);
                _reports[counter] = ++count;
            }
            var report = new UsmMessage
            {
                MessageId = request.MessageId, EngineId = _engineId, EngineBoots = EngineBoots, EngineTime = EngineTime, UserName = request.UserName,
                ContextEngineId = _engineId, Pdu = new SnmpPdu(SnmpType.ReportPdu, request.Pdu?.RequestId.ToInt32() ?? 0, 0, 0,
                    new List<Variable> { new Variable(new ObjectIdentifier(UsmStats + "." + counter + ".0"), new Counter32(count)) })
            };
            return report.ToBytes(null, null, null);
        }

        /// <summary>Sets on usmUserTable columns, in order; the first that fails ends the set with its error.</summary>
        private SnmpPdu SetUsers(SnmpPdu pdu)
        {
            lock (_lock)
            {
                for (int i = 0; i < pdu.Variables.Count; i++)
                {
                    var error = SetUser(pdu.Variables, pdu.Variables[i]);
                    if (error != ErrorCode.NoError)
                    {
                        return new SnmpPdu(SnmpType.GetResponsePdu, pdu.RequestId.ToInt32(), (int)error, i + 1, pdu.Variables);
                    }
                }
                return new SnmpPdu(SnmpType.GetResponsePdu, pdu.RequestId.ToInt32(), 0, 0, pdu.Variables);
            }
        }

        /// <summary>
        /// usmUserStatus: createAndGo makes the row named by the index a clone of the row that
        /// usmUserCloneFrom of the same request points at (protocols and keys); destroy removes the
        /// row; active and notInService enable and disable it. The key change columns take
        /// random + delta (RFC 3414 section 5).
        /// </summary>
        private ErrorCode SetUser(IList<Variable> variables, Variable variable)
        {
            var arcs = variable.Id.ToNumerical();
            int column = arcs.Length > 12 ? (int)arcs[11] : 0;
            var name = NameOf(arcs.Skip(12).ToArray());
            if (name == null)
            {
                return ErrorCode.NoCreation;
            }
            V3User user;
            _users.TryGetValue(name, out user);
            switch (column)
            {
                case 13:
                    var status = variable.Data as Integer32;
                    if (status == null)
                    {
                        return ErrorCode.WrongType;
                    }
                    if (status.ToInt32() == CreateAndGo && user == null)
                    {
                        var from = variables.FirstOrDefault(x => x.Id.Equals(new ObjectIdentifier(UsmUserEntry + ".4" + variable.Id.ToString().Substring(UsmUserEntry.Length + 3))));
                        var pointer = from?.Data as ObjectIdentifier;
                        V3User source = null;
                        var sourceName = pointer == null ? null : NameOf(pointer.ToNumerical().Skip(12).ToArray());
                        if (sourceName == null || !_users.TryGetValue(sourceName, out source))
                        {
                            return ErrorCode.InconsistentValue;
                        }
                        user = new V3User { Name = name, Privacy = source.Privacy, AuthKey = source.AuthKey, PrivKey = source.PrivKey };
                        _users[name] = user;
                    }
                    else if (user == null)
                    {
                        return ErrorCode.InconsistentName;
                    }
                    else if (status.ToInt32() == Destroy)
                    {
                        _users.Remove(name);
                        RemoveRow(name);
                        return ErrorCode.NoError;
                    }
                    else if (status.ToInt32() == Active || status.ToInt32() == NotInService)
                    {
                        user.Status = status.ToInt32();
                    }
                    else
                    {
                        return ErrorCode.InconsistentValue;
                    }
                    PutRow(user);
                    return ErrorCode.NoError;
                case 4:
                    // taken by createAndGo above; on an existing row it changes nothing
                    return variable.Data is ObjectIdentifier ? ErrorCode.NoError : ErrorCode.WrongType;
                case 6:
                case 9:
                    var value = variable.Data as OctetString;
                    var oldKey = column == 6 ? user?.AuthKey : user?.PrivKey;
                    if (value == null || oldKey == null)
                    {
                        return value == null ? ErrorCode.WrongType : ErrorCode.InconsistentName;
                    }
                    // a privacy key (DES key and pre-IV, AES-128 key) has 16 bytes whatever the hash
                    int length = column == 6 ? oldKey.Length : 16;
                    if (value.GetRaw().Length != 2 * length)
                    {
                        return ErrorCode.WrongLength;
                    }
                    var newKey = KeyChange(user.Privacy.AuthenticationProvider, oldKey, length, value.GetRaw());
                    if (column == 6)
                    {
                        user.AuthKey = newKey;
                    }
                    else
                    {
                        user.PrivKey = newKey;
                    }
                    return ErrorCode.NoError;
                default:
                    return ErrorCode.NotWritable;
            }
        }

        /// <summary>
        /// RFC 3414 section 5: the value is random followed by delta; each digest of the old key (then
        /// of the digest before) followed by random, XOR delta, gives the next part of the new key.
        /// </summary>
        private static byte[] KeyChange(IAuthenticationProvider auth, byte[] oldKey, int length, byte[] value)
        {
            var random = value.Take(length).ToArray();
            var newKey = new byte[length];
            var temp = oldKey.Take(length).ToArray();
            using (var hash = Usm.CreateHash(auth))
            {
                for (int i = 0; i < length; i += temp.Length)
                {
                    temp = hash.ComputeHash(temp.Concat(random).ToArray());
                    for (int j = 0; j < temp.Length && i + j < length; j++)
                    {
                        newKey[i + j] = (byte)(temp[j] ^ value[length + i + j]);
                    }
                }
            }
            return newKey;
        }

        /// <summary>The index of a row: engine ID length, its bytes, name length, its bytes.</summary>
        private string IndexOf(string name)
        {
            var bytes = Encoding.ASCII.GetBytes(name);
            return string.Join(".", new[] { _engineId.Length }.Concat(_engineId.Select(x => (int)x)).Concat(new[] { bytes.Length }).Concat(bytes.Select(x => (int)x)));
        }

        /// <summary>The user name of a row index of this engine; null for any other index.</summary>
        private string NameOf(uint[] index)
        {
            int n = _engineId.Length;
            if (index.Length < n + 2 || index[0] != n || !index.Skip(1).Take(n).SequenceEqual(_engineId.Select(x => (uint)x)) || index[n + 1] != index.Length - n - 2)
            {
                return null;
            }
            return Encoding.ASCII.GetString(index.Skip(n + 2).Select(x => (byte)x).ToArray());
        }

        /// <summary>
        /// The user's row; usmUserEngineID and usmUserName are the index and are not served, nor is
        /// there a key to read in the key change columns.
        /// </summary>
        private void PutRow(V3User user)
        {
            var index = "." + IndexOf(user.Name);
            var auth = user.Privacy.AuthenticationProvider;
            var priv = user.Privacy is DESPrivacyProvider ? "2" : user.Privacy is AESPrivacyProvider ? "4" : "1";
            _table[new ObjectIdentifier(UsmUserEntry + ".3" + index)] = new OctetString(user.Name);
            _table[new ObjectIdentifier(UsmUserEntry + ".4" + index)] = new ObjectIdentifier("0.0");
            _table[new ObjectIdentifier(UsmUserEntry + ".5" + index)] = new ObjectIdentifier("1.3.6.1.6.3.10.1.1." + (auth == null ? "1" : auth is SHA1AuthenticationProvider ? "3" : "2"));
            _table[new ObjectIdentifier(UsmUserEntry + ".6" + index)] = new OctetString(string.Empty);
            _table[new ObjectIdentifier(UsmUserEntry + ".7" + index)] = new OctetString(string.Empty);
            _table[new ObjectIdentifier(UsmUserEntry + ".8" + index)] = new ObjectIdentifier("1.3.6.1.6.3.10.1.2." + priv);
            _table[new ObjectIdentifier(UsmUserEntry + ".9" + index)] = new OctetString(string.Empty);
            _table[new ObjectIdentifier(UsmUserEntry + ".10" + index)] = new OctetString(string.Empty);
            _table[new ObjectIdentifier(UsmUserEntry + ".11" + index)] = new OctetString(string.Empty);
            _table[new ObjectIdentifier(UsmUserEntry + ".12" + index)] = new Integer32(3);
            _table[new ObjectIdentifier(UsmUserEntry + ".13" + index)] = new Integer32(user.Status);
        }

        private void RemoveRow(string name)
        {
            var index = "." + IndexOf(name);
            foreach (var oid in _table.Keys.Where(x => x.ToString().StartsWith(UsmUserEntry + ".") && x.ToString().EndsWith(index)).ToList())
            {
                _table.Remove(oid);
            }
        }
    }
}
