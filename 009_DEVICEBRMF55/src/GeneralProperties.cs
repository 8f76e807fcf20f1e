/*
 * Collects the device's identity data (type, serial number, firmware and hardware version,
 * manufacturing date, frequency code, remark, user privilege and first-time-setup flag) as
 * SNMP-backed fields, plus two local fields for the uplink and downlink frequency ranges.
 * InitFields builds the SNMP fields into _fieldlist; the two frequency fields stay outside that
 * list and are never read over SNMP. SyncData first refreshes every listed field, then copies both
 * version texts into the device parameters and derives both frequency ranges from the frequency
 * code. IsParameterMismatch checks only the remark, and GetFieldConfig offers either the remark
 * alone or six identity fields.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// Parameter BLock for the general device properties.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
        /// <summary>
        /// Uplink and downlink are plain CommandFields without an SNMP object; their text is
        /// computed in SyncData from FreqCode.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;
        private SNMPCommandFieldLocal _deviceType;
        private SNMPCommandFieldLocal _serialnumber;
        private SNMPCommandFieldLocal _version;
        private SNMPCommandFieldLocal _mandate;
        private SNMPCommandFieldLocal _freqcode;
        private SNMPCommandFieldLocal _iden;
        private SNMPCommandFieldLocal _hardwareVersion;
        private SNMPCommandFieldLocal _comment;
        private SNMPCommandFieldLocal _numericID;
        private SNMPCommandFieldLocal _actuserprivilege;
        private SNMPCommandFieldLocal _firsttimesetup;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="deviceparameters"></param>
        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            // The properties return null until this call has built the fields.
            InitFields(parameters);
        }

        /// <summary>
        /// Gets Uplink field
        /// </summary>
        public CommandField UplinkFreq
        {
            get
            {
                return _uplinkfreq;
            }
        }

        /// <summary>
        /// Gets Downlink field
        /// </summary>
        public CommandField DownlinkFreq
        {
            get
            {
                return _downlinkfreq;
            }
        }

        /// <summary>
        /// Gets the device type field.
        /// </summary>
        public SNMPCommandFieldLocal DeviceType
        {
            get
            {
                return _deviceType;
            }
        }

        /// <summary>
        /// Gets the serial number field.
        /// </summary>
        public SNMPCommandFieldLocal SerialNumber
        {
            get
            {
                return _serialnumber;
            }
        }

        /// <summary>
        /// Gets the software version field.
        /// </summary>
        public SNMPCommandFieldLocal Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Gets the manufacturing date field.
        /// </summary>
        public SNMPCommandFieldLocal ManDate
        {
            get
            {
                return _mandate;
            }
        }

        /// <summary>
        /// Gets the frequency code field.
        /// </summary>
        public SNMPCommandFieldLocal FreqCode
        {
            get
            {
                return _freqcode;
            }
        }

        /// <summary>
        /// Gets the remarks field.
        /// </summary>
        public SNMPCommandFieldLocal Iden
        {
            get
            {
                return _iden;
            }
        }


        /// <summary>
        /// Gets the hardware version field
        /// </summary>
        public SNMPCommandFieldLocal HardwareVersion
        {
            get
            {
                return _hardwareVersion;
            }
        }

        /// <summary>
        /// Gets the comment field.
        /// </summary>
        public SNMPCommandFieldLocal Comment
        {
            get
            {
                return _comment;
            }
        }

        /// <summary>
        /// Getes the numeric ID field.
        /// </summary>
        public SNMPCommandFieldLocal NumericID
        {
            get
            {
                return _numericID;
            }
        }

        /// <summary>
        /// Gets the act user privilege field
        /// </summary>
        public SNMPCommandFieldLocal ActUserPrivilege
        {
            get
            {
                return _actuserprivilege;
            }
        }

        /// <summary>
        /// Gets the first time setup trigger.
        /// </summary>
        public SNMPCommandFieldLocal FirstTimeSetup
        {
            get
            {
                return _firsttimesetup;
            }
        }


        /// <summary>
        /// Initilaze command fields.
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Only the fields added below take part in SyncData's loop, GetSNMPFields and the
            // inherited list handling.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig conf = null;
            CommandField cmdfield = null;
            CommandFieldConfig cmdfieldconfig = null;
            SNMPChannel.SNMPField snmpfield = null;

            // All SNMP objects of this block share this one config built from the parameter
            // dictionary.
            conf = SNMPConfig.GetConfig(actparameters);

            //BRMF55 Parameter SNMP Initializations
            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Uplink");
            // Starts with empty text instead of '---' and is never added to _fieldlist, so the
            // per-field sync loop and GetSNMPFields skip it.
            _uplinkfreq = new CommandField(cmdfieldconfig, this._deviceparameters, string.Empty);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(cmdfieldconfig, this._deviceparameters, string.Empty);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Device Type");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // Device type, serial number, both versions, date, frequency code and remark are all
            // read as OctetString text.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.2.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1,2, 1500);
            _deviceType = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DeviceType);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Serial Number");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.3.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _serialnumber = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SerialNumber);

            cmdfieldconfig = new CommandFieldConfig();
            // Only Version, Frequency Code, Remark and Hardware version get an ID; SyncData uses
            // the IDs of the two version fields as keys when writing into the device parameters.
            cmdfieldconfig.SetDisplayName("Version").SetID("FIRMWARE VERSION");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.4.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _version = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Version);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Manufact. Date");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.5.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _mandate = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ManDate);

            cmdfieldconfig = new CommandFieldConfig();
            // The text of this field is the input from which SyncData derives the uplink and
            // downlink ranges.
            cmdfieldconfig.SetDisplayName("Frequency Code").SetID("FREQCODE");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.6.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _freqcode = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FreqCode);

            cmdfieldconfig = new CommandFieldConfig();
            // Stored in _iden and exposed as Iden; this remark is the one field
            // IsParameterMismatch checks and the one GetFieldConfig returns when onlyconfig is
            // true.
            cmdfieldconfig.SetDisplayName("Remark").SetID("REMARK");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.1.9.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _iden = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Iden);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("ActUserPriv");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // User privilege and the first-time-setup flag are Integer32 values; they are synced
            // with the rest but left out of GetFieldConfig and IsParameterMismatch.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", SnmpType.Integer32, conf, cmdfield.DisplayName, -1, 2, 1500);
            _actuserprivilege = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ActUserPrivilege);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("FirstTimeSetup");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", SnmpType.Integer32, conf, cmdfield.DisplayName, -1, 2, 1500);
            _firsttimesetup = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FirstTimeSetup);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Hardware version").SetID("HARDWARE VERSION");
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // Added last, so it is synced after all other fields; GetFieldConfig never includes
            // it.
            snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.1.25.0", SnmpType.OctetString,conf, cmdfield.DisplayName, -1, 2, 1500);
            _hardwareVersion = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(HardwareVersion);
        }

        /// <summary>
        /// Checks the parameter mismatch between the device and the target definition.
        /// </summary>
        /// <param name="checkMode"></param>
        /// <returns></returns>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            // Only the remark goes into the list, so the result of base.ValidatParameters for this
            // one-element list and checkMode is returned as is, and no other identity value can
            // cause a mismatch.
            List<SNMPCommandField> fieldstocheck = new List<SNMPCommandField>();
            fieldstocheck.Add(this.Iden);

            return (base.ValidatParameters(fieldstocheck, checkMode));
        }

        /// <summary>
        /// Gets the list of SNMP fields used for communication.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            // Collects, per field in list order, the main SNMP object followed by its Ini and Fac
            // objects when those are not null; the two frequency fields are not in the list and
            // never appear.
            List<object> getsnmpfields = new List<object>();
            foreach (SNMPCommandFieldLocal snmpcfield in this.FieldList)
            {
                getsnmpfields.Add(snmpcfield.SNMPObject);
                if (snmpcfield.SNMPObjectIni != null) getsnmpfields.Add(snmpcfield.SNMPObjectIni);
                if (snmpcfield.SNMPObjectFac != null) getsnmpfields.Add(snmpcfield.SNMPObjectFac);
            }
            return getsnmpfields;
        }


        /// <summary>
        /// Syncronizes the data 
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // The fields must be synced first, because the steps below read MomText of Version,
            // HardwareVersion and FreqCode and would otherwise use the previous values.
            foreach (SNMPCommandFieldLocal snmpcfield in this.FieldList)
            {
                snmpcfield.SyncValues(autorefresh, forcerefresh);
            }

            //Write symbol of version into the device protocol
            _deviceparameters.SetValue(_version.FieldObject.ID, string.Empty, string.Empty, Version.FieldObject.MomText);
            _deviceparameters.SetValue(_hardwareVersion.FieldObject.ID, string.Empty, string.Empty, HardwareVersion.FieldObject.MomText);

            // ProcessCountryCode turns the frequency code text into a lookup, which must hold
            // FREQUP1MIN, FREQDOWN1MIN and BANDWIDTH for the indexing below.
            var returndate = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            // Both ranges are written as '<min> - <min + BANDWIDTH> MHz' with the same bandwidth
            // for uplink and downlink; SetMomValue fills these fields directly because they have
            // no SNMP object.
            _uplinkfreq.SetMomValue($"{returndate["FREQUP1MIN"]} - {returndate["FREQUP1MIN"] + returndate["BANDWIDTH"]} MHz", false, false, true);
            _downlinkfreq.SetMomValue($"{returndate["FREQDOWN1MIN"]} - {returndate["FREQDOWN1MIN"] + returndate["BANDWIDTH"]} MHz", false, false, true);

            // The block always reports true, whatever the individual field syncs produced.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            // With onlyconfig only the remark is offered; otherwise device type, serial number,
            // version, manufacturing date, frequency code and remark are returned in that order,
            // user privilege, first-time setup and hardware version appear in neither case, and
            // superuser is not consulted.
            if (onlyconfig == true)
            {
                ret.Add(this.Iden.SNMPObject);
            }
            else
            {
                ret.Add(this.DeviceType.SNMPObject);
                ret.Add(this.SerialNumber.SNMPObject);
                ret.Add(this.Version.SNMPObject);
                ret.Add(this.ManDate.SNMPObject);
                ret.Add(this.FreqCode.SNMPObject);
                ret.Add(this.Iden.SNMPObject);
            }

            return ret;
        }
    }
}
