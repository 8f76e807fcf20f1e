/*
 * Describes the RF switch's network settings as SNMP-backed fields: default IP, mask, DHCP,
 * gateway, discovery flag and MAC address. InitFields builds each one from a display name, usually
 * an ID, and a fixed OID with its SNMP type. All fields share one SNMPConfig read from the
 * parameters and are added to the field list in a fixed order. The DHCP and discovery fields use
 * the same converter for values read and values sent. GetFieldConfig uses each field's ID to
 * decide what counts as configuration when onlyconfig is set.
 */
using SnmpType = Lextm.SharpSnmpLib.SnmpType;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
namespace RF_SWITCH
{
	public class DeviceNetworkSettings : CommonDeviceModules.ParameterBlock.DevParamBlock
    {
		public DeviceNetworkSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) :
			base(parameters, deviceparameters)
		{
			// InitFields runs after the base constructor has finished, so the field list is
			// complete by the time construction returns.
			InitFields(parameters);
        }

        private CommonDeviceModules.SNMPCommandField _defaultip;
		public CommonDeviceModules.SNMPCommandField DefaultIP { get { return _defaultip; } }

		private CommonDeviceModules.SNMPCommandField _ipmask;
		public CommonDeviceModules.SNMPCommandField IPMask { get { return _ipmask; } }

		private CommonDeviceModules.SNMPCommandField _dhcp;
		public CommonDeviceModules.SNMPCommandField DHCP { get { return _dhcp; } }

		private CommonDeviceModules.SNMPCommandField _gateway;
		public CommonDeviceModules.SNMPCommandField Gateway { get { return _gateway; } }

		private CommonDeviceModules.SNMPCommandField _discoveryen;
		public CommonDeviceModules.SNMPCommandField DiscoveryEn { get { return _discoveryen; } }

		private CommonDeviceModules.SNMPCommandField _deviceMAC;
		public CommonDeviceModules.SNMPCommandField DeviceMAC { get { return _deviceMAC; } }

		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			// A fresh list replaces any earlier one, so calling InitFields again does not
			// duplicate entries.
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			SNMPConfig snmpconfig = null;

			snmpconfig = SNMPConfig.GetConfig(actparameters);
			CommonHelpers.CommandField fieldobject = null;
			SNMPChannel.SNMPField snmpobject = null;

			// The IP, mask and gateway fields are typed as IPAddress; the enable flags below
			// travel as Integer32 and the MAC address as an OctetString.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", (byte)SnmpType.IPAddress, snmpconfig, fieldobject.DisplayName); _defaultip = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(DefaultIP);
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", (byte)SnmpType.IPAddress, snmpconfig, fieldobject.DisplayName); _ipmask = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(IPMask);

			// InEnabledDisabledConverter is set both for values read from the device and for
			// values sent to it, so the same mapping applies in each direction.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DHCP").SetID("DHCPEN")
            .SetFieldValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            .SetSendValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            , _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _dhcp = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(DHCP);

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", (byte)SnmpType.IPAddress, snmpconfig, fieldobject.DisplayName); _gateway = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(Gateway);

			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Discovery Enabled").SetID("DISCOVERYEN")
            .SetFieldValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            .SetSendValueConverter(SwitchBaseParameters.InEnabledDisabledConverter)
            , _deviceparameters); snmpobject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0", (byte)SnmpType.Integer32, snmpconfig, fieldobject.DisplayName); _discoveryen = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(DiscoveryEn);

			// Unlike the five fields above, the MAC address field is built without SetID, which
			// matters for the ID check in GetFieldConfig.
			fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("MAC Address"), _deviceparameters); snmpobject = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", (byte)SnmpType.OctetString, snmpconfig, fieldobject.DisplayName); _deviceMAC = new CommonDeviceModules.SNMPCommandField(fieldobject, snmpobject);
			_fieldlist.Add(DeviceMAC);
		}

		public override List<CommonDeviceModules.SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// For each listed field the main SNMP object comes first, followed by its INI and factory
		/// objects when those are not null.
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
		/// Every listed field gets the same two flags, and the method reports true without
		/// inspecting what SyncValues did.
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

			// With onlyconfig true, a field is returned only when its ID is not string.Empty, and
			// the MAC address is the one field here built without an ID. With onlyconfig false,
			// every listed field is returned in list order. Superuser plays no part in either
			// case.
			foreach (CommonDeviceModules.SNMPCommandField sftmp in FieldList)
			{
				if (onlyconfig)
				{
					if (sftmp.FieldObject.ID != string.Empty)
						snmpfieldlist.Add(sftmp.SNMPObject);
				}
				else
					snmpfieldlist.Add(sftmp.SNMPObject);
			}
			return snmpfieldlist;
		}

	}
}
