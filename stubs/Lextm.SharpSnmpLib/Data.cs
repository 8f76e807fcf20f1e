// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. The SNMP data types, variables and object identifiers, with their BER forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace Lextm.SharpSnmpLib
{
    /// <summary>BER tags of the SNMP types and PDUs.</summary>
    public enum SnmpType
    {
        EndMarker = 0x00,
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        Opaque = 0x44,
        Counter64 = 0x46,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        GetResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        TrapV1Pdu = 0xA4,
        GetBulkRequestPdu = 0xA5,
        InformRequestPdu = 0xA6,
        TrapV2Pdu = 0xA7,
        ReportPdu = 0xA8
    }

    public enum VersionCode
    {
        V1 = 0,
        V2 = 1,
        V3 = 3
    }

    /// <summary>Error status of a response PDU.</summary>
    public enum ErrorCode
    {
        NoError = 0,
        TooBig = 1,
        NoSuchName = 2,
        BadValue = 3,
        ReadOnly = 4,
        GenError = 5,
        NoAccess = 6,
        WrongType = 7,
        WrongLength = 8,
        WrongEncoding = 9,
        WrongValue = 10,
        NoCreation = 11,
        InconsistentValue = 12,
        ResourceUnavailable = 13,
        CommitFailed = 14,
        UndoFailed = 15,
        AuthorizationError = 16,
        NotWritable = 17,
        InconsistentName = 18
    }

    public interface ISnmpData
    {
        SnmpType TypeCode { get; }
        /// <summary>The whole BER encoding: tag, length and content.</summary>
        byte[] ToBytes();
    }

    /// <summary>Common part: the type code and the content bytes.</summary>
    public abstract class SnmpData : ISnmpData
    {
        public abstract SnmpType TypeCode { get; }
        protected abstract byte[] Content { get; }

        public byte[] ToBytes()
        {
            return Ber.Tlv((byte)TypeCode, Content);
        }
    }

    public sealed class Integer32 : SnmpData
    {
        private readonly int _value;
        public Integer32(int value) { _value = value; }
        public override SnmpType TypeCode { get { return SnmpType.Integer32; } }
        protected override byte[] Content { get { return Ber.SignedContent(_value); } }
        public int ToInt32() { return _value; }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
    }

    public sealed class OctetString : SnmpData
    {
        private readonly byte[] _raw;
        public OctetString(string text) : this(Encoding.UTF8.GetBytes(text ?? string.Empty)) { }
        public OctetString(byte[] raw) { _raw = raw ?? new byte[0]; }
        public override SnmpType TypeCode { get { return SnmpType.OctetString; } }
        protected override byte[] Content { get { return _raw; } }
        public byte[] GetRaw() { return (byte[])_raw.Clone(); }
        public override string ToString() { return Encoding.UTF8.GetString(_raw); }
        public override bool Equals(object obj) { return obj is OctetString o && o._raw.SequenceEqual(_raw); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }

    public sealed class Null : SnmpData
    {
        public override SnmpType TypeCode { get { return SnmpType.Null; } }
        protected override byte[] Content { get { return new byte[0]; } }
        public override string ToString() { return "Null"; }
    }

    public sealed class EndOfMibView : SnmpData
    {
        public override SnmpType TypeCode { get { return SnmpType.EndOfMibView; } }
        protected override byte[] Content { get { return new byte[0]; } }
        public override string ToString() { return "EndOfMibView"; }
    }

    public sealed class NoSuchObject : SnmpData
    {
        public override SnmpType TypeCode { get { return SnmpType.NoSuchObject; } }
        protected override byte[] Content { get { return new byte[0]; } }
        public override string ToString() { return "NoSuchObject"; }
    }

    public sealed class NoSuchInstance : SnmpData
    {
        public override SnmpType TypeCode { get { return SnmpType.NoSuchInstance; } }
        protected override byte[] Content { get { return new byte[0]; } }
        public override string ToString() { return "NoSuchInstance"; }
    }

    /// <summary>Unsigned 32-bit types differ only in their tag.</summary>
    public abstract class Unsigned32Data : SnmpData
    {
        private readonly uint _value;
        protected Unsigned32Data(uint value) { _value = value; }
        protected override byte[] Content { get { return Ber.UnsignedContent(_value); } }
        public uint ToUInt32() { return _value; }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
    }

    public sealed class Gauge32 : Unsigned32Data
    {
        public Gauge32(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.Gauge32; } }
    }

    public sealed class Counter32 : Unsigned32Data
    {
        public Counter32(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.Counter32; } }
    }

    public sealed class TimeTicks : Unsigned32Data
    {
        public TimeTicks(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.TimeTicks; } }
    }

    public sealed class Counter64 : SnmpData
    {
        private readonly ulong _value;
        public Counter64(ulong value) { _value = value; }
        public override SnmpType TypeCode { get { return SnmpType.Counter64; } }
        protected override byte[] Content { get { return Ber.UnsignedContent(_value); } }
        public ulong ToUInt64() { return _value; }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
    }

    public sealed class IP : SnmpData
    {
        private readonly byte[] _address;
        public IP(string address) : this(IPAddress.Parse(address).GetAddressBytes()) { }
        public IP(byte[] address)
        {
            if (address == null || address.Length != 4)
            {
                throw new ArgumentException("an IpAddress has 4 bytes", nameof(address));
            }
            _address = address;
        }
        public override SnmpType TypeCode { get { return SnmpType.IPAddress; } }
        protected override byte[] Content { get { return _address; } }
        public IPAddress ToIPAddress() { return new IPAddress(_address); }
        public override string ToString() { return ToIPAddress().ToString(); }
    }

    /// <summary>Any other tag: kept as raw content.</summary>
    public sealed class UnknownData : SnmpData
    {
        private readonly SnmpType _type;
        private readonly byte[] _raw;
        public UnknownData(SnmpType type, byte[] raw) { _type = type; _raw = raw; }
        public override SnmpType TypeCode { get { return _type; } }
        protected override byte[] Content { get { return _raw; } }
        public override string ToString() { return BitConverter.ToString(_raw).Replace("-", " "); }
    }

    public sealed class ObjectIdentifier : SnmpData
    {
        private readonly uint[] _arcs;

        /// <summary>Dotted text; a leading dot is allowed.</summary>
        public ObjectIdentifier(string text) : this(Convert(text)) { }

        public ObjectIdentifier(uint[] arcs)
        {
            if (arcs == null || arcs.Length < 2)
            {
                throw new ArgumentException("an object identifier has at least two arcs");
            }
            _arcs = arcs;
        }

        public static uint[] Convert(string dotted)
        {
            if (dotted == null)
            {
                throw new ArgumentNullException(nameof(dotted));
            }
            var text = dotted.Trim().TrimStart('.');
            if (text.Length == 0)
            {
                return new uint[0];
            }
            return text.Split('.').Select(p => uint.Parse(p, NumberStyles.None, CultureInfo.InvariantCulture)).ToArray();
        }

        internal static ObjectIdentifier FromContent(byte[] content)
        {
            var arcs = new List<uint>();
            ulong value = 0;
            foreach (var b in content)
            {
                value = (value << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (arcs.Count == 0)
                    {
                        uint first = value < 80 ? (uint)(value / 40) : 2;
                        arcs.Add(first);
                        arcs.Add((uint)(value - first * 40));
                    }
                    else
                    {
                        arcs.Add((uint)value);
                    }
                    value = 0;
                }
            }
            return new ObjectIdentifier(arcs.ToArray());
        }

        public override SnmpType TypeCode { get { return SnmpType.ObjectIdentifier; } }

        protected override byte[] Content
        {
            get
            {
                var bytes = new List<byte>();
                AddArc(bytes, (ulong)_arcs[0] * 40 + _arcs[1]);
                for (int i = 2; i < _arcs.Length; i++)
                {
                    AddArc(bytes, _arcs[i]);
                }
                return bytes.ToArray();
            }
        }

        private static void AddArc(List<byte> bytes, ulong arc)
        {
            var group = new List<byte> { (byte)(arc & 0x7F) };
            for (arc >>= 7; arc > 0; arc >>= 7)
            {
                group.Insert(0, (byte)(0x80 | (arc & 0x7F)));
            }
            bytes.AddRange(group);
        }

        public uint[] ToNumerical() { return (uint[])_arcs.Clone(); }

        /// <summary>Orders by arcs, as get-next walks a MIB.</summary>
        public int CompareTo(ObjectIdentifier other)
        {
            for (int i = 0; i < Math.Min(_arcs.Length, other._arcs.Length); i++)
            {
                if (_arcs[i] != other._arcs[i])
                {
                    return _arcs[i].CompareTo(other._arcs[i]);
                }
            }
            return _arcs.Length.CompareTo(other._arcs.Length);
        }

        public override string ToString() { return string.Join(".", _arcs); }
        public override bool Equals(object obj) { return obj is ObjectIdentifier o && o._arcs.SequenceEqual(_arcs); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }

    public sealed class Variable
    {
        public Variable(ObjectIdentifier id) : this(id, new Null()) { }

        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id;
            Data = data ?? new Null();
        }

        public ObjectIdentifier Id { get; private set; }
        public ISnmpData Data { get; private set; }

        internal byte[] ToBytes()
        {
            return Ber.Sequence((byte)SnmpType.Sequence, new[] { Id.ToBytes(), Data.ToBytes() });
        }

        internal static Variable Read(BerReader reader)
        {
            var seq = reader.ReadNested((byte)SnmpType.Sequence);
            var id = ObjectIdentifier.FromContent(seq.Read((byte)SnmpType.ObjectIdentifier));
            return new Variable(id, seq.ReadData());
        }

        public override string ToString() { return Id + " = " + Data; }
    }

    internal static class DataFactory
    {
        public static ISnmpData Create(SnmpType type, byte[] content)
        {
            switch (type)
            {
                case SnmpType.Integer32:
                    return new Integer32((int)Ber.ToSigned(content));
                case SnmpType.OctetString:
                    return new OctetString(content);
                case SnmpType.Null:
                    return new Null();
                case SnmpType.ObjectIdentifier:
                    return ObjectIdentifier.FromContent(content);
                case SnmpType.IPAddress:
                    return new IP(content);
                case SnmpType.Counter32:
                    return new Counter32((uint)Ber.ToUnsigned(content));
                case SnmpType.Gauge32:
                    return new Gauge32((uint)Ber.ToUnsigned(content));
                case SnmpType.TimeTicks:
                    return new TimeTicks((uint)Ber.ToUnsigned(content));
                case SnmpType.Counter64:
                    return new Counter64(Ber.ToUnsigned(content));
                case SnmpType.NoSuchObject:
                    return new NoSuchObject();
                case SnmpType.NoSuchInstance:
                    return new NoSuchInstance();
                case SnmpType.EndOfMibView:
                    return new EndOfMibView();
                default:
                    return new UnknownData(type, content);
            }
        }
    }
}
