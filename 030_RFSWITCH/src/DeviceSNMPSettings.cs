/*
 * Gathers the RF switch's SNMP agent settings into one parameter block: version bounds, context
 * name, trap and heartbeat enables, two trap intervals in seconds, and five trap table rows.
 * InitFields builds the scalar fields from fixed OIDs using one shared SNMPConfig. It then creates
 * TrapTableRowData for rows 1 to 5 and appends each row's fields to the same list. GetSNMPFields,
 * SyncData and GetFieldConfig all walk that combined list, so the row fields are flattened, synced
 * and filtered together with the scalar ones.
 */
using SnmpType = Lextm.SharpSnmpLib.SnmpType;
using CommonDeviceModules;
using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
namespace RF_SWITCH
{
	public class DeviceSNMPSettings : CommonDeviceModules.ParameterBlock.DevParamBlock
    {
		public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) :
			base(parameters, deviceparameters)
		{
			InitFields(parameters);
        }

		private CommonDeviceModules.SNMPCommandField _snmpContext;
		public CommonDeviceModules.SNMPCommandField SNMPContext { get { return _snmpContext; } }

		private CommonDeviceModules.SNMPCommandField _globaltrapen;
		public CommonDeviceModules.SNMPCommandField GlobalTrapEn { get { return _globaltrapen; } }

		private CommonDeviceModules.SNMPCommandField _trapintervalfailed;
		public CommonDeviceModules.SNMPCommandField TrapintervalFailed { get { return _trapintervalfailed; } }

		private CommonDeviceModules.SNMPCommandField _trapintervalhb;
		public CommonDeviceModules.SNMPCommandField TrapintervalHB { get { return _trapintervalhb; } }

		private CommonDeviceModules.SNMPCommandField _hbenable;
		public CommonDeviceModules.SNMPCommandField HBEnable { get { return _hbenable; } }

		private CommonDeviceModules.SNMPCommandField _minsnmpversion;
		public CommonDeviceModules.SNMPCommandField MinSNMPVersion { get { return _minsnmpversion; } }

		private CommonDeviceModules.SNMPCommandField _maxsnmpversion;
		public CommonDeviceModules.SNMPCommandField MaxSNMPVersion { get { return _maxsnmpversion; } }

		private CommonDeviceModules.SNMPCommandField _mintrapversion;
		public CommonDeviceModules.SNMPCommandField MinTrapVersion { get { return _mintrapversion; } }


		/// <summary>
		/// Each row keeps its own field objects; InitFields also adds those fields to this block's
		/// list, so they are reachable both through these properties and through the list.
		/// </summary>
		private TrapTableRowData _row1;
		public TrapTableRowData Row1 { get { return _row1; } }

		private TrapTableRowData _row2;
		public TrapTableRowData Row2 { get { return _row2; } }

		private TrapTableRowData _row3;
		public TrapTableRowData Row3 { get { return _row3; } }

		private TrapTableRowData _row4;
		public TrapTableRowData Row4 { get { return _row4; } }

		private TrapTableRowData _row5;
		public TrapTableRowData Row5 { get { return _row5; } }


		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A new list replaces the previous one, so a second InitFields call rebuilds the rows
			// and scalar fields instead of appending to them.
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

		SNMPConfig snmpconfig = null;
		snmpconfig = SNMPConfig.GetConfig(actparameters);
			CommonHelpers.CommandField fieldobject = null;
			SNMPChannel.SNMPField snmpobject = null;

			
			// The version bounds are added first, so they lead both the synced list and the
			// configuration output.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Min. SNMP Version").SetID("MINSNMP"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _minsnmpversion = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(MinSNMPVersion);

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Max. SNMP Version").SetID("MINSNMP"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.65.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _maxsnmpversion = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(MaxSNMPVersion);

			// The context name is built without SetID, which matters for the ID filter in
			// GetFieldConfig, and is typed as an OctetString.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SNMP Context Name"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.70.0", (byte)SnmpType.OctetString, snmpconfig, fieldobject.DisplayName); _snmpContext = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(SNMPContext);

			// Both enable flags use InEnabledDisabledConverter for reading and sending, so shown
			// and written values go through the same mapping.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Global Trap Enable").SetID("GLOBALTRAPEN")
            .SetFieldValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            .SetSendValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            , _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _globaltrapen = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(GlobalTrapEn);

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Heartbeat Trap Enable").SetID("HBEN")
            .SetFieldValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            .SetSendValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            , _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _hbenable = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(HBEnable);

			// SetUnit attaches seconds as the display unit of both intervals, while the value
			// itself is exchanged as an Integer32.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Alarm Trap Interval").SetID("TFI").SetUnit("s"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _trapintervalfailed = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(TrapintervalFailed);

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Heartbeat Interval").SetID("THBI").SetUnit("s"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _trapintervalhb = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(TrapintervalHB);

			// Rows are created with indexes 1 to 5 and appended in that order after the scalar
			// fields. Each row receives the full parameter dictionary, its index and the same
			// device parameters.
			_row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
			_fieldlist.AddRange(_row1.GetFields());
			_row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
			_fieldlist.AddRange(_row2.GetFields());
			_row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
			_fieldlist.AddRange(_row3.GetFields());
			_row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
			_fieldlist.AddRange(_row4.GetFields());
			_row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
			_fieldlist.AddRange(_row5.GetFields());
		}

		public override List<CommonDeviceModules.SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Flattens the combined list; each field yields its main object, then its INI and factory
		/// objects when they are not null.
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
		/// Because the trap-row fields sit in the same list, one call syncs them along with the
		/// scalar settings, and the result is always true.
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
			// Both arguments are ignored here: the ID filter applies on every call, unlike the
			// network block where it applies only with onlyconfig. Fields from the trap rows pass
			// or fail the same test according to the IDs TrapTableRowData gave them.
			List<object> snmpfieldlist = new List<object>();

			foreach (CommonDeviceModules.SNMPCommandField sftmp in FieldList)
			{
				if (sftmp.FieldObject.ID != string.Empty)
					snmpfieldlist.Add(sftmp.SNMPObject);
			}
			return snmpfieldlist;
		}
	}
}
