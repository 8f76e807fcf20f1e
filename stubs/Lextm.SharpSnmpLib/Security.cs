// Stand-in for Lextm.SharpSnmpLib (not served here): own code written from the callers in this
// repository. SNMPv3 (USM) authentication and privacy providers: only declared here, they hold
// their passphrases; hashing and encryption are not carried by this stand-in.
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
}
