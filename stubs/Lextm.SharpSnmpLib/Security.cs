// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. SNMPv3 (USM, RFC 3414 / 3826) authentication and privacy providers: they hold their
// passphrases; Usm below localizes keys, computes the 96-bit HMACs and encrypts (DES-CBC, AES-CFB128).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace Lextm.SharpSnmpLib.Security
{
    public interface IAuthenticationProvider
    {
        OctetString Phrase { get; }
    }

    public interface IPrivacyProvider
    {
        IAuthenticationProvider AuthenticationProvider { get; }
    }

    public sealed class MD5AuthenticationProvider : IAuthenticationProvider
    {
        public MD5AuthenticationProvider(OctetString phrase) { Phrase = phrase; }
        public OctetString Phrase { get; private set; }
    }

    public sealed class SHA1AuthenticationProvider : IAuthenticationProvider
    {
        public SHA1AuthenticationProvider(OctetString phrase) { Phrase = phrase; }
        public OctetString Phrase { get; private set; }
    }

    /// <summary>No privacy; with a null authentication provider also no authentication.</summary>
    public sealed class DefaultPrivacyProvider : IPrivacyProvider
    {
        public DefaultPrivacyProvider(IAuthenticationProvider auth) { AuthenticationProvider = auth; }
        public IAuthenticationProvider AuthenticationProvider { get; private set; }
    }

    public sealed class DESPrivacyProvider : IPrivacyProvider
    {
        public DESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth) { Phrase = phrase; AuthenticationProvider = auth; }
        public OctetString Phrase { get; private set; }
        public IAuthenticationProvider AuthenticationProvider { get; private set; }
    }

    public sealed class AESPrivacyProvider : IPrivacyProvider
    {
        public AESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth) { Phrase = phrase; AuthenticationProvider = auth; }
        public OctetString Phrase { get; private set; }
        public IAuthenticationProvider AuthenticationProvider { get; private set; }
    }

    /// <summary>The USM algorithms behind the providers.</summary>
    internal static class Usm
    {
        public const int DigestLength = 12;
        private static long _salt = new Random().Next();

        public static HashAlgorithm CreateHash(IAuthenticationProvider auth)
        {
            return auth is SHA1AuthenticationProvider ? SHA1.Create() : (HashAlgorithm)MD5.Create();
        }

        /// <summary>RFC 3414 A.2: hash 1 MB of the repeated password, then hash(Ku, engine ID, Ku).</summary>
        public static byte[] PasswordToKey(HashAlgorithm hash, byte[] password, byte[] engineId)
        {
            var buffer = new byte[1048576];
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = password[i % password.Length];
            }
            var ku = hash.ComputeHash(buffer);
            return hash.ComputeHash(ku.Concat(engineId).Concat(ku).ToArray());
        }

        public static byte[] PasswordToKey(IAuthenticationProvider auth, OctetString phrase, byte[] engineId)
        {
            using (var hash = CreateHash(auth))
            {
                return PasswordToKey(hash, phrase.GetRaw(), engineId);
            }
        }

        public static OctetString PrivacyPhrase(IPrivacyProvider privacy)
        {
            return privacy is DESPrivacyProvider des ? des.Phrase : (privacy as AESPrivacyProvider)?.Phrase;
        }

        /// <summary>HMAC-MD5-96 or HMAC-SHA-96 of the whole message.</summary>
        public static byte[] ComputeDigest(IAuthenticationProvider auth, byte[] key, byte[] message)
        {
            using (HMAC hmac = auth is SHA1AuthenticationProvider ? new HMACSHA1(key) : (HMAC)new HMACMD5(key))
            {
                return hmac.ComputeHash(message).Take(DigestLength).ToArray();
            }
        }

        /// <summary>
        /// DES: salt = engine boots and a counter, IV = salt XOR the key's last 8 bytes, CBC over the
        /// data padded to 8 bytes. AES: salt = a 64-bit counter, IV = boots, time and salt, CFB128.
        /// </summary>
        public static byte[] Encrypt(IPrivacyProvider privacy, byte[] key, int engineBoots, int engineTime, byte[] data, out byte[] privParameters)
        {
            long salt = Interlocked.Increment(ref _salt);
            if (privacy is DESPrivacyProvider)
            {
                privParameters = ToBytes(((long)engineBoots << 32) | (uint)salt);
                var padded = new byte[(data.Length + 7) / 8 * 8];
                Array.Copy(data, padded, data.Length);
                using (var des = DES.Create())
                {
                    des.Key = key.Take(8).ToArray();
                    return des.EncryptCbc(padded, DesIV(key, privParameters), PaddingMode.None);
                }
            }
            privParameters = ToBytes(salt);
            return AesCfb(key, AesIV(engineBoots, engineTime, privParameters), data, true);
        }

        /// <summary>Null when the data can't be decrypted.</summary>
        public static byte[] Decrypt(IPrivacyProvider privacy, byte[] key, int engineBoots, int engineTime, byte[] data, byte[] privParameters)
        {
            if (privParameters.Length != 8)
            {
                return null;
            }
            if (privacy is DESPrivacyProvider)
            {
                if (data.Length % 8 != 0)
                {
                    return null;
                }
                using (var des = DES.Create())
                {
                    des.Key = key.Take(8).ToArray();
                    return des.DecryptCbc(data, DesIV(key, privParameters), PaddingMode.None);
                }
            }
            return AesCfb(key, AesIV(engineBoots, engineTime, privParameters), data, false);
        }

        private static byte[] DesIV(byte[] key, byte[] salt)
        {
            return salt.Select((b, i) => (byte)(b ^ key[8 + i])).ToArray();
        }

        private static byte[] AesIV(int engineBoots, int engineTime, byte[] salt)
        {
            return ToBytes(((long)engineBoots << 32) | (uint)engineTime).Concat(salt).ToArray();
        }

        private static byte[] AesCfb(byte[] key, byte[] iv, byte[] data, bool encrypt)
        {
            var output = new byte[data.Length];
            using (var aes = Aes.Create())
            {
                aes.Key = key.Take(16).ToArray();
                var feedback = iv;
                for (int i = 0; i < data.Length; i += 16)
                {
                    var stream = aes.EncryptEcb(feedback, PaddingMode.None);
                    int n = Math.Min(16, data.Length - i);
                    for (int j = 0; j < n; j++)
                    {
                        output[i + j] = (byte)(data[i + j] ^ stream[j]);
                    }
                    feedback = (encrypt ? output : data).Skip(i).Take(16).ToArray();
                }
            }
            return output;
        }

        private static byte[] ToBytes(long value)
        {
            var bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
