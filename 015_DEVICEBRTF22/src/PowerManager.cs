using CommonHelpers;
using System;
using System.Collections.Generic;
using MelveTro.SNMPChannel;
using EllaNix;
using MelveTro;
using System.Windows;
using System.Linq;

namespace DEVICE_BRTF22
{
	/// <summary>
	/// The Power Manager parameters.
	/// </summary>
	public class PowerManager : DevParamBlock
	{
		#region Fields

		/// <summary>
		/// Each field pairs a CommandField with a single SNMP object. None has Ini or Fac objects,
		/// so GetSNMPFields returns exactly one entry per listed field.
		/// </summary>
		private SNMPCommandField _managertype;
		private SNMPCommandField _managerhw;
		private SNMPCommandField _managerfw;
		private SNMPCommandField _managerconnected;
		private SNMPCommandField _mainsupply;
		private SNMPCommandField _batterysupply;
		private SNMPCommandField _mainsupplystate;

		private SNMPCommandField _batterysupplystate;
		private SNMPCommandField _relaystate;

		private SNMPCommandField _maintobattery;
		private SNMPCommandField _batterytomain;
		private SNMPCommandField _batteryguard;
		private SNMPCommandField _batteryturnon;
		private SNMPCommandField _batteryswitchofftime;
		private SNMPCommandField _relaydebug;


		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PowerManager"/> class.
		/// </summary>
		/// <param name="parameters">Panel configuration parameters.</param>
		/// <param name="deviceparameters">The device parameters.</param>
		public PowerManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
		{
			// The fields exist only after this call; the base constructor has already run by then.
			InitFields(parameters);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the manager type.
		/// </summary>
		/// <value>
		/// The manager type.
		/// </value>
		public SNMPCommandField ManagerType { get => _managertype; }

		/// <summary>
		/// Gets the manager hw.
		/// </summary>
		/// <value>
		/// The manager hw.
		/// </value>
		public SNMPCommandField ManagerHW { get => _managerhw; }
		/// <summary>
		/// Gets the manager fw.
		/// </summary>
		/// <value>
		/// The manager fw.
		/// </value>
		public SNMPCommandField ManagerFW { get => _managerfw; }
		/// <summary>
		/// Gets the manager connected.
		/// </summary>
		/// <value>
		/// The manager connected.
		/// </value>
		public SNMPCommandField ManagerConnected { get => _managerconnected; }


		/// <summary>
		/// Gets the main supply.
		/// </summary>
		/// <value>
		/// The main supply.
		/// </value>
		public SNMPCommandField MainSupply { get => _mainsupply; }

		/// <summary>
		/// Gets the battery supply.
		/// </summary>
		/// <value>
		/// The battery supply.
		/// </value>
		public SNMPCommandField BatterySupply { get => _batterysupply; }

		/// <summary>
		/// Gets the main supply state.
		/// </summary>
		/// <value>
		/// The main supply main supply state.
		/// </value>
		public SNMPCommandField MainSupplyState { get => _mainsupplystate; }

		/// <summary>
		/// Gets the battery supply state.
		/// </summary>
		/// <value>
		/// The battery supply state.
		/// </value>
		public SNMPCommandField BatterySupplyState { get => _batterysupplystate; }
		/// <summary>
		/// Gets the relay state.
		/// </summary>
		/// <value>
		/// The relay state.
		/// </value>
		public SNMPCommandField RelayState { get => _relaystate; }


		/// <summary>
		/// Gets the main to battery.
		/// </summary>
		/// <value>
		/// The main to battery.
		/// </value>
		public SNMPCommandField MainToBattery { get => _maintobattery; }

		/// <summary>
		/// Gets the batteryto main.
		/// </summary>
		/// <value>
		/// The batteryto main.
		/// </value>
		public SNMPCommandField BatterytoMain { get => _batterytomain; }
		/// <summary>
		/// Gets the battery guard.
		/// </summary>
		/// <value>
		/// The battery guard.
		/// </value>
		public SNMPCommandField BatteryGuard { get => _batteryguard; }
		/// <summary>
		/// Gets the battery turn on.
		/// </summary>
		/// <value>
		/// The battery turn on.
		/// </value>
		public SNMPCommandField BatteryTurnOn { get => _batteryturnon; }
		/// <summary>
		/// Gets the battery switch off time.
		/// </summary>
		/// <value>
		/// The battery switch off time.
		/// </value>
		public SNMPCommandField BatterySwitchOffTime { get => _batteryswitchofftime; }

		/// <summary>
		/// Gets the relay debug.
		/// </summary>
		/// <value>
		/// The relay debug.
		/// </value>
		public SNMPCommandField RelayDebug { get => _relaydebug; }
		#endregion
		#region Public Methods
		/// <summary>
		/// Initializes the fields with the parameters.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// COMMON OBJECTS
			_fieldlist = new List<SNMPCommandField>();

			SNMPConfig snmpconfig = null;
			CommandField FieldObj = null;
			SNMPField objsnmp;

			// One configuration from the panel parameters is shared by all fields. Field names go
			// to SNMPField as they stand, without the "Uplink " prefix used by the LSaw block.
			snmpconfig = SNMPConfig.GetConfig(actparameters);


			// The third string (PMMTB and the like further down) is set only on the five threshold
			// fields that IsParameterMismatch and the onlyconfig list cover; the fields before
			// them leave it empty.
			FieldObj = new CommandField("Type", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.5.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_managertype = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.ManagerType);

			FieldObj = new CommandField("HW. Version", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.10.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_managerhw = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.ManagerHW);

			FieldObj = new CommandField("FW. Version", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.15.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_managerfw = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.ManagerFW);

			FieldObj = new CommandField("Connection", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", (byte)SNMPDataTypes.OID_INTEGER, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			// The converter in the fifth argument turns the integer into text. IsBlockError
			// compares that text with CONNECTED, so this converter's output decides whether the
			// block reports an error.
			_managerconnected = new SNMPCommandField(FieldObj, objsnmp, null, null, BRTF22Parameters.InConnectedConverter, null, null);
			_fieldlist.Add(this.ManagerConnected);

			FieldObj = new CommandField("Main Supply", "V", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.5.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_mainsupply = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.MainSupply);

			FieldObj = new CommandField("Battery Supply", "V", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.10.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batterysupply = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.BatterySupply);

			FieldObj = new CommandField("Main Supply State", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.15.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			// Both supply states use InLowOkConverter, so the main and battery states are shown in
			// the same terms.
			_mainsupplystate = new SNMPCommandField(FieldObj, objsnmp, null, null, BRTF22Parameters.InLowOkConverter, null, null);
			_fieldlist.Add(this.MainSupplyState);

			FieldObj = new CommandField("Battery State", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.20.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batterysupplystate = new SNMPCommandField(FieldObj, objsnmp, null, null, BRTF22Parameters.InLowOkConverter, null, null);
			_fieldlist.Add(this.BatterySupplyState);

			FieldObj = new CommandField("Relay State", "", "", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.10.25.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_relaystate = new SNMPCommandField(FieldObj, objsnmp, null, null, BRTF22Parameters.InRelayConverter, null, null);
			_fieldlist.Add(this.RelayState);

			// The five threshold fields from here on, four voltages and a timeout, form the
			// configurable set. They are the only ones checked for mismatch and the only ones
			// returned when onlyconfig is set.
			FieldObj = new CommandField("Main to Battery", "V", "PMMTB", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.5.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_maintobattery = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.MainToBattery);

			FieldObj = new CommandField("Battery to Main", "V", "PMBTM", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.10.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batterytomain = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.BatterytoMain);

			FieldObj = new CommandField("Battery Guard Voltage", "V", "PMBGU", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.15.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batteryguard = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.BatteryGuard);

			FieldObj = new CommandField("Battery Turn On Voltage", "V", "PMBTO", "", _deviceparameters, visible: Visibility.Visible);
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.20.0", (byte)SNMPDataTypes.OID_READ, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batteryturnon = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.BatteryTurnOn);

			FieldObj = new CommandField("Battery Timeout", "s", "PMBSOT", "", _deviceparameters, visible: Visibility.Visible);
			// Battery Timeout is read as an integer in seconds, unlike the voltage thresholds.
			objsnmp = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.15.25.0", (byte)SNMPDataTypes.OID_INTEGER, snmpconfig, FieldObj.DisplayName, -1, 2, 1500);
			_batteryswitchofftime = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
			_fieldlist.Add(this.BatterySwitchOffTime);
		}

		/// <summary>
		/// Gets list of the classified fields.
		/// </summary>
		/// <returns>The classified fields list.</returns>
		public override List<SNMPCommandField> GetFields()
		{
			return this.FieldList;
		}

		/// <summary>
		/// Gets list of all the SNMPField on the parameter block.
		/// </summary>
		/// <returns></returns>
		public override List<object> GetSNMPFields()
		{
			List<object> oidlist = new List<object>();

			// One entry per field: the 14 fields give 14 entries, since no field here has Ini or
			// Fac objects.
			foreach (var fielditem in this.FieldList)
			{
				oidlist.Add(fielditem.SNMPObject);
				if (fielditem.SNMPObjectIni != null) oidlist.Add(fielditem.SNMPObjectIni);
				if (fielditem.SNMPObjectFac != null) oidlist.Add(fielditem.SNMPObjectFac);
			}
			return oidlist;
		}

		/// <summary>
		/// Refreshes the alarms for this device block.
		/// </summary>
		/// <param name="alarmlist">The alarmlist.</param>
		public void RefreshAlarms(List<bool> alarmlist)
		{
		}

		/// <summary>
		/// Determines whether are some error at the module
		/// </summary>
		/// <returns>
		///   <c>true</c> if module has blocking error.
		/// </returns>
		public override bool IsBlockError()
		{
			// An error comes from the base check or from connection text other than CONNECTED. The
			// text is upper-cased first, so "Connected" also counts as connected. The
			// non-short-circuit | always evaluates both sides.
			return base.IsBlockError() | (this.ManagerConnected.FieldObject.MomText.ToUpper() != "CONNECTED");
		}

		/// <summary>
		/// Determines whether module have parameter mismatch.
		/// </summary>
		/// <returns>
		///   <c>true</c> if module has parameter mismatch.
		/// </returns>
		public override bool IsParameterMismatch()
		{
			// Only the five threshold fields are compared; a difference between displayed and
			// momentary text on any one of them flags a mismatch.
			return this.MainToBattery.FieldObject.MomDisplayText != this.MainToBattery.FieldObject.MomText ||
				this.BatterytoMain.FieldObject.MomDisplayText != this.BatterytoMain.FieldObject.MomText ||
				this.BatteryGuard.FieldObject.MomDisplayText != this.BatteryGuard.FieldObject.MomText ||
				this.BatteryTurnOn.FieldObject.MomDisplayText != this.BatteryTurnOn.FieldObject.MomText ||
				this.BatterySwitchOffTime.FieldObject.MomDisplayText != this.BatterySwitchOffTime.FieldObject.MomText;
		}

		/// <summary>
		/// Synchronizes all the OID values from the module with their themselves.
		/// </summary>
		/// <param name="autorefresh">if set to <c>true</c> [automatic refresh].</param>
		/// <param name="forcerefresh">if set to <c>true</c> [force refresh].</param>
		/// <returns>
		/// Returns true if the synchronize succeed.
		/// </returns>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			// Fields sync in the order they were added in InitFields, and the result is always
			// true.
			foreach (var fielditem in this.FieldList)
			{
				fielditem.SyncValues(autorefresh, forcerefresh);
			}
			return true;
		}

		public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
		{
			List<object> oidlist = new List<object>();
			// With onlyconfig set, the five thresholds are returned. Otherwise identity,
			// connection, supplies, supply states and relay state come first, followed by the same
			// five thresholds in the same order.
			if (onlyconfig)
			{

				oidlist.Add(this.MainToBattery.SNMPObject);
				oidlist.Add(this.BatterytoMain.SNMPObject);
				oidlist.Add(this.BatteryGuard.SNMPObject);
				oidlist.Add(this.BatteryTurnOn.SNMPObject);
				oidlist.Add(this.BatterySwitchOffTime.SNMPObject);
			}
			else
			{

				oidlist.Add(this.ManagerType.SNMPObject);
				oidlist.Add(this.ManagerHW.SNMPObject);
				oidlist.Add(this.ManagerFW.SNMPObject);
				oidlist.Add(this.ManagerConnected.SNMPObject);
				oidlist.Add(this.MainSupply.SNMPObject);
				oidlist.Add(this.BatterySupply.SNMPObject);
				oidlist.Add(this.MainSupplyState.SNMPObject);
				oidlist.Add(this.BatterySupplyState.SNMPObject);
				oidlist.Add(this.RelayState.SNMPObject);
				oidlist.Add(this.MainToBattery.SNMPObject);
				oidlist.Add(this.BatterytoMain.SNMPObject);
				oidlist.Add(this.BatteryGuard.SNMPObject);
				oidlist.Add(this.BatteryTurnOn.SNMPObject);
				oidlist.Add(this.BatterySwitchOffTime.SNMPObject);
			}
			return oidlist;
		}

		#endregion
	}





}
