/*
 * Builds the general identity block of one amplifier as SNMP-backed fields and keeps two derived
 * frequency-range fields in step with them. The constructor stores the rf, slave and amp indices
 * and then runs InitFields. InitFields creates each field from a display name and from an OID
 * template resolved by HelperClass.GenerateOid against _oidPreTag and those indices. It passes
 * each the shared SNMP config and appends it to _fieldlist. SyncData refreshes the listed fields,
 * copies three values into the device parameters and turns the frequency code into uplink and
 * downlink text, while GetSNMPFields and GetFieldConfig hand out the underlying SNMP objects.
 */
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    public class GeneralProperties : DevParamBlock
    {
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _softwareversion;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _iden;
        private SNMPCommandField _hardwareVersion;
        private SNMPCommandField _name;
        private SNMPCommandField _userMuteStatus;
        private SNMPCommandField _trapIdentifier;
        private SNMPCommandField _rackID;
        private SNMPCommandField _rackName;
        /// <summary>
        /// Display-only fields with no SNMP object; they are never added to _fieldlist, and
        /// SyncData is the only place that writes their values, from the frequency code.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private SNMPCommandField _optionsBit;
        /// <summary>
        /// These indices go with each OID template to HelperClass.GenerateOid and default to 1; the
        /// OID strings are computed once in InitFields, so changing these fields afterwards does
        /// not move any existing OID.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;
        protected int _ampIndex;
        /// <summary>
        /// Prefix handed to GenerateOid together with every template; each template in InitFields
        /// begins with this same prefix.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public GeneralProperties(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            this._rfIndex = rfIndex;
            this._slaveIndex = slaveIndex;
            this._ampIndex = ampIndex;
            // Runs only after the three indices are stored, because every OID built in InitFields
            // reads them.
            this.InitFields(parameters);
        }

        public SNMPCommandField DeviceType { get { return this._deviceType; } }

        public SNMPCommandField SerialNumber { get { return this._serialnumber; } }

        public SNMPCommandField SoftwareVersion { get { return this._softwareversion; } }

        public SNMPCommandField ManDate { get { return this._mandate; } }

        public SNMPCommandField FreqCode { get { return this._freqcode; } }

        public SNMPCommandField Iden { get { return this._iden; } }

        public SNMPCommandField HardwareVersion { get { return this._hardwareVersion; } }

        public SNMPCommandField Name { get { return this._name; } }

        public SNMPCommandField UserMuteStatus { get { return this._userMuteStatus; } }

        public SNMPCommandField TrapIdentifier { get { return this._trapIdentifier; } }

        public SNMPCommandField RackID { get { return this._rackID; } }

        public SNMPCommandField RackName { get { return this._rackName; } }

        public CommandField UplinkFreq { get { return this._uplinkfreq; } }

        public CommandField DownlinkFreq { get { return this._downlinkfreq; } }

        public SNMPCommandField OptionsBit { get { return this._optionsBit; } }

        /// <summary>
        /// Reads _deviceparameters, which is passed to every CommandField, and the indices set by
        /// the constructor.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list on each call, so calling InitFields again replaces the fields rather than
            // adding duplicates; the order of the Add calls below fixes the order of this list.
            this._fieldlist = new List<SNMPCommandField>();
            // One SNMP config, taken from the same parameter dictionary the base constructor
            // receives, is shared by every SNMPField built below.
            var snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            var commandConfig = new CommandFieldConfig();
            var basecommand = new CommandField(null, null, string.Empty);

            // Unlike the SNMP-backed fields, which get "---" as the third CommandField argument,
            // the two frequency fields get an empty string.
            commandConfig = new CommandFieldConfig().SetDisplayName("Downlink");
            this._downlinkfreq = new CommandField(commandConfig, this._deviceparameters, string.Empty);

            commandConfig = new CommandFieldConfig().SetDisplayName("Uplink");
            this._uplinkfreq = new CommandField(commandConfig, this._deviceparameters, string.Empty);

            commandConfig = new CommandFieldConfig().SetDisplayName("Device Type");
            // Each SNMP-backed field follows the same pattern: a CommandField built from its
            // config, an SNMPField whose OID comes from GenerateOid and whose name is the display
            // name, and an SNMPCommandField wrapping both.
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            MelveTro.SNMPChannel.SNMPField snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.11.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._deviceType = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(DeviceType);

            commandConfig = new CommandFieldConfig().SetDisplayName("Serial Number");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.12.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._serialnumber = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(SerialNumber);

            // The ID set here is the key SyncData uses when copying the firmware text into the
            // device parameters; HW_VERSION and FREQCODE play the same role, while REMARK is set
            // but not copied by SyncData.
            commandConfig = new CommandFieldConfig().SetDisplayName("Firmware Version").SetID("FW_VERSION");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.14.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._softwareversion = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(SoftwareVersion);

            commandConfig = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.15.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._mandate = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(ManDate);

            commandConfig = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.7.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._freqcode = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(FreqCode);

            // Stored as _iden and exposed as Iden, this is the only field GetFieldConfig returns
            // when onlyconfig is true.
            commandConfig = new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject =
                new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.19.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._iden = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(Iden);

            commandConfig = new CommandFieldConfig().SetDisplayName("Hardware Version").SetID("HW_VERSION");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.13.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._hardwareVersion = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(HardwareVersion);

            commandConfig = new CommandFieldConfig().SetDisplayName("Name");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.10.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._name = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(Name);

            commandConfig = new CommandFieldConfig().SetDisplayName("User Mute Status");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            // User Mute Status, Trap Identifier and Rack ID pass 2 as the second SNMPField
            // argument, where every other field passes 4.
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.20.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, snmpconfig, basecommand.DisplayName);
            this._userMuteStatus = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(UserMuteStatus);

            commandConfig = new CommandFieldConfig().SetDisplayName("Trap Identifier");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.40.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, snmpconfig, basecommand.DisplayName);
            this._trapIdentifier = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(TrapIdentifier);

            commandConfig = new CommandFieldConfig().SetDisplayName("Rack ID");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.40.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, snmpconfig, basecommand.DisplayName);
            this._rackID = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(RackID);

            commandConfig = new CommandFieldConfig().SetDisplayName("Rack Name");
            basecommand = new CommandField(commandConfig, this._deviceparameters, "---");
            snmpobject = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.50.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, snmpconfig, basecommand.DisplayName);
            this._rackName = new SNMPCommandField(basecommand, snmpobject);
            this._fieldlist.Add(RackName);
        }

        /// <summary>
        /// Always reports that this block has no parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// InitFields fills _fieldlist only with the SNMP-backed fields, so the uplink and downlink
        /// fields are not among them.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            // Each field contributes its main SNMP object, then its Ini and Fac objects only when
            // they are not null. With the 12 fields InitFields adds and none of the optional
            // objects, the list holds 12 entries.
            List<object> returnlist = new List<object>();
            foreach (SNMPCommandField fld in this.FieldList)
            {
                returnlist.Add(fld.SNMPObject);
                if (fld.SNMPObjectIni != null)
                    returnlist.Add(fld.SNMPObjectIni);
                if (fld.SNMPObjectFac != null)
                    returnlist.Add(fld.SNMPObjectFac);
            }
            return returnlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Values are synced first so that the MomText read below is the newly transferred
            // text; doing the copies before this loop would push the previous values.
            foreach (SNMPCommandField fld in this.FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
            // Each SetValue is keyed by the ID given in InitFields, receives the field's current
            // text as its last argument, and gets empty strings for the two middle arguments.
            this._deviceparameters.SetValue(this._hardwareVersion.FieldObject.ID, string.Empty, string.Empty, HardwareVersion.FieldObject.MomText);
            this._deviceparameters.SetValue(this._softwareversion.FieldObject.ID, string.Empty, string.Empty, SoftwareVersion.FieldObject.MomText);
            this._deviceparameters.SetValue(this._freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);

            // The frequency code text is parsed into named numbers; a result lacking FREQUP1MIN,
            // FREQDOWN1MIN or BANDWIDTH makes the dictionary indexer below throw
            // KeyNotFoundException.
            Dictionary<string, double> values = HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText);
            // Each range prints its lower bound and that bound plus BANDWIDTH; for example,
            // FREQUP1MIN 880 and BANDWIDTH 35 give "880 - 915 MHz".
            this._uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", values["FREQUP1MIN"], (values["FREQUP1MIN"] + values["BANDWIDTH"])));
            this._downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", values["FREQDOWN1MIN"], (values["FREQDOWN1MIN"] + values["BANDWIDTH"])));
            // Returns true whatever the fields report, since no result of SyncValues is checked.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> returnlist = new List<object>();
            // Without onlyconfig, nine SNMP objects are returned in this fixed order, leaving out
            // User Mute Status, Trap Identifier and Rack Name.
            if (!onlyconfig)
            {
                returnlist.Add(this.DeviceType.SNMPObject);
                returnlist.Add(this.SerialNumber.SNMPObject);
                returnlist.Add(this.SoftwareVersion.SNMPObject);
                returnlist.Add(this.ManDate.SNMPObject);
                returnlist.Add(this.FreqCode.SNMPObject);
                returnlist.Add(this.Iden.SNMPObject);
                returnlist.Add(this.HardwareVersion.SNMPObject);
                returnlist.Add(this.Name.SNMPObject);
                returnlist.Add(this.RackID.SNMPObject);
            }
            else
            {
                returnlist.Add(this.Iden.SNMPObject);
            }
            return returnlist;
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
        }
    }
}
