/*
 * Holds a device's factory settings as SNMP-backed fields and translates the FEAT integer into a
 * list of named on/off feature options. The constructor builds the fields in InitFields first,
 * then the option list in InitFeat, so later members can rely on both existing. Most fields are
 * added to _fieldlist, and GetSNMPFields and SyncData walk FieldList; the bandwidth and
 * duplex-distance fields are created but not added. RefreshFEAT copies the device's FEAT value
 * into the options, and SetFeat encodes the options back into a FEAT command value.
 */
using MelveTro;
using EllaNix;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using DEVICE_BRNL13.BRTS28.ParameterBlocks;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// Device factory data
    /// </summary>
    public class FactoryData : DevParamBlock
    {
        protected bool _doCompensate12V;
        protected bool _doCompensate48V;
        protected bool _doCompensate48VPwrMgr;
        /// <summary>
        /// One item per FEAT bit, in bit order. InitFeat fills it once, RefreshFEAT updates
        /// IsInstalled in place, and SetFeat reads IsInstalled back.
        /// </summary>
        private List<FactoryOptItem> _featoptions;

        /// <summary>
        /// Feature bitmask field, typed Integer32 on the SNMP side; its text value is what
        /// RefreshFEAT parses and SetFeat writes.
        /// </summary>
        private SNMPCommandFieldLocal _feat;
        private SNMPCommandFieldLocal _factorybandwidth;
        private SNMPCommandFieldLocal _factoryduplexdistance;
        private SNMPCommandFieldLocal _factoryserial;
        private SNMPCommandFieldLocal _factorymandate;
        private SNMPCommandFieldLocal _factoryfreq;

        private SNMPCommandFieldLocal _sensorZeroCurrentOffset;
        private SNMPCommandFieldLocal _sensorSensitivity;
        private SNMPCommandFieldLocal _nominalSupplyVoltage;
        private SNMPCommandFieldLocal _voltageCorrectionA;
        private SNMPCommandFieldLocal _voltageCorrectionB;
        private SNMPCommandFieldLocal _supplyVoltageA;
        private SNMPCommandFieldLocal _supplyVoltageB;

        /// <summary>
        /// InitFields runs after the base constructor, so it reads _deviceparameters as the base
        /// left it. InitFeat must have run before RefreshFEAT or SetFeat, both of which read
        /// _featoptions.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            InitFeat();
        }

        /// <summary>
        /// Returns the live list, not a copy, so IsInstalled changes made through it are exactly
        /// what SetFeat encodes.
        /// </summary>
        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }

        public SNMPCommandFieldLocal FEAT
        {
            get { return _feat; }
        }

        public SNMPCommandFieldLocal FactoryBandwidth
        {
            get { return _factorybandwidth; }
        }

        public SNMPCommandFieldLocal FactoryDuplexDistance
        {
            get { return _factoryduplexdistance; }
        }

        public SNMPCommandFieldLocal FactorySerial
        {
            get { return _factoryserial; }
        }

        public SNMPCommandFieldLocal FactoryManDate
        {
            get { return _factorymandate; }
        }

        public SNMPCommandFieldLocal FactoryFreq
        {
            get { return _factoryfreq; }
        }

        public SNMPCommandFieldLocal SensorZeroCurrentOffset
        {
            get { return _sensorZeroCurrentOffset; }
        }

        public SNMPCommandFieldLocal SensorSensitivity
        {
            get { return _sensorSensitivity; }
        }

        public SNMPCommandFieldLocal NominalSupplyVoltage
        {
            get { return _nominalSupplyVoltage; }
        }

        public SNMPCommandFieldLocal VoltageCorrectionA
        {
            get { return _voltageCorrectionA; }
        }

        public SNMPCommandFieldLocal VoltageCorrectionB
        {
            get { return _voltageCorrectionB; }
        }

        public SNMPCommandFieldLocal SupplyVoltageA
        {
            get { return _supplyVoltageA; }
        }

        public SNMPCommandFieldLocal SupplyVoltageB
        {
            get { return _supplyVoltageB; }
        }

        /// <summary>
        /// OptionIndex is the bit position inside the FEAT integer. The list has 31 items covering
        /// bits 0 to 12 and 14 to 31; no item carries index 13.
        /// </summary>
        private void InitFeat()
        {
            _featoptions = new List<FactoryOptItem>();
            _featoptions.Add(new FactoryOptItem("Dry Contact", 0));
            _featoptions.Add(new FactoryOptItem("Reserved(always 0)", 1));
            _featoptions.Add(new FactoryOptItem("Fan", 2));
            _featoptions.Add(new FactoryOptItem("Ext. Alarm", 3));
            _featoptions.Add(new FactoryOptItem("GSM modem", 4));
            _featoptions.Add(new FactoryOptItem("Digit KF", 5));
            _featoptions.Add(new FactoryOptItem("Tamper", 6));
            _featoptions.Add(new FactoryOptItem("Dry contact(extended)", 7));
            _featoptions.Add(new FactoryOptItem("Turbo attenuator", 8));
            _featoptions.Add(new FactoryOptItem("Adaptive gain", 9));
            _featoptions.Add(new FactoryOptItem("Mute", 10));
            _featoptions.Add(new FactoryOptItem("Ethernet interface", 11));
            _featoptions.Add(new FactoryOptItem("Serial interface", 12));
            _featoptions.Add(new FactoryOptItem("Error log", 14));
            _featoptions.Add(new FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));
            _featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new FactoryOptItem("Redundant Power Supply", 22));
            _featoptions.Add(new FactoryOptItem("Delayed Mute", 23));
            _featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
        }

        /// <summary>
        /// Assigns a new _fieldlist, so calling it again discards every field built earlier. Each
        /// field pairs a CommandField (display name, unit and two further strings) with an
        /// SNMPField bound to one OID.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig SNMPConf;
            CommandField comfield;

            // One SNMPConfig is derived from the parameter dictionary and shared by every
            // SNMPField built below.
            SNMPConf = SNMPConfig.GetConfig(actparameters);

            //Create fields
            comfield = new CommandField("FEAT", "", "", "", _deviceparameters);
            // Integer32 because the value is the whole feature bitmask rather than text.
            SNMPChannel.SNMPField feat = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.100.1.0", SnmpType.Integer32, SNMPConf, comfield.DisplayName, -1);
            this._feat = new SNMPCommandFieldLocal(comfield, feat);
            _fieldlist.Add(this.FEAT);

            // Not added to _fieldlist, so GetSNMPFields never returns it and SyncData never syncs
            // it; it is reachable only through FactoryBandwidth.
            comfield = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters);
            SNMPChannel.SNMPField factoryband = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._factorybandwidth = new SNMPCommandFieldLocal(comfield, factoryband);

            comfield = new CommandField("Serial Number", "", "", "", _deviceparameters);
            SNMPChannel.SNMPField factoryserial = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", SnmpType.Integer32, SNMPConf, comfield.DisplayName, -1);
            this._factoryserial = new SNMPCommandFieldLocal(comfield, factoryserial);
            _fieldlist.Add(FactorySerial);

            comfield = new CommandField("Man. Date", "", "", "", _deviceparameters);
            SNMPChannel.SNMPField factorymandate = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._factorymandate = new SNMPCommandFieldLocal(comfield, factorymandate);
            _fieldlist.Add(FactoryManDate);

            comfield = new CommandField("Freq. Code", "", "", "", _deviceparameters);
            SNMPChannel.SNMPField factoryfreq = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._factoryfreq = new SNMPCommandFieldLocal(comfield, factoryfreq);
            _fieldlist.Add(FactoryFreq);

            // Like bandwidth, this kHz field stays out of _fieldlist and is neither listed nor
            // synced by the loops below.
            comfield = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters);
            SNMPChannel.SNMPField factoryduplexd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", SnmpType.Integer32, SNMPConf, comfield.DisplayName, -1);
            this._factoryduplexdistance = new SNMPCommandFieldLocal(comfield, factoryduplexd);

            // The sensor calibration values are OctetString, so they carry decimal text such as
            // the "-0.500" that SetDefaultACS writes.
            comfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters);
            SNMPChannel.SNMPField sensorzerooff = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.100.18.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._sensorZeroCurrentOffset = new SNMPCommandFieldLocal(comfield, sensorzerooff);
            _fieldlist.Add(this.SensorZeroCurrentOffset);


            comfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters);
            SNMPChannel.SNMPField sensorsense = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.100.19.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._sensorSensitivity = new SNMPCommandFieldLocal(comfield, sensorsense);
            _fieldlist.Add(this.SensorSensitivity);


            comfield = new CommandField("Nominal Supply Voltage", "", "", "", _deviceparameters);
            SNMPChannel.SNMPField sensornomsup = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.100.15.0", SnmpType.Integer32, SNMPConf, comfield.DisplayName, -1);
            this._nominalSupplyVoltage = new SNMPCommandFieldLocal(comfield, sensornomsup);
            _fieldlist.Add(this.NominalSupplyVoltage);

            comfield = new CommandField("Voltage Correction A", "", "VOLTAGECORRECTION", "", _deviceparameters);
            SNMPChannel.SNMPField sensorcorra = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.100.16.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._voltageCorrectionA = new SNMPCommandFieldLocal(comfield, sensorcorra);
            _fieldlist.Add(this.VoltageCorrectionA);

            comfield = new CommandField("Voltage Correction B", "", "VOLTAGECORRECTION", "", _deviceparameters);
            SNMPChannel.SNMPField sensorcorrb = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.100.17.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._voltageCorrectionB = new SNMPCommandFieldLocal(comfield, sensorcorrb);
            _fieldlist.Add(this.VoltageCorrectionB);


            // The supply voltage fields are built through the CommandFieldConfig builder, which
            // sets only a display name and the unit "V".
            CommandFieldConfig conf = new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetUnit("V");
            comfield = new CommandField(conf, _deviceparameters);
            SNMPChannel.SNMPField sensorsupa = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.1.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._supplyVoltageA = new SNMPCommandFieldLocal(comfield, sensorsupa);
            _fieldlist.Add(this.SupplyVoltageA);


            conf = new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetUnit("V");
            comfield = new CommandField(conf, _deviceparameters);
            SNMPChannel.SNMPField sensorsupb = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.20.0", SnmpType.OctetString, SNMPConf, comfield.DisplayName, -1);
            this._supplyVoltageB = new SNMPCommandFieldLocal(comfield, sensorsupb);
            _fieldlist.Add(this.SupplyVoltageB);
        }

        /// <summary>
        /// Loads preset sensor calibration for a known sensor id. "ACS713" gives sensitivity 0.185
        /// and offset -0.500, and "ACS723" gives 0.400 and -0.500. Any other id, including null,
        /// matches no case and leaves both values unchanged.
        /// </summary>
        public void SetDefaultACS(string id)
        {
            switch (id)
            {
                case "ACS713":
                    SensorSensitivity.FieldObject.SetCommandValue("0.185");
                    SensorZeroCurrentOffset.FieldObject.SetCommandValue("-0.500");
                    break;
                case "ACS723":
                    SensorSensitivity.FieldObject.SetCommandValue("0.400");
                    SensorZeroCurrentOffset.FieldObject.SetCommandValue("-0.500");
                    break;
            }
        }

        /// <summary>
        /// Always false whatever checkMode is, so this block never reports a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// The foreach casts every FieldList entry to SNMPCommandFieldLocal, so an entry of any
        /// other type throws InvalidCastException. Each field contributes its main SNMP object,
        /// then its Ini and Fac objects only when they are non-null. A field with only a Fac object
        /// therefore adds two entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fl = new List<object>();
            foreach (SNMPCommandFieldLocal sfl in FieldList)
            {
                fl.Add(sfl.SNMPObject);
                if (sfl.SNMPObjectIni != null)
                    fl.Add(sfl.SNMPObjectIni);
                if (sfl.SNMPObjectFac != null)
                    fl.Add(sfl.SNMPObjectFac);
            }
            return fl;
        }

        /// <summary>
        /// Passes both flags unchanged to every field in FieldList and returns true
        /// unconditionally, so the result gives no sign of whether any field failed to sync.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal sfl in FieldList)
            {
                sfl.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public void RefreshFEAT()
        {
            int v = 0;
            // If MomText is null, empty or not an integer, TryParse leaves v at 0, and every
            // option is then marked not installed.
            int.TryParse(_feat.FieldObject.MomText, out v);
            if (_featoptions != null)
            {
                // Each option is updated from the bit at its own index. For example, MomText "5"
                // is binary 101, with bits 0 and 2 set, which are the indices of Dry Contact and
                // Fan.
                foreach (FactoryOptItem opt in _featoptions)
                {
                    if (opt != null)
                        opt.IsInstalled = HelperClass.BitFromInt32(v, opt.OptionIndex);
                }
            }
        }

        /// <summary>
        /// The option indices in the list are distinct, so adding 1 &lt;&lt; index gives the same
        /// result as OR-ing the bits. Installing Dry Contact and Fan gives 1 + 4 = 5. Bit 13 is
        /// never set, because no option carries it.
        /// </summary>
        public void SetFeat()
        {
            int v = 0;
            foreach (FactoryOptItem opt in this._featoptions)
            {
                if (opt.IsInstalled == true)
                {
                    // For index 31, 1 << 31 is int.MinValue, so the FEAT text written is negative
                    // whenever Bit31 is installed.
                    v += 1 << opt.OptionIndex;
                }
            }
            // Only sets the field's command value; this method does not call SyncData.
            this.FEAT.FieldObject.SetCommandValue(v.ToString());
        }

        /// <summary>
        /// Only superusers get fields; any other caller receives an empty list. The six live SNMP
        /// objects are returned in this order. The voltage correction, nominal supply and supply
        /// voltage fields are not included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            if (superuser)
            {
                result.Add(FEAT.SNMPObject);
                result.Add(FactorySerial.SNMPObject);
                result.Add(FactoryManDate.SNMPObject);
                result.Add(FactoryFreq.SNMPObject);
                result.Add(SensorSensitivity.SNMPObject);
                result.Add(SensorZeroCurrentOffset.SNMPObject);
            }
            return result;
        }
    }
}
