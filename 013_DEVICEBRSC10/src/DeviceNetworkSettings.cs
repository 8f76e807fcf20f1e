/*
 * Describes the unit's network settings as six SNMP command fields: default IP, mask, DHCP,
 * gateway, discovery flag and MAC address. The OIDs are fixed strings rather than generated ones,
 * so the constructor takes no rf or slave index and calls InitFields directly. DHCP and discovery
 * route values through an enabled/disabled converter in both directions. GetFieldConfig returns
 * either every field's SNMP object or, for configuration only, those whose field ID is not empty.
 */
using System.Collections.Generic;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;

namespace DEVICE_BRSC10
{
    public class DeviceNetworkSettings : DevParamBlock
    {
        #region Fields
        SNMPCommandField _defaultip;
        SNMPCommandField _ipmask;
        SNMPCommandField _dhcp;
        SNMPCommandField _gateway;
        SNMPCommandField _discoveryen;
        SNMPCommandField _deviceMAC;
        #endregion

        public DeviceNetworkSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }


        #region Properties
        public SNMPCommandField DefaultIP
        {
            get
            {
                return _defaultip;
            }
        }

        public SNMPCommandField IPMask
        {
            get
            {
                return _ipmask;
            }
        }

        public SNMPCommandField DHCP
        {
            get
            {
                return _dhcp;
            }
        }

        public SNMPCommandField Gateway
        {
            get
            {
                return _gateway;
            }
        }

        public SNMPCommandField DiscoveryEn
        {
            get
            {
                return _discoveryen;
            }
        }

        public SNMPCommandField DeviceMAC
        {
            get
            {
                return _deviceMAC;
            }
        }
        #endregion

        #region OverrideMethods      

        /// <summary>
        /// Each field gets _deviceparameters and a fixed OID, and its SNMP type follows the value.
        /// Address, mask and gateway use IPAddress, the two switches use Integer32, and the MAC
        /// uses OctetString. Fields are appended to _fieldlist in this order.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {

            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;

            CommandField medcommandfield = null;
            SNMPField snmpobjectfield = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);
            //System Dynamics Fields Start

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), _deviceparameters);
            // The SetID value given on the line above is what lets GetFieldConfig keep this field
            // when onlyconfig is true.
            snmpobjectfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", Lextm.SharpSnmpLib.SnmpType.IPAddress, snmpconfig, medcommandfield.DisplayName);
            _defaultip = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DefaultIP);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), _deviceparameters);
            snmpobjectfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", Lextm.SharpSnmpLib.SnmpType.IPAddress, snmpconfig, medcommandfield.DisplayName);
            _ipmask = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(IPMask);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DHCP").SetID("DHCPEN").SetFieldValueConverter(new FieldValueConverter(BRSC10Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRSC10Parameters.InEnabledDisabledConverter)), _deviceparameters);
            // The same InEnabledDisabledConverter method is wrapped for both the received-value
            // and the send-value conversion, so reading and writing DHCP use one conversion
            // method.
            snmpobjectfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _dhcp = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DHCP);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), _deviceparameters);
            snmpobjectfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", Lextm.SharpSnmpLib.SnmpType.IPAddress, snmpconfig, medcommandfield.DisplayName);
            _gateway = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(Gateway);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Discovery Enabled").SetID("DISCOVERYEN").SetFieldValueConverter(new FieldValueConverter(BRSC10Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRSC10Parameters.InEnabledDisabledConverter)), _deviceparameters);
            // Discovery uses the same converter pair as DHCP.
            snmpobjectfield = new SNMPField("1.3.6.1.4.1.38142.2.1.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _discoveryen = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DiscoveryEn);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("MAC Address"), _deviceparameters);
            // Unlike the five settings above, this field has no SetID call, and its value is read
            // as an OctetString.
            snmpobjectfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, medcommandfield.DisplayName);
            _deviceMAC = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DeviceMAC);

        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields in FieldList order. The main SNMP object is always added, and the
        /// Ini and Fac objects only when present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    ret.Add(field.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Syncs each field in turn with the given flags and returns true whatever the fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// The superuser flag is ignored. With onlyconfig false, every field's SNMP object is
        /// returned. With onlyconfig true, only fields whose FieldObject.ID differs from
        /// string.Empty are returned, which is the check that the SetID calls in InitFields feed.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                if (onlyconfig)
                {
                    if (field.FieldObject.ID != string.Empty) ret.Add(field.SNMPObject);
                }
                else ret.Add(field.SNMPObject);
            }
            return ret;
        }
        #endregion
    }
}
