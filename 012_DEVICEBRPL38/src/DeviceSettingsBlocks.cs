/*
 * Defines two parameter blocks for one device, each of which builds a fixed set of SNMP command
 * fields, syncs them, and hands them out for reading and configuration. ExternalAlarms holds the
 * polarity and name of four external alarm inputs plus a fan-installed flag, and colours the
 * polarity fields from alarm bits it is given. CenterAlarms holds an alarm-state word, a trap
 * mask, a dry-contact mask and a dry-contact polarity, plus a list of AlarmItem entries that tie a
 * label to a bit position. GetAlarmStateList turns the state word into a per-bit list that can
 * feed ExternalAlarms.RefreshAlarms. RefreshAlarmMask loads the item flags from the two masks,
 * CheckAllAlarms and ClearAllAlarms edit them, and SetAlarmMask packs them back into mask values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using static CommonDeviceModules.SNMPCommandField;
using static CommonDeviceModules.AlarmMask;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// Nine fields per instance, all built by InitFields, which the constructor calls.
    /// </summary>
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// Polarity fields for the four external alarm inputs; RefreshAlarms also sets their alarm
        /// level.
        /// </summary>
        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;

        /// <summary>
        /// Name fields for the same four inputs, built with a different type byte from the polarity
        /// fields.
        /// </summary>
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;

        private SNMPCommandField _faninstalled;

        /// <summary>
        /// InitFields runs after the base constructor, so _deviceparameters is already available
        /// when each CommandField is created.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField Ext1Polarity => _ext1polarity;
        public SNMPCommandField Ext2Polarity => _ext2polarity;
        public SNMPCommandField Ext3Polarity => _ext3polarity;
        public SNMPCommandField Ext4Polarity => _ext4polarity;

        public SNMPCommandField Ext1Name => _ext1name;
        public SNMPCommandField Ext2Name => _ext2name;
        public SNMPCommandField Ext3Name => _ext3name;
        public SNMPCommandField Ext4Name => _ext4name;

        public SNMPCommandField FanInstalled => _faninstalled;

        /// <summary>
        /// Returns true if any field's MomText differs from its MomDisplayText, and false when the
        /// list is null or empty. It does not stop at the first mismatch, but the result is the
        /// same.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool pm = false;
            if (_fieldlist != null)
                foreach (SNMPCommandField f in _fieldlist)
                {
                    if (f.FieldObject.MomText != f.FieldObject.MomDisplayText)
                        pm = true;
                }
            return pm;
        }

        /// <summary>
        /// Replaces _fieldlist with a new list each time it runs, so calling it again rebuilds
        /// every field rather than adding duplicates. Fields are added in a fixed order: polarity
        /// 1–4, name 1–4, then fan. GetSNMPFields and GetFieldConfig return them in that order.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snf = null;

            // One SNMPConfig, built from the same parameters, is shared by all nine SNMPField
            // objects.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            #region External Alarms
            //External Alarm 1 Polarity
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
            // The polarity OIDs end in .2.1 to .2.4 and the name OIDs end in .3.1 to .3.4. The
            // last arc matches the alarm number in the display name.
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", 0x02, snmpconfig, cf.DisplayName);
            _ext1polarity =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext1Polarity);

            //External Alarm 2 Polarity
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", 0x02, snmpconfig, cf.DisplayName);
            _ext2polarity =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext2Polarity);

            //External Alarm 3 Polarity
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 3 Polarity"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", 0x02, snmpconfig, cf.DisplayName);
            _ext3polarity =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext3Polarity);

            //External Alarm 4 Polarity
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 4 Polarity"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", 0x02, snmpconfig, cf.DisplayName);
            _ext4polarity =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext4Polarity);

            //External Alarm 1 Name
            cf = new CommandField(
                    new CommandFieldConfig()
                    .SetDisplayName("External Alarm 1 Name"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", 0x04, snmpconfig, cf.DisplayName);
            _ext1name =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext1Name);

            //External Alarm 2 Name
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 2 Name"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", 0x04, snmpconfig, cf.DisplayName);
            _ext2name =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext2Name);

            //External Alarm 3 Name
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 3 Name"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", 0x04, snmpconfig, cf.DisplayName);
            _ext3name =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext3Name);

            //External Alarm 4 Name
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("External Alarm 4 Name"), _deviceparameters);
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", 0x04, snmpconfig, cf.DisplayName);
            _ext4name =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(Ext4Name);

            //Fan Installed
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("Fan Installed"), _deviceparameters);
            // The fan field uses a scalar OID outside the table that the eight alarm fields share.
            snf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", 0x02, snmpconfig, cf.DisplayName);
            _faninstalled =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(FanInstalled);
            #endregion
        }

        /// <summary>
        /// Flattens every field into its SNMP objects in field order: the main object always, then
        /// the Ini and Fac objects only when they are not null. A field with both extras
        /// contributes three entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fields = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                fields.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null) fields.Add(f.SNMPObjectIni);
                if (f.SNMPObjectFac != null) fields.Add(f.SNMPObjectFac);
            }

            return fields;
        }

        /// <summary>
        /// Calls SyncValues on each field with the caller's flags and then returns true
        /// unconditionally, so the result carries no success information.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Expects a list indexed by the CenterAlarms bit constants, such as the one
        /// GetAlarmStateList returns, with at least four entries. A null list leaves the levels
        /// unchanged. A set bit gives level 2 and a clear bit gives level 0; for example, a state
        /// value of 9 sets bits 0 and 3, so alarms 1 and 4 get level 2.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if(alarmlist != null)
            {
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT1] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT2] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT3] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT4] ? 2 : 0);
            }
        }

        /// <summary>
        /// Keeps only fields whose ID is not the empty string, and returns their main SNMP object.
        /// The Ini and Fac objects are left out even when they exist. None of the fields in this
        /// class calls SetID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fields = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                //No ID -> It is not configfield
                if (f.FieldObject.ID != String.Empty)
                    fields.Add(f.SNMPObject);
            }
            return fields;
        }
    }

    /// <summary>
    /// Combines four SNMP fields with an editable list of AlarmItem entries that map onto bit
    /// positions in 32-bit alarm words.
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Holds the user-facing trap and dry-contact flags and the state of each listed alarm. It
        /// is filled once by FillAlarmMask in the constructor.
        /// </summary>
        private List<AlarmItem> _alarmmask;

        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        private SNMPCommandField _centeralarmdrypolarity;

        /// <summary>
        /// Calls InitFields and then FillAlarmMask, so both the fields and _alarmmask exist before
        /// any mask method can run.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            FillAlarmMask();
        }

        /// <summary>
        /// Bit positions within the alarm-state and mask words, used both as list indexes and as
        /// shift counts. Positions 18, 20 and 30 have no constant. MODEM, LOVERDRIVE and HOVERDRIVE
        /// are not in FillAlarmMask, so the mask methods never touch those bits. GetAlarmStateList
        /// still reports them in its list.
        /// </summary>
        public const int EXT1 = 0;
        public const int EXT2 = 1;
        public const int EXT3 = 2;
        public const int EXT4 = 3;
        public const int TAMPER = 4;
        public const int SUPPLYVOLTAGE = 5;
        public const int SUPPLYCURRENT = 6;
        public const int FANERROR = 7;
        public const int MODEM = 8;
        public const int HLOWPOWER = 9;
        public const int LSUPPLYVOLTAGE = 10;
        public const int HSUPPLYVOLTAGE = 11;
        public const int LSAWCURRENT = 12;
        public const int HSAWCURRENT = 13;
        public const int LPAMCURRENT = 14;
        public const int HPAMCURRENT = 15;
        public const int LOVERDRIVEOVER30 = 16;
        public const int HOVERDRIVEOVER30 = 17;
        public const int HOVERPOWER = 19;
        public const int HVSWR = 21;
        public const int LTEMP = 22;
        public const int HTEMP = 23;
        public const int LSYNT = 24;
        public const int HSYNT = 25;
        public const int LOVERDRIVE = 26;
        public const int HOVERDRIVE = 27;
        public const int LOWBATTERY = 28;
        public const int LOWMAINSUPPLY = 29;
        public const int SUPPLYVOLTAGE_B = 31;

        /// <summary>
        /// Returns the live list, so callers that change item flags change the state that
        /// SetAlarmMask packs.
        /// </summary>
        public List<AlarmItem> AlarmMask => _alarmmask;

        public SNMPCommandField CenterAlarmMom => _centeralarmmom;
        public SNMPCommandField CenterAlarmTrapMask => _centeralarmtrapmask;
        public SNMPCommandField CenterAlarmDryMask => _centeralarmdrymask;
        public SNMPCommandField CenterAlarmDryPolarity => _centeralarmdrypolarity;

        /// <summary>
        /// The list order sets the order callers see the items in, for example Fan Error last even
        /// though its bit is 7. The mask values depend only on each item's AlarmIndex, so
        /// reordering does not change them.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();

            _alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmItem("Tamper", TAMPER));
            _alarmmask.Add(new AlarmItem("Center Supply Voltage", SUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Center Supply Current", SUPPLYCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Low Power", HLOWPOWER));
            _alarmmask.Add(new AlarmItem("Uplink Supply Voltage", LSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Downlink Supply Voltage", HSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Uplink Modul Current", LSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Modul Current", HSAWCURRENT));
            _alarmmask.Add(new AlarmItem("L Module PAM Current", LPAMCURRENT));
            _alarmmask.Add(new AlarmItem("H Module PAM Current", HPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Overdrive (over 30 min)", LOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive (over 30 min", HOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overpower", HOVERPOWER));
            _alarmmask.Add(new AlarmItem("Downlink VSWR", HVSWR));
            _alarmmask.Add(new AlarmItem("Uplink Temperature", LTEMP));
            _alarmmask.Add(new AlarmItem("Downlink Temperature", HTEMP));
            _alarmmask.Add(new AlarmItem("Uplink Synthesizer", LSYNT));
            _alarmmask.Add(new AlarmItem("Downlink Synthesizer", HSYNT));
            _alarmmask.Add(new AlarmItem("Low Battery Voltage", LOWBATTERY));
            _alarmmask.Add(new AlarmItem("Low Main Supply Voltage", LOWMAINSUPPLY));
            _alarmmask.Add(new AlarmItem("Supply Voltage(B)", SUPPLYVOLTAGE_B));
            _alarmmask.Add(new AlarmItem("Fan Error", FANERROR));
        }

        /// <summary>
        /// Sets the flags of supported items to true when the matching argument is true, and keeps
        /// them as they are when it is false. Unsupported items are always forced to false. With
        /// the defaults, every trap-supported item becomes enabled and the dry flags stay as they
        /// were.
        /// </summary>
        public void CheckAllAlarms(bool checktrap=true,bool checkdry=false)
        {
            // ToList copies the filtered items so that ForEach can run over them; each element is
            // still the shared AlarmItem object, so the assignment updates _alarmmask.
            _alarmmask.Where(x=>x.TrapSupported).ToList().ForEach(y=> { y.TrapEnable = checktrap || y.TrapEnable; });
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => { y.TrapEnable = false; });
            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => { y.DryEnable = checkdry || y.DryEnable; });
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => { y.DryEnable = false; });
        }

        /// <summary>
        /// Each argument that is true clears that flag on every item, and each argument that is
        /// false leaves it unchanged. Supported status is not checked here.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem i in _alarmmask)
            {
                i.TrapEnable = cleartrap ? false : i.TrapEnable;
                i.DryEnable = cleardry ? false : i.DryEnable;
            }
        }

        /// <summary>
        /// Packs the enabled and supported items into two integers with one bit per AlarmIndex, and
        /// writes them as decimal strings. For example, EXT1 (bit 0) and TAMPER (bit 4) enabled for
        /// traps gives 1 | 16 = 17, written as "17". Enabling SUPPLYVOLTAGE_B alone sets bit 31 and
        /// gives "-2147483648", because int is signed.
        /// </summary>
        public void SetAlarmMask()
        {
            int trapsetting = 0;
            int drysetting = 0;
            foreach (AlarmItem i in _alarmmask)
            {
                if (i.TrapEnable && i.TrapSupported)
                    trapsetting |= 1 << i.AlarmIndex;
                if (i.DryEnable && i.DrySupported)
                    drysetting |= 1 << i.AlarmIndex;
            }
            // This only sets the command value on the two mask fields. Sending it to the device
            // depends on the field handling elsewhere.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapsetting.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drysetting.ToString());
        }

        /// <summary>
        /// Turns the mask fields' current MomText back into per-item flags. Only bits whose item is
        /// supported can be true.
        /// </summary>
        public void RefreshAlarmMask(bool syncMom = false)
        {
            string tmask = _centeralarmtrapmask.FieldObject.MomText;
            string dmask = _centeralarmdrymask.FieldObject.MomText;
            int tm = 0;
            int dm = 0;

            // If parsing fails, TryParse sets the out value to 0, so every flag read from that
            // mask becomes false. Negative text such as "-2147483648" parses and gives bit 31,
            // which matches what SetAlarmMask writes.
            int.TryParse(tmask, out tm);
            int.TryParse(dmask, out dm);

            foreach (AlarmItem i in _alarmmask)
            {
                // With syncMom set, the editable flags are also overwritten from the read masks,
                // and any changes not yet written are lost. Otherwise only the Mom copies change.
                if (syncMom)
                {
                    i.TrapEnable = i.TrapSupported ? HelperClass.BitFromInt32(tm, i.AlarmIndex) : false;
                    i.DryEnable = i.DrySupported ? HelperClass.BitFromInt32(dm, i.AlarmIndex) : false;
                }
                // The Mom flags keep the read mask values apart from the editable flags, so
                // callers can compare the two to find pending changes.
                i.TrapEnableMom = i.TrapSupported ? HelperClass.BitFromInt32(tm, i.AlarmIndex) : false;
                i.DryEnableMom = i.DrySupported ? HelperClass.BitFromInt32(dm, i.AlarmIndex) : false;
            }
        }

        /// <summary>
        /// Rebuilds _fieldlist in the order alarm state, trap mask, dry mask, dry polarity. These
        /// CommandFields are created without _deviceparameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snf = null;
            string trapsetting = string.Empty;
            string alarmsetting=string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //Center Alarms

            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("CenterAlarms"));
            // These OIDs begin with a leading dot, unlike the OIDs in ExternalAlarms.
            snf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0", 0x02, snmpconfig, cf.DisplayName);
            _centeralarmmom =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(CenterAlarmMom);

            //Trap Mask
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("CenterAlarms Trap Mask")
                .SetID("TRAPMASK")                               //Need for field setting
                );
            // The SetID call is what lets GetFieldConfig include this field. The dry mask and dry
            // polarity fields use the same ID, so all three pass that check.
            snf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0", 0x02, snmpconfig, cf.DisplayName);
            _centeralarmtrapmask =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(CenterAlarmTrapMask);

            //Dry Mask
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("CenterAlarms Dry Mask")
                .SetID("TRAPMASK")                               //Need for field setting
                );
            snf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0", 0x02, snmpconfig, cf.DisplayName);
            _centeralarmdrymask =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(CenterAlarmDryMask);

            //Dry Polarity
            cf = new CommandField(
                new CommandFieldConfig()
                .SetDisplayName("Dry Contact Polarity")
                .SetID("TRAPMASK")                               //Need for field setting
                );
            snf = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0", 0x02, snmpconfig, cf.DisplayName);
            _centeralarmdrypolarity =
                new SNMPCommandField(
                    cf,
                    snf
                    );
            _fieldlist.Add(CenterAlarmDryPolarity);
        }

        /// <summary>
        /// Reads the alarm-state field's MomText as an integer and returns 32 booleans in bit
        /// order, so entry i matches the constant with value i. If parsing fails, the list is
        /// empty, and the state used below stays 0.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string stateStr = _centeralarmmom.FieldObject.MomText;
            List<bool> alarmLst = new List<bool>();
            int state = 0;

            // Example: "9" gives true at entries 0 and 3 (EXT1, EXT4) and false at the other 30
            // entries.
            if (int.TryParse(stateStr, out state))
            {
                for (int i = 0; i < 32; i++)
                    alarmLst.Add(HelperClass.BitFromInt32(state, i));
            }

            // Updates AlarmState on every listed item even when parsing failed, in which case each
            // becomes 0. The 2/0 levels match those RefreshAlarms passes to SetAlarmLevel.
            foreach (AlarmItem i in _alarmmask)
            {
                i.AlarmState = HelperClass.BitFromInt32(state, i.AlarmIndex) ? 2 : 0;
            }

            return alarmLst;
        }

        /// <summary>
        /// Returns the live field list itself, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Works the same way as the ExternalAlarms version: each field adds its main object, then
        /// its Ini and Fac objects when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fields = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                fields.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null) fields.Add(f.SNMPObjectIni);
                if (f.SNMPObjectFac != null) fields.Add(f.SNMPObjectFac);
            }

            return fields;
        }

        /// <summary>
        /// Syncs all four fields with the caller's flags and always returns true. The mask and
        /// state methods read MomText, so they see whatever value these fields hold after syncing.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Only fields with a non-empty ID are returned, as their main SNMP objects. Here those are
        /// the three fields that call SetID. The alarm-state field sets no ID of its own.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fields = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                //No ID -> It is not configfield
                if (f.FieldObject.ID != String.Empty)
                    fields.Add(f.SNMPObject);
            }
            return fields;
        }
    }
}
