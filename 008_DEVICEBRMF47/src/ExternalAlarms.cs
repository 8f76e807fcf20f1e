/*
 * Exposes four external alarm inputs (polarity and name each) plus a fan-installed flag as SNMP
 * command fields. The fields are built once at construction with a shared SNMPConfig, in a fixed
 * order. Alarm levels for the four polarity fields are set from a boolean list by position. The
 * block reports a parameter mismatch when any field's device value differs from its displayed
 * value. Only fields carrying a non-empty ID are returned as configuration objects.
 */
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;
using CommonHelpers;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;

namespace DEVICE_BRMF47
{
    public class ExternalAlarms : DevParamBlock
    {
        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;

        private SNMPCommandField _faninstalled;

        /// <summary>
        /// Builds all fields immediately, so the properties are populated as soon as construction
        /// finishes.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam? deviceparameters = null) : base(parameters, deviceparameters)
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
        /// Compares each field's device value text with its display text. A single difference makes
        /// the whole block report a mismatch. An unbuilt list reports none.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool changed = false;
            if(_fieldlist != null)
                foreach (SNMPCommandField c in _fieldlist)
                {
                    if (c.FieldObject.MomText != c.FieldObject.MomDisplayText)
                    {
                        changed = true;
                    }
                    
                }
            return changed;
        }

        /// <summary>
        /// Builds nine fields in this order: polarity 1–4, name 1–4, fan installed. Code that
        /// relies on list positions depends on this order.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig? config = null;
            CommandField? field = null;
            SNMPField? snmpfield = null;

            #region EXTERNAL_ALARM_POLARITY
            // The config is created once and shared by all nine fields.
            config = SNMPConfig.GetConfig(actparameters);
            field = new CommandField(
                new CommandFieldConfig()
                    .SetDisplayName("External Alarm 1 Polarity")
                    .SetID("EXT1"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.2.1", (byte)SnmpType.Integer32, config, field.DisplayName);
            _ext1polarity = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext1Polarity);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 2 Polarity")
                        .SetID("EXT2"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.2.2", (byte)SnmpType.Integer32, config, field.DisplayName);
            _ext2polarity = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext2Polarity);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 3 Polarity")
                        .SetID("EXT3"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.2.3", (byte)SnmpType.Integer32, config, field.DisplayName);
            _ext3polarity = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext3Polarity);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 4 Polarity")
                        .SetID("EXT4"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.2.4", (byte)SnmpType.Integer32, config, field.DisplayName);
            _ext4polarity = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext4Polarity);

            // Name fields use OctetString, while the polarity fields in the same table use
            // Integer32.
            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 1 Name")
                        .SetID("EXT1NAME"),
                    _deviceparameters,
                    "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.3.1", (byte)SnmpType.OctetString, config, field.DisplayName);
            _ext1name = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext1Name);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 2 Name")
                        .SetID("EXT2NAME"),
                    _deviceparameters,
                    "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.3.2", (byte)SnmpType.OctetString, config, field.DisplayName);
            _ext2name = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext2Name);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 3 Name")
                        .SetID("EXT3NAME"),
                    _deviceparameters,
                    "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.3.3", (byte)SnmpType.OctetString, config, field.DisplayName);
            _ext3name = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext3Name);

            field = new CommandField(
                    new CommandFieldConfig()
                        .SetDisplayName("External Alarm 4 Name")
                        .SetID("EXT4NAME"),
                    _deviceparameters, 
                    "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.9.6.1.3.4", (byte)SnmpType.OctetString, config, field.DisplayName);
            _ext4name = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(Ext4Name);

            // This field sets no ID, unlike the eight external-alarm fields, which affects whether
            // GetFieldConfig returns it.
            field = new CommandField(
                new CommandFieldConfig()
                    .SetDisplayName("Fan Installed"),
                    _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", (byte)SnmpType.Integer32, config, field.DisplayName);
            _faninstalled = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FanInstalled);

            #endregion
        }

        /// <summary>
        /// Adds every field's main SNMP object, followed by its ini and factory objects when those
        /// exist.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var snmpobjects = new List<object>();
            foreach (var item in  FieldList)
            {
                snmpobjects.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    snmpobjects.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    snmpobjects.Add(item.SNMPObjectFac);
            }
            return snmpobjects;
        }

        /// <summary>
        /// Syncs every field and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField x in FieldList)
            {
                x.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Reads positions 0–3 of the list, so a non-null list must hold at least four entries. A
        /// true entry sets alarm level 2 on the matching polarity field, and false sets 0. Name and
        /// fan fields are not touched.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? 2 : 0);
            }
        }

        /// <summary>
        /// Returns the main SNMP object of each field whose ID differs from string.Empty. The
        /// superuser and onlyconfig arguments are ignored.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retList = new List<object>();

            foreach (var item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                    retList.Add(item.SNMPObject);
            }

            return retList;
        }
    }
}
