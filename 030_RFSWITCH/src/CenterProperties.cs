/*
 * Models a center unit as three display fields (temperature, voltage and tamper), each wrapping a
 * CommandField in an SNMPCommandField. The temperature and voltage fields get SNMP read objects
 * with their own OIDs and a decimal-limiting converter. The tamper field has no read object, so
 * its value and alarm level are set only by RefreshAlarms. The other overrides walk the shared
 * _fieldlist to sync values, collect SNMP objects, set display indexes or detect block errors.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.Collections.Generic;

namespace RF_SWITCH
{
    public class CenterProperties : DevParamBlock
    {
        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // Runs after the base constructor, so the fields are built with whatever the base has
            // set up from the device parameters.
            InitFields(parameters);
        }

        public SNMPCommandField CenterTemperature
        {
            get { return _centerTemperature; }
        }
        public SNMPCommandField CenterVoltage
        {
            get { return _centervoltage; }
        }
        public SNMPCommandField Tamper
        {
            get { return _tamper; }
        }

        /// <summary>
        /// Gives every field in the block the same display index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField tmpfield in _fieldlist)
                {
                    tmpfield.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        SNMPCommandField _centerTemperature;
        SNMPCommandField _centervoltage;
        SNMPCommandField _tamper;
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaced on each call, so calling InitFields again discards the earlier fields
            // instead of adding duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField _commandneutral;
            SNMPChannel.SNMPField readoid;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(new FieldValueConverter(SwitchBaseParameters.LimitDecPlacesConverter)), _deviceparameters);
            readoid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.1.2.0", 4, snmpconfig, _commandneutral.DisplayName, -1, 2, 1500);
            // Each private field is assigned before the list add on the following line, which
            // reads it back through its property.
            _centerTemperature = new SNMPCommandField(_commandneutral, readoid, null, null);
            _fieldlist.Add(CenterTemperature);

            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(SwitchBaseParameters.LimitDecPlacesConverter)), _deviceparameters);
            readoid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.1.1.0", 4, snmpconfig, _commandneutral.DisplayName, -1, 2, 1500);
            _centervoltage = new SNMPCommandField(_commandneutral, readoid, null, null);
            _fieldlist.Add(CenterVoltage);

            _commandneutral = new CommandField(new CommandFieldConfig().SetDisplayName("Tamper").SetID("ADAPGAINLEVEL"), _deviceparameters);
            // All three SNMP slots are null, so this field does no SNMP reads of its own.
            _tamper = new SNMPCommandField(_commandneutral, null, null, null);
            _fieldlist.Add(Tamper);
        }

        /// <summary>
        /// Maps alarm flags by position: 0 is voltage, 1 is temperature and 2 is tamper, and each
        /// true flag sets alarm level 2. For example, [false, true, false] gives temperature level
        /// 2, voltage level 0, and tamper level 0 shown as CLOSED.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null && alarmlist.Count > 0)
            {
                CenterTemperature.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);

                Tamper.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
                // Tamper's displayed value comes from the same flag as its alarm level, so the two
                // always agree.
                Tamper.FieldObject.SetMomValue(alarmlist[2] ? "OPEN" : "CLOSED", false, false, true);

                CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0); 
            }
        }

        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode) => false;

        public override bool IsBlockError()
        {
            bool error = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    // Only an alarming field whose ControlVisible is 0 marks the block as faulty.
                    // An alarm on any other field does not.
                    if (field.FieldObject.IsAlarm != 0 && field.FieldObject.ControlVisible == 0)
                    {
                        error = true;
                    }
                }
            }
            return error;
        }

        public override List<SNMPCommandField> GetFields() => FieldList;

        public override List<object> GetSNMPFields()
        {
            var ret = new List<object>();
            foreach (SNMPCommandField TmpField in FieldList)
            {
                // SNMPObject is always added, while the Ini and Fac objects are added only when
                // present.
                ret.Add(TmpField.SNMPObject);
                if (TmpField.SNMPObjectIni != null) ret.Add(TmpField.SNMPObjectIni);
                if (TmpField.SNMPObjectFac != null) ret.Add(TmpField.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Returns true whatever the fields' sync outcome.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var val in FieldList)
            {
                val.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Always returns an empty list, whatever the flags are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var ret = new List<object>();

            return ret;
        }
    }
}
