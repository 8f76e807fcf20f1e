// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. One SNMPv3 message with the user-based security model (RFC 3412, 3414): its BER
// form, its 96-bit digest and its encrypted scoped PDU.
using System;
using System.Linq;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    internal sealed class UsmMessage
    {
        public const byte FlagAuth = 1;
        public const byte FlagPriv = 2;
        public const byte FlagReportable = 4;
        private const int SecurityModelUsm = 3;

        /// <summary>The message as received and the index of its digest there.</summary>
        private byte[] _raw;
        private int _authOffset;
        private byte[] _encrypted;

        public int MessageId { get; set; }
        public int MaxSize { get; set; } = Messenger.MaxMessageSize;
        public byte Flags { get; set; }
        public byte[] EngineId { get; set; } = new byte[0];
        public int EngineBoots { get; set; }
        public int EngineTime { get; set; }
        public OctetString UserName { get; set; } = new OctetString(new byte[0]);
        public byte[] AuthParameters { get; private set; } = new byte[0];
        public byte[] PrivParameters { get; private set; } = new byte[0];
        public byte[] ContextEngineId { get; set; } = new byte[0];
        public byte[] ContextName { get; set; } = new byte[0];
        /// <summary>Null while the scoped PDU is still encrypted.</summary>
        public SnmpPdu Pdu { get; set; }

        public bool IsAuthenticated { get { return (Flags & FlagAuth) != 0; } }
        public bool IsEncrypted { get { return (Flags & FlagPriv) != 0; } }

        /// <summary>The security level the provider asks for: none, authentication, or both.</summary>
        public static byte FlagsFor(IPrivacyProvider privacy)
        {
            if (privacy?.AuthenticationProvider == null)
            {
                return 0;
            }
            return (byte)(FlagAuth | (privacy is DefaultPrivacyProvider ? 0 : FlagPriv));
        }

        /// <summary>The provider's passphrases localized to the engine; null where it has none.</summary>
        public static void LocalizeKeys(IPrivacyProvider privacy, byte[] engineId, out byte[] authKey, out byte[] privKey)
        {
            authKey = null;
            privKey = null;
            var auth = privacy?.AuthenticationProvider;
            if (auth != null)
            {
                authKey = Usm.PasswordToKey(auth, auth.Phrase, engineId);
                var phrase = Usm.PrivacyPhrase(privacy);
                if (phrase != null)
                {
                    privKey = Usm.PasswordToKey(auth, phrase, engineId);
                }
            }
        }

        /// <summary>Encrypts the scoped PDU and signs the message as the flags ask, with localized keys.</summary>
        public byte[] ToBytes(IPrivacyProvider privacy, byte[] authKey, byte[] privKey)
        {
            var data = Ber.Sequence((byte)SnmpType.Sequence, new[] { new OctetString(ContextEngineId).ToBytes(), new OctetString(ContextName).ToBytes(), Pdu.ToBytes() });
            PrivParameters = new byte[0];
            if (IsEncrypted)
            {
                byte[] privParameters;
                data = new OctetString(Usm.Encrypt(privacy, privKey, EngineBoots, EngineTime, data, out privParameters)).ToBytes();
                PrivParameters = privParameters;
            }
            AuthParameters = new byte[IsAuthenticated ? Usm.DigestLength : 0];
            var head = new[] { new OctetString(EngineId).ToBytes(), new Integer32(EngineBoots).ToBytes(), new Integer32(EngineTime).ToBytes(), UserName.ToBytes() };
            var usm = Ber.Sequence((byte)SnmpType.Sequence, head.Concat(new[] { new OctetString(AuthParameters).ToBytes(), new OctetString(PrivParameters).ToBytes() }));
            var front = new[]
            {
                new Integer32((int)VersionCode.V3).ToBytes(),
                Ber.Sequence((byte)SnmpType.Sequence, new[] { new Integer32(MessageId).ToBytes(), new Integer32(MaxSize).ToBytes(),
                    new OctetString(new[] { Flags }).ToBytes(), new Integer32(SecurityModelUsm).ToBytes() })
            };
            var security = new OctetString(usm).ToBytes();
            var message = Ber.Sequence((byte)SnmpType.Sequence, front.Concat(new[] { security, data }));
            if (IsAuthenticated)
            {
                // The digest of the message with 12 zero bytes in its place goes there: past the
                // headers, the fields before it, and its own tag and length.
                int offset = Ber.HeaderLength(message) + front.Sum(x => x.Length) + Ber.HeaderLength(security) + Ber.HeaderLength(usm) + head.Sum(x => x.Length) + 2;
                AuthParameters = Usm.ComputeDigest(privacy.AuthenticationProvider, authKey, message);
                Array.Copy(AuthParameters, 0, message, offset, Usm.DigestLength);
            }
            return message;
        }

        /// <summary>Reads one message of the range; a scoped PDU that is not encrypted is read too.</summary>
        public static UsmMessage Read(byte[] buffer, int offset, int count)
        {
            var outer = new BerReader(buffer, offset, count);
            var content = outer.Read((byte)SnmpType.Sequence);
            int authOffset = outer.LastContentOffset - offset;
            var reader = new BerReader(content, 0, content.Length);
            if (((Integer32)reader.ReadData()).ToInt32() != (int)VersionCode.V3)
            {
                throw new SnmpException("not an SNMPv3 message");
            }
            var m = new UsmMessage();
            var header = reader.ReadNested((byte)SnmpType.Sequence);
            m.MessageId = ((Integer32)header.ReadData()).ToInt32();
            m.MaxSize = ((Integer32)header.ReadData()).ToInt32();
            m.Flags = header.Read((byte)SnmpType.OctetString).FirstOrDefault();
            var security = reader.Read((byte)SnmpType.OctetString);
            authOffset += reader.LastContentOffset;
            var securityReader = new BerReader(security, 0, security.Length);
            var usm = securityReader.Read((byte)SnmpType.Sequence);
            authOffset += securityReader.LastContentOffset;
            var fields = new BerReader(usm, 0, usm.Length);
            m.EngineId = fields.Read((byte)SnmpType.OctetString);
            m.EngineBoots = ((Integer32)fields.ReadData()).ToInt32();
            m.EngineTime = ((Integer32)fields.ReadData()).ToInt32();
            m.UserName = new OctetString(fields.Read((byte)SnmpType.OctetString));
            m.AuthParameters = fields.Read((byte)SnmpType.OctetString);
            m._authOffset = authOffset + fields.LastContentOffset;
            m.PrivParameters = fields.Read((byte)SnmpType.OctetString);
            m._raw = new byte[outer.Position - offset];
            Array.Copy(buffer, offset, m._raw, 0, m._raw.Length);
            if (reader.PeekTag() == (byte)SnmpType.OctetString)
            {
                m._encrypted = reader.Read((byte)SnmpType.OctetString);
            }
            else
            {
                m.ReadScoped(reader);
            }
            return m;
        }

        private void ReadScoped(BerReader reader)
        {
            var scoped = reader.ReadNested((byte)SnmpType.Sequence);
            ContextEngineId = scoped.Read((byte)SnmpType.OctetString);
            ContextName = scoped.Read((byte)SnmpType.OctetString);
            Pdu = SnmpPdu.Read(scoped);
        }

        /// <summary>True when the received digest is the one of the message under this key.</summary>
        public bool Authenticate(IAuthenticationProvider auth, byte[] key)
        {
            if (AuthParameters.Length != Usm.DigestLength)
            {
                return false;
            }
            var message = (byte[])_raw.Clone();
            Array.Clear(message, _authOffset, Usm.DigestLength);
            return Usm.ComputeDigest(auth, key, message).SequenceEqual(AuthParameters);
        }

        /// <summary>False when the scoped PDU can't be decrypted into a PDU with this key.</summary>
        public bool Decrypt(IPrivacyProvider privacy, byte[] key)
        {
            try
            {
                // DES padding after the scoped PDU is left unread
                var plain = Usm.Decrypt(privacy, key, EngineBoots, EngineTime, _encrypted ?? new byte[0], PrivParameters);
                ReadScoped(new BerReader(plain, 0, plain.Length));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Authenticates and decrypts with the user's provider from the registry, as the flags ask;
        /// the provider is returned (null for a message without authentication).
        /// </summary>
        public IPrivacyProvider Open(UserRegistry registry)
        {
            if (!IsAuthenticated)
            {
                return null;
            }
            var privacy = registry.Find(UserName);
            if (privacy?.AuthenticationProvider == null)
            {
                throw new SnmpException("unknown user " + UserName);
            }
            byte[] authKey;
            byte[] privKey;
            LocalizeKeys(privacy, EngineId, out authKey, out privKey);
            if (!Authenticate(privacy.AuthenticationProvider, authKey))
            {
                throw new SnmpException("authentication failed for user " + UserName);
            }
            if (IsEncrypted && (privKey == null || !Decrypt(privacy, privKey)))
            {
                throw new SnmpException("decryption failed for user " + UserName);
            }
            return privacy;
        }
    }
}
