/*
 * Builds the SNMP field definitions for one error record: eight fields that share a single
 * configuration taken from the caller's parameter dictionary. For each OID the constructor makes a
 * display-only CommandField and an SNMPField of a fixed SNMP type, then wraps the two in an
 * SNMPCommandField that is exposed as a property. DataIndex uses Integer32, TimeStamp uses
 * OctetString, and the other six use Gauge32.
 */
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM39
{
    public class ErrorEntry
    {
        /// <summary>
        /// The parameter order differs from the property order: recordIDOid comes between
        /// alarmValue2Oid and alarmValue3Oid. Callers that pass OIDs by position must follow this
        /// list exactly, or a value lands in the wrong field.
        /// </summary>
        public ErrorEntry(string dataIndexOid,
                          string timeStampOid,
                          string typeOid,
                          string alarmValue1Oid,
                          string alarmValue2Oid,
                          string recordIDOid,
                          string alarmValue3Oid,
                          string alarmValue4Oid,
                          Dictionary<string, string> actParameters)
        {
            // One configuration object is built here and passed to all eight SNMPFields, so every
            // field uses the same settings from actParameters.
            var cFg = MelveTro.SNMPConfig.GetConfig(actParameters);

            // The locals dataIndexField and dataIndexSNMP are reassigned for each of the eight
            // fields below. Each SNMPCommandField is built from the pair created just before it,
            // so moving a block without its two preceding statements would pair the wrong objects.
            CommonHelpers.CommandField dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Data Index"), null, "---");
            // The display name is also passed as the SNMPField's name, so the two labels stay
            // identical. The numeric arguments that follow are the same for all eight fields.
            SNMPField dataIndexSNMP = new SNMPField(dataIndexOid, SnmpType.Integer32, cFg, dataIndexField.DisplayName, -1, 2, 1500 );
            DataIndex = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Timestamp"), null, "---");
            // Timestamp is the only field typed as an SNMP octet string; every other field uses a
            // numeric type.
            dataIndexSNMP = new SNMPField(timeStampOid, SnmpType.OctetString, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            TimeStamp = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Type"), null, "---");
            // This field and all the fields after it use Gauge32, an unsigned 32-bit SNMP type,
            // unlike the signed Integer32 of DataIndex.
            dataIndexSNMP = new SNMPField(typeOid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            Type = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Alarm Value 1"), null, "---");
            dataIndexSNMP = new SNMPField(alarmValue1Oid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            AlarmValue1 = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Alarm Value 2"), null, "---");
            dataIndexSNMP = new SNMPField(alarmValue2Oid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            AlarmValue2 = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Alarm Value 3"), null, "---");
            dataIndexSNMP = new SNMPField(alarmValue3Oid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            AlarmValue3 = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Alarm Value 4"), null, "---");
            dataIndexSNMP = new SNMPField(alarmValue4Oid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            AlarmValue4 = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);

            dataIndexField = new CommonHelpers.CommandField(
                new CommonHelpers.CommandFieldConfig().SetDisplayName("Record ID"), null, "---");
            dataIndexSNMP = new SNMPField(recordIDOid, SnmpType.Gauge32, cFg, dataIndexField.DisplayName, -1, 2, 1500);
            RecordID = new SNMPCommandField(dataIndexField, dataIndexSNMP, null, null, null, null, null);
        }

        /// <summary>
        /// The setters are protected, so outside code cannot replace these fields; only the
        /// constructor or a derived class assigns them.
        /// </summary>
        public CommonDeviceModules.SNMPCommandField DataIndex { get; protected set; }
        public CommonDeviceModules.SNMPCommandField RecordID { get; protected set; }
        public CommonDeviceModules.SNMPCommandField Type { get; protected set; }
        public CommonDeviceModules.SNMPCommandField TimeStamp { get; protected set; }
        public CommonDeviceModules.SNMPCommandField AlarmValue1 { get; protected set; }
        public CommonDeviceModules.SNMPCommandField AlarmValue2 { get; protected set; }
        public CommonDeviceModules.SNMPCommandField AlarmValue3 { get; protected set; }
        public CommonDeviceModules.SNMPCommandField AlarmValue4 { get; protected set; }

    }
}
