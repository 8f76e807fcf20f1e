/*
 * Defines a parameter block of six device debug values, each a command field paired with an SNMP
 * field under the .1.3.6.1.4.1.38142.2.20 subtree. InitFields builds the fields from the SNMP
 * settings in the parameter dictionary and collects them in the inherited field list. SyncData
 * then walks that list to sync every field. The properties expose each field by itself, and the
 * two field-listing overrides return new empty lists.
 */
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using System.Collections.Generic;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using CommonHelpers;
using MelveTro;

namespace DEVICE_BRMF55
{
	public class DebugParameters : DevParamBlock
	{
		SNMPCommandFieldLocal _debugparam;
		SNMPCommandFieldLocal _debugmode;
		SNMPCommandFieldLocal _debugip;
		SNMPCommandFieldLocal _debugport;
		SNMPCommandFieldLocal _debugcommand;

		SNMPCommandFieldLocal _eepromversion;

		/// <summary>
		/// The fields are built in the constructor, so once an instance exists the properties
		/// return the objects created by InitFields.
		/// </summary>
		public DebugParameters(Dictionary<string, string> parameters, IParam deviceparameters=null) : base(parameters, deviceparameters)
		{			
				InitFields(parameters);
		}

		public SNMPCommandFieldLocal DebugParam
		{
			get { return _debugparam; }
		}

		public SNMPCommandFieldLocal DebugMode
		{
			get { return _debugmode; }
		}

		public SNMPCommandFieldLocal DebugIP
		{
			get { return _debugip; }
		}

		public SNMPCommandFieldLocal DebugPort
		{
			get { return _debugport; }
		}

		public SNMPCommandFieldLocal DebugCommand
		{
			get { return _debugcommand; }
		}

		public SNMPCommandFieldLocal EEPROMVersion
		{
			get { return _eepromversion; }
		}


		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A new list replaces any earlier one, so calling InitFields again drops the
			// previously built fields instead of adding duplicates.
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			// One SNMP config, read from the parameter dictionary, is shared by all six SNMP
			// fields.
			SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
			CommandField cmdfield;
			CommandFieldConfig portconfig;
			SNMPChannel.SNMPField snmpfield;
			// Each field is built in three steps: a config that carries the display name, a
			// CommandField bound to the device parameters, and an SNMPField whose OID and value
			// type fix how the value is read and written. The display name is reused as the SNMP
			// field's name.
			portconfig = new CommandFieldConfig().SetDisplayName("Debug Parameter");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", (byte)SNMPChannel.SnmpType.DOUBLE, snmpconfig, cmdfield.DisplayName);
			_debugparam = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DebugParam);

			portconfig = new CommandFieldConfig().SetDisplayName("Debug Mode");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.5.0", (byte)SNMPChannel.SnmpType.INTEGER, snmpconfig, cmdfield.DisplayName);
			_debugmode = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DebugMode);

			portconfig = new CommandFieldConfig().SetDisplayName("Debug IP");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.10.0", (byte)SNMPChannel.SnmpType.IPADDRESS, snmpconfig, cmdfield.DisplayName);
			_debugip = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DebugIP);

			portconfig = new CommandFieldConfig().SetDisplayName("Debug Port");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.15.0", (byte)SNMPChannel.SnmpType.INTEGER, snmpconfig, cmdfield.DisplayName);
			_debugport = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DebugPort);

			portconfig = new CommandFieldConfig().SetDisplayName("Debug Command");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.30.0", (byte)SNMPChannel.SnmpType.INTEGER, snmpconfig, cmdfield.DisplayName);
			_debugcommand = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(DebugCommand);


			// The EEPROM version sits at OID .25.0 but is added last, so list order, which
			// SyncData follows, does not match OID order.
			portconfig = new CommandFieldConfig().SetDisplayName("EEPROM Version");
			cmdfield = new CommandField(portconfig, _deviceparameters);
			snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.25.0", (byte)SNMPChannel.SnmpType.INTEGER, snmpconfig, cmdfield.DisplayName);
			_eepromversion = new SNMPCommandFieldLocal(cmdfield, snmpfield);
			_fieldlist.Add(EEPROMVersion);


		}

		public override List<object> GetSNMPFields()
		{
			List<object> list = new List<object>();

			return list;
		}
		/// <summary>
		/// Forwards both refresh flags unchanged to each field in list order and returns true
		/// whatever the fields do. The cast in the loop needs every list entry to be an
		/// SNMPCommandFieldLocal.
		/// </summary>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (SNMPCommandFieldLocal field in _fieldlist)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> list = new List<object>();

			return list;
		}
	}
}
