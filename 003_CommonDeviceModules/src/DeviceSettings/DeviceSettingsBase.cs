using MelveTro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonDeviceModules.DeviceSettings
{
    /// <summary>
    /// Privilege of the user behind a connection: 009 names it by role, 025 by SNMP version and level.
    /// </summary>
    public enum ConnectionPrivilegeLevel
    {
        Operator,
        Supervisor,
        Admin,
        SNMPV2c,
        SNMPV3_LV1,
        SNMPV3_LV2
    }

    /// <summary>
    /// Chooses which of a device's fields go into a saved configuration.
    /// </summary>
    public interface IDeviceSettings<T>
    {
        List<T> SelectDeviceDataToSave(List<T> fields, Func<int, bool> isFunctionAvailable, ConnectionPrivilegeLevel privilegeLevel);

        ConnectionPrivilegeLevel CalcultePrivilegeLevel(IConnection connection);
    }

    /// <summary>
    /// Settings filter built from two tables of field IDs: the IDs that belong to an optional
    /// function of the device, and the IDs reserved to some privilege levels.
    /// </summary>
    public abstract class DeviceSettingsBase : IDeviceSettings<SNMPCommandField>
    {
        protected Dictionary<int, List<string>> _functionRelatedFieldIds;
        protected Dictionary<ConnectionPrivilegeLevel, List<string>> _restrictedFieldIds;

        protected DeviceSettingsBase(Dictionary<int, List<string>> functionRelatedFieldIds, Dictionary<ConnectionPrivilegeLevel, List<string>> restrictedFieldIds)
        {
            _functionRelatedFieldIds = functionRelatedFieldIds;
            _restrictedFieldIds = restrictedFieldIds;
        }

        /// <summary>
        /// Keeps the fields in their order. A field whose ID is listed under a function is kept
        /// only while that function is available; a field whose ID is listed under privilege levels
        /// is kept only for a connection with one of those levels. Any other field is kept.
        /// </summary>
        public List<SNMPCommandField> SelectDeviceDataToSave(List<SNMPCommandField> fields, Func<int, bool> isFunctionAvailable, ConnectionPrivilegeLevel privilegeLevel)
        {
            return fields.Where(x => IsFunctionFieldSaved(x.FieldObject.ID, isFunctionAvailable)
                                     && IsRestrictedFieldSaved(x.FieldObject.ID, privilegeLevel)).ToList();
        }

        public abstract ConnectionPrivilegeLevel CalcultePrivilegeLevel(IConnection connection);

        private bool IsFunctionFieldSaved(string fieldId, Func<int, bool> isFunctionAvailable)
        {
            foreach (KeyValuePair<int, List<string>> function in _functionRelatedFieldIds)
            {
                if (function.Value.Contains(fieldId) && !isFunctionAvailable(function.Key))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsRestrictedFieldSaved(string fieldId, ConnectionPrivilegeLevel privilegeLevel)
        {
            bool restricted = _restrictedFieldIds.Values.Any(x => x.Contains(fieldId));
            if (!restricted)
            {
                return true;
            }
            return _restrictedFieldIds.TryGetValue(privilegeLevel, out List<string> allowed) && allowed.Contains(fieldId);
        }
    }
}
