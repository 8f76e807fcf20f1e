// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. BER (X.690) encoding and decoding of the SNMP types below.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lextm.SharpSnmpLib
{
    internal static class Ber
    {
        public static byte[] Tlv(byte tag, byte[] content)
        {
            var ms = new MemoryStream();
            ms.WriteByte(tag);
            WriteLength(ms, content.Length);
            ms.Write(content, 0, content.Length);
            return ms.ToArray();
        }

        public static byte[] Sequence(byte tag, IEnumerable<byte[]> items)
        {
            var ms = new MemoryStream();
            foreach (var item in items)
            {
                ms.Write(item, 0, item.Length);
            }
            return Tlv(tag, ms.ToArray());
        }

        /// <summary>Bytes of tag and length in front of the content.</summary>
        public static int HeaderLength(byte[] tlv)
        {
            return (tlv[1] & 0x80) == 0 ? 2 : 2 + (tlv[1] & 0x7F);
        }

        private static void WriteLength(Stream s, int length)
        {
            if (length < 0x80)
            {
                s.WriteByte((byte)length);
                return;
            }
            var bytes = new List<byte>();
            for (int l = length; l > 0; l >>= 8)
            {
                bytes.Insert(0, (byte)(l & 0xFF));
            }
            s.WriteByte((byte)(0x80 | bytes.Count));
            s.Write(bytes.ToArray(), 0, bytes.Count);
        }

        /// <summary>Two's complement, shortest form.</summary>
        public static byte[] SignedContent(long value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                value >>= 8;
            }
            while (!((value == 0 && (bytes[0] & 0x80) == 0) || (value == -1 && (bytes[0] & 0x80) != 0)));
            return bytes.ToArray();
        }

        public static byte[] UnsignedContent(ulong value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                value >>= 8;
            }
            while (value != 0);
            if ((bytes[0] & 0x80) != 0)
            {
                bytes.Insert(0, 0);
            }
            return bytes.ToArray();
        }

        public static long ToSigned(byte[] content)
        {
            if (content.Length == 0)
            {
                return 0;
            }
            long value = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        public static ulong ToUnsigned(byte[] content)
        {
            ulong value = 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }

    /// <summary>Reads one TLV after another from a byte range.</summary>
    internal sealed class BerReader
    {
        private readonly byte[] _data;
        private int _pos;
        private readonly int _end;

        public BerReader(byte[] data, int offset, int count)
        {
            _data = data;
            _pos = offset;
            _end = offset + count;
        }

        public bool HasMore { get { return _pos < _end; } }

        /// <summary>Index in the data of the next TLV.</summary>
        public int Position { get { return _pos; } }

        /// <summary>Index in the data of the content of the TLV read last.</summary>
        public int LastContentOffset { get; private set; }

        public byte PeekTag()
        {
            if (_pos >= _end)
            {
                throw new SnmpException("truncated BER data");
            }
            return _data[_pos];
        }

        public byte[] Read(out byte tag)
        {
            if (_pos + 2 > _end)
            {
                throw new SnmpException("truncated BER data");
            }
            tag = _data[_pos++];
            int length = _data[_pos++];
            if ((length & 0x80) != 0)
            {
                int n = length & 0x7F;
                if (n == 0 || n > 4 || _pos + n > _end)
                {
                    throw new SnmpException("bad BER length");
                }
                length = 0;
                for (int i = 0; i < n; i++)
                {
                    length = (length << 8) | _data[_pos++];
                }
            }
            if (length < 0 || _pos + length > _end)
            {
                throw new SnmpException("truncated BER data");
            }
            var content = new byte[length];
            LastContentOffset = _pos;
            Array.Copy(_data, _pos, content, 0, length);
            _pos += length;
            return content;
        }

        public byte[] Read(byte expectedTag)
        {
            byte tag;
            var content = Read(out tag);
            if (tag != expectedTag)
            {
                throw new SnmpException(string.Format("expected BER tag 0x{0:X2}, found 0x{1:X2}", expectedTag, tag));
            }
            return content;
        }

        public BerReader ReadNested(byte expectedTag)
        {
            var content = Read(expectedTag);
            return new BerReader(content, 0, content.Length);
        }

        public ISnmpData ReadData()
        {
            byte tag;
            var content = Read(out tag);
            return DataFactory.Create((SnmpType)tag, content);
        }
    }
}
