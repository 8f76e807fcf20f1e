// Stand-in for SnmpSharpNet (not served here): own code written from the callers in this repository.
// The USM user of a request, and the hashes and key localization (RFC 3414) the callers use to
// compute key changes.
using System;
using System.Linq;
using System.Security.Cryptography;
using Lex = Lextm.SharpSnmpLib;

namespace SnmpSharpNet
{
    public enum AuthenticationDigests
    {
        None,
        MD5,
        SHA1
    }

    public enum PrivacyProtocols
    {
        None,
        DES,
        AES128
    }

    public interface IAuthenticationDigest
    {
        /// <summary>The plain digest of the range.</summary>
        byte[] ComputeHash(byte[] data, int offset, int count);
        /// <summary>The password's key localized to the engine.</summary>
        byte[] PasswordToKey(byte[] password, byte[] engineId);
    }

    public class AuthenticationMD5 : IAuthenticationDigest
    {
        public byte[] ComputeHash(byte[] data, int offset, int count) { return MD5.HashData(data.AsSpan(offset, count)); }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            using (var md5 = MD5.Create())
            {
                return Lex.Security.Usm.PasswordToKey(md5, password, engineId);
            }
        }
    }

    public class AuthenticationSHA1 : IAuthenticationDigest
    {
        public byte[] ComputeHash(byte[] data, int offset, int count) { return SHA1.HashData(data.AsSpan(offset, count)); }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            using (var sha1 = SHA1.Create())
            {
                return Lex.Security.Usm.PasswordToKey(sha1, password, engineId);
            }
        }
    }

    public interface IPrivacyProtocol
    {
        byte[] PasswordToKey(byte[] secret, byte[] engineId, IAuthenticationDigest authProtocol);
    }

    /// <summary>DES (key and pre-IV) and AES-128 both take 16 bytes of the localized key.</summary>
    public class PrivacyProtocol : IPrivacyProtocol
    {
        private PrivacyProtocol() { }

        /// <summary>Null for None.</summary>
        public static IPrivacyProtocol GetInstance(PrivacyProtocols protocol)
        {
            return protocol == PrivacyProtocols.None ? null : new PrivacyProtocol();
        }

        public byte[] PasswordToKey(byte[] secret, byte[] engineId, IAuthenticationDigest authProtocol)
        {
            return authProtocol.PasswordToKey(secret, engineId).Take(16).ToArray();
        }
    }

    /// <summary>The user and security level of requests, and the agent's engine values from discovery.</summary>
    public class SecureAgentParameters
    {
        private string _userName = string.Empty;
        private AuthenticationDigests _authentication;
        private string _authenticationSecret;
        private PrivacyProtocols _privacy;
        private string _privacySecret;

        public OctetString EngineId { get; private set; } = new OctetString(new byte[0]);
        internal int EngineBoots { get; private set; }
        internal int EngineTime { get; private set; }
        internal string UserName { get { return _userName; } }

        public void noAuthNoPriv(string securityName)
        {
            authPriv(securityName, AuthenticationDigests.None, null, PrivacyProtocols.None, null);
        }

        public void authNoPriv(string securityName, AuthenticationDigests authenticationDigest, string authenticationSecret)
        {
            authPriv(securityName, authenticationDigest, authenticationSecret, PrivacyProtocols.None, null);
        }

        public void authPriv(string securityName, AuthenticationDigests authenticationDigest, string authenticationSecret, PrivacyProtocols privacyProtocol, string privacySecret)
        {
            _userName = securityName;
            _authentication = authenticationDigest;
            _authenticationSecret = authenticationSecret;
            _privacy = privacyProtocol;
            _privacySecret = privacySecret;
        }

        internal void Discovered(byte[] engineId, int engineBoots, int engineTime)
        {
            EngineId = new OctetString(engineId);
            EngineBoots = engineBoots;
            EngineTime = engineTime;
        }

        /// <summary>The same security as the Lextm stand-in's providers, which build the message.</summary>
        internal Lex.Security.IPrivacyProvider ToPrivacyProvider()
        {
            Lex.Security.IAuthenticationProvider auth = null;
            switch (_authentication)
            {
                case AuthenticationDigests.MD5:
                    auth = new Lex.Security.MD5AuthenticationProvider(new Lex.OctetString(_authenticationSecret));
                    break;
                case AuthenticationDigests.SHA1:
                    auth = new Lex.Security.SHA1AuthenticationProvider(new Lex.OctetString(_authenticationSecret));
                    break;
            }
            if (auth != null && _privacy == PrivacyProtocols.DES)
            {
                return new Lex.Security.DESPrivacyProvider(new Lex.OctetString(_privacySecret), auth);
            }
            if (auth != null && _privacy == PrivacyProtocols.AES128)
            {
                return new Lex.Security.AESPrivacyProvider(new Lex.OctetString(_privacySecret), auth);
            }
            return new Lex.Security.DefaultPrivacyProvider(auth);
        }
    }
}
