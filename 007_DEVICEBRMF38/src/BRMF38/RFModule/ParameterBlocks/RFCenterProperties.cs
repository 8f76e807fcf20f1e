/*
 * Exposes three measurements of one RF center, temperature, LD level and PD level, as Gauge32 SNMP
 * fields whose values pass through RFBaseParameters.LimitDecPlacesConverter. The constructor
 * stores the RF index and then builds the fields, and SyncData refreshes them in list order.
 * RefreshAlarms takes the flag list from RFCenterAlarms.GetAlarmStateList and sets each field's
 * alarm level from the matching alarm constant. The levels change only when RefreshAlarms is
 * called with a new list.
 */
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFCenterProperties : DevParamBlock
    {
        protected int _rfIndex;
        private SNMPCommandField _temperature;
        private SNMPCommandField _ldLevel;
        private SNMPCommandField _pdLevel;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        public RFCenterProperties(Dictionary<string, string> parameters, int rfIndex, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Must be set before InitFields, which passes it into every generated OID.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField Temperature { get { return this._temperature; } }
        public SNMPCommandField LDLevel { get { return this._ldLevel; } }
        public SNMPCommandField PDLevel { get { return this._pdLevel; } }
        

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any earlier list; the order of adds fixes the order of sync and of
            // GetSNMPFields.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobj = null;
            // One SNMPConfig from the parameters is shared by all three fields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetFieldValueConverter(RFBaseParameters.LimitDecPlacesConverter).SetUnit("°C"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.1.0", _oidPreTag, _rfIndex), (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _temperature = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(Temperature);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("LD Level").SetFieldValueConverter(RFBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.2.0", _oidPreTag, _rfIndex), (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _ldLevel = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(LDLevel);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("PD Level").SetFieldValueConverter(RFBaseParameters.LimitDecPlacesConverter).SetUnit("V"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.3.0", _oidPreTag, _rfIndex), (byte)SnmpType.Gauge32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _pdLevel = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(PDLevel);
        }

        /// <summary>
        /// Sets the same display index on all three fields; does nothing if the list is not built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object, followed by its Ini and Fac objects when
        /// they are present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Syncs each field in turn and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns an empty list in config mode, since these are measurements; otherwise the three
        /// fields in display order.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldwindowobjects = new List<object>();
            if (!onlyconfig)
            {
                fieldwindowobjects.Add(this.Temperature.SNMPObject);
                fieldwindowobjects.Add(this.LDLevel.SNMPObject);
                fieldwindowobjects.Add(this.PDLevel.SNMPObject);
            }
            return fieldwindowobjects;
        }

        /// <summary>
        /// Guards only against null and empty lists. A list from GetAlarmStateList has 32 entries,
        /// which covers indices 0 to 2. A true flag maps to AlarmClass.Alarm and false maps to
        /// None. The Forward Power bit (FWPM) is not mapped to any field here.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null && alarmlist.Count > 0)
            {
                Temperature.FieldObject.SetAlarmLevel(alarmlist[RFCenterAlarms.TEMPERATURE] ? (int)AlarmClass.Alarm : (int)AlarmClass.None);
                LDLevel.FieldObject.SetAlarmLevel(alarmlist[RFCenterAlarms.LDALARM] ? (int)AlarmClass.Alarm : (int)AlarmClass.None);
                PDLevel.FieldObject.SetAlarmLevel(alarmlist[RFCenterAlarms.PDALARM] ? (int)AlarmClass.Alarm : (int)AlarmClass.None);
            }
        }
    }
}
