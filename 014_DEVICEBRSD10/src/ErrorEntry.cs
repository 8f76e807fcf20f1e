using MelveTro;
using CommonHelpers;
using CommonDeviceModules;
using System.Collections.Generic;
using Lextm.SharpSnmpLib;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRSD10
{
    /// <summary>
    /// One error-history record. Each value is read from an OID the caller passes, in the order
    /// ErrorLog.HandleVariablehistoryTable passes them; all share one config built from the parameters.
    /// </summary>
    public class ErrorEntry
    {
        public ErrorEntry(string alarmValue3Oid, string dataSwOid, string dataIndexOid, string timeStampOid,
            string typeOid, string alarmValue1Oid, string alarmValue2Oid, Dictionary<string, string> actParameters)
        {
            SNMPConfig config = SNMPConfig.GetConfig(actParameters);
            AlarmValue3 = NewField("Alarm Value 3", alarmValue3Oid, SnmpType.Gauge32, config);
            DataSw = NewField("Data Sw", dataSwOid, SnmpType.Integer32, config);
            DataIndex = NewField("Data Index", dataIndexOid, SnmpType.Integer32, config);
            TimeStamp = NewField("Timestamp", timeStampOid, SnmpType.OctetString, config);
            Type = NewField("Type", typeOid, SnmpType.Gauge32, config);
            AlarmValue1 = NewField("Alarm Value 1", alarmValue1Oid, SnmpType.Gauge32, config);
            AlarmValue2 = NewField("Alarm Value 2", alarmValue2Oid, SnmpType.Gauge32, config);
        }

        private static SNMPCommandField NewField(string name, string oid, SnmpType type, SNMPConfig config)
        {
            CommandField f = new CommandField(new CommandFieldConfig().SetDisplayName(name), null, "---");
            return new SNMPCommandField(f, new SNMPField(oid, type, config, f.DisplayName, -1, 2, 1500));
        }

        public SNMPCommandField DataSw { get; protected set; }
        public SNMPCommandField DataIndex { get; protected set; }
        public SNMPCommandField Type { get; protected set; }
        public SNMPCommandField TimeStamp { get; protected set; }
        public SNMPCommandField AlarmValue1 { get; protected set; }
        public SNMPCommandField AlarmValue2 { get; protected set; }
        public SNMPCommandField AlarmValue3 { get; protected set; }
    }
}
