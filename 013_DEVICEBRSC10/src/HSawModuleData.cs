using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro.SNMPChannel;
using System.Collections.Generic;
using System.ComponentModel;

namespace DEVICE_BRSC10
{
    using EllaNix;
    using CommonDeviceModules;

    public class HSawModuleData : DevParamBlock
    {
        private int _rfIndex,_slaveIndex;

        /// <summary>
        /// This prefix is passed to GenerateOid together with the rf and slave indices. Every OID
        /// literal below begins with it.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
        #region Definition

        private SNMPCommandField _rfState;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _overdriveLevel;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _current;
        private SNMPCommandField _reflectedPower;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _returnLossMonitor;

        #endregion
        #region Construction

        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // InitFields must run after the indices are stored, because every OID is built from
            // _rfIndex and _slaveIndex.
            InitFields(parameters);
        }
        #endregion
        #region Property

        public SNMPCommandField RFState
        {
            get
            {
                return _rfState;
            }
        }

        public SNMPCommandField ALCRegVolt
        {
            get
            {
                return _alcregvolt;
            }
        }

        public SNMPCommandField OverdriveState
        {
            get
            {
                return _overdrivestate;
            }
        }

        public SNMPCommandField OverdriveLevel
        {
            get
            {
                return _overdriveLevel;
            }
        }

        public SNMPCommandField ForwardPower
        {
            get
            {
                return _forwardpower;
            }
        }

        public SNMPCommandField Current
        {
            get
            {
                return _current;
            }
        }

        public SNMPCommandField ReflectedPower
        {
            get
            {
                return _reflectedPower;
            }
        }

        public SNMPCommandField Gain
        {
            get
            {
                return _gain;
            }
        }

        public SNMPCommandField ALC
        {
            get
            {
                return _alc;
            }
        }

        public SNMPCommandField OverdriveProt
        {
            get
            {
                return _overdriveprot;
            }
        }

        public SNMPCommandField ReturnLossMonitor
        {
            get
            {
                return _returnLossMonitor;
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// All fields in the block share one display index, so moving the block moves every field
        /// with it.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Without this guard the loop would throw if called while the field list has not been
            // built.
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Each SNMP field name becomes this prefix plus the display name, for example
            // "Downlink RF State".
            const string PREFIXNAME = "Downlink ";
            // The list is rebuilt on every call. The order of the Add calls below sets the order
            // used by SyncData, GetSNMPFields and ChangeDisplayIndex.
            _fieldlist = new List<SNMPCommandField>();//defines the field list
            SNMPConfig conf = null;
            CommandField cFieldDef = null;
            SNMPField snmpfDef = null;
            SNMPField snmpiniDef = null;
            SNMPField snmpfacDef = null;
            conf = SNMPConfig.GetConfig(actparameters);


            #region RF State
            // The value converter and the alarm converter for RF State are separate. The alarm
            // state comes from the raw value, not from the displayed text.
            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("RF State")
                .SetFieldValueConverter(BRSC10Parameters.InOnOffErrorConverter)
                .SetFieldAlarmConverter(BRSC10Parameters.OnOffAlarmConverter)
                , _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.7.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _rfState = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(RFState);
            #endregion
            #region OverdriveState

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State")
                .SetFieldValueConverter(BRSC10Parameters.InOverdriveConverter)
                .SetFieldAlarmConverter(BRSC10Parameters.OverdriveAlarmConverter)
                , _deviceparameters, "---");
            string overdriveStateOid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            snmpfDef = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.9.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpfDef = new SNMPField(overdriveStateOid, (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME+ cFieldDef.DisplayName, -1, 2, 1500);



            _overdrivestate = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(OverdriveState);
            #endregion
            #region OverdriveLevel

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter), _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.17.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _overdriveLevel = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(OverdriveLevel);
            #endregion
            #region ForwardPower

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter), _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.10.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _forwardpower = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);
            #endregion
            #region Current

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter), _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.11.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _current = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(Current);
            #endregion
            #region ALC_RegVoltage

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetFieldValueConverter(BRSC10Parameters.LimitDecPlacesConverter), _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.8.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _alcregvolt = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(ALCRegVolt);
            #endregion
            #region ReflectedPower

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Reflected Power").SetUnit("V"), _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.20.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _reflectedPower = new SNMPCommandField(cFieldDef, snmpfDef, null, null, null, null, null);
            _fieldlist.Add(ReflectedPower);

            #endregion
            #region Gain

            // Only the settable fields get an ID. The measured fields are identified by display
            // name alone.
            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB")
                .SetID("GAIN")
                , _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpiniDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpfacDef = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            // Gain carries three SNMP objects: the actual value, the ini value and the fac value.
            // Only these settable fields pass non-null second and third objects.
            _gain = new SNMPCommandField(cFieldDef, snmpfDef, snmpiniDef, snmpfacDef, null, null, null);
            _fieldlist.Add(Gain);
            #endregion
            #region ALC


            // ALC Level uses TruncConverter rather than LimitDecPlacesConverter, so its display
            // formatting differs from the measured fields.
            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm")
                .SetID("ALCDOWN")
                .SetFieldValueConverter(BRSC10Parameters.TruncConverter)
                , _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpiniDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpfacDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _alc = new SNMPCommandField(cFieldDef, snmpfDef,snmpiniDef,snmpfacDef,null,null,null);
            _fieldlist.Add(ALC);
            #endregion
            #region OverdrivProt

            cFieldDef = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.")
                .SetID("OVERP")
                .SetFieldValueConverter(BRSC10Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRSC10Parameters.InEnabledDisabledConverter)
                , _deviceparameters, "---");
            snmpfDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpiniDef = new SNMPField(HelperClass.GenerateOid( "1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            snmpfacDef = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, conf, PREFIXNAME + cFieldDef.DisplayName, -1, 2, 1500);
            _overdriveprot = new SNMPCommandField(cFieldDef, snmpfDef, snmpiniDef, snmpfacDef, null, null, null);
            _fieldlist.Add(OverdriveProt);
            #endregion
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
        }
        public override bool IsBlockError()
        {
            bool berr = false;
            foreach (var item in _fieldlist)
            {
                // Any nonzero alarm value counts as an error. The loop keeps going after the first
                // hit, but that does not change the result.
                if (item.FieldObject.IsAlarm != 0) berr = true;
            }
            // ISModuleDisabled always returns false here, so the result is simply whether any
            // field is in alarm.
            return berr & !ISModuleDisabled();//if the module is disabled it shows no parameter error
        }

        public override bool IsParameterMismatch()
        {
            // Only the three settable fields are compared, meaning those with ini and fac objects
            // and an ID. The read-only measurements have no set value to differ from. A new
            // settable field should be added here and in SetAdaptiveGain.
            return (this.Gain.FieldObject.MomDisplayText != this.Gain.FieldObject.MomText
            || this.ALC.FieldObject.MomDisplayText != this.ALC.FieldObject.MomText
            || this.OverdriveProt.FieldObject.MomDisplayText != this.OverdriveProt.FieldObject.MomText
           );
        }
        public bool ISModuleDisabled()
        {
            return false;

        }

        /// <summary>
        /// sets the adaptive gain
        /// </summary>
        /// <param name="adapstate"></param>
        public void SetAdaptiveGain(bool adapstate)
        {
            // While adaptive gain is active, the same three settable fields checked in
            // IsParameterMismatch are locked against editing. Turning it off unlocks all three,
            // whatever their state was before.
            if (adapstate)
            {
                Gain.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                Gain.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// This flattens every SNMP object into one list. The main object is always added, and ini
        /// and fac objects are added only when present, so measurement fields contribute one entry
        /// each.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> l = new List<object>();
            foreach (var item in FieldList)
            {
                l.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    l.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    l.Add(item.SNMPObjectFac);
                }
            }
            return l;
        }

        /// <summary>
        /// Each field syncs on its own. The method returns true whatever the individual fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// With onlyconfig set, the list comes back empty. Otherwise it holds just the four
        /// measurement objects, without their ini or fac objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> l = new List<object>();
            // The order here is forward power, current, reflected power, then ALC reg. voltage.
            // This differs from the order fields are registered in InitFields.
            if (!onlyconfig)
            {
                l.Add(ForwardPower.SNMPObject);
                l.Add(Current.SNMPObject);
                l.Add(ReflectedPower.SNMPObject);
                l.Add(ALCRegVolt.SNMPObject);
            }

            return l;
        }
        #endregion
    }
}
