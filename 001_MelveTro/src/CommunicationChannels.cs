/*
 * Names the transport kinds, such as serial, TCP/IP, SNMP and HTTP, plus NONE.
 */
namespace MelveTro
{
    public enum CommunicationChannels
    {
        SERIAL,
        MODEM,
        TCPIP,
        UDP,
        SNMPV2,
        SNMPV3,
        USB,
        REVERSETCPIP,
        NMSTCP,
        HTTP,
        Telnet,
        Optic_UDP,
        Optic_TCP,
        NONE
    }
}
