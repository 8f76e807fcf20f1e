/*
 * Builds the settings filter for this device from its current parameter blocks, each paired with
 * an integer key. CreateFilter collects the non-empty field IDs of blocks keyed 12 and 13 through
 * FieldsTransformer, files them under function key 4, and marks the MINSNMP ID as restricted for
 * Supervisor and Admin. The resulting filter rates every connection as Operator. FilterHelper
 * works on its own and returns the fields of the given blocks whose live SNMP OID is among a
 * selection.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonDeviceModules.DeviceSettings;
using CommonDeviceModules.ParameterBlock;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_BRMF55.BRMF55.ConfigManagement
{
    class ConfigFilter : DeviceSettingsBase
    {

        internal ConfigFilter(Dictionary<int, List<string>> functionRelatedFieldIds, Dictionary<ConnectionPrivilegeLevel, List<string>> restrictedFieldIds) : base(functionRelatedFieldIds, restrictedFieldIds)
        {
        }

        /// <summary>
        /// Returns the fields of all given blocks whose live OID matches any selected field, in
        /// block order. A field without a live SNMPObject (the SNMP settings' trap rows hold three,
        /// Apply, Enabled and Disabled) matches none, and repeated selected OIDs do not repeat
        /// results.
        /// </summary>
        internal static List<SNMPCommandField> FilterHelper(List<Tuple<int, DevParamBlock>> currentBlocks, List<SNMPField> selectedFields)
        {

            List<SNMPCommandField> allFieldsCombined = new List<SNMPCommandField>();
            foreach (Tuple<int, DevParamBlock> item in currentBlocks)
            {
                allFieldsCombined.AddRange(item.Item2.FieldList);
            }
            // Filtering the combined list rather than the selection keeps block order and lists
            // each field at most once.
            return allFieldsCombined.Where(x => selectedFields.Any(y => y.FieldOID == x.SNMPObject?.FieldOID)).ToList();
        }

        internal static ConfigFilter CreateFilter(List<Tuple<int, DevParamBlock>> currentBlocks)
        {

            Dictionary<int, List<string>> functionRelatedFieldIds = new Dictionary<int, List<string>>();
            Dictionary<ConnectionPrivilegeLevel, List<string>> restrictedFieldIds = new Dictionary<ConnectionPrivilegeLevel, List<string>>();
            // Blocks keyed 12 come first and those keyed 13 follow, whatever their order in
            // currentBlocks: keys 13, 12, 13 give 12, 13, 13.
            List<Tuple<int, DevParamBlock>> blocksToTransform = currentBlocks.Where(x => x.Item1 == 12).ToList();

            blocksToTransform.AddRange(currentBlocks.Where(x => x.Item1 == 13).ToList());
 
            functionRelatedFieldIds.Add(4, FieldsTransformer(blocksToTransform));

            List<string> minsnmposblock = new List<string>();

            minsnmposblock.Add("MINSNMP");
            // Both privilege levels get the same list instance, so adding to it changes the
            // restriction for both.
            restrictedFieldIds.Add(ConnectionPrivilegeLevel.Supervisor, minsnmposblock);
            restrictedFieldIds.Add(ConnectionPrivilegeLevel.Admin, minsnmposblock);
 
         
            return new ConfigFilter(functionRelatedFieldIds, restrictedFieldIds);
        }

        public override ConnectionPrivilegeLevel CalcultePrivilegeLevel(IConnection connection)
        {
            // The connection is not inspected.
            return ConnectionPrivilegeLevel.Operator;
        }

        internal static List<string> FieldsTransformer(List<Tuple<int, DevParamBlock>> blocksToTransform)
        {
            //Extract raw snmp blocks
            List<SNMPCommandField> allFieldsCombined = new List<SNMPCommandField>();
            foreach (Tuple<int, DevParamBlock> item in blocksToTransform)
            {
                allFieldsCombined.AddRange(item.Item2.FieldList);
            }

            // Duplicate IDs are kept, and an empty block list yields an empty list.
            return allFieldsCombined.Select(x => x.FieldObject.ID).Where(y => !string.IsNullOrEmpty(y)).ToList();
        }

    }

}
