/*
 * Contract for a block of SNMP command fields that can list its fields, return them filtered by
 * factory and ini flags, return field configuration for a user level, and synchronize its data.
 */
using System.Collections.Generic;
using System.Windows;

namespace CommonDeviceModules.ParameterBlock
{
    public interface ISNMPBlock
    {
        List<SNMPCommandField> GetFields();
        List<object> GetSNMPFields(bool isFactory = true, bool isIni = true);
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
