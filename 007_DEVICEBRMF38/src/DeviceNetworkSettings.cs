/*
 * Builds six network-related SNMP command fields that share one SNMPConfig: default IP, IP mask,
 * DHCP, gateway, discovery flag and MAC address. Every field except the MAC address gets an ID.
 * DHCP and discovery values pass through BRMF38Parameters.InEnabledDisabledConverter both when
 * read and when sent. The list built by InitFields feeds every override: GetFields and SyncData
 * use it directly, GetSNMPFields flattens each field's SNMP objects, and GetFieldConfig can filter
 * by ID. Mismatch checks go to the base class only in ReadSet mode.
 */
using System.Collections.Generic;
using CommonHelpers;
using CommonDeviceModules;

namespace DEVICE_BRMF38
{
    public class DeviceNetworkSettings : DevParamBlock
    {
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;
        private SNMPCommandField _deviceMAC;

        public DeviceNetworkSettings(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField DefaultIP { get { return _defaultip; } }
        public SNMPCommandField IPMask { get { return _ipmask; } }
        public SNMPCommandField DHCP { get { return _dhcp; } }
        public SNMPCommandField Gateway { get { return _gateway; } }
        public SNMPCommandField DiscoveryEn { get { return _discoveryen; } }
        public SNMPCommandField DeviceMAC { get { return _deviceMAC; } }

        /// <summary>
        /// Replaces _fieldlist with a new list in a fixed order, which every override below then
        /// walks.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig servercfg = null;
            CommonHelpers.CommandField fd = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;

            servercfg = MelveTro.SNMPConfig.GetConfig(actparameters);

            // The ID set here is what GetFieldConfig tests when onlyconfig is true.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", (byte)64, servercfg, fd.DisplayName);
            _defaultip = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(DefaultIP);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", (byte)64, servercfg, fd.DisplayName);
            _ipmask = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(IPMask);

            // One converter serves both directions: SetFieldValueConverter applies it to values
            // read back and SetSendValueConverter to values sent. Changing it alters reads and
            // writes together.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DHCP").SetID("DHCPEN").SetFieldValueConverter(BRMF38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRMF38Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", (byte)2, servercfg, fd.DisplayName);
            _dhcp = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(DHCP);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", (byte)64, servercfg, fd.DisplayName);
            _gateway = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(Gateway);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Discovery Enabled").SetID("DISCOVERYEN").SetFieldValueConverter(BRMF38Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRMF38Parameters.InEnabledDisabledConverter), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0", (byte)2, servercfg, fd.DisplayName);
            _discoveryen = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(DiscoveryEn);

            // Unlike the other five fields, the MAC address gets no SetID call, which matters for
            // the onlyconfig filter in GetFieldConfig.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("MAC Address"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", (byte)4, servercfg, fd.DisplayName);
            _deviceMAC = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(DeviceMAC);
        }
        /// <summary>
        /// Only ReadSet delegates to the base check; ReadIni and every other mode return false.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            switch (checkMode)
            {
                case CheckMode.ReadIni:
                    return false;
                case CheckMode.ReadSet:
                    return base.IsParameterMismatch(checkMode);
                default:
                    return false;
            }
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Always adds each field's SNMPObject, and adds SNMPObjectIni and SNMPObjectFac only when
        /// they are non-null. With the six fields and no Ini or Fac objects the result has 6
        /// entries; one field carrying both would make it 8.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> rtnlst = new List<object>();
            foreach (SNMPCommandField fd in FieldList)
            {
                rtnlst.Add(fd.SNMPObject);
                if (fd.SNMPObjectIni != null)
                {
                    rtnlst.Add(fd.SNMPObjectIni);
                }
                if (fd.SNMPObjectFac != null)
                {
                    rtnlst.Add(fd.SNMPObjectFac);
                }
            }
            return rtnlst;
        }
        /// <summary>
        /// Passes both flags unchanged to every listed field, in InitFields order, and reports true
        /// whatever the fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fd in FieldList)
            {
                fd.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        /// <summary>
        /// superuser is not read. With onlyconfig false the result holds every field's SNMPObject,
        /// 6 entries. With onlyconfig true it keeps only fields whose ID differs from string.Empty.
        /// Unlike GetSNMPFields, it never adds Ini or Fac objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> rtnlst = new List<object>();
            foreach (SNMPCommandField fd in FieldList)
            {
                if (onlyconfig)
                {
                    if (fd.FieldObject.ID != string.Empty)
                    {
                        rtnlst.Add(fd.SNMPObject);
                    }
                }
                else
                {
                    rtnlst.Add(fd.SNMPObject);
                }
            }
            return rtnlst;
        }
    }
}
