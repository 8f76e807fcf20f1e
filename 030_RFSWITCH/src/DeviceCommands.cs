/*
 * Builds the RF switch's device-level commands as SNMP command fields. Each command pairs a
 * CommandField carrying its display name with an SNMPField bound to a fixed OID and SNMP type, and
 * all of them share one SNMPConfig read from the constructor's parameter dictionary. InitFields
 * creates every command but adds CNVM, SAVEFACTORY and SETDEBUG to the field list only when the
 * configured user name equals "factoryuser", so the list-based methods see fewer fields for other
 * users. GetSNMPFields flattens the list into SNMP objects, SyncData asks each listed field to
 * sync, and GetFieldConfig exposes only the SAVEINI object, and only when onlyconfig is set.
 */
using SnmpType = Lextm.SharpSnmpLib.SnmpType;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
namespace RF_SWITCH
{
	/// <summary>
	/// Parameter block whose fields are device commands; the properties return the command objects
	/// even when InitFields left them out of the list.
	/// </summary>
	public class DeviceCommands : CommonDeviceModules.ParameterBlock.DevParamBlock
    {
		private int _rfIndex;
        private int _slaveIndex;
		protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// The base constructor runs first, then the two indexes are stored, then InitFields builds
        /// the fields from the same parameters dictionary; both indexes default to 1.
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) :
			base(parameters, deviceparameters)
		{
			_rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
			InitFields(parameters);
        }
		/// <summary>
		/// Created on every InitFields call but listed only for the factory user, so this property
		/// can return a field that GetFields, SyncData and GetSNMPFields never visit.
		/// </summary>
		private CommonDeviceModules.SNMPCommandField _cnvm;
		public CommonDeviceModules.SNMPCommandField CNVM { get { return _cnvm; } }

		private CommonDeviceModules.SNMPCommandField _setbootmode;
		/// <summary> Gets the BootMode
		///  </summary>
		public CommonDeviceModules.SNMPCommandField SetBootMode { get { return _setbootmode; } }

		private CommonDeviceModules.SNMPCommandField _saveini;
		public CommonDeviceModules.SNMPCommandField SaveINI { get { return _saveini; } }

		private CommonDeviceModules.SNMPCommandField _recallini;
		public CommonDeviceModules.SNMPCommandField RecallINI { get { return _recallini; } }

		private CommonDeviceModules.SNMPCommandField _recallfactory;
		public CommonDeviceModules.SNMPCommandField RecallFactory { get { return _recallfactory; } }

		private CommonDeviceModules.SNMPCommandField _savefactory;
		public CommonDeviceModules.SNMPCommandField SaveFactory { get { return _savefactory; } }

		private CommonDeviceModules.SNMPCommandField _setdebug;

		public CommonDeviceModules.SNMPCommandField SetDebug { get { return _setdebug; } }

		private CommonDeviceModules.SNMPCommandField _indepfreq;
		public CommonDeviceModules.SNMPCommandField IndepFreq { get { return _indepfreq; } }

		private CommonDeviceModules.SNMPCommandField _restartDevice;
		public CommonDeviceModules.SNMPCommandField RestartDevice { get { return _restartDevice; } }

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A new list replaces the old one, so a repeated InitFields call rebuilds the set from
			// scratch instead of adding duplicates.
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();
			SNMPConfig snmpconfig = null;
			CommonHelpers.CommandField fieldobject = null;
			SNMPChannel.SNMPField snmpobject = null;

			// This single SNMPConfig is handed to every SNMPField below, and its user name also
			// decides which factory-only commands are listed.
			snmpconfig = SNMPConfig.GetConfig(actparameters);

			// Every command follows the same three steps: a CommandField with a display name, an
			// SNMPField with a fixed OID and type that reuses that display name, and an
			// SNMPCommandField pairing them. The fieldobject and snmpobject locals are reused by
			// the next command, so each pair must be wrapped before they are reassigned.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEINI"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.1.2.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _saveini = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(SaveINI);
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("CNVM"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _cnvm = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);

            // An exact, case-sensitive string comparison; any other name, a different casing or a
            // null name leaves CNVM out of the list.
            if (snmpconfig.GetUserName() == "factoryuser")
            {
				_fieldlist.Add(CNVM);
			}

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLINI"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.1.3.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _recallini = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(RecallINI);
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLFACTORY"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.1.4.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _recallfactory = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
            _fieldlist.Add(RecallFactory);
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEFACTORY"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.50.20.1.5.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _savefactory = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
            if (snmpconfig.GetUserName() == "factoryuser")
            {
				_fieldlist.Add(SaveFactory);
            }
            // SETDEBUG is the only command in this block sent as an OctetString; every other
            // command here uses Integer32.
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SETDEBUG"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", (byte)SnmpType.OctetString, snmpconfig, fieldobject.DisplayName); _setdebug = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
            if (snmpconfig.GetUserName() == "factoryuser")
            {
                _fieldlist.Add(SetDebug);
            }
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SETBOOTMODE"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.1.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _setbootmode = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
            // The list keeps insertion order: SAVEINI, optional CNVM, RECALLINI, RECALLFACTORY,
            // optional SAVEFACTORY, optional SETDEBUG, SETBOOTMODE, RESTARTDEVICE. That gives five
            // entries for other users and eight for the factory user.
            _fieldlist.Add(SetBootMode);
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RESTARTDEVICE"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.2.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _restartDevice = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
            _fieldlist.Add(RestartDevice);
        }

		public override List<CommonDeviceModules.SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Each field contributes its main SNMP object, then its INI and factory objects when those
		/// are not null. One field can therefore yield one to three entries, always in that order.
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> snmpfieldlist = new List<object>();
			foreach (CommonDeviceModules.SNMPCommandField sftmp in FieldList)
			{
				snmpfieldlist.Add(sftmp.SNMPObject);
				if (sftmp.SNMPObjectIni != null) { snmpfieldlist.Add(sftmp.SNMPObjectIni); }
                if (sftmp.SNMPObjectFac != null) { snmpfieldlist.Add(sftmp.SNMPObjectFac); }
            }
			return snmpfieldlist;
		}

		/// <summary>
		/// The flags pass unchanged to every listed field. The method returns true without looking
		/// at any outcome of SyncValues.
		/// </summary>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (CommonDeviceModules.SNMPCommandField sftmp in FieldList)
			{
				sftmp.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		// controls the sequence, visibility and range / enumeration of parameter for device configuration
		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> snmpfieldlist = new List<object>();

			// Only SAVEINI is offered for configuration, and only when onlyconfig is true.
			// Otherwise the list comes back empty, and superuser makes no difference either way.
			if (onlyconfig)
			{
				snmpfieldlist.Add(SaveINI.SNMPObject);
			}

			return snmpfieldlist;
		}

	}
}
