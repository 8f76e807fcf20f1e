/*
 * Computes a 4-byte Pearson hash of a byte or character sequence and packs it into the low 32 bits
 * of a ulong. Each input type has its own overload with the same loop. For every output byte p,
 * the first input byte plus p picks a start value from table T, and each following byte is XORed
 * in and looked up again. Bytes2U64 then joins the four lane results, lowest lane first.
 */
using System.Collections.Generic;

namespace SimpleHash
{
    /// <summary>
    /// Pearson Hasher impl. (4 byte)
    /// </summary>
    internal class SimpleHasher
    {
        /// <summary>
        /// Number of independent lanes, one per output byte; Bytes2U64 holds at most 8, so a larger
        /// value would shift the highest bytes out of the ulong.
        /// </summary>
        private static int PEARSON_HASH_LENGTH_BYTES = 4;

        /// <summary>
        /// Substitution table with exactly 256 entries, so any byte, and any XOR of two bytes, is a
        /// valid index.
        /// </summary>
        private static readonly byte[] T = {
        195,  61,  68,  20,  89,  63, 130,  52, 102,  24, 132, 245, 229,  80, 216, 115,
        162,  90, 156, 168, 203, 120, 177,   2, 190, 188, 100, 185,   7, 174, 243,  10,
         69, 123,  67, 251, 250,   0, 161, 107,  97, 241, 181,  82, 111, 249,  33,  55,
        165,  98,  85,   6, 150,  23,  36, 112, 164, 135, 169,   5, 207,  26,  64, 219,
        146, 189, 199, 205, 128,  19, 176, 211, 236, 127, 231,  70, 192, 233,  88,  44,
        228, 237, 253,  18, 225, 208,   8, 172, 244, 255, 101,  79, 126, 145, 235, 121,
         73,  59,  29, 153,   9, 167, 213,  84,  93,  30,  94,  75,  46, 151, 114, 222,
        175, 238, 240,  87, 155, 170, 180, 242, 212, 191,  78, 218, 163, 137, 194, 110,
         60,  39, 178, 158, 187, 136, 131,   1,  49,  50, 141,  91,  17,  47, 129,  99,
        157, 133, 196, 232, 144, 124, 198,  53,   4, 108, 223, 234,  74, 134, 230, 139,
        215, 197, 210,  96,  45, 227,  16, 248, 202,  51, 252, 125, 152,  81, 206, 186,
         76, 154,  86,  35, 171,  34, 105,  38, 200, 147,  77, 118,  58, 173, 246, 254,
         57, 183,  22, 201,  83, 214,  13, 116, 109, 159,  95, 226,  32, 140, 220,  12,
        106, 221, 209,  31, 182,  92, 143, 149, 184, 148, 113,  65,  62,  37,  27, 166,
        138,  43, 224, 119,  71, 142, 122,  42, 160, 104, 247, 103,  48,  15,  11, 239,
        179,   3, 204,  14,  72,  41,  21,  56,  66,  28,  40, 217, 193,  25,  54, 117 };

        /// <summary>
        /// A null or empty list throws because data[0] is read without a check; a one-element list
        /// gives hashv[p] = T[data[0] + p].
        /// </summary>
        public static ulong Hash(List<byte> data)
        {
            byte h;
            int i;
            byte[] hashv = new byte[PEARSON_HASH_LENGTH_BYTES];
            for (byte p = 0; p < PEARSON_HASH_LENGTH_BYTES; p++)
            {
                // The byte cast wraps the start index, for example a first byte of 255 with p = 1
                // reads T[0].
                h = T[(byte)(data[0] + p)];
                for (i = 1; i < data.Count; i++)
                {
                    // h ^ data[i] stays between 0 and 255, so it indexes T without a cast.
                    h = T[h ^ data[i]];
                }
                hashv[p] = h;
            }
            return Bytes2U64(hashv);    
        }

        /// <summary>
        /// Only the low 8 bits of each char are used, so 'A' (0x41) and U+0141 hash alike; an empty
        /// list throws.
        /// </summary>
        public static ulong Hash(List<char> data)
        {
            byte h;
            int i;
            byte[] hashv = new byte[PEARSON_HASH_LENGTH_BYTES];
            for (byte p = 0; p < PEARSON_HASH_LENGTH_BYTES; p++)
            {
                h = T[(byte)((byte)(data[0] & 255) + p)];
                for (i = 1; i < data.Count; i++)
                {
                    h = T[h ^ (data[i] & 255)];
                }
                hashv[p] = h;
            }
            return Bytes2U64(hashv);     
        }
        /// <summary>
        /// Uses the same low-byte rule as the list overload; an empty array throws when data[0] is
        /// read.
        /// </summary>
        public static ulong Hash(char[] data)
        {
            byte h;
            int i;
            byte[] hashv = new byte[PEARSON_HASH_LENGTH_BYTES];
            for (byte p = 0; p < PEARSON_HASH_LENGTH_BYTES; p++)
            {
                h = T[(byte)((byte)(data[0] & 255) + p)];
                for (i = 1; i < data.Length; i++)
                {
                    h = T[h ^ (data[i] & 255)];
                }
                hashv[p] = h;
            }
            return Bytes2U64(hashv);
        }
        public static ulong Hash(byte[] data)
        {
            // Unlike the other overloads, null and empty input return 0 instead of throwing, so 0
            // is shared by these and by any input whose four lane bytes all come out zero.
            if (data == null) return 0;
            if (data.Length == 0) return 0;

            byte h;
            int i;
            byte[] hashv = new byte[PEARSON_HASH_LENGTH_BYTES];
            for (byte p = 0; p < PEARSON_HASH_LENGTH_BYTES; p++)
            {
                h = T[(byte)(data[0] + p)];
                for (i = 1; i < data.Length; i++)
                {
                    h = T[h ^ data[i]];
                }
                hashv[p] = h;
            }
            return Bytes2U64(hashv);
        }
        /// <summary>
        /// Uses the same low-byte rule as the char overloads; a null or empty string throws because
        /// data[0] is read first.
        /// </summary>
        public static ulong Hash(string data)
        {
            byte h;
            int i;
            byte[] hashv = new byte[PEARSON_HASH_LENGTH_BYTES];
            for (byte p = 0; p < PEARSON_HASH_LENGTH_BYTES; p++)
            {
                h = T[(byte)((byte)(data[0] & 255) + p)];
                for (i = 1; i < data.Length; i++)
                {
                    h = T[h ^ (data[i] & 255)];
                }
                hashv[p] = h;
            }
            return Bytes2U64(hashv);
        }

        /// <summary>
        /// Places data[0] in the lowest byte and each later byte 8 bits higher, for example {0x01,
        /// 0x02, 0x03, 0x04} becomes 0x04030201.
        /// </summary>
        private static ulong Bytes2U64(byte[] data)
        {
            ulong x = 0;
            // The shift follows each OR and the loop stops before index 0, so the final OR of
            // data[0] is not shifted.
            for (int i = (data.Length - 1); i > 0; i--)
            {
                x |= data[i];
                x <<= 8;
            }
            x |= data[0];
            return x;
        }
    }
}
