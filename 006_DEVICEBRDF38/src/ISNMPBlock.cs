/*
 * Contract for SNMP parameter blocks. ErrorLogBase overrides three of these signatures.
 */
using System.Collections.Generic;

using CommonDeviceModules;  // SNMPCommandField

namespace DEVICE_BRDF38
{
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields();
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }


}
