/*
 * Contract for blocks that expose their command fields, raw SNMP objects, data synchronisation and
 * configuration field lists.
 */
using CommonDeviceModules;
using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();

        List<object> GetSNMPFields();

        bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
