/*
 * Manages the RF switch's center alarm block. Four SNMP fields hold the alarm word, the trap and
 * dry-contact enable masks, and the dry-contact polarity. A list of AlarmItem entries maps each
 * named alarm to a bit position. SetAlarmMask packs the user's AlarmItem selections into mask
 * words, and RefreshAlarmMask unpacks the masks last read from the device back into the items.
 * GetAlarmStateList decodes the alarm word into 32 flags and updates each item's AlarmState;
 * ExternalAlarms reads its four entries from that list using the same bit constants. The
 * constructor creates the fields before filling the list, and the mask methods depend on both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;

namespace RF_SWITCH
{
    /// <summary>
    /// Center Alarm implementations
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        #region constants

        /// <summary>
        /// Bit positions of each center alarm in the device's alarm and mask words. AlarmItem
        /// entries, SetAlarmMask, RefreshAlarmMask and ExternalAlarms.RefreshAlarms all index by
        /// these values. Position 3 has no constant, so this class never lists or masks that bit.
        /// </summary>
        public const int CENTER_VOLTAGE = 0;
        public const int CENTER_TEMPERATURE = 1;
        public const int TAMPER = 2;

        /// <summary>
        /// The external inputs occupy bits 4 to 7, and ExternalAlarms reads exactly these positions
        /// from GetAlarmStateList's result.
        /// </summary>
        public const int EXT1 = 4;
        public const int EXT2 = 5;
        public const int EXT3 = 6;
        public const int EXT4 = 7;

        /// <summary>
        /// The switch change alarms occupy bits 8 and 9, so the packed mask words need at least ten
        /// bits.
        /// </summary>
        public const int SWITCH1_CHANGE = 8;
        public const int SWITCH2_CHANGE = 9;

        #endregion

        #region members

        private int _rfIndex;
        private int _slaveIndex;


        // alarms
        private List<AlarmItem> _alarmmask;

        /// <summary>
        /// Created by InitFields and also placed in _fieldlist, so sync and config calls reach them
        /// through the list while the mask methods use them directly.
        /// </summary>
        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        private SNMPCommandField _centeralarmdrypolarity;


        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        #endregion

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="deviceparameters"></param>
        /// <param name="rfIndex"></param>
        /// <param name="slaveIndex"></param>
        public CenterAlarms(Dictionary<string,string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : 
            
            base(parameters,deviceparameters)

        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            // InitFields runs first because SetAlarmMask and RefreshAlarmMask read the trap and
            // dry mask fields it creates; FillAlarmMask only builds the in-memory list.
            InitFields(parameters);
            FillAlarmMask();
        }
        #endregion

        #region properties
        public List<AlarmItem> AlarmMask => _alarmmask;

        public SNMPCommandField CenterAlarmMom => _centeralarmmom;
        public SNMPCommandField CenterAlarmTrapMask => _centeralarmtrapmask;
        public SNMPCommandField CenterAlarmDryMask => _centeralarmdrymask;
        public SNMPCommandField CenterAlarmDryPolarity => _centeralarmdrypolarity;
        #endregion

        #region methods

        /// <summary>
        /// Fill the list with available alarms
        /// </summary>
        private void FillAlarmMask()
        {
            // The list is rebuilt from scratch, so any enable state set earlier is lost. The list
            // order is independent of bit order, because each item carries its own bit through
            // AlarmIndex.
            _alarmmask = new List<AlarmItem>();


            _alarmmask.Add(new AlarmItem("Center Voltage", CENTER_VOLTAGE));
            _alarmmask.Add(new AlarmItem("Center Temperature", CENTER_TEMPERATURE));
            _alarmmask.Add(new AlarmItem("Tamper", TAMPER));
            _alarmmask.Add(new AlarmItem("Ext. Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItem("Ext. Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItem("Ext. Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItem("Ext. Alarm 4", EXT4));

            _alarmmask.Add(new AlarmItem("Switch1 Change", SWITCH1_CHANGE));
            _alarmmask.Add(new AlarmItem("Switch2 Change", SWITCH2_CHANGE));
        }

        /// <summary>
        /// Checks all available alarms, when parameter is true, returns all as checked
        /// </summary>
        /// <param name="checktrap"></param>
        /// <param name="checkdry"></param>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            // A supported trap alarm becomes enabled when checktrap is true and otherwise keeps
            // its current state, because the OR never turns one off. Unsupported ones are forced
            // off. ToList snapshots the filtered items before ForEach changes them.
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);

            // Dry contacts follow the same rule, but checkdry defaults to false. A call with no
            // arguments therefore leaves dry enables as they were, except that unsupported ones
            // are cleared.
            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);


        }

        /// <summary>
        /// Clear all available alarms, when parameter is true, returns all as unchecked
        /// </summary>
        /// <param name="cleartrap"></param>
        /// <param name="cleardry"></param>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                // A true clear flag forces the enable off and a false one keeps it, so
                // ClearAllAlarms(false, false) changes nothing.
                item.TrapEnable = (!cleartrap) && item.TrapEnable;
                item.DryEnable = (!cleardry) && item.DryEnable;
            }
        }


        /// <summary>
        /// Calculate the bit mask from host selection
        /// </summary>
        public void SetAlarmMask()
        {
            // An item adds 2^AlarmIndex to a word only when it is enabled, supported for that
            // output and supported at all. Example: trap enabled only on Tamper (2) and Ext. Alarm
            // 1 (4) gives a trap word of 4 + 16 = 20.
            int trWord = 0;
            int drWord = 0;

            foreach (AlarmItem item in _alarmmask)
            {
                if (item.TrapEnable && item.TrapSupported && item.IsSupported)
                {
                    trWord += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable && item.DrySupported && item.IsSupported)
                {
                    drWord += (int)Math.Pow(2, item.AlarmIndex);
                }
            }

            // Only the command values are set here, as decimal strings. TrapEnableMom and
            // DryEnableMom keep their last read state until RefreshAlarmMask runs again.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trWord.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drWord.ToString());

        }

        /// <summary>
        /// Set the mask values from the mom values retreived from device
        /// </summary>
        public void RefreshAlarmMask(bool syncMom = false)
        {
            {
                // Uses the values already held in MomText; nothing is fetched from the device
                // here.
                string strTrapInt = _centeralarmtrapmask.FieldObject.MomText;
                string strDryInt = _centeralarmdrymask.FieldObject.MomText;

                int inttrap = 0;
                int intdry = 0;

                // TryParse leaves 0 on empty or non-numeric text, so every bit then reads as
                // clear.
                int.TryParse(strTrapInt, out inttrap);
                int.TryParse(strDryInt, out intdry);

                foreach (AlarmItem alarmItem in _alarmmask)
                {
                    // With syncMom set, the editable enables are overwritten by the device state
                    // and any pending selections are discarded. Without it, only the Mom copies
                    // change, so user edits survive the refresh.
                    if (syncMom)
                    {
                        alarmItem.TrapEnable =
                        alarmItem.TrapSupported ? HelperClass.BitFromInt32(inttrap, alarmItem.AlarmIndex) : false;
                        alarmItem.DryEnable =
                            alarmItem.DrySupported ? HelperClass.BitFromInt32(intdry, alarmItem.AlarmIndex) : false;
                    }

                    // An unsupported output always reads false, whatever the device bit holds.
                    alarmItem.TrapEnableMom =
                       alarmItem.TrapSupported ? HelperClass.BitFromInt32(inttrap, alarmItem.AlarmIndex) : false;
                    alarmItem.DryEnableMom =
                        alarmItem.DrySupported ? HelperClass.BitFromInt32(intdry, alarmItem.AlarmIndex) : false;

                }
            }
        }
        #endregion

        /// <summary>
        /// Initialize the SNMP fields for this parameter block,
        /// last minute configuration happens here
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The list is replaced, so calling InitFields again discards earlier field objects.
            // The order in which fields are added here is the order SyncData, GetSNMPFields and
            // GetFieldConfig walk.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpcfg = null;
            CommandField cmdfield = null;
            SNMPField snmpfld = null;
            string setoid = string.Empty;


            // A single SNMP configuration, built from the constructor parameters, is shared by all
            // four fields.
            snmpcfg = SNMPConfig.GetConfig(actparameters);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"), null, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.50.20.3.9.1.0", 2, snmpcfg, cmdfield.DisplayName, -1, 2, 1500);

            _centeralarmmom = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(CenterAlarmMom);

            // TRAP MASK

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"), null, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.3.0", 2, snmpcfg, cmdfield.DisplayName, -1, 2, 1500);

            _centeralarmtrapmask = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(CenterAlarmTrapMask);

            // DRY MASK

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"), null, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.4.0", 2, snmpcfg, cmdfield.DisplayName, -1, 2, 1500);

            _centeralarmdrymask = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(CenterAlarmDryMask);

            // DRY POLARITY

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.5.0", 2, snmpcfg, cmdfield.DisplayName, -1, 2, 1500);

            _centeralarmdrypolarity = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(CenterAlarmDryPolarity);
        }
        #region public functions

        /// <summary>
        /// Refresh the alarmlist from last alarm mask read (specially designed for main refresh to show alarms)
        /// </summary>
        /// <returns></returns>
        public List<bool> GetAlarmStateList()
        {
            // Decodes the alarm word last read into MomText; empty or unparsable text yields all
            // false.
            string strAlarmInt = _centeralarmmom.FieldObject.MomText;

            List<bool> alarmList = new List<bool>();

            int intAlarm = 0;
            int.TryParse(strAlarmInt, out intAlarm);

            // All 32 bits are returned, not just the listed alarms, so callers such as
            // ExternalAlarms.RefreshAlarms can index the list directly by the bit constants.
            for (int i = 0; i < 32; i++)
            {
                alarmList.Add(HelperClass.BitFromInt32(intAlarm, i));
            }
            // Update alarm mask states
            foreach (AlarmItem alarmItem in _alarmmask)
            {
                // Each listed item's AlarmState becomes 2 when its bit is set and 0 otherwise.
                alarmItem.AlarmState = HelperClass.BitFromInt32(intAlarm, alarmItem.AlarmIndex) ? 2 : 0;
            }

            return alarmList;
        }

        /// <summary>
        /// Returns a list of SNMP fields included in this parameter block
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Returns a list of SNMP fields included in this parameter block
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            List<object> snmplister = new List<object>();

            // Ini and Fac objects are added only when present, so the result can hold up to three
            // entries per field.
            foreach (SNMPCommandField item in FieldList)
            {
                snmplister.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                    snmplister.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    snmplister.Add(item.SNMPObjectFac);
            }

            return snmplister;
        }
        /// <summary>
        /// Update all SNMP fields and refresh values
        /// </summary>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Every field is synced in list order, and the method returns true regardless of
            // individual outcomes.
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Get SNMP field configuration list
        /// </summary>
        /// <param name="superuser"></param>
        /// <param name="onlyconfig"></param>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmplister = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                // Only fields whose FieldObject.ID is not empty are included. InitFields gives an
                // ID to the trap mask, dry mask and polarity fields but not to the alarm word
                // field.
                if(item.FieldObject.ID != string.Empty)
                    snmplister.Add(item.SNMPObject);
            }

            return snmplister;
        }
        #endregion
    }
}
