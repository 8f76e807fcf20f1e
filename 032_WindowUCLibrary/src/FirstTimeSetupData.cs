/*
 * Plain data holder for first-time SNMP setup: community strings, old and new authentication and
 * privacy keys, and the protocol and trap versions.
 */
namespace WindowUCLibrary
{
    public enum SNMPVersion { v1, v2c, v3};

    public class FirstTimeSetupData
    {
        public string ReadCommunity { get; set; }
        public string WriteCommunity { get; set; }
        public string OldAuthenticationKey { get; set; }
        public string NewAuthenticationKey { get; set; }
        public string OldPrivacyKey { get; set; }
        public string NewPrivacyKey { get; set; }

        public SNMPVersion ProtocolVersion { get; set; }
        public SNMPVersion TrapVersion { get; set; }
    }
}
