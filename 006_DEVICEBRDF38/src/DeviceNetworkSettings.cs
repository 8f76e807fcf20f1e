/*
 * Describes the network settings of a BRDF38 unit as SNMP command entries: default IP, IP mask,
 * DHCP, gateway, discovery flag and MAC address. InitFields, called from the constructor, builds
 * each entry from a CommandFieldConfig and a fixed OID, all sharing one SNMPConfig. It appends all
 * six to FieldList in that order. The sync, listing and config methods then walk FieldList, so
 * callers receive entries in that order. GetFieldConfig uses each entry's ID to decide what counts
 * as configuration.
 */
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using CommonDeviceModules;

namespace DEVICE_BRDF38
{
    public class DeviceNetworkSettings : DevParamBlock
    {
        #region Private fields
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;
        private SNMPCommandField _deviceMAC;
        #endregion

        public DeviceNetworkSettings(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // InitFields needs the base constructor to have run first, since each CommandField is
            // given the inherited _deviceparameters.
            InitFields(parameters);
        }

        #region Public members
        public SNMPCommandField DefaultIP { get { return _defaultip; } }
        public SNMPCommandField IPMask { get { return _ipmask; } }
        public SNMPCommandField DHCP { get { return _dhcp; } }
        public SNMPCommandField Gateway { get { return _gateway; } }
        public SNMPCommandField DiscoveryEn { get { return _discoveryen; } }
        public SNMPCommandField DeviceMAC { get => _deviceMAC; }
        #endregion
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaced on each call, so calling InitFields again rebuilds the six entries instead
            // of appending a second set.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpcfg = null;
            CommandField cmdfield = null;
            SNMPChannel.SNMPField snmpField = null;

            snmpcfg = SNMPConfig.GetConfig(actparameters);
            // The ID set here is what GetFieldConfig checks in config-only mode; the display name
            // is used only as the SNMP field's label.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", BRDFBaseParameters.STATIC64_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _defaultip = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(DefaultIP);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", BRDFBaseParameters.STATIC64_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _ipmask = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(IPMask);

            // The same converter is set for both reading and sending, so values fetched from the
            // device and values written back pass through one function. Discovery Enabled is set
            // up the same way below.
            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("DHCP")
                .SetID("DHCPEN")
                .SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _dhcp = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(DHCP);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Gateway")
                .SetID("DEFGATE"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", BRDFBaseParameters.STATIC64_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _gateway = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(Gateway);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Discovery Enabled")
                .SetID("DISCOVERYEN")
                .SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _discoveryen = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(DiscoveryEn);

            // No SetID call here, so whether this entry counts as configuration depends on the ID
            // a CommandField has by default.
            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("MAC Address"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", 4,
                snmpcfg, cmdfield.DisplayName);
            _deviceMAC = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(DeviceMAC);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Each entry adds its SNMPObject and then any non-null Ini and Fac objects. The six
        /// entries yield 6 to 18 objects, grouped per entry.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var retlist = new List<object>();
            foreach (var item in FieldList)
            {
                retlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    retlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    retlist.Add(item.SNMPObjectFac);
            }
            return retlist;
        }

        /// <summary>
        /// Calls SyncValues on every entry with the caller's flags and returns true whatever the
        /// individual syncs did.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// With onlyconfig false every entry's SNMPObject is returned; with it true only entries
        /// passing the ID check below are returned.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retlist = new List<object>();
            foreach (var item in FieldList)
            {
                if (onlyconfig)
                {
                    // Only an exact empty string is skipped. A null ID passes, because null !=
                    // string.Empty is true in C#.
                    if (item.FieldObject.ID != string.Empty)
                    {
                        retlist.Add(item.SNMPObject);
                    }
                }
                else
                {
                    retlist.Add(item.SNMPObject);
                }
            }
            return retlist;
        }
    }
}
