/*
 * Builds the device's network settings as SNMP command fields: default address, mask, DHCP,
 * gateway, discovery and MAC. It keeps them in the block list used for syncing and export.
 * InitFields creates all six fields in a fixed order from one SNMPConfig and adds each to the list
 * without any user-based filtering. GetFieldConfig then uses each field's ID to choose which
 * fields are returned when onlyconfig is set.
 */
namespace DEVICE_BRNL13
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonHelpers;
    using SnmpType = Lextm.SharpSnmpLib.SnmpType;

    public class DeviceNetworkSettings : DevParamBlock
    {
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;

        /// <summary>
        /// This is the only field built without a SetID call, which matters for the ID check in
        /// GetFieldConfig.
        /// </summary>
        private SNMPCommandField _deviceMAC;

        public DeviceNetworkSettings(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Called here, after the base constructor has set _deviceparameters, which every field
            // below receives.
            this.InitFields(parameters);
        }

        public SNMPCommandField DefaultIP
        {
            get
            {
                return this._defaultip;
            }
        }

        public SNMPCommandField IPMask
        {
            get
            {
                return this._ipmask;
            }
        }

        public SNMPCommandField DHCP
        {
            get
            {
                return this._dhcp;
            }
        }

        public SNMPCommandField Gateway
        {
            get
            {
                return this._gateway;
            }
        }

        public SNMPCommandField DiscoveryEn
        {
            get
            {
                return this._discoveryen;
            }
        }

        public SNMPCommandField DeviceMAC
        {
            get
            {
                return this._deviceMAC;
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is made on each call, so the list holds exactly the six fields built
            // below, in this order.
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField commandFields = null;
            SNMPField field = null;
            config = SNMPConfig.GetConfig(actparameters);
            // SetID gives the field the identifier that GetFieldConfig tests, and the display name
            // also becomes the SNMPField's name.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), this._deviceparameters, "---");
            // Address values use SnmpType.IPAddress, as do IPMask and Gateway.
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", SnmpType.IPAddress, config, commandFields.DisplayName, -1, 2, 1500);
            this._defaultip = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.DefaultIP);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", SnmpType.IPAddress, config, commandFields.DisplayName, -1, 2, 1500);
            this._ipmask = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.IPMask);

            // DHCP is an Integer32 on the wire. InEnabledDisabledConverter is set both for showing
            // the received value and for converting a value before it is sent, so both directions
            // use the same mapping.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("DHCP").SetID("DHCPEN").SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._dhcp = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.DHCP);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", SnmpType.IPAddress, config, commandFields.DisplayName, -1, 2, 1500);
            this._gateway = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.Gateway);

            // Discovery Enabled uses the same two-way enabled/disabled conversion as DHCP.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Discovery Enabled").SetID("DISCOVERYEN").SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), this._deviceparameters, "---");
            field = new SNMPField("1.3.6.1.4.1.38142.2.1.10.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._discoveryen = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.DiscoveryEn);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("MAC Address"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", SnmpType.OctetString, config, commandFields.DisplayName, -1, 2, 1500);
            this._deviceMAC = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.DeviceMAC);
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// For each listed field, adds the main SNMP object, then the ini and factory objects when
        /// they are non-null, so one field can contribute up to three entries.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> snmpFields = new List<object>();

            foreach (var item in this.FieldList)
            {
                snmpFields.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    snmpFields.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    snmpFields.Add(item.SNMPObjectFac);
                }
            }

            return snmpFields;
        }

        /// <summary>
        /// Syncs each field in list order and returns true once the loop completes. An exception
        /// from SyncValues stops the loop before the remaining fields are synced.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// With onlyconfig false, returns the main object of all six fields. With onlyconfig true,
        /// keeps only fields whose ID differs from string.Empty. The five fields given an ID
        /// through SetID qualify, while the MAC field's inclusion depends on the ID that
        /// CommandFieldConfig assigns by default. Ini and factory objects are never returned here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpFields = new List<object>();

            foreach (var item in this.FieldList)
            {
                if (onlyconfig == true)
                {
                    if (item.FieldObject.ID != string.Empty)
                    {
                        snmpFields.Add(item.SNMPObject);
                    }
                }
                else
                {
                    snmpFields.Add(item.SNMPObject);
                }
            }

            return snmpFields;
        }
    }
}
