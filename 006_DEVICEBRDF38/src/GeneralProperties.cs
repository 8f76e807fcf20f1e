/*
 * Reads a fixed set of device-information values (type, serial number, version, manufacture date,
 * frequency code, remark, device function and two user/setup values) over SNMP and shows them as
 * command fields. InitFields builds each field with its SNMP binding and puts it in the shared
 * field list. GetFields, GetSNMPFields and GetFieldConfig hand parts of that list to callers.
 * SyncData refreshes every listed field, then turns the frequency code into readable uplink and
 * downlink ranges for four display-only fields that have no SNMP binding.
 */
using System;
using System.Collections.Generic;
using CommonDeviceModules;
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Windows.Controls;
using System.Windows;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Parameter block whose listed fields are all SNMP-backed. The four frequency fields are
    /// filled only by SyncData.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        /// <summary>
        /// Both indices are stored before InitFields runs, so every generated OID is built with the
        /// values passed to the constructor.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// These four frequency fields are never added to _fieldlist, so the SNMP methods and
        /// GetFields never return them.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private CommandField _uplinkfreq2;
        private CommandField _downlinkfreq2;
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _iden;
        private SNMPCommandField _deviceIndex;
        private SNMPCommandField _hardwareVersion;
        private SNMPCommandField _comment;
        private SNMPCommandField _numericID;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;

        /// <summary>
        /// A field initializer runs before the base constructor, so this default is in place until
        /// the constructor replaces it with a non-null oidPreTag.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1, string oidPreTag = null) :
            base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // Another device's subtree (027) where its caller names one.
            _oidPreTag = oidPreTag ?? _oidPreTag;
            // InitFields is called after the prefix and indices are set, because every OID below
            // depends on them.
            InitFields(parameters);
        }

        public CommandField UplinkFreq { get { return _uplinkfreq; } }
        public CommandField DownlinkFreq { get { return _downlinkfreq; } }
        public CommandField UplinkFreq2 { get { return _uplinkfreq2; } }
        public CommandField DownlinkFreq2 { get { return _downlinkfreq2; } }
        public SNMPCommandField DeviceType { get { return _deviceType; } }
        public SNMPCommandField SerialNumber { get { return _serialnumber; } }
        public SNMPCommandField Version { get { return _version; } }
        public SNMPCommandField ManDate { get { return _mandate; } }
        public SNMPCommandField FreqCode { get { return _freqcode; } }
        public SNMPCommandField Iden { get { return _iden; } }
        public SNMPCommandField DeviceIndex { get { return _deviceIndex; } }
        public SNMPCommandField HardwareVersion { get { return _hardwareVersion; } }
        public SNMPCommandField Comment { get { return _comment; } }
        public SNMPCommandField NumericID { get { return _numericID; } }
        public SNMPCommandField ActUserPrivilege { get { return _actuserprivilege; } }
        public SNMPCommandField FirstTimeSetup { get { return _firsttimesetup; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The list is rebuilt from scratch, so calling InitFields again replaces the earlier
            // fields rather than adding duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            CommandField fieldobject;
            SNMPChannel.SNMPField snmpfield;
            CommandFieldConfig cfg;

            // The frequency fields only get a display name here. Their values come from SyncData.
            cfg = new CommandFieldConfig().SetDisplayName("Uplink");
            _uplinkfreq = new CommandField(cfg, _deviceparameters);

            cfg = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(cfg, _deviceparameters);

            cfg = new CommandFieldConfig().SetDisplayName("Uplink 2");
            _uplinkfreq2 = new CommandField(cfg, _deviceparameters);

            cfg = new CommandFieldConfig().SetDisplayName("Downlink 2");
            _downlinkfreq2 = new CommandField(cfg, _deviceparameters);

            cfg = new CommandFieldConfig().SetDisplayName("Device Type");
            // Every SNMP field follows the same pattern: a CommandField for display, an SNMPField
            // bound to an OID below _oidPreTag, then the pair is wrapped in an SNMPCommandField
            // and added to _fieldlist in display order.
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            // Each OID is built below _oidPreTag, and GenerateOid also receives the RF and
            // slave indices.
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.2.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _deviceType = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(DeviceType);

            cfg = new CommandFieldConfig().SetDisplayName("Serial Number");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.3.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(SerialNumber);

            cfg = new CommandFieldConfig().SetDisplayName("Version");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.4.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(Version);

            cfg = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.5.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(ManDate);

            // The ID FREQCODE is the key under which SyncData writes this field's current text
            // into the device parameters.
            cfg = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.6.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _freqcode = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(FreqCode);

            // The field is named _iden but is shown as Remark. Its value passes through
            // TrimEndConverter before display, and it is the one field GetFieldConfig returns in
            // config-only mode.
            cfg = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK").SetFieldValueConverter(BRDFBaseParameters.TrimEndConverter);
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.9.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _iden = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(Iden);

            // This value is read as an Integer32, unlike the string fields above, and
            // InDeviceFunctionConverter turns it into its displayed text.
            cfg = new CommandFieldConfig().SetDisplayName("Device Function").SetFieldValueConverter(BRDFBaseParameters.InDeviceFunctionConverter);
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.4.2.50.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _deviceIndex = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(DeviceIndex);

            cfg = new CommandFieldConfig().SetDisplayName("ActUserPriv");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            // This OID and the next one are fixed absolute strings that do not go through
            // GenerateOid. They ignore _oidPreTag and the RF and slave indices.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _actuserprivilege = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(ActUserPrivilege);

            cfg = new CommandFieldConfig().SetDisplayName("FirstTimeSetup");
            fieldobject = new CommandField(cfg, _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fieldobject.DisplayName, -1, 2, 1500);
            _firsttimesetup = new SNMPCommandField(fieldobject, snmpfield);
            _fieldlist.Add(FirstTimeSetup);
        }

        /// <summary>
        /// Reports no mismatch for any check mode. This block is never flagged by parameter checks.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// Returns the base FieldList as it is, not a copy. This holds only the nine SNMP-backed
        /// fields, never the frequency display fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into one list of SNMP objects, keeping field order, with each main
        /// object placed before its optional Ini and Fac objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                // The Ini and Fac objects are optional per field. Leaving out the nulls keeps the
                // returned list free of empty entries.
                if (field.SNMPObjectIni != null)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }
            }
            return snmpfields;
        }

        /// <summary>
        /// Refreshes all fields, then derives the frequency displays. The frequency code must be
        /// synced first because everything after the loop reads its current text.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            // Publishes the current frequency code under the FREQCODE ID, so other users of the
            // device parameters can read it.
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, String.Empty, String.Empty, FreqCode.FieldObject.MomText);
            

            // The result must contain FREQUP1MIN, FREQDOWN1MIN and BANDWIDTH, because the next
            // lines read them with the indexer and a missing key throws.
            Dictionary<string, Double> freqgroup = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // Each range runs from the minimum to the minimum plus the bandwidth. For example,
            // FREQUP1MIN 806 with BANDWIDTH 18 gives "806 - 824 MHz".
            _uplinkfreq.SetMomValue(String.Format("{0} - {1} MHz", freqgroup["FREQUP1MIN"], (freqgroup["FREQUP1MIN"] + freqgroup["BANDWIDTH"])), false, false, true);
            _downlinkfreq.SetMomValue(String.Format("{0} - {1} MHz", freqgroup["FREQDOWN1MIN"], (freqgroup["FREQDOWN1MIN"] + freqgroup["BANDWIDTH"])), false, false, true);
            // The key FREQUP2MIN alone decides whether a second band exists. When it does,
            // FREQDOWN2MIN and BANDWIDTH2 must also be present.
            Boolean frequency2Available = freqgroup.ContainsKey("FREQUP2MIN");
            // The second-band fields are hidden rather than cleared when there is no second band,
            // so any earlier second-band text stays in them while collapsed.
            _uplinkfreq2.ControlVisible = frequency2Available ? Visibility.Visible : Visibility.Collapsed;
            _downlinkfreq2.ControlVisible = frequency2Available ? Visibility.Visible : Visibility.Collapsed;

            if (frequency2Available)
            {
                _uplinkfreq2.SetMomValue(String.Format("{0} - {1} MHz", freqgroup["FREQUP2MIN"], (freqgroup["FREQUP2MIN"] + freqgroup["BANDWIDTH2"])), false, false, true);
                _downlinkfreq2.SetMomValue(String.Format("{0} - {1} MHz", freqgroup["FREQDOWN2MIN"], (freqgroup["FREQDOWN2MIN"] + freqgroup["BANDWIDTH2"])), false, false, true);

                // With two bands shown, the first pair is renamed with a "1" so the four rows can
                // be told apart.
                _uplinkfreq.DisplayName = "Uplink 1";
                _downlinkfreq.DisplayName = "Downlink 1";

                _uplinkfreq2.DisplayName = "Uplink 2";
                _downlinkfreq2.DisplayName = "Downlink 2";
            }
            else
            {
                // Restores the plain names when a code with two bands is followed by one with a
                // single band.
                _uplinkfreq.DisplayName = "Uplink";
                _downlinkfreq.DisplayName = "Downlink";
            }

            // Always reports success once the code has run through. A failure shows up only as an
            // exception, for example from a missing dictionary key.
            return true;
        }

        /// <summary>
        /// The superuser flag has no effect here. Only onlyconfig changes which SNMP objects are
        /// returned.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> configFields = new List<object>();
            // In config-only mode only the Remark object is returned. Otherwise the six identity
            // fields are returned in display order, and the device function, privilege and setup
            // fields are left out.
            if (onlyconfig)
            {
                configFields.Add(Iden.SNMPObject);
            }
            else
            {
                configFields.Add(DeviceType.SNMPObject);
                configFields.Add(SerialNumber.SNMPObject);
                configFields.Add(Version.SNMPObject);
                configFields.Add(ManDate.SNMPObject);
                configFields.Add(FreqCode.SNMPObject);
                configFields.Add(Iden.SNMPObject);
            }
            return configFields;
        }
    }
}
