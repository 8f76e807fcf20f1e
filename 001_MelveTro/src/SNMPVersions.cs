/*
 * Choices for the SNMP version and, for SNMPv3, the security level plus the authentication and
 * privacy algorithms.
 */
namespace MelveTro
{
    public enum SNMPVersions
    {
        SNMPv1,
        SNMPv2c,
        SNMPv3
    }
    public enum SNMPv3Security
    {
        NoAuthNoPriv,
        AuthNoPriv,
        AuthPriv
    }
    public enum SNMPv3AuthModes
    {
        None,
        MD5,
        SHA1
    }

    public enum SNMPv3PrivModes
    {
        None,
        DES,
        AES
    }
}
