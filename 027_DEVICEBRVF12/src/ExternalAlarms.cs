/*
 * Exposes the polarity and name of four external alarm inputs as SNMP-backed fields, with OIDs
 * built from the RF and slave indexes. InitFields creates eight fields: four Integer32 polarities,
 * then four OctetString names, all added to _fieldlist. RefreshAlarms takes the flag list produced
 * by CenterAlarms.GetAlarmStateList and marks the polarity fields as alarmed. IsBlockError and
 * IsParameterMismatch then scan the visible fields for alarm levels and for text differences.
 */
using Lextm.SharpSnmpLib;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRVF12
{
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// Stored before InitFields because every OID is generated from them together with
        /// _oidPreTag.
        /// </summary>
        int _rfIndex;
        int _slaveIndex;
        SNMPCommandField _ext1polarity;
        SNMPCommandField _ext2polarity;
        SNMPCommandField _ext3polarity;
        SNMPCommandField _ext4polarity;

        SNMPCommandField _ext1name;
        SNMPCommandField _ext2name;
        SNMPCommandField _ext3name;
        SNMPCommandField _ext4name;

        SNMPCommandField _faninstalled;


        /// <summary>
        /// This prefix differs from the one CenterAlarms passes to GenerateOid. Any change to how
        /// OIDs are generated must keep both prefixes in mind.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// <summary>
        /// Only the indexes are set before InitFields; no alarm list is kept here, so alarm state
        /// comes in through RefreshAlarms.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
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
        /// Returns true when any field is visible and has a non-zero IsAlarm. Hidden fields never
        /// count. An unset list gives false.
        /// </summary>
        public override bool IsBlockError()
        {
            bool toret = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField s in _fieldlist)
                {
                    // The Visibility check keeps hidden inputs from raising a block error even if
                    // an alarm level was set on them.
                    if (s.FieldObject.IsAlarm != 0 && s.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                        toret = true;
                }
            }
            return toret;
        }
        /// <summary>
        /// Reports a mismatch when a visible field's MomText differs from its MomDisplayText.
        /// Hidden fields are ignored.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool toret = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField s in _fieldlist)
                {
                    if (s.FieldObject.MomText != s.FieldObject.MomDisplayText && s.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                        toret = true;
                }
            }
            return toret;
        }
        /// <summary>
        /// Unlike CenterAlarms, this always starts a new list, so calling it again discards the
        /// previous fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField temp = null;
            SNMPChannel.SNMPField snmpobj = null;
            string valueString = string.Empty;
            string oidstring = string.Empty;

            config = SNMPConfig.GetConfig(actparameters);
            // The last argument ("---") is passed to every CommandField here along with
            // _deviceparameters.
            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity").SetID("EXTALARMPOL"), _deviceparameters, "---");
            // Polarity rows use the final OID arc 1 to 4 for inputs 1 to 4, under the 6.1.2
            // column. The name rows below use the same pattern under 6.1.3.
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _ext1polarity = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext1Polarity);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity").SetID("EXTALARMPOL"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.2", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _ext2polarity = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext2Polarity);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity").SetID("EXTALARMPOL"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.3", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _ext3polarity = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext3Polarity);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity").SetID("EXTALARMPOL"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.4", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _ext4polarity = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext4Polarity);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name").SetID("EXTALARMNAME"), _deviceparameters, "---");
            // The names are OctetString, while the polarities above are Integer32.
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, config, temp.DisplayName, -1, 2, 1500);
            _ext1name = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext1Name);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name").SetID("EXTALARMNAME"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.2", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, config, temp.DisplayName, -1, 2, 1500);
            _ext2name = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext2Name);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Name").SetID("EXTALARMNAME"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.3", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, config, temp.DisplayName, -1, 2, 1500);
            _ext3name = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext3Name);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Name").SetID("EXTALARMNAME"), _deviceparameters, "---");
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.4", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, config, temp.DisplayName, -1, 2, 1500);
            _ext4name = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(Ext4Name);
        }
        /// <summary>
        /// Flattens the fields into SNMP objects: each field's main object, then its Ini and Fac
        /// objects when they are not null. The eight fields here therefore give between 8 and 24
        /// entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> toret = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                toret.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null)
                    toret.Add(f.SNMPObjectIni);
                if (f.SNMPObjectFac != null)
                    toret.Add(f.SNMPObjectFac);
            }
            return toret;
        }

        /// <summary>
        /// Syncs each field in list order. It always returns true and does not report individual
        /// failures.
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
        /// Expects at least 16 entries. Positions 12 to 15 match the EXT1 to EXT4 bits in
        /// CenterAlarms, so bit 12 set in the central alarm word raises input 1's polarity field to
        /// level 2. A null list changes nothing and leaves the old levels in place.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
                // The alarm level goes on the polarity fields, not on the name fields, so only
                // they make IsBlockError true.
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[12] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[13] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[14] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[15] ? 2 : 0);
            }
            return;
        }

        /// <summary>
        /// Returns the main SNMP object of every field with a non-empty ID, which here is all eight
        /// created with SetID. Both arguments are unused.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> toret = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                if (f.FieldObject.ID != string.Empty)
                    toret.Add(f.SNMPObject);
            }
            return toret;
        }
    }
}
