using System;
using System.Collections.Generic;

using MelveTro;
using CommonHelpers;
using EllaNix;
using CommonDeviceModules;

using MelveTro.SNMPChannel;
using static MelveTro.SNMPConfig;

namespace DEVICE_BRPL25
{
    /// <summary>
    /// Identity and setup block of the device. It polls its values over SNMP and publishes the
    /// frequency code and bandwidth to the shared device parameters.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _bandwidth;
        private SNMPCommandField _iden;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        public SNMPCommandField DeviceType { get => _deviceType; }
        public SNMPCommandField SerialNumber { get => _serialnumber; }
        public SNMPCommandField Version { get => _version; }
        public SNMPCommandField ManDate { get => _mandate; }
        public SNMPCommandField FreqCode { get => _freqcode; }
        public SNMPCommandField BandWidth { get => _bandwidth; }
        public SNMPCommandField Iden { get => _iden; }
        public SNMPCommandField ActUserPrivilege { get => _actuserprivilege; }
        public SNMPCommandField FirstTimeSetup { get => _firsttimesetup; }
        /// <summary>
        /// Command field with label for uplink frequency
        /// </summary>
        public CommandField UplinkFreq { get => _uplinkfreq; }
        /// <summary>
        /// Command field with label for downlink frequency
        /// </summary>
        public CommandField _DownlinkFreq { get => _downlinkfreq; }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig actconfig;
            CommandField commandfield;
            SNMPField snmpobject;

            // Every SNMP object in this block shares this one connection config.
            actconfig = GetConfig(actparameters);

            // Uplink and downlink are derived from the frequency code in SyncData and have no SNMP
            // object. They stay out of the field list and show "---" until the first sync.
            _uplinkfreq = new CommandField($"Uplink:", "", "", "", _deviceparameters, "---");
            _downlinkfreq = new CommandField($"Downlink:", "", "", "", _deviceparameters, "---");

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _deviceType = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(_deviceType);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.3.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _serialnumber = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(_serialnumber);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _version = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(_version);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _mandate = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(_mandate);

            // The ID set here is the key SyncData uses when publishing this value to the device
            // parameters. Changing it breaks the readers of "FREQCODE".
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _freqcode = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(FreqCode);

            // The ID "SETBANDWIDTH" is the shared key for the bandwidth that SyncData publishes.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Bandwidth(MHz)").SetID("SETBANDWIDTH"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.7.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _bandwidth = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(BandWidth);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, actconfig, commandfield.DisplayName);
            _iden = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(Iden);

            // The privilege and first-time-setup values are in the field list, so they are polled
            // and synced. They are left out of both lists returned by GetFieldConfig.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("ActUserPriv"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, actconfig, commandfield.DisplayName);
            _actuserprivilege = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(ActUserPrivilege);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters);
            snmpobject = new SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", Lextm.SharpSnmpLib.SnmpType.Integer32, actconfig, commandfield.DisplayName);
            _firsttimesetup = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(FirstTimeSetup);
        }

        /// <summary>
        /// This block always reports no parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> snmplist;

            snmplist = new List<object>();

            // Besides the main object, each field contributes its initial-value and factory-value
            // objects when they exist.
            foreach (SNMPCommandField item in FieldList)
            {
                snmplist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    snmplist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    snmplist.Add(item.SNMPObjectFac);
                }
            }

            return snmplist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            Dictionary<string, double> countrycomb;

            // Every field must refresh before the derived values below are computed from
            // FreqCode's current text.
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // Runs after every field has synced, so the shared frequency code and bandwidth are
            // the values just read. They are stored under the IDs "FREQCODE" and "SETBANDWIDTH" so
            // the device's other setting blocks can read them.
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);
            _deviceparameters.SetValue(_bandwidth.FieldObject.ID, string.Empty, string.Empty, BandWidth.FieldObject.MomText);

            // The result is indexed by "FREQUP1MIN", "FREQDOWN1MIN" and "BANDWIDTH". If any of
            // these keys is absent, the Dictionary indexer throws KeyNotFoundException.
            countrycomb = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);

            // The upper bound is the minimum plus the bandwidth. For example, a minimum of 700
            // with a bandwidth of 20 shows "700 - 720 MHz".
            _uplinkfreq.SetMomValue($"{countrycomb["FREQUP1MIN"]} - { countrycomb["FREQUP1MIN"] + countrycomb["BANDWIDTH"]} MHz", false, false, true);
            _downlinkfreq.SetMomValue($"{countrycomb["FREQDOWN1MIN"]} - {countrycomb["FREQDOWN1MIN"] + countrycomb["BANDWIDTH"]} MHz", false, false, true);

            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmplist;

            snmplist = new List<object>();

            // In config-only mode the remark is the only object returned.
            if (onlyconfig)
            {
                snmplist.Add(Iden.SNMPObject);
            }
            else
            {
                snmplist.Add(DeviceType.SNMPObject);
                snmplist.Add(SerialNumber.SNMPObject);
                snmplist.Add(Version.SNMPObject);
                snmplist.Add(ManDate.SNMPObject);
                snmplist.Add(FreqCode.SNMPObject);
                snmplist.Add(BandWidth.SNMPObject);
                snmplist.Add(Iden.SNMPObject);
            }

            return snmplist;
        }

    }
}
