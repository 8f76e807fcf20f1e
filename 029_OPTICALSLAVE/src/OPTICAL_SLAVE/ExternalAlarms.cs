/*
 * Exposes a device's four external alarm inputs, each with a polarity and a name, plus a hidden
 * fan-installed flag, as SNMP-backed command fields. The constructor stores the RF and slave
 * indices and then calls InitFields, which pairs each display field with an SNMP field whose OID
 * comes from GenerateOid and the stored indices. InitFields appends the fields to one list in a
 * fixed order: polarity 1–4, name 1–4, then fan. The error, mismatch, sync and SNMP-collection
 * overrides all walk that list. RefreshAlarms maps four positions of an external flag list onto
 * the polarity fields' alarm levels.
 */
#region

using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;

#endregion

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// A parameter block whose nine fields are all created in InitFields; the other overrides only
    /// act on fields already in the list.
    /// </summary>
    public class ExternalAlarms : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// Passed with every OID template to GenerateOid, so it must be set before InitFields runs.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        private CommonDeviceModules.SNMPCommandField _ext1polarity;
        private CommonDeviceModules.SNMPCommandField _ext2polarity;
        private CommonDeviceModules.SNMPCommandField _ext3polarity;
        private CommonDeviceModules.SNMPCommandField _ext4polarity;
        private CommonDeviceModules.SNMPCommandField _ext1name;
        private CommonDeviceModules.SNMPCommandField _ext2name;
        private CommonDeviceModules.SNMPCommandField _ext3name;
        private CommonDeviceModules.SNMPCommandField _ext4name;
        private CommonDeviceModules.SNMPCommandField _faninstalled;
        /// <summary>
        /// Prefix handed to GenerateOid alongside each field's OID template.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The indices are assigned before InitFields because every OID built there reads them;
        /// reversing the order would build OIDs from zero indices.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only access to the fields built in InitFields, which also adds them to the list
        /// through these getters.
        /// </summary>
        public CommonDeviceModules.SNMPCommandField Ext1Polarity { get { return _ext1polarity; } }
        public CommonDeviceModules.SNMPCommandField Ext2Polarity { get { return _ext2polarity; } }
        public CommonDeviceModules.SNMPCommandField Ext3Polarity { get { return _ext3polarity; } }
        public CommonDeviceModules.SNMPCommandField Ext4Polarity { get { return _ext4polarity; } }

		public CommonDeviceModules.SNMPCommandField Ext1Name { get { return _ext1name; } }
		public CommonDeviceModules.SNMPCommandField Ext2Name { get { return _ext2name; } }
		public CommonDeviceModules.SNMPCommandField Ext3Name { get { return _ext3name; } }
		public CommonDeviceModules.SNMPCommandField Ext4Name { get { return _ext4name; } }
        /// <summary>
        /// Field is collapsed in InitFields, so callers see it but the visibility-filtered checks
        /// skip it.
        /// </summary>
        public CommonDeviceModules.SNMPCommandField FanInstalled { get { return _faninstalled; } }
        #endregion


        /// <summary>
        /// Returns true if any visible field has a nonzero IsAlarm; a null list gives false, and
        /// collapsed fields such as FanInstalled never count.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;
            // The loop never breaks early, but once result is true nothing sets it back to false.
            if (_fieldlist != null)
            {
                foreach (var fld in _fieldlist)
                {
                    if (fld.FieldObject.IsAlarm != 0 && fld.FieldObject.ControlVisible == Visibility.Visible) result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports a mismatch when a visible field's MomText differs from its MomDisplayText, for
        /// example "1" against "0"; collapsed fields are ignored.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMod)
        {
            bool result = false;
            if (_fieldlist != null)
            {
                foreach (var fld in _fieldlist)
                {
                    if (fld.FieldObject.MomText != fld.FieldObject.MomDisplayText && fld.FieldObject.ControlVisible == Visibility.Visible) result = true;
                }
            }

            return result;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {            
			
            // A fresh list is created on each call, so running InitFields again replaces the
            // fields rather than appending duplicates.
            _fieldlist = new List<CommonDeviceModules.SNMPCommandField>();
            CommonHelpers.CommandField field;
            SNMPChannel.SNMPField snmpField;

            // One SNMP configuration, built from the supplied parameters, is shared by all nine
            // fields.
            SNMPConfig snmpc = SNMPConfig.GetConfig(actparameters);           
            
            //ext1polarity
            field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
			// Polarity values are read as Integer32; the last OID component is the alarm number
			// 1–4.
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, 
			                                  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
            _ext1polarity = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
            // Adding through the property stores the same object just assigned to the backing
            // field.
            _fieldlist.Add(Ext1Polarity);
            
            //ext2polarity
            field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.2.2", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, 
			                                  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
            _ext2polarity = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
            _fieldlist.Add(Ext2Polarity);
            
            //ext3polarity
            field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.2.3", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, 
			                                  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
            _ext3polarity = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
            _fieldlist.Add(Ext3Polarity);
            
            //ext4polarity
            field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.2.4", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, 
			                                  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
            _ext4polarity = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
            _fieldlist.Add(Ext4Polarity);

			//ext1name
			field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name"), _deviceparameters);
			// Names use OctetString, and their template differs from the polarity template only in
			// the next-to-last component, 3 instead of 2.
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString,
												  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
			_ext1name = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
			_fieldlist.Add(Ext1Name);

			//ext2name
			field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.3.2", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString,
												  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
			_ext2name = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
			_fieldlist.Add(Ext2Name);

			//ext3name
			field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Name"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.3.3", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString,
												  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
			_ext3name = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
			_fieldlist.Add(Ext3Name);

			//ext4name
			field = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Name"), _deviceparameters);
			snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.11.6.1.3.4", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString,
												  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
			_ext4name = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
			_fieldlist.Add(Ext4Name);

            //fan installed
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters);
            // Fan state is a single Integer32 value, not one of the four per-alarm columns.
            snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.40.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32,
                                                  (IConfigSNMP)snmpc, field.DisplayName, -1, 2, 1500);
            _faninstalled = new CommonDeviceModules.SNMPCommandField(field, snmpField, null, null);
            // Hidden from the UI, which also keeps it out of IsBlockError and IsParameterMismatch;
            // it is still synced and returned by the SNMP collection methods.
            _faninstalled.FieldObject.ControlVisible = Visibility.Collapsed;
            _fieldlist.Add(FanInstalled);


        }

        /// <summary>
        /// Collects each field's SNMPObject, plus its SNMPObjectIni and SNMPObjectFac when those
        /// are non-null. With the nine fields built here and no extra objects, the result holds
        /// nine entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (var fld in FieldList)
            {
                result.Add(fld.SNMPObject);
                if (fld.SNMPObjectIni != null) result.Add(fld.SNMPObjectIni);
                if (fld.SNMPObjectFac != null) result.Add(fld.SNMPObjectFac);
            }

            return result;
        }

        /// <summary>
        /// Passes both flags to every field in list order and returns true whatever each field's
        /// sync does.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
			            
            return true;
        }

        /// <summary>
        /// A null list leaves all alarm levels as they are; name and fan fields are never touched
        /// here.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
				// Positions 12–15 map to alarms 1–4: true gives level 2, false gives 0. For
				// example, a flag at index 14 raises Ext3Polarity to level 2. The list must hold
				// at least 16 entries or indexing throws.
				Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[12] ? 2 : 0);
				Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[13] ? 2 : 0);
				Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[14] ? 2 : 0);
				Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[15] ? 2 : 0);               
            }
        }

        /// <summary>
        /// Unlike GetSNMPFields, this adds only the primary SNMPObject of each field, one entry per
        /// field.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            foreach (var fld in FieldList)
            {
                result.Add(fld.SNMPObject);
            }            

            return result;
        }
    }
}
