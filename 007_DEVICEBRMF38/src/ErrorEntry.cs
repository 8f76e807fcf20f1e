using System;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using System.Windows.Controls;
using System.ComponentModel;
using MelveTro;
using System.ComponentModel.Design;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using System.Windows;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Describes the SNMP objects that make up one alarm log entry. Each property pairs a display
    /// field with the SNMP field that reads its OID.
    /// </summary>
    public class ErrorEntry
    {
        /// <summary>
        /// Callers must pass the OIDs in this parameter order, where recordIDOid sits between
        /// alarmValue2Oid and alarmValue3Oid. This differs from the order the fields are built and
        /// declared in, so a positional mix-up binds the Record ID to an alarm OID without any
        /// error.
        /// </summary>
        public ErrorEntry(string dataIndexOid, string timeStampOid, string typeOid, string alarmValue1Oid, string alarmValue2Oid, string recordIDOid, string alarmValue3Oid, string alarmValue4Oid, Dictionary<string, string> actParameters)
        {

            // One SNMPConfig, built once from actParameters, is shared by all eight fields, so
            // every field of an entry reads with the same settings.
            SNMPConfig snmpConfig = SNMPConfig.GetConfig(actParameters);
            CommandField commandField;
            SNMPField snmpField;

            // "Data Index" is used both as the display name and as the name handed to the SNMP
            // field, so the two always match.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Data Index"), null, "---");
            // Data Index is read as an SNMP Integer and Timestamp as an OctetString. Type, Record
            // ID and the four alarm values are all Unsigned32, so each alarm value holds at most
            // 32 bits.
            snmpField = new SNMPField(dataIndexOid, SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            this.DataIndex = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Timestamp"), null, "---");
            snmpField = new SNMPField(timeStampOid, SnmpType.OctetString, snmpConfig, commandField.DisplayName);
            this.TimeStamp = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Type"), null, "---");
            snmpField = new SNMPField(typeOid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.Type = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 1"), null, "---");
            snmpField = new SNMPField(alarmValue1Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue1 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 2"), null, "---");
            snmpField = new SNMPField(alarmValue2Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue2 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 3"), null, "---");
            snmpField = new SNMPField(alarmValue3Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue3 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 4"), null, "---");
            snmpField = new SNMPField(alarmValue4Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue4 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Record ID"), null, "---");
            snmpField = new SNMPField(recordIDOid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.RecordID = new SNMPCommandField(commandField, snmpField);

        }
        public SNMPCommandField DataIndex { get; protected set; }
        public SNMPCommandField RecordID { get; protected set; }
        public SNMPCommandField Type { get; protected set; }
        public SNMPCommandField TimeStamp { get; protected set; }
        public SNMPCommandField AlarmValue1 { get; protected set; }
        public SNMPCommandField AlarmValue2 { get; protected set; }
        public SNMPCommandField AlarmValue3 { get; protected set; }
        public SNMPCommandField AlarmValue4 { get; protected set; }

    }


    /// <summary>
    /// Display model of one log entry. It pairs the entry's ID, type and timestamp with named
    /// positions for the main unit and for eight RF channels. Each channel has one list of alarm
    /// positions and one list of state positions.
}
