/*
 * Contract for SNMP-backed blocks: listing their command fields and raw SNMP fields, syncing data,
 * and building field configuration from the superuser and onlyconfig flags.
 */
using System.Collections.Generic;
using CommonDeviceModules;

namespace DEVICE_BRVF12
{
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();

        List<object> GetSNMPFields();

        bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
