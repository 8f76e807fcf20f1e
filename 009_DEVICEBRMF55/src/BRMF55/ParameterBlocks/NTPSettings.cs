/*
 * Describes the NTP configuration of the device as five SNMP scalar fields: server address, enable
 * flag, sync interval in seconds, time offset in hours and sync-slave flag. The constructor runs
 * InitFields. For each setting, InitFields pairs a display config with an SNMPField on its own
 * OID, wraps both in an SNMPCommandFieldLocal and adds it to the field list, keeping that fixed
 * order. GetSNMPFields hands the SNMP objects out for polling, SyncData then copies their values
 * into the fields, and GetFieldConfig lists the fields that carry an ID.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.ParameterBlocks
{
    public class NTPSettings : DevParamBlock
    {
        public NTPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        /// <summary>
        /// NTP settings fields
        /// </summary>
        public SNMPCommandFieldLocal NTPServerIP { get; protected set; }
        public SNMPCommandFieldLocal NTPEnabled { get; protected set; }
        public SNMPCommandFieldLocal NTPSyncInterval { get; protected set; }
        public SNMPCommandFieldLocal NTPTimeOffset { get; protected set; }
        public SNMPCommandFieldLocal NTPSyncSlaveEnabled { get; protected set; }

        /// <summary>
        /// NTP settings
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Each call creates a new list and drops earlier fields, so afterwards the properties
            // and the field list refer to the same five objects.
            _fieldlist = new List<CommonDeviceModules.SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cmfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            MelveTro.SNMPChannel.SNMPField inisnmpfield = null;
            MelveTro.SNMPChannel.SNMPField factorysnmpfield = null;
            CommonHelpers.CommandFieldConfig config = null;

            // One SNMPConfig, read from the constructor parameters, is shared by all five fields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //NTP Server IP Address
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("NTP Server IP").SetUnit(string.Empty);
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            // The trailing .0 is the SNMP instance suffix of a scalar object.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.25.1.0", SnmpType.IPAddress, snmpconfig, cmfield.DisplayName);
            NTPServerIP = new SNMPCommandFieldLocal(cmfield, snmpfield);
            _fieldlist.Add(NTPServerIP);

            //NTP Enable
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("NTP Enabled").SetUnit(string.Empty)
                .SetFieldValueConverter(new CommonHelpers.FieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new CommonHelpers.SendValueConverter(BRMF55Parameters.InEnabledDisabledConverter));
            // The enabled flag reads and sends through the same BRMF55Parameters converter.
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.25.2.0", SnmpType.Integer32, snmpconfig, cmfield.DisplayName);
            NTPEnabled = new SNMPCommandFieldLocal(cmfield, snmpfield);
            _fieldlist.Add(NTPEnabled);

            //NTP Sync Interval
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("NTP Sync Interval").SetUnit("s").SetID("NTPSYNCINTERVAL");
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            // Gauge32 is an unsigned 32-bit SNMP type, so the interval cannot be negative.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.25.3.0", SnmpType.Gauge32, snmpconfig, cmfield.DisplayName);
            NTPSyncInterval = new SNMPCommandFieldLocal(cmfield, snmpfield);
            _fieldlist.Add(NTPSyncInterval);

            //NTP Server Timezone
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("NTP Time Offset").SetUnit("h").SetID("NTPTIMEOFFSET");
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            // The offset uses signed Integer32, which allows negative hours.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.25.4.0", SnmpType.Integer32, snmpconfig, cmfield.DisplayName);
            NTPTimeOffset = new SNMPCommandFieldLocal(cmfield, snmpfield);
            _fieldlist.Add(NTPTimeOffset);

            //NTP Sync slave
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("NTP Sync Slave Enabled").SetUnit(string.Empty)
                .SetFieldValueConverter(new CommonHelpers.FieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new CommonHelpers.SendValueConverter(BRMF55Parameters.InEnabledDisabledConverter));
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.25.5.0", SnmpType.Integer32, snmpconfig, cmfield.DisplayName);
            NTPSyncSlaveEnabled = new SNMPCommandFieldLocal(cmfield, snmpfield);
            _fieldlist.Add(NTPSyncSlaveEnabled);
        }

        #region [ISNMPBlock methods]

        /// <summary>
        /// A field adds its initial and factory objects only when they are set. InitFields passes
        /// none here, so the result is the five live objects in field order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fields = new List<object>();

            // The cast assumes every entry is an SNMPCommandFieldLocal, and InitFields adds
            // nothing else.
            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                fields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) { fields.Add(field.SNMPObjectIni); }
                if (field.SNMPObjectFac != null) { fields.Add(field.SNMPObjectFac); }
            }
            return fields;
        }

        /// <summary>
        /// Synchronizes the values of all fields.
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                // The flags pass through unchanged; SyncValues inverts autorefresh before handing
                // it to SetMomValue.
                field.SyncValues(autorefresh, forcerefresh);
            }
            // Returns true even when a field had no live value to copy.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fields = new List<object>();

            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                // A field is skipped only when its ID is exactly the empty string. NTPSYNCINTERVAL
                // and NTPTIMEOFFSET are the IDs set explicitly in InitFields.
                if (field.FieldObject.ID != string.Empty)
                {
                    fields.Add(field.SNMPObject);
                }
            }
            return fields;
        }
        #endregion
    }
}
