/*
 * Describes one error log record read over SNMP. The constructor receives one OID per column and
 * builds eight SNMPCommandFields, each pairing a display-only CommandField with an SNMPField of
 * the matching type. It exposes them as separate properties, not as a list, so a caller reaches
 * each one through its own property.
 */
using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRTL44
{
    public class ErrorEntry
    {

        /// <summary>
        /// The OIDs come in the order data index, timestamp, type, alarm values 1 and 2, record ID,
        /// then alarm values 3 and 4. A caller passing them in property order would bind the wrong
        /// columns. All eight fields share one SNMPConfig derived from actParameters.
        /// </summary>
        public ErrorEntry(string dataIndexOid, string timeStampOid, string typeOid,
            string alarmValue1Oid, string alarmValue2Oid, string recordIDOid,
            string alarmValue3Oid, string alarmValue4Oid,
            Dictionary<string, string> actParameters)
        {

            SNMPConfig config = null;
            CommandField f = null;
            SNMPField snmpfield = null;

            config = SNMPConfig.GetConfig(actParameters);

            // Each CommandField here is given null device parameters, unlike the settings blocks,
            // and is given no ID.
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Data Index"),
                      null, "---");
            // The data index is read as Integer32 and the timestamp as OctetString. Type, record
            // ID and the four alarm values are Gauge32, an unsigned 32-bit SNMP type.
            snmpfield = new SNMPField(dataIndexOid, Lextm.SharpSnmpLib.SnmpType.Integer32, config, f.DisplayName, -1, 2, 1500);
            DataIndex = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Timestamp"),
                      null, "---");
            snmpfield = new SNMPField(timeStampOid, Lextm.SharpSnmpLib.SnmpType.OctetString, config, f.DisplayName, -1, 2, 1500);
            TimeStamp = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Type"),
                      null, "---");
            snmpfield = new SNMPField(typeOid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            Type = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Alarm Value 1"),
                      null, "---");
            snmpfield = new SNMPField(alarmValue1Oid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            AlarmValue1 = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Alarm Value 2"),
                      null, "---");
            snmpfield = new SNMPField(alarmValue2Oid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            AlarmValue2 = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Alarm Value 3"),
                      null, "---");
            snmpfield = new SNMPField(alarmValue3Oid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            AlarmValue3 = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Alarm Value 4"),
                      null, "---");
            snmpfield = new SNMPField(alarmValue4Oid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            AlarmValue4 = new SNMPCommandField(f, snmpfield);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Record ID"),
                      null, "---");
            snmpfield = new SNMPField(recordIDOid, Lextm.SharpSnmpLib.SnmpType.Gauge32, config, f.DisplayName, -1, 2, 1500);
            RecordID = new SNMPCommandField(f, snmpfield);

        }

        /// <summary>
        /// The setters are protected, so only this class or a derived one can replace a field after
        /// construction.
        /// </summary>
        public SNMPCommandField DataIndex { get; protected set; }
        public SNMPCommandField RecordID { get; protected set; }
        public SNMPCommandField Type { get; protected set; }
        public SNMPCommandField TimeStamp { get; protected set; }
        public SNMPCommandField AlarmValue1 { get; protected set; }
        public SNMPCommandField AlarmValue2 { get; protected set; }
        public SNMPCommandField AlarmValue3 { get; protected set; }
        public SNMPCommandField AlarmValue4 { get; protected set; }

    }
}
