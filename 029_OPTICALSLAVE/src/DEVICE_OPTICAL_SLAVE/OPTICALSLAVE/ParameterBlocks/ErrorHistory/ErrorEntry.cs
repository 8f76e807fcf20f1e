/*
 * Builds the SNMP-backed fields for one error-history record: seven SNMPCommandField properties,
 * each pairing a display CommandField with one SNMPField for an OID the caller supplies. All seven
 * share a single SNMPConfig derived from actParameters. The timestamp is read as an octet string,
 * while type, record ID and the four alarm values are read as Gauge32.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro.SNMPChannel;
using CommonDeviceModules.ErrorLog;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory
{
    public class ErrorEntry : IErrorEntry
    {
        /// <summary>
        /// The OIDs are used exactly as passed, with no index appended. recordIDOid sits between
        /// alarmValue2Oid and alarmValue3Oid in the parameter list, so positional callers must keep
        /// that order.
        /// </summary>
        public ErrorEntry(string timeStampOid, string typeOid, string alarmValue1Oid, string alarmValue2Oid, string recordIDOid, string alarmValue3Oid, string alarmValue4Oid, Dictionary<string, string> actParameters)
        {
            // These three locals are reused for every field and overwritten at each step, so each
            // field gets its own CommandField and SNMPField before its SNMPCommandField is
            // created.
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobject = null;

            snmpconfig = SNMPConfig.GetConfig(actParameters);

            // Device parameters are passed as null here, whereas the parameter blocks pass
            // _deviceparameters when building their CommandFields.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Timestamp"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(timeStampOid, (byte)SnmpType.OctetString, snmpconfig, commandfield.DisplayName);
            TimeStamp = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Type"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(typeOid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            Type = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 1"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(alarmValue1Oid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            AlarmValue1 = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 2"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(alarmValue2Oid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            AlarmValue2 = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 3"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(alarmValue3Oid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            AlarmValue3 = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 4"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(alarmValue4Oid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            AlarmValue4 = new SNMPCommandField(commandfield, snmpobject);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Record ID"), null, "---");
            snmpobject = new SNMPChannel.SNMPField(recordIDOid, (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName);
            RecordID = new SNMPCommandField(commandfield, snmpobject);
        }

        /// <summary>
        /// Setters are protected, so only this class or a subclass can replace a field after
        /// construction.
        /// </summary>
        public SNMPCommandField RecordID { get; protected set; }

        public SNMPCommandField Type { get; protected set; }

        public SNMPCommandField TimeStamp { get; protected set; }

        public SNMPCommandField AlarmValue1 { get; protected set; }
        public SNMPCommandField AlarmValue2 { get; protected set; }
        public SNMPCommandField AlarmValue3 { get; protected set; }
        public SNMPCommandField AlarmValue4 { get; protected set; }
    }
}
