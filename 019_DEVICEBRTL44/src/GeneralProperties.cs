/*
 * Defines a block of general unit information: device type, serial number, software and hardware
 * version, manufacturing date, frequency code, bandwidth, a remark, the active user privilege and
 * a first-time-setup flag, each read through its own SNMP object. InitFields builds these ten
 * SNMPCommandFields into _fieldlist. It also builds two plain CommandFields for the uplink and
 * downlink ranges, which have no SNMP object. SyncData refreshes every listed field, copies the
 * hardware version and frequency code into the device parameters under their IDs, and turns the
 * frequency code into the two displayed frequency ranges. GetFieldConfig selects which SNMP
 * objects it returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro; //SNMPConfig , ConfigCollection
using EllaNix; //EllaNix
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Az adóegység általános paramétereivel kapcsolatos műveletek.
    /// Generates the blocks of the device, and retreives all 
    /// the properties of the block.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {

        /// <summary>
        /// InitFields adds each SNMP-backed field to _fieldlist; _iden holds the field displayed as
        /// Remark with ID REMARK.
        /// </summary>
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;
        private SNMPCommandField _hardwareVersion;
        private SNMPCommandField _bandwidth;
        private SNMPCommandField _iden;
        private SNMPCommandField _actuserprivilege;
        private SNMPCommandField _firsttimesetup;
        /// <summary>
        /// Uplink and downlink are plain CommandFields outside _fieldlist, so the sync loop,
        /// GetFields and GetSNMPFields never touch them; their text comes only from the frequency
        /// code in SyncData.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // InitFields gives the CommandFields _deviceparameters, and SyncData later writes
            // through the same object.
            InitFields(parameters);
        }

        // Properties
        public SNMPCommandField DeviceType { get { return _deviceType; } }
        public SNMPCommandField SerialNumber { get { return _serialnumber; } }
        public SNMPCommandField Version { get { return _version; } }
        public SNMPCommandField ManDate { get { return _mandate; } }
        public SNMPCommandField FreqCode { get { return _freqcode; } }
        public SNMPCommandField HardwareVersion { get { return _hardwareVersion; } }
        public SNMPCommandField BandWidth { get { return _bandwidth; } }
        public SNMPCommandField Iden { get { return _iden; } }
        public SNMPCommandField ActUserPrivilege { get { return _actuserprivilege; } }
        public SNMPCommandField FirstTimeSetup { get { return _firsttimesetup; } }
        public CommandField UplinkFreq { get { return _uplinkfreq; } }
        public CommandField _DownlinkFreq { get { return _downlinkfreq; } }


        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig cfg = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField sf;
            cfg = SNMPConfig.GetConfig(actparameters);

            // Built with a visible label and a placeholder value; they get real text only once
            // SyncData has parsed a frequency code.
            _uplinkfreq = new CommonHelpers.CommandField("Uplink:", "", "", "", _deviceparameters, "---", Visibility.Visible);
            _downlinkfreq = new CommonHelpers.CommandField("Downlink:", "", "", "", _deviceparameters, "---", Visibility.Visible);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _deviceType = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.DeviceType);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.3.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _serialnumber = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.SerialNumber);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _version = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.Version);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.5.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _mandate = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.ManDate);

            // SyncData uses the FREQCODE and HW_VERSION IDs set here as keys into
            // _deviceparameters, so renaming them changes where those values are stored.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _freqcode = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.FreqCode);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Bandwidth(MHz)"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.7.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _bandwidth = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.BandWidth);

            // The Remark field is the only one GetFieldConfig returns when onlyconfig is set.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _iden = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.Iden);

            // Hardware version is added to _fieldlist, so it is synced, but GetFieldConfig never
            // lists it; its value reaches the device parameters only in SyncData.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("HW. Version").SetID("HW_VERSION"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.25.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _hardwareVersion = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.HardwareVersion);

            // These two Integer32 fields, unlike the OctetString fields above, are synced and
            // returned by GetSNMPFields but left out of GetFieldConfig.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("ActUserPriv"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", Lextm.SharpSnmpLib.SnmpType.Integer32, cfg, cf.DisplayName);
            _actuserprivilege = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.ActUserPrivilege);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", Lextm.SharpSnmpLib.SnmpType.Integer32, cfg, cf.DisplayName);
            _firsttimesetup = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(this.FirstTimeSetup);

        }


        #region Overide and helper methods
        /// <summary>
        /// Megvizsgálja az eszközről leolvasott távoli paraméterek és a beállított értékek eltérésének meglétét
        /// </summary>
        public override bool IsParameterMismatch()
        {
            // Reports no mismatch for this block in every case, so this block never signals a
            // parameter mismatch.
            return false;
        }

        /// <summary>
        /// Visszadja a blokkhoz tartozó CommandField/SNMPCommandField típusú objektumokat
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {

            // Returns FieldList as it is, holding the ten SNMP-backed fields but not the uplink
            // and downlink fields.
            return this.FieldList;
        }


        /// <summary>
        /// Visszaadja a blokk SNMPcommandField típusú objektumaiban tárolt SNMPField-eket listában
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            // For each field: main SNMPObject, then the Ini and Fac objects when non-null, so ten
            // fields yield between 10 and 30 entries.
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmpfields.Add(scf.SNMPObject);
                // Deviceconfig-al használjuk
                if (scf.SNMPObjectIni != null)
                {
                    snmpfields.Add(scf.SNMPObjectIni);
                }
                // Devicecofig-al használjuk
                if (scf.SNMPObjectFac != null)
                {
                    snmpfields.Add(scf.SNMPObjectFac);
                }
            }

            return snmpfields;
        }
        /// <summary>
        /// Visszaadja a blokk SNMPcommandField típusú objektumaiban tárolt SNMPField-eket listában
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            // Same walk as above, but each flag gates its extra object: with IsFactory false and
            // IsIni true, a field adds its SNMPObject and, if set, its Ini object only. The main
            // object is added in every case.
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmpfields.Add(scf.SNMPObject);
                // Deviceconfig-al használjuk
                if (scf.SNMPObjectIni != null && IsIni)
                {
                    snmpfields.Add(scf.SNMPObjectIni);
                }
                // Devicecofig-al használjuk
                if (scf.SNMPObjectFac != null && IsFactory)
                {
                    snmpfields.Add(scf.SNMPObjectFac);
                }
            }

            return snmpfields;
        }

        /// <summary>
        /// Paraméter objektum módosult információiból frissíti az SNMP command field-beket.
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields sync first, so the MomText values read below are the freshly updated ones;
            // reversing the order would copy old text into the device parameters and frequency
            // labels.
            foreach (SNMPCommandField scf in this.FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            // SyncData
            this._deviceparameters.SetValue(this._hardwareVersion.FieldObject.ID, string.Empty, string.Empty, this.HardwareVersion.FieldObject.MomText);
            // This call and the one above store the frequency code and hardware version in the
            // shared device parameters under the IDs set in InitFields, with the two middle
            // arguments left empty.
            this._deviceparameters.SetValue(this._freqcode.FieldObject.ID, string.Empty, string.Empty, this.FreqCode.FieldObject.MomText);
            Dictionary<string, double> val;
            // ProcessCountryCode turns the frequency code text into named numbers; the indexers
            // below throw KeyNotFoundException if FREQUP1MIN, FREQDOWN1MIN or BANDWIDTH is missing
            // from the returned dictionary.
            val = HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText);
            // Each range runs from the start value to start plus bandwidth: with FREQUP1MIN 410
            // and BANDWIDTH 5 the uplink label reads "410 - 415 MHz"; the downlink label is built
            // the same way from FREQDOWN1MIN.
            this._uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", val["FREQUP1MIN"], val["FREQUP1MIN"] + val["BANDWIDTH"]));
            this._downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", val["FREQDOWN1MIN"], val["FREQDOWN1MIN"] + val["BANDWIDTH"]));
            // Returns true in every case, whether or not any value changed.
            return true;

        }

        /// <summary>
        /// A frontendhez szükséges felépítését adja vissza a blokknak. Alap kiíratja mindegyiket sorban egy gridben.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            // onlyconfig narrows the result to the Remark object; otherwise seven identity fields
            // are returned in display order, leaving out hardware version, user privilege and
            // first-time setup.
            if (onlyconfig)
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
                ret.Add(this.BandWidth.SNMPObject);
                ret.Add(this.Iden.SNMPObject);
               
            }
            return ret;
        }



        #endregion
    }
}
