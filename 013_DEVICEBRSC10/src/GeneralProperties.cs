using MelveTro;
using System;
using System.Collections.Generic;
using CommonHelpers;
using System.Windows;
using EllaNix;
using CommonDeviceModules;
using System.Windows.Controls;


namespace DEVICE_BRSC10
{
	/// <summary>
	/// Holds the general identity fields of one device. They are addressed by the rfIndex and
	/// slaveIndex given at construction.
	/// </summary>
	public class GeneralProperties : DevParamBlock
	{
		private int _rfIndex = 1;

		private int _slaveIndex = 1;

		private SNMPCommandField _deviceType;

		private SNMPCommandField _serialnumber;

		private SNMPCommandField _softwareversion;

		private SNMPCommandField _mandate;

		private SNMPCommandField _freqcode;

		private SNMPCommandField _iden;

		private SNMPCommandField _hardwareVersion;

		private SNMPCommandField _comment;

		private SNMPCommandField _numericID;

		private SNMPCommandField _firsttimesetup;
		protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

		public SNMPCommandField DeviceType => _deviceType;

		public SNMPCommandField SerialNumber => _serialnumber;

		public SNMPCommandField SoftwareVersion => _softwareversion;

		public SNMPCommandField ManDate => _mandate;

		public SNMPCommandField FreqCode => _freqcode;

		public SNMPCommandField Iden => _iden;

		public SNMPCommandField HardwareVersion => _hardwareVersion;

		public SNMPCommandField Comment => _comment;

		public SNMPCommandField NumericID => _numericID;

		public SNMPCommandField FirstTimeSetup => _firsttimesetup;

		public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
			: base(parameters, deviceparameters)
		{
			// Both indices must be assigned before InitFields, because every generated OID is
			// built from them.
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			InitFields(parameters);
		}

		/// <summary>
		/// Replaces the whole field list, discarding any fields created earlier. The order of the
		/// adds sets the order of syncing and of GetSNMPFields.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			_fieldlist = new List<SNMPCommandField>();
			SNMPConfig config = SNMPConfig.GetConfig(actparameters);
			CommandField defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
			SNMPChannel.SNMPField snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.2.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_deviceType = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(DeviceType);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.3.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_serialnumber = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(SerialNumber);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Software Version"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.4.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_softwareversion = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(SoftwareVersion);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_mandate = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(ManDate);
			// SyncData uses this ID as the key for storing the frequency code in the device
			// parameters.
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.6.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_freqcode = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(FreqCode);
			// The field is named Iden in code, but it is shown as "Remark" with ID "REMARK".
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.9.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_iden = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(Iden);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Hardware Version"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.25.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_hardwareVersion = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(HardwareVersion);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters);
			// This OID is fixed rather than built with GenerateOid. It is the same for every
			// rfIndex and slaveIndex, so all instances address one object.
			snmpObject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", 2, config, defaultField.DisplayName);
			_firsttimesetup = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(FirstTimeSetup);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("Comment"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.30.0", _oidPreTag, _rfIndex, _slaveIndex), 4, config, defaultField.DisplayName);
			_comment = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(Comment);
			defaultField = new CommandField(new CommandFieldConfig().SetDisplayName("NumericID"), _deviceparameters);
			snmpObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.2.35.0", _oidPreTag, _rfIndex, _slaveIndex), 2, config, defaultField.DisplayName);
			_numericID = new SNMPCommandField(defaultField, snmpObject);
			_fieldlist.Add(NumericID);
		}

		/// <summary>
		/// This block always reports no parameter mismatch.
		/// </summary>
		public override bool IsParameterMismatch()
		{
			return false;
		}

		public override List<SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Each field contributes its main object first. Its Ini and Fac objects follow only when
		/// they are not null, so the result can hold up to three entries per field.
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> retVal = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                retVal.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    retVal.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    retVal.Add(item.SNMPObjectFac);
                }
            }
            return retVal;
		}

		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandField field in FieldList)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}
			// Runs after every field has synced, so MomText holds the value just read. The
			// frequency code is stored in the device parameters under its "FREQCODE" ID and then
			// handed to country-code processing. Moving this above the loop would pass on the
			// previous value.
			_deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);
			HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> retVal = new List<object>();
			// In config-only mode, only the Remark object is returned, whatever superuser is.
			if (onlyconfig)
			{
				retVal.Add(Iden.SNMPObject);
				return retVal;
			}
			// FreqCode, FirstTimeSetup and NumericID are never part of this list. They are still
			// read through FieldList.
			retVal.Add(DeviceType.SNMPObject);
			retVal.Add(SerialNumber.SNMPObject);
			retVal.Add(SoftwareVersion.SNMPObject);
			retVal.Add(ManDate.SNMPObject);
			retVal.Add(Iden.SNMPObject);
			retVal.Add(HardwareVersion.SNMPObject);
			retVal.Add(Comment.SNMPObject);
			return retVal;
		}
	}

}
