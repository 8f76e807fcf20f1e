/*
 * Describes the device's four external alarm inputs and a fan flag as SNMP fields. Each input has
 * a polarity (Integer32) and a name (OctetString), plus there is a scalar fan-installed integer
 * from a separate branch. InitFields builds all nine in a fixed order, and the overrides expose,
 * sync and filter that list the same way CenterAlarms does. RefreshAlarms takes a list of alarm
 * bits, such as the 32-entry list from CenterAlarms.GetAlarmStateList. It sets the four polarity
 * fields' alarm levels from the first four entries, which are bit positions EXT1 to EXT4.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRMF38
{
    /// <summary>
    /// Unlike CenterAlarms, its command fields receive _deviceparameters, and its mismatch check
    /// defers to the base class.
    /// </summary>
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// InitFields runs in the constructor body, after the base constructor, so the fields see
        /// whatever _deviceparameters the base has set by then.
        /// </summary>
        public ExternalAlarms(Dictionary<string,string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);

        }

        /// <summary>
        /// Each input has a polarity field and a name field. The polarity fields also carry the
        /// alarm level that RefreshAlarms sets.
        /// </summary>
        SNMPCommandField _ext1polarity;
        public SNMPCommandField Ext1Polarity { get { return _ext1polarity; } }
        SNMPCommandField _ext2polarity;
        public SNMPCommandField Ext2Polarity { get { return _ext2polarity; } }
        SNMPCommandField _ext3polarity;
        public SNMPCommandField Ext3Polarity { get { return _ext3polarity; } }
        SNMPCommandField _ext4polarity;
        public SNMPCommandField Ext4Polarity { get { return _ext4polarity; } }
        SNMPCommandField _ext1name;
        public SNMPCommandField Ext1Name { get { return _ext1name; } }
        SNMPCommandField _ext2name;
        public SNMPCommandField Ext2Name { get { return _ext2name; } }
        SNMPCommandField _ext3name;
        public SNMPCommandField Ext3Name { get { return _ext3name; } }
        SNMPCommandField _ext4name;
        public SNMPCommandField Ext4Name { get { return _ext4name; } }
        SNMPCommandField _faninstalled;
        public SNMPCommandField FanInstalled { get { return _faninstalled; } }

        /// <summary>
        /// Defers entirely to the base check, whereas CenterAlarms always answers false.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return (base.IsParameterMismatch(checkMode));
        }

        /// <summary>
        /// Creates the polarity fields first, then the names, then the fan flag. GetSNMPFields and
        /// SyncData follow this order. All nine fields share one SNMPConfig built from the
        /// parameters and pass _deviceparameters to their CommandField.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            
            CommandField cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 1 Polarity"),
                _deviceparameters, "---");

            // The polarity and name OIDs differ only in their last two arcs. The second-to-last is
            // 2 for polarities and 3 for names, and the last runs 1 to 4 for the input number.
            SNMPChannel.SNMPField snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.2.1",
                (byte)SnmpType.Integer32,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext1polarity = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext1Polarity);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 2 Polarity"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.2.2",
                (byte)SnmpType.Integer32,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext2polarity = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext2Polarity);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 3 Polarity"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.2.3",
                (byte)SnmpType.Integer32,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext3polarity = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext3Polarity);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 4 Polarity"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.2.4",
                (byte)SnmpType.Integer32,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext4polarity = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext4Polarity);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 1 Name"),
                _deviceparameters, "---");

            // Names use OctetString where the polarities use Integer32, so these four values are
            // text.
            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.3.1",
                (byte)SnmpType.OctetString,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext1name = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext1Name);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 2 Name"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.3.2",
                (byte)SnmpType.OctetString,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext2name = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext2Name);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 3 Name"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.3.3",
                (byte)SnmpType.OctetString,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext3name = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext3Name);
            
            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("External Alarm 4 Name"),
                _deviceparameters, "---");

            snf = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.103.2.9.6.1.3.4",
                (byte)SnmpType.OctetString,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _ext4name = new SNMPCommandField(cf, snf);
            _fieldlist.Add(Ext4Name);

            cf = new CommandField(
                new CommandFieldConfig().
                    SetDisplayName("Fan Installed"),
                _deviceparameters, "---");

            // This OID ends in .0, the SNMP form for a scalar instance, and sits on a different
            // branch from the alarm entries above.
            snf = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0",
                (byte)SnmpType.Integer32,
                snmpconfig, cf.DisplayName,
                -1, 2, 1500);

            _faninstalled = new SNMPCommandField(cf, snf);
            _fieldlist.Add(FanInstalled);
            
        }

        /// <summary>
        /// Same flattening as in CenterAlarms: each field's main object, then its Ini and Fac
        /// objects where they are not null. For the nine fields this gives 9 to 27 entries, in
        /// field order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach(SNMPCommandField cf in FieldList)
            {
                retval.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null)
                {
                    retval.Add(cf.SNMPObjectIni);
                }
                if (cf.SNMPObjectFac != null)
                {
                    retval.Add(cf.SNMPObjectFac);
                }
            }
            return (retval);
        }

        /// <summary>
        /// Syncs all nine fields in list order with the caller's flags and returns true in every
        /// case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach(SNMPCommandField cf in FieldList)
            {
                cf.SyncValues(autorefresh, forcerefresh);
            }
            return (true);
        }

        /// <summary>
        /// A null list changes nothing. Otherwise entries 0–3 set inputs 1–4 to ML_ALARM when true
        /// and ML_TEXT when false. For example, a list starting true, false, false, true flags
        /// inputs 1 and 4. The list needs at least four entries, or the List indexer throws
        /// ArgumentOutOfRangeException after the earlier inputs have already been set. Entries
        /// beyond index 3 are ignored.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist!=null)
            {
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ?
                    CommonHelpers.MessageLevel.ML_ALARM :
                    CommonHelpers.MessageLevel.ML_TEXT);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ?
                    CommonHelpers.MessageLevel.ML_ALARM :
                    CommonHelpers.MessageLevel.ML_TEXT);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ?
                    CommonHelpers.MessageLevel.ML_ALARM :
                    CommonHelpers.MessageLevel.ML_TEXT);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ?
                    CommonHelpers.MessageLevel.ML_ALARM :
                    CommonHelpers.MessageLevel.ML_TEXT);
            }
        }

        /// <summary>
        /// Keeps only fields whose FieldObject.ID is not string.Empty and returns their main SNMP
        /// objects, without the Ini or Fac objects. superuser and onlyconfig are not used. No field
        /// here calls SetID, so the result rests on the ID that CommandFieldConfig gives by
        /// default.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> cffields = new List<object>();
            foreach (var field in FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    cffields.Add(field.SNMPObject);
                }
            }
            return (cffields);

        }
    }
}
