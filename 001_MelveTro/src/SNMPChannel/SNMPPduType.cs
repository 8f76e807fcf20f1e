/*
 * SNMP PDU type tags as byte codes, compared with the library's SnmpType by numeric value.
 */
namespace MelveTro.SNMPChannel
{
    public enum SNMPPduType:byte
    { 
        Get = 0xA0,
        GetNext = 0xA1,
        Response = 0xA2,
        Set = 0xA3,
        Trap = 0xA4,
        GetBulk = 0xA5,
        Inform = 0xA6,
        V2Trap = 0xA7,
        Report = 0xA8
    }
}
