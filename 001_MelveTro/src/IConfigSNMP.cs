/*
 * Read-only access to SNMP settings: the version, the communities, the SNMPv3 security level,
 * user, keys and algorithms, and the target IP and port.
 */
using System.Net;

namespace MelveTro
{
    public interface IConfigSNMP
    {
        SNMPVersions GetSNMPVersion();
        string GetReadCommunity();
        string GetWriteCommunity();
        SNMPv3Security GetAuthMode();
        string GetUserName();
        string GetPrivKey();
        string GetAuthKey();
        SNMPv3PrivModes GetPrivType();
        SNMPv3AuthModes GetAuthType();
        IPAddress GetIP();
        int GetPort();

    }
}
