/*
 * Builds the device's settings filter and maps an SNMP connection to a privilege level.
 * CreateFilter gives the DeviceSettingsBase constructor one function-to-field entry and an empty
 * restriction map. FilterHelper and GetFieldIds flatten the field lists of a set of numbered
 * parameter blocks, in block order. From that list they return either the fields whose OID was
 * selected or the non-empty field IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules.DeviceSettings;

namespace DEVICE_BRTS28.BRTS28.ConfigManagement
{
    class ConfigFilter : DeviceSettingsBase
    {
        public ConfigFilter(Dictionary<int, List<string>> functionRelatedFieldIds, 
            Dictionary<ConnectionPrivilegeLevel, List<string>> restrictedFieldIds) : 
            base(functionRelatedFieldIds, restrictedFieldIds)
        {}

        /// <summary>
        /// Returns a filter in which only function key 29 has related fields, UNMUTE_LEVEL and
        /// UNMUTE_TIME, and no privilege level restricts any field ID.
        /// </summary>
        internal static ConfigFilter CreateFilter(List<Tuple<int, DevParamBlock>> currentBlocks)
        {
            Dictionary<int, List<string>> functionRelatedFieldIds = new Dictionary<int, List<string>>();
            Dictionary<ConnectionPrivilegeLevel, List<string>> restrictedFieldIds = new Dictionary<ConnectionPrivilegeLevel, List<string>>();

            List<string> t3 = new List<string>() { "UNMUTE_LEVEL", "UNMUTE_TIME" };
            // Key 29 is the same number as CapEnum.UNMUTEHW, so these two field IDs are tied to
            // that capability.
            functionRelatedFieldIds.Add(29, t3);

            return new ConfigFilter(functionRelatedFieldIds, restrictedFieldIds);
        }

        /// <summary>
        /// Collects every field of every block, then keeps the ones whose SNMPObject OID equals the
        /// FieldOID of at least one selected field. Selecting a field twice does not duplicate it,
        /// but the same field present in two blocks is returned twice.
        /// </summary>
        internal static List<SNMPCommandField> FilterHelper(List<Tuple<int, DevParamBlock>> currentBlocks, List<SNMPField> selectedFields)
        {
            List<SNMPCommandField> fieldList = new List<SNMPCommandField>();
            foreach (Tuple<int, DevParamBlock> p in currentBlocks)
            {
                fieldList.AddRange(p.Item2.FieldList);
            }

            fieldList = fieldList.Where(x => selectedFields.Any(y => y.FieldOID == x.SNMPObject.FieldOID)).ToList();
            return fieldList;
        }

        /// <summary>
        /// Falls back to SNMPV2c for non-SNMP connections, a missing SNMPVERSION, or a version that
        /// does not parse (TryParse leaves 0). Version 4 maps to V2c and 5 to V3. Only the exact,
        /// case-sensitive user "ixvefen" gets SNMPV3_LV2.
        /// </summary>
        public override ConnectionPrivilegeLevel CalcultePrivilegeLevel(IConnection connection)
        {
            ConnectionPrivilegeLevel clevel = ConnectionPrivilegeLevel.SNMPV2c;

            if (connection is ChannelSNMPBase)
            {
                Dictionary<string, string> snmparams = connection.GetConnectionParameters();
                string snmpver;
                if (snmparams.TryGetValue("SNMPVERSION", out snmpver))
                {
                    int verint;
                    int.TryParse(snmpver, out verint);
                    // Any parsed version other than 4 or 5, for example 3, also leaves the default
                    // SNMPV2c in place.
                    if (verint == 4)
                    {
                        clevel = ConnectionPrivilegeLevel.SNMPV2c;
                    }
                    else if (verint == 5)
                    {
                        string user;
                        if (snmparams.TryGetValue("SNMPUSER", out user) && user.Equals("ixvefen"))
                        {
                            clevel = ConnectionPrivilegeLevel.SNMPV3_LV2;
                        }
                        else
                        {
                            clevel = ConnectionPrivilegeLevel.SNMPV3_LV1;
                        }
                    }
                }
            }
            return clevel;
        }

        internal static List<string> GetFieldIds(List<Tuple<int, DevParamBlock>> blocksToTransform)
        {
            List<SNMPCommandField> fieldList = new List<SNMPCommandField>();
            foreach (Tuple<int, DevParamBlock> p in blocksToTransform)
            {
                List<SNMPCommandField> pfil = p.Item2.FieldList;
                fieldList.AddRange(pfil);
            }
            // IDs come out in block order and field order, with duplicates kept and null or empty
            // IDs dropped.
            return fieldList.Select(x => x.FieldObject.ID).Where(y => !string.IsNullOrEmpty(y)).ToList();
        }
    }
}
