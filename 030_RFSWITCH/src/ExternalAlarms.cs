/*
 * Holds the SNMP fields for the four external alarm inputs, one polarity field and one name field
 * each, plus a hidden fan-installed field. The constructor creates all fields once through
 * InitFields and stores them in _fieldlist. SyncData, GetSNMPFields and GetFieldConfig walk that
 * list in creation order. Alarm levels are not read here: RefreshAlarms takes the flag list built
 * by CenterAlarms.GetAlarmStateList and marks each polarity field using the CenterAlarms EXT bit
 * constants. The error and mismatch checks consider only fields whose control is visible.
 */
using System.Collections.Generic;
using System.Windows;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;

namespace RF_SWITCH
{
    /// <summary>
    /// External Alarm implementations
    /// </summary>
    public class ExternalAlarms : DevParamBlock
    {
        #region members

        private int _rfIndex;
        private int _slaveIndex;

        // Ext. Alarms

        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;

        // Fan

        private SNMPCommandField _faninstalled;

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
        public ExternalAlarms(Dictionary<string,string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : 
            
            base(parameters,deviceparameters)

        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            // The fields are built in the constructor, so every property returns a created field
            // once construction finishes.
            InitFields(parameters);
        }
        #endregion

        #region properties
        public SNMPCommandField Ext1Polarity => _ext1polarity;

        public SNMPCommandField Ext2Polarity => _ext2polarity;
        public SNMPCommandField Ext3Polarity => _ext3polarity ;
        public SNMPCommandField Ext4Polarity => _ext4polarity ;
        public SNMPCommandField Ext1Name => _ext1name;
        public SNMPCommandField Ext2Name => _ext2name;
        public SNMPCommandField Ext3Name => _ext3name;
        public SNMPCommandField Ext4Name => _ext4name;

        public SNMPCommandField FanInstalled => _faninstalled;
        #endregion

        #region methods

        /// <summary>
        /// Overrides base class method depending on special fields
        /// </summary>
        /// <returns></returns>
        public override bool IsBlockError()
        {
            bool retval = false;
            // Returns true when any visible field reports a non-zero IsAlarm. Collapsed fields
            // such as FanInstalled are ignored, and a null list yields false.
            if(_fieldlist!=null)
            {
                foreach (SNMPCommandField o in _fieldlist)
                {
                    if (o.FieldObject.IsAlarm != 0 && o.FieldObject.ControlVisible ==System.Windows.Visibility.Visible)
                    {
                        retval = true;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Overrides base class method depending on special fields
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch()
        {
            bool retval = false;

            if(_fieldlist!=null)
            {
                foreach (SNMPCommandField o in _fieldlist)
                {
                    // A mismatch is any visible field whose read text differs from its displayed
                    // text. Hidden fields never count, and a null list yields false.
                    if (o.FieldObject.MomText != o.FieldObject.MomDisplayText && o.FieldObject.ControlVisible ==System.Windows.Visibility.Visible)
                    {
                        retval = true;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Initialize the SNMP fields for this parameter block,
        /// last minute configuration happens here
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpcfg = null;
            CommandField cmdfield = null;
            SNMPField snmpfld = null;
            string setoid = string.Empty;

            // A single SNMP configuration, built from the constructor parameters, is shared by all
            // nine fields.
            snmpcfg = SNMPConfig.GetConfig(actparameters);

            // Unlike the CenterAlarms fields, these command fields receive _deviceparameters.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"),
              _deviceparameters, "---");

            // The four polarity fields differ only in the final OID component, 1 to 4, which
            // matches the external alarm number.
            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.2.1", 2, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext1polarity = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext1Polarity);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"),
              _deviceparameters, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.2.2", 2, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext2polarity = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext2Polarity);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"),
              _deviceparameters, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.2.3", 2, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext3polarity = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext3Polarity);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"),
              _deviceparameters, "---");

            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.2.4", 2, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext4polarity = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext4Polarity);


            // The name fields follow the same pattern, numbered 1 to 4 by the final OID component.
            // They pass a different second argument to SNMPField than the polarity fields do.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name"),
             _deviceparameters, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.3.1", 4, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext1name = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext1Name);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name"),
             _deviceparameters, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.3.2", 4, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext2name = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext2Name);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Name"),
             _deviceparameters, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.3.3", 4, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext3name = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext3Name);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Name"),
             _deviceparameters, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.50.20.3.9.6.1.3.4", 4, snmpcfg,
                                    cmdfield.DisplayName, -1, 2, 1500);

            _ext4name = new SNMPCommandField(cmdfield, snmpfld);

            this._fieldlist.Add(Ext4Name);


            // FAN

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters, "---");

            snmpfld = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.40.0", 2, snmpcfg, cmdfield.DisplayName, -1, 2, 1500);

            _faninstalled = new SNMPCommandField(cmdfield, snmpfld);

            // The fan field is hidden at once. This keeps it out of IsBlockError and
            // IsParameterMismatch, while it still syncs and still appears in GetSNMPFields and
            // GetFieldConfig.
            FanInstalled.FieldObject.ControlVisible = Visibility.Collapsed;
            this._fieldlist.Add(FanInstalled);

        }
        #endregion

        #region public functions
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
            foreach(SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Refresh alarm order is the same that common/mom states are read.
        /// This is the order in terms of automatic refreshes
        /// NOTE: it does not necessarily mean that it represents the bit order!
        /// Bit order is defined at CenterAlarms, because this is the most complex
        /// breakdown if alarm states
        /// </summary>
        /// <param name="alarmlist"></param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // A null list is ignored. Otherwise the list must hold at least eight entries, because
            // EXT4 reads index 7; GetAlarmStateList's 32-entry list satisfies this.
            if (alarmlist != null)
            {
                // Each polarity field's alarm level becomes 2 when its bit is set and 0 otherwise,
                // the same 2/0 scale CenterAlarms uses for AlarmState. The name fields and the fan
                // field are left untouched.
                Ext1Polarity.FieldObject.SetAlarmLevel(
                    alarmlist[CenterAlarms.EXT1] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(
                alarmlist[CenterAlarms.EXT2] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(
                alarmlist[CenterAlarms.EXT3] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(
                    alarmlist[CenterAlarms.EXT4] ? 2 : 0);

            }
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

            // Every field is returned without the ID filter used by CenterAlarms.GetFieldConfig.
            // The superuser and onlyconfig flags are not consulted.
            foreach (SNMPCommandField item in FieldList)
            {
                snmplister.Add(item.SNMPObject);
            }

            return snmplister;
        }
        #endregion
    }
}
