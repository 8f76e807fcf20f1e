/*
 * Models the device's network settings as SNMP-backed fields: default IP, mask, gateway, the DHCP
 * and discovery switches, and the MAC address. InitFields builds and lists all six. SyncData
 * refreshes them in list order, GetSNMPFields exports their SNMP objects, and GetFieldConfig
 * filters fields by their ID when only configuration is requested.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRMF47
{
    public class DeviceNetworkSettings : DevParamBlock
    {
        public DeviceNetworkSettings(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            this.InitFields(parameters);
        }

        #region Property

        public SNMPCommandField DefaultIP { get { return this._defaultip; } }

        public SNMPCommandField IPMask { get { return this._ipmask; } }

        public SNMPCommandField DHCP { get { return this._dhcp; } }

        public SNMPCommandField Gateway { get { return this._gateway; } }

        public SNMPCommandField DiscoveryEn { get { return this._discoveryen; } }

        public SNMPCommandField DeviceMAC { get { return this._deviceMAC; } }

        #endregion Property

        #region Methods
        /// <summary>
        /// Starts from a new list on each call and shares one SNMPConfig across all fields. The
        /// list order is DefaultIP, IPMask, DHCP, Gateway, DiscoveryEn, DeviceMAC. The five
        /// settings get an ID through SetID (DEFIP, DEFIPMASK, DHCPEN, DEFGATE, DISCOVERYEN). The
        /// MAC field gets none, which matters to the ID filter in GetFieldConfig.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField uiConfig = null;
            SNMPChannel.SNMPField field = null;

            config = SNMPConfig.GetConfig(actparameters);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", 64, config, uiConfig.DisplayName, -1, 2, 1500);
            this._defaultip = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DefaultIP);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", 64, config, uiConfig.DisplayName, -1, 2, 1500);
            this._ipmask = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.IPMask);
            // DHCP and Discovery Enabled pass BRMF47Parameters.InEnabledDisabledConverter as both
            // the field-value and the send-value converter, so the shown value and the sent value
            // go through the same routine. No other field here sets a converter.
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("DHCP")
                .SetID("DHCPEN")
                .SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRMF47Parameters.InEnabledDisabledConverter))
                    , this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._dhcp = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DHCP);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", 64, config, uiConfig.DisplayName, -1, 2, 1500);
            this._gateway = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.Gateway);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("Discovery Enabled")
                .SetID("DISCOVERYEN")
                .SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRMF47Parameters.InEnabledDisabledConverter))
                , this._deviceparameters);
            field = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._discoveryen = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DiscoveryEn);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("MAC Address"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", 4, config, uiConfig.DisplayName, -1, 2, 1500);
            this._deviceMAC = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.DeviceMAC);
        }
        #endregion Methods

        #region Interface
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// For each field in list order, adds SNMPObject, then SNMPObjectIni and SNMPObjectFac when
        /// they are not null. The six fields therefore yield between six and eighteen entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                retval.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    retval.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    retval.Add(field.SNMPObjectFac);
                }
            }
            return retval;
        }
        /// <summary>
        /// Calls SyncValues on each listed field with the flags unchanged, and returns true
        /// whatever the individual syncs did.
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
        /// The superuser flag is ignored. With onlyconfig false, every field's SNMPObject is
        /// returned, giving six entries. With onlyconfig true, a field is kept only when its ID is
        /// not string.Empty; a null ID also passes, since null != "" is true. Whether the MAC field
        /// is kept depends on the ID a CommandField holds when SetID is never called.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retval = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                if (onlyconfig)
                {
                    if (field.FieldObject.ID != string.Empty)
                    {
                        retval.Add(field.SNMPObject);
                    }
                }
                else
                {
                    retval.Add(field.SNMPObject);
                }
            }

            return retval;
        }

        #endregion Interface

        #region Private
        /// <summary>
        /// Backing fields are null until InitFields assigns them, which the constructor does before
        /// returning.
        /// </summary>
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;
        private SNMPCommandField _deviceMAC;
        #endregion Private
    }
}
