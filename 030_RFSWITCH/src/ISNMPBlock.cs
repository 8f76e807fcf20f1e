/*
 * Contract for an SNMP block: it lists its command fields and field configuration, and syncs its
 * data on request.
 */
using System.Collections.Generic;

namespace RF_SWITCH {
    public interface ISNMPBlock {
        List<CommonDeviceModules.SNMPCommandField> GetFields();
        List<object> GetSNMPFields();
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
