/*
 * Exposes a device's general identity and setup values as SNMP-backed fields, plus uplink and
 * downlink frequency ranges derived from them. The constructor builds the fields through
 * InitFields, each pairing a display CommandField with an SNMP object identifier and type.
 * SyncData refreshes every listed field, writes the frequency code and bandwidth back into the
 * shared device parameters, and then derives the two range strings. GetSNMPFields and
 * GetFieldConfig hand the underlying SNMP objects to callers for polling or configuration.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace DEVICE_BRNL13
{
    public class GeneralProperties : DevParamBlock
    {
        /// <summary>
        /// Nine SNMP-backed fields, all created in InitFields and all added to _fieldlist in the
        /// order declared here.
        /// </summary>
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _bandwidth;
        private SNMPCommandField _iden;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;

        /// <summary>
        /// Display-only fields with no SNMP object; they are never added to _fieldlist, so only
        /// SyncData sets their values.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Runs after the base constructor, so the _deviceparameters used by InitFields is
            // already set.
            InitFields(parameters);
        }

        public SNMPCommandField DeviceType
        {
            get { return _deviceType; }
        }

        public SNMPCommandField SerialNumber
        {
            get { return _serialnumber; }
        }

        public SNMPCommandField Version
        {
            get { return _version; }
        }

        public SNMPCommandField ManDate
        {
            get { return _mandate; }
        }

        public SNMPCommandField FreqCode
        {
            get { return _freqcode; }
        }

        public SNMPCommandField BandWidth
        {
            get { return _bandwidth; }
        }

        /// <summary>
        /// Shown to the user as "Remark" with ID "REMARK".
        /// </summary>
        public SNMPCommandField Iden
        {
            get { return _iden; }
        }

        public SNMPCommandField ActUserPrivilege
        {
            get { return _actuserprivilege; }
        }

        public SNMPCommandField FirstTimeSetup
        {
            get { return _firsttimesetup; }
        }

        public CommandField UplinkFreq
        {
            get { return _uplinkfreq; }
        }

        public CommandField _DownlinkFreq
        {
            get { return _downlinkfreq; }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaced on each call rather than appended to, so calling InitFields again cannot
            // leave duplicate fields.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMPConfig is built from the parameters and shared by every SNMP field created
            // below.
            SNMPConfig snmpconf = SNMPConfig.GetConfig(actparameters);

            _uplinkfreq = new CommandField("Uplink:", "", "", "", _deviceparameters);
            _downlinkfreq = new CommandField("Downlink:", "", "", "", _deviceparameters);

            CommandField comfield;
            SNMPChannel.SNMPField snmpfield;

            // Each block below follows the same pattern: a CommandField for display, an SNMPField
            // naming its object identifier, type and display name, then the pair wrapped and added
            // to the list.
            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _deviceType = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(DeviceType);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.3.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _serialnumber = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(SerialNumber);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _version = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(Version);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _mandate = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(ManDate);

            // The IDs "FREQCODE" and "SETBANDWIDTH" are the keys SyncData later uses to write
            // these values into the device parameters.
            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _freqcode = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(FreqCode);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Bandwidth(MHz)").SetID("SETBANDWIDTH"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.7.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _bandwidth = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(BandWidth);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconf, comfield.DisplayName);
            _iden = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(Iden);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("ActUserPriv"), _deviceparameters);
            // Unlike the string fields above, this field and the next are read as Integer32.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconf, comfield.DisplayName);
            _actuserprivilege = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(ActUserPrivilege);

            comfield = new CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters);
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconf, comfield.DisplayName);
            _firsttimesetup = new SNMPCommandField(comfield, snmpfield, null, null, null, null);
            _fieldlist.Add(FirstTimeSetup);
        }


        public override bool IsParameterMismatch()
        {
            // Always reports no mismatch for this block.
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            // For each field the main SNMP object comes first, followed by its Ini and Fac objects
            // when they exist, so the result may hold more entries than FieldList.
            List<object> retval = new List<object>();

            foreach (SNMPCommandField field in FieldList)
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

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Every field must be synced first, because the lines after this loop read the freshly
            // synced MomText values.
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            //push some internal values back
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);
            _deviceparameters.SetValue(_bandwidth.FieldObject.ID, string.Empty, string.Empty, BandWidth.FieldObject.MomText);

            // The lookup throws KeyNotFoundException if the returned dictionary lacks FREQUP1MIN,
            // FREQDOWN1MIN or BANDWIDTH.
            Dictionary<string, double> data = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // Each range runs from the minimum frequency to the minimum plus the bandwidth; with
            // FREQUP1MIN 758 and BANDWIDTH 20 the uplink text is "758 - 778 MHz".
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", data["FREQUP1MIN"], data["FREQUP1MIN"] + data["BANDWIDTH"]));
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", data["FREQDOWN1MIN"], data["FREQDOWN1MIN"] + data["BANDWIDTH"]));
            // Returns true whenever no exception was thrown, whatever the individual field syncs
            // did.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retlist = new List<object>();

            // In config-only mode the Iden field, shown as "Remark", is the only one returned.
            if (onlyconfig)
            {
                retlist.Add(Iden.SNMPObject);
            }
            else
            {
                // The full list has seven descriptive fields; ActUserPrivilege and FirstTimeSetup
                // are left out, even though GetSNMPFields includes them.
                retlist.Add(DeviceType.SNMPObject);
                retlist.Add(SerialNumber.SNMPObject);
                retlist.Add(Version.SNMPObject);
                retlist.Add(ManDate.SNMPObject);
                retlist.Add(FreqCode.SNMPObject);
                retlist.Add(BandWidth.SNMPObject);
                retlist.Add(Iden.SNMPObject);
            }

            return retlist;
        }
    }
}
