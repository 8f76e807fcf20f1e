/*
 * Groups nine SNMP fields: a polarity integer and a name string for each of four external alarm
 * inputs, plus a fan-installed integer, all built once by InitFields from the constructor.
 * SyncData syncs them in list order. IsParameterMismatch compares each field's MomText with its
 * MomDisplayText. RefreshAlarms takes the 32-entry list produced by CenterAlarms.GetAlarmStateList
 * and sets alarm levels on the four polarity fields only.
 */
using System.Collections.Generic;
using MelveTro;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using MelveTro.SNMPChannel;

namespace DEVICE_BRTM19V1
{
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// Each field is kept both here, for the typed properties, and in _fieldlist, which the
        /// loop-based overrides use.
        /// </summary>
        SNMPCommandField _ext1polarity;
        SNMPCommandField _ext2polarity;
        SNMPCommandField _ext3polarity;
        SNMPCommandField _ext4polarity;
        SNMPCommandField _ext1name;
        SNMPCommandField _ext2name;
        SNMPCommandField _ext3name;
        SNMPCommandField _ext4name;
        SNMPCommandField _faninstalled;


        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base (parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField Ext1Polarity { get { return _ext1polarity; } }
        public SNMPCommandField Ext2Polarity { get { return _ext2polarity; } }
        public SNMPCommandField Ext3Polarity { get { return _ext3polarity; } }
        public SNMPCommandField Ext4Polarity { get { return _ext4polarity; } }
        public SNMPCommandField Ext1Name { get { return _ext1name; } }
        public SNMPCommandField Ext2Name { get { return _ext2name; } }
        public SNMPCommandField Ext3Name { get { return _ext3name; } }
        public SNMPCommandField Ext4Name { get { return _ext4name; } }
        public SNMPCommandField FanInstalled { get { return _faninstalled; } }


        /// <summary>
        /// Checks if any parameter has a mismatch
        /// </summary>
        public override bool IsParameterMismatch()
        {
            // True if at least one field's two texts differ; false when the list is null or empty.
            // The loop does not stop at the first mismatch, but the result is the same.
            bool r = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField f in _fieldlist)
                {
                    if (f.FieldObject.MomText != f.FieldObject.MomDisplayText) { r = true; }
                }
            }
            return r;
        }


        /// <summary>
        /// Polarity and name OIDs differ only in the second-to-last arc (2 for polarity, 3 for
        /// name), and they end in the input number 1 to 4 that matches each display name.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField comfield = null;
            SNMPField snmpfield = null;

            // A single config built from the parameters is shared by all nine fields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext1polarity = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext1Polarity);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext2polarity = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext2Polarity);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext3polarity = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext3Polarity);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext4polarity = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext4Polarity);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name"), _deviceparameters, "---");
            // Name fields use OctetString, while polarity and fan fields use Integer32.
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", (byte)SnmpType.OctetString, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext1name = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext1Name);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", (byte)SnmpType.OctetString, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext2name = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext2Name);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Name"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", (byte)SnmpType.OctetString, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext3name = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext3Name);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Name"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", (byte)SnmpType.OctetString, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _ext4name = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Ext4Name);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters, "---");
            // The fan field sits outside the per-input table and is addressed as a scalar ending
            // in .0.
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", (byte)SnmpType.Integer32, snmpconfig, comfield.DisplayName, -1, 2, 1500);
            _faninstalled = new SNMPCommandField(comfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FanInstalled);

        }



        /// <summary>
        /// For each field, adds the main object and then its Ini and Fac objects when present.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> r = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                r.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null) { r.Add(f.SNMPObjectIni); }
                if (f.SNMPObjectFac != null) { r.Add(f.SNMPObjectFac); }
            }
            return r;
        }

        /// <summary>
        /// Syncs every field in list order and always returns true.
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
        /// A null list leaves the levels untouched. A non-null list must hold at least four
        /// entries, which GetAlarmStateList always provides with 32. A set bit gives level 2 and a
        /// clear bit gives 0.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT1] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT2] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT3] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT4] ? 2 : 0);
            }
        }

        /// <summary>
        /// Adds the SNMP object of each field whose ID is not the empty string.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> r = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                if (f.FieldObject.ID != string.Empty)
                {
                    r.Add(f.SNMPObject);
                }
            }
            return r;
        }
    }
}
