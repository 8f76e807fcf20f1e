/*
 * Manages the alarm block of one RF center. It holds three Integer32 SNMP fields, for the current
 * alarm word and for the trap and dry masks, plus four AlarmItem entries whose AlarmIndex values
 * are bit positions in those words. The constructor stores the RF index, builds the fields and
 * then the item list. Callers change the items with CheckAllAlarms or ClearAllAlarms and write
 * them with SetAlarmMask, or copy mask bits back into the items with RefreshAlarmMask.
 * GetAlarmStateList turns the alarm word into 32 flags and also sets each item's AlarmState.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFCenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions of the four alarms. RFCenterProperties.RefreshAlarms uses the same values
        /// to index the list that GetAlarmStateList returns.
        /// </summary>
        public const int TEMPERATURE = 0;
        public const int LDALARM = 1;
        public const int PDALARM = 2;
        public const int FWPM = 3;

        protected int _rfIndex;
        /// <summary>
        /// One AlarmItem per alarm constant, built by FillAlarmMask. Every mask method loops over
        /// this list, so only these four bits are written from items or read into them.
        /// </summary>
        private List<AlarmItem> _alarmmask;
        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        public RFCenterAlarms(Dictionary<string, string> parameters, int rfIndex, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Set before InitFields because each OID is generated from it.
            _rfIndex = rfIndex;
            InitFields(parameters);
            FillAlarmMask();
        }

        public List<AlarmItem> AlarmMask { get { return this._alarmmask; } }
        public SNMPCommandField CenterAlarmMom { get { return this._centeralarmmom; } }
        public SNMPCommandField CenterAlarmTrapMask { get { return this._centeralarmtrapmask; } }
        public SNMPCommandField CenterAlarmDryMask { get { return this._centeralarmdrymask; } }

        private void FillAlarmMask()
        {
            this._alarmmask = new List<AlarmItem>();
            this._alarmmask.Add(new AlarmItem("Temperature", TEMPERATURE));
            this._alarmmask.Add(new AlarmItem("LD Alarm", LDALARM));
            this._alarmmask.Add(new AlarmItem("PD Alarm", PDALARM));
            this._alarmmask.Add(new AlarmItem("Forward Power", FWPM));
        }

        /// <summary>
        /// Only turns flags on; a false argument keeps that flag as it was and never clears it. The
        /// defaults enable trap on every item and leave dry unchanged. The changes stay in the
        /// items until SetAlarmMask writes them out.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (AlarmItem item in this._alarmmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }
        }

        /// <summary>
        /// Only turns flags off; a false argument keeps the current value. The defaults clear both
        /// flags on every item.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in this._alarmmask)
            {
                item.TrapEnable = (cleartrap ? false : item.TrapEnable);
                item.DryEnable = (cleardry ? false : item.DryEnable);
            }
        }

        /// <summary>
        /// Builds each mask as a sum of 2^AlarmIndex over the enabled items. For example, trap
        /// enabled for Temperature (0) and PD Alarm (2) gives 1 + 4 = 5, sent as "5". With nothing
        /// enabled the mask is "0". The sum works as a bitwise OR only because the indices in the
        /// list are distinct.
        /// </summary>
        public void SetAlarmMask()
        {
            int traptemp = 0;
            int drytemp = 0;
            foreach(AlarmItem item in this._alarmmask)
            {
                if (item.TrapEnable) traptemp +=  (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable) drytemp += (int)Math.Pow(2, item.AlarmIndex);
            }
            this.CenterAlarmTrapMask.FieldObject.SetCommandValue(traptemp.ToString());
            this.CenterAlarmDryMask.FieldObject.SetCommandValue(drytemp.ToString());
        }

        public void RefreshAlarmMask()
        {
            string tmptrap = _centeralarmtrapmask.FieldObject.MomText;
            string tmpdry = _centeralarmdrymask.FieldObject.MomText;
            int trap = 0;
            int dry = 0;
            // If MomText does not parse as an int, TryParse leaves 0, and every item's flag then
            // becomes false.
            int.TryParse(tmptrap, out trap);
            int.TryParse(tmpdry, out dry);
            foreach (AlarmItem item in _alarmmask)
            {
                // Uses the same AlarmIndex that SetAlarmMask uses as the power of two, so a mask
                // that is written and read back maps to the same items.
                item.TrapEnable = CommonHelpers.HelperClass.BitFromInt32(trap, item.AlarmIndex);
                item.DryEnable = CommonHelpers.HelperClass.BitFromInt32(dry, item.AlarmIndex);
            }
        }

        public List<bool> GetAlarmStateList()
        {
            string tmpstring = _centeralarmmom.FieldObject.MomText;
            List<bool> tmplist = new List<bool>();
            int tmpalarm = 0;
            // Text that does not parse also yields 0 here, giving 32 false entries and
            // AlarmClass.None on every item.
            int.TryParse(tmpstring, out tmpalarm);
            // Always 32 entries, one per bit from 0 to 31, so callers can index by any alarm
            // constant without a range check.
            for (int i = 0; i < 32; i++)
            {
                tmplist.Add(CommonHelpers.HelperClass.BitFromInt32(tmpalarm, i));
            }
            foreach (AlarmItem item in _alarmmask)
            {
                item.AlarmState = CommonHelpers.HelperClass.BitFromInt32(tmpalarm, item.AlarmIndex) ? (int)AlarmClass.Alarm : (int)AlarmClass.None;
            }
            return tmplist;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any earlier list. The order in which fields are added here is the order
            // SyncData and GetSNMPFields walk them.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobj = null;
            // All three fields share this one SNMPConfig, taken from the block's parameters.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Mom").SetUnit("°C"), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.20.1.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _centeralarmmom = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(CenterAlarmMom);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Trap Mask").SetUnit(""), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.20.3.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _centeralarmtrapmask = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(CenterAlarmTrapMask);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Mask").SetUnit(""), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.20.4.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _centeralarmdrymask = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(CenterAlarmDryMask);
        }

        /// <summary>
        /// Gives every field the same display index; does nothing while the list is not built.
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
        /// Collects each field's main SNMP object, plus its Ini and Fac objects when they exist, in
        /// field order.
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
        /// Syncs each field in list order and returns true whatever the fields report.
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
        /// In config mode only the two masks are returned, since they are the settable values;
        /// otherwise the alarm word comes first.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldwindowobjects = new List<object>();
            if (onlyconfig)
            {
                fieldwindowobjects.Add(this.CenterAlarmTrapMask.SNMPObject);
                fieldwindowobjects.Add(this.CenterAlarmDryMask.SNMPObject);                
            }
            else
            {
                fieldwindowobjects.Add(this.CenterAlarmMom.SNMPObject);
                fieldwindowobjects.Add(this.CenterAlarmTrapMask.SNMPObject);
                fieldwindowobjects.Add(this.CenterAlarmDryMask.SNMPObject);
            }
            return fieldwindowobjects;
        }
    }
}
