/*
 * Defines SNMP fields for network settings: default IP, mask, DHCP flag, gateway, discovery flag
 * and MAC address. InitFields creates them in that order on one SNMPConfig and appends them to the
 * inherited field list that SyncData, GetSNMPFields and GetFieldConfig walk. The two flag fields
 * use one enabled/disabled converter for both the field value and the sent value. When onlyconfig
 * is set, GetFieldConfig keeps only fields whose ID is not the empty string.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using EllaNix;

using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
namespace DEVICE_BRTL44
{
    /// <summary>
    /// Each of the six fields is exposed through a read-only property that stays null until
    /// InitFields runs from the constructor.
    /// </summary>
    public class DeviceNetworkSettings : DevParamBlock
    {
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;
        private SNMPCommandField _deviceMAC;

        public DeviceNetworkSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {

            // Runs after the base constructor, so the _deviceparameters read by InitFields has
            // already been handled by the base class.
            InitFields(parameters);
        }

        public SNMPCommandField DefaultIP {
            get {
                return _defaultip;
            }
        }

        public SNMPCommandField IPMask {
            get {
                return _ipmask;
            }
        }
        public SNMPCommandField DHCP {
            get {
                return _dhcp;
            }
        }
        public SNMPCommandField Gateway {
            get {
                return _gateway;
            }
        }
        public SNMPCommandField DiscoveryEn {
            get {
                return _discoveryen;
            }

        }

        public SNMPCommandField DeviceMAC {
            get {
                return _deviceMAC;
            }


        }


        /// <summary>
        /// IP, mask and gateway are typed IPAddress, the two flags Integer32 and the MAC
        /// OctetString. Every field shares the config and _deviceparameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField MomCommandField = null;
            SNMPField snmpFieldPID = null;

            config = SNMPConfig.GetConfig(actparameters);

            // SetID gives the field a non-empty ID, which lets GetFieldConfig keep it when
            // onlyconfig is true.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("Default IP").SetID("DEFIP"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0",
                Lextm.SharpSnmpLib.SnmpType.IPAddress, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._defaultip = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DefaultIP);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("IP Mask").SetID("DEFIPMASK"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0",
                Lextm.SharpSnmpLib.SnmpType.IPAddress, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._ipmask = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(IPMask);

            // The same InEnabledDisabledConverter is set for the field value and for the send
            // value, so both go through one converter.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("DHCP")
                .SetID("DHCPEN")
                .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter), 
                this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._dhcp = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DHCP);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("Gateway").SetID("DEFGATE"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0",
                Lextm.SharpSnmpLib.SnmpType.IPAddress, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._gateway = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(Gateway);

            MomCommandField = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Discovery Enabled")
                .SetID("DISCOVERYEN")
                .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter),
                this._deviceparameters, "---");
            // This OID has no leading dot, unlike the others in this block.
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._discoveryen = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DiscoveryEn);

            // No SetID is called here. So when onlyconfig is true, whether this field is kept
            // depends on the default ID of CommandFieldConfig.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("MAC Address"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._deviceMAC = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(DeviceMAC);


        }
        /// <summary>
        /// Returns the inherited FieldList as is.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Each field yields its SNMPObject, followed by SNMPObjectIni and SNMPObjectFac when those
        /// are not null. A call with no arguments binds to this overload.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                outtuple.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null)
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }

        /// <summary>
        /// Syncs the six fields in InitFields order and always returns true.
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
        /// With onlyconfig false, every field's SNMPObject is returned. With it true, only fields
        /// whose FieldObject.ID differs from string.Empty are returned, and a null ID also passes
        /// that comparison. The superuser flag is not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fielddef = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                if (onlyconfig)
                {
                    if (field.FieldObject.ID != string.Empty)
                    {
                        fielddef.Add(field.SNMPObject);
                    }
                }
                else
                {
                    fielddef.Add(field.SNMPObject);
                }
            }
            return fielddef;
        }

        /// <summary>
        /// IsIni and IsFactory can exclude the optional objects. The &amp; evaluates both sides and
        /// gives the same result as &amp;&amp; here.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                outtuple.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null & IsIni)
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }
    }
}
