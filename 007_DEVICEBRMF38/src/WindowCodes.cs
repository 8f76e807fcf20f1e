/*
 * Numeric codes for the network and SNMP settings windows, starting at 1.
 */
namespace DEVICE_BRMF38
{
    public enum WindowCodes
    {
        NETWORKSETTINGS = 1,
        SNMPSETTINGS = 2,
        
    }
}
