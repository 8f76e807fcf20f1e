// Stand-in for SnmpSharpNet (not served here): own code written from the callers in this repository.
// PDUs, variable bindings and the value types, converted to and from the Lextm stand-in's types
// that encode them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lex = Lextm.SharpSnmpLib;

namespace SnmpSharpNet
{
    public enum SnmpVersion
    {
        Ver3 = 3
    }

    /// <summary>PDU types by their BER tags.</summary>
    public enum PduType
    {
        Get = 0xA0,
        GetNext = 0xA1,
        Response = 0xA2,
        Set = 0xA3,
        Report = 0xA8
    }

    public static class SnmpConstants
    {
        public const byte SMI_ENDOFMIBVIEW = 0x82;
    }

    /// <summary>A value: its BER type and its text.</summary>
    public abstract class AsnType
    {
        public byte Type { get; protected set; }

        internal abstract Lex.ISnmpData ToData();

        internal static AsnType FromData(Lex.ISnmpData data)
        {
            switch (data.TypeCode)
            {
                case Lex.SnmpType.OctetString:
                    return new OctetString(((Lex.OctetString)data).GetRaw());
                case Lex.SnmpType.Integer32:
                    return new Integer32(((Lex.Integer32)data).ToInt32());
                case Lex.SnmpType.ObjectIdentifier:
                    return new Oid(data.ToString());
                default:
                    return new AsnData(data);
            }
        }
    }

    /// <summary>Any other type, kept as the Lextm stand-in read it.</summary>
    internal sealed class AsnData : AsnType
    {
        private readonly Lex.ISnmpData _data;
        public AsnData(Lex.ISnmpData data) { _data = data; Type = (byte)data.TypeCode; }
        internal override Lex.ISnmpData ToData() { return _data; }
        public override string ToString() { return _data.ToString(); }
    }

    public class OctetString : AsnType
    {
        private readonly byte[] _data;

        public OctetString(byte[] data)
        {
            _data = data ?? new byte[0];
            Type = (byte)Lex.SnmpType.OctetString;
        }

        internal byte[] ToArray() { return _data; }
        internal override Lex.ISnmpData ToData() { return new Lex.OctetString(_data); }

        /// <summary>Text when the bytes are text (NULs included), else hex bytes parted by spaces.</summary>
        public override string ToString()
        {
            if (_data.All(b => b == 0 || b == '\t' || b == '\r' || b == '\n' || (b >= 0x20 && b < 0x7F)))
            {
                return Encoding.ASCII.GetString(_data);
            }
            return string.Join(" ", _data.Select(b => b.ToString("X2")));
        }
    }

    public class Integer32 : AsnType
    {
        private readonly int _value;

        public Integer32(int value)
        {
            _value = value;
            Type = (byte)Lex.SnmpType.Integer32;
        }

        public Integer32(string value) : this(int.Parse(value)) { }

        internal override Lex.ISnmpData ToData() { return new Lex.Integer32(_value); }
        public override string ToString() { return _value.ToString(); }
    }

    public class Oid : AsnType, ICloneable
    {
        private List<uint> _arcs;

        /// <summary>Dotted text; a leading dot is allowed.</summary>
        public Oid(string value) : this(Lex.ObjectIdentifier.Convert(value).Select(x => (int)x).ToArray()) { }

        public Oid(int[] arcs)
        {
            _arcs = arcs.Select(x => (uint)x).ToList();
            Type = (byte)Lex.SnmpType.ObjectIdentifier;
        }

        public void Add(Oid oid)
        {
            _arcs.AddRange(oid._arcs);
        }

        /// <summary>True when oid lies below this one.</summary>
        public bool IsRootOf(Oid oid)
        {
            return oid._arcs.Count > _arcs.Count && oid._arcs.Take(_arcs.Count).SequenceEqual(_arcs);
        }

        public object Clone()
        {
            return new Oid(_arcs.Select(x => (int)x).ToArray());
        }

        internal override Lex.ISnmpData ToData() { return new Lex.ObjectIdentifier(_arcs.ToArray()); }
        public override string ToString() { return string.Join(".", _arcs); }
    }

    public class Vb
    {
        public Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; private set; }
        public AsnType Value { get; private set; }
    }

    public class VbCollection : IEnumerable<Vb>
    {
        private readonly List<Vb> _list = new List<Vb>();

        public void Add(Oid oid, AsnType value)
        {
            _list.Add(new Vb(oid, value));
        }

        /// <summary>An OID to read: its value is Null.</summary>
        public void Add(string oid)
        {
            Add(new Oid(oid), new AsnData(new Lex.Null()));
        }

        public void Add(IEnumerable<Oid> oids)
        {
            foreach (var oid in oids)
            {
                Add(oid, new AsnData(new Lex.Null()));
            }
        }

        public void Clear()
        {
            _list.Clear();
        }

        public IEnumerator<Vb> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Pdu
    {
        public Pdu(PduType type)
        {
            Type = type;
            VbList = new VbCollection();
        }

        public static Pdu GetNextPdu()
        {
            return new Pdu(PduType.GetNext);
        }

        public PduType Type { get; private set; }
        public VbCollection VbList { get; private set; }
        public int ErrorStatus { get; private set; }

        internal Lex.Messaging.SnmpPdu ToSnmpPdu(int requestId)
        {
            return new Lex.Messaging.SnmpPdu((Lex.SnmpType)Type, requestId, 0, 0,
                VbList.Select(x => new Lex.Variable(new Lex.ObjectIdentifier(x.Oid.ToString()), x.Value.ToData())).ToList());
        }

        internal static Pdu FromSnmpPdu(Lex.Messaging.SnmpPdu pdu)
        {
            var result = new Pdu((PduType)pdu.TypeCode) { ErrorStatus = pdu.ErrorStatus.ToInt32() };
            foreach (var variable in pdu.Variables)
            {
                result.VbList.Add(new Oid(variable.Id.ToString()), AsnType.FromData(variable.Data));
            }
            return result;
        }
    }

    public class SnmpPacket
    {
        internal SnmpPacket(SnmpVersion version, Pdu pdu)
        {
            Version = version;
            Pdu = pdu;
        }

        public SnmpVersion Version { get; private set; }
        public Pdu Pdu { get; private set; }
    }

    /// <summary>A growing byte buffer.</summary>
    public class MutableByte
    {
        private readonly List<byte> _bytes = new List<byte>();

        public int Length { get { return _bytes.Count; } }
        public byte this[int index] { get { return _bytes[index]; } }

        public void Set(byte value)
        {
            _bytes.Clear();
            _bytes.Add(value);
        }

        public void Append(byte value)
        {
            _bytes.Add(value);
        }

        public static explicit operator byte[](MutableByte value)
        {
            return value._bytes.ToArray();
        }
    }
}
