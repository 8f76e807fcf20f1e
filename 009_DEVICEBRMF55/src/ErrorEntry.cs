/*
 * Describes one error log entry as eight SNMP-backed fields, each built from an OID the caller
 * supplies. The constructor reads one SNMP config from the parameters and uses it for all eight
 * fields; the timestamp is typed as an octet string and the other seven as 32-bit integers. The
 * finished fields are exposed through properties.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ErrorLog;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    public class ErrorEntry : IErrorEntry
    {

        /// <summary>
        /// The OIDs are positional strings in the order data index, timestamp, type, alarm values 1
        /// and 2, record ID, then alarm values 3 and 4; since all share one type, swapping two
        /// arguments still compiles and binds a field to the wrong object. Unlike the settings
        /// block, these command fields are built without device parameters.
        /// </summary>
        public ErrorEntry(string dataIndexOid, string timeStampOid, string typeOid, string alarmValue1Oid, string alarmValue2Oid, string recordIDOid, string alarmValue3Oid, string alarmValue4Oid, Dictionary<string, string> actParameters)
        {
            IConfigSNMP config = null;
            CommandField comf = null;
            SNMPField snmpf = null;
            CommandFieldConfig fieldconfig = null;

            // A single config serves all eight fields, so they share the connection settings taken
            // from actParameters.
            config = SNMPConfig.GetConfig(actParameters);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Data Index");
            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(dataIndexOid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            DataIndex = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Timestamp");

            // Timestamp is the only field declared as an SNMP octet string rather than an integer.
            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(timeStampOid,
                                  SnmpType.OctetString,
                                  config,
                                  comf.DisplayName);

            TimeStamp = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Type");

            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(typeOid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            Type = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Alarm Value 1");

            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(alarmValue1Oid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            AlarmValue1 = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Alarm Value 2");

            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(alarmValue2Oid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            AlarmValue2 = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
               .SetDisplayName("Alarm Value 3");

            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(alarmValue3Oid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            AlarmValue3 = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Alarm Value 4");

            comf = new CommandField(fieldconfig);

            snmpf = new SNMPField(alarmValue4Oid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            AlarmValue4 = new SNMPCommandField(comf, snmpf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Record ID");

            comf = new CommandField(fieldconfig);

            // Record ID is built last even though its OID is the sixth argument.
            snmpf = new SNMPField(recordIDOid,
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            RecordID = new SNMPCommandField(comf, snmpf);
        }



        /// <summary>
        /// Setters are protected, so only this class or a derived one can replace a field; each is
        /// assigned once in the constructor.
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
