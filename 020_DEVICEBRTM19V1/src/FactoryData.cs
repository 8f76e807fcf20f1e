/*
 * Exposes the device's factory settings as SNMP-backed fields: a feature bitmask, fan control,
 * identity data, frequency corrections, and voltage fields, each paired with a calibration table.
 * The constructor fills every field and the 32 feature options before any property is usable. Most
 * fields go into the shared field list, which drives GetFields, GetSNMPFields, SyncData and
 * GetFieldConfig. The calibration tables sit outside that list. The feature options are a separate
 * view of the FEAT value: RefreshFEAT reads the last synced text into the options, and SetFeat
 * turns the options back into a number on the FEAT field.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM19V1
{
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// IsInstalled and RefreshFEAT parse this field's MomText as an integer, and SetFeat writes
        /// a new value to it. The option list and the field only agree after one of those two
        /// methods runs.
        /// </summary>
        private SNMPCommandField _feat;
        /// <summary>
        /// Filled by InitFeat with 32 options whose OptionIndex runs from 0 to 31, so the index is
        /// the bit position within a 32-bit int.
        /// </summary>
        private List<FactoryOptItem> _featoptions;
        private SNMPCommandField _fanonoff;

        private SNMPCommandField _factorybandwidth;
        private SNMPCommandField _factoryduplexdistance;
        private SNMPCommandField _factoryserial;
        private SNMPCommandField _factorymandate;
        private SNMPCommandField _factoryfreq;
        private SNMPCommandField _upfreq1correction;
        private SNMPCommandField _upfreq2correction;
        private SNMPCommandField _downfreq1correction;
        private SNMPCommandField _downfreq2correction;

        private SNMPCommandField _upforwardvolt;
        private SNMPCommandField _downforwardvolt;
        /// <summary>
        /// The seven SnmpFactoryTable objects are never added to _fieldlist, so SyncData,
        /// GetSNMPFields and GetFieldConfig in this class do not touch them.
        /// </summary>
        private SnmpFactoryTable _uplinkforwardtable;
        private SnmpFactoryTable _downlinkforwardtable;

        private SNMPCommandField _upalcvolt;
        private SNMPCommandField _downalcvolt;
        private SnmpFactoryTable _uplinkalctable;
        private SnmpFactoryTable _downlinkalctable;

        private SNMPCommandField _upoverdvolt;
        private SNMPCommandField _downoverdvolt;
        private SnmpFactoryTable _uplinkoverdtable;
        private SnmpFactoryTable _downlinkoverdtable;

        private SNMPCommandField _upmutevolt;
        private SnmpFactoryTable _uplinkmutetable;

        /// <summary>
        /// InitFields must run before InitFeat or any property access, because every backing field
        /// stays null until it has run.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            InitFeat();
        }

        public SNMPCommandField FEAT { get { return _feat; } }
        public List<FactoryOptItem> FeatOptions { get { return _featoptions; } }
        public SNMPCommandField FanOnOff { get { return _fanonoff; } }
        public SNMPCommandField FactoryBandwidth { get { return _factorybandwidth; } }
        public SNMPCommandField FactoryDuplexDistance { get { return _factoryduplexdistance; } }
        public SNMPCommandField FactorySerial { get { return _factoryserial; } }
        public SNMPCommandField FactoryManDate { get { return _factorymandate; } }
        public SNMPCommandField FactoryFreq { get { return _factoryfreq; } }
        public SNMPCommandField UpFreq1Correction { get { return _upfreq1correction; } }
        public SNMPCommandField UpFreq2Correction { get { return _upfreq2correction; } }
        public SNMPCommandField DownFreq1Correction { get { return _downfreq1correction; } }
        public SNMPCommandField DownFreq2Correction { get { return _downfreq2correction; } }
        public SNMPCommandField UpForwardVolt { get { return _upforwardvolt; } }
        public SNMPCommandField DownForwardVolt { get { return _downforwardvolt; } }
        public SnmpFactoryTable UplinkForwardTable { get { return _uplinkforwardtable; } }
        public SnmpFactoryTable DownlinkForwardTable { get { return _downlinkforwardtable; } }
        public SNMPCommandField UpALCVolt { get { return _upalcvolt; } }
        public SNMPCommandField DownALCVolt { get { return _downalcvolt; } }
        public SnmpFactoryTable UplinkALCTable { get { return _uplinkalctable; } }
        public SnmpFactoryTable DownlinkALCTable { get { return _downlinkalctable; } }
        public SNMPCommandField UpOverdVolt { get { return _upoverdvolt; } }
        public SNMPCommandField DownOverdVolt { get { return _downoverdvolt; } }
        public SnmpFactoryTable UplinkOverdTable { get { return _uplinkoverdtable; } }
        public SnmpFactoryTable DownlinkOverdTable { get { return _downlinkoverdtable; } }
        public SNMPCommandField UpMuteVolt { get { return _upmutevolt; } }
        public SnmpFactoryTable UplinkMuteTable { get { return _uplinkmutetable; } }

        /// <summary>
        /// Reports one feature as installed from the last synced FEAT text, not from the option
        /// list, so it can differ from an option's IsInstalled after the user edits checkboxes.
        /// </summary>
        public bool IsInstalled(int index)
        {
            string featvalue = FEAT.FieldObject.MomText;

            // A FEAT value that was never read, or is empty, counts as not installed for every
            // index.
            if (string.IsNullOrEmpty(featvalue))
                return false;

            int featint = 0;
            // Text that is not an integer, such as a value too large for int, also yields false
            // instead of throwing.
            bool bresult = int.TryParse(featvalue, out featint);
            if (!bresult)
                return false;

            // The decision for the parsed integer and this index is left to
            // HelperClass.BitFromInt32.
            return HelperClass.BitFromInt32(featint, index);
        }


        /// <summary>
        /// Builds the options in index order, one per bit of a 32-bit value. The list position
        /// therefore equals OptionIndex, and SetFeat relies only on OptionIndex.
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
            _featoptions.Add(new FactoryOptItem("Factory mode", 13));
            _featoptions.Add(new FactoryOptItem("Error log", 14));
            _featoptions.Add(new FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));

            _featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new FactoryOptItem("Redundant power supply", 22));
            _featoptions.Add(new FactoryOptItem("Delayed mute", 23));
            _featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
            // The last three options only have generic bit names. If Bit31 is checked, SetFeat
            // computes 1 << 31, which is int.MinValue, so FEAT is sent as -2147483648;
            // int.TryParse reads that back correctly.
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));

        }

        /// <summary>
        /// Each field pairs a CommandField (display name, unit, ID, parameter store) with an
        /// SNMPField bound to one OID under the same config. The order of the Add calls is the
        /// order in which SyncData syncs the fields and GetSNMPFields lists them: 18 fields in all.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {

            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;

            CommandField cfstem = null;
            SNMPChannel.SNMPField objstem = null;

            // One config, derived from the constructor parameters, is shared by every SNMP field
            // in this block.
            config = SNMPConfig.GetConfig(actparameters);
            cfstem = new CommandField("Man. Fan", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", 4, config, cfstem.DisplayName);
            // This is the only field here built with a field converter; the other fields use the
            // default constructor arguments.
            _fanonoff = new SNMPCommandField(cfstem, objstem, null, null, fieldconverter: BRTM19Parameters.InConnectedConverter);
            _fieldlist.Add(FanOnOff);

            cfstem = new CommandField("FEAT", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", 2, config, cfstem.DisplayName);
            _feat = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FEAT);

            // The ID SETBANDWIDTH is also used by the bandwidth field in GeneralProperties, which
            // writes that ID into the device parameters during its sync.
            cfstem = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", 4, config, cfstem.DisplayName);
            _factorybandwidth = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FactoryBandwidth);

            cfstem = new CommandField("Serial Number", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, config, cfstem.DisplayName);
            _factoryserial = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FactorySerial);

            cfstem = new CommandField("Man. Date", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, config, cfstem.DisplayName);
            _factorymandate = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FactoryManDate);

            cfstem = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, config, cfstem.DisplayName);
            _factoryfreq = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FactoryFreq);

            cfstem = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", 2, config, cfstem.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FactoryDuplexDistance);

            cfstem = new CommandField("Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", 2, config, cfstem.DisplayName);
            _upfreq1correction = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpFreq1Correction);

            cfstem = new CommandField("Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", 2, config, cfstem.DisplayName);
            _upfreq2correction = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpFreq2Correction);

            cfstem = new CommandField("Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", 2, config, cfstem.DisplayName);
            _downfreq1correction = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DownFreq1Correction);

            cfstem = new CommandField("Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", 2, config, cfstem.DisplayName);
            _downfreq2correction = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DownFreq2Correction);

            cfstem = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", 4, config, cfstem.DisplayName);
            _upforwardvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpForwardVolt);

            cfstem = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", 4, config, cfstem.DisplayName);
            _downforwardvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DownForwardVolt);

            // Each table receives a base OID and the voltage field it belongs to. The forward and
            // overdrive tables pass false as the last argument, while the ALC and mute tables pass
            // true.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            cfstem = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", 4, config, cfstem.DisplayName);
            _upalcvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpALCVolt);

            cfstem = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", 4, config, cfstem.DisplayName);
            _downalcvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DownALCVolt);

            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);



            cfstem = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", 4, config, cfstem.DisplayName);
            _upoverdvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpOverdVolt);

            cfstem = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", 4, config, cfstem.DisplayName);
            _downoverdvolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DownOverdVolt);

            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);


            cfstem = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            objstem = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.27.0", 4, config, cfstem.DisplayName);
            _upmutevolt = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(UpMuteVolt);

            // Only the uplink side has a mute voltage and mute table; there is no downlink
            // counterpart in this block.
            _uplinkmutetable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.80", UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
        }

        /// <summary>
        /// Copies the FEAT bits into the options' IsInstalled flags, so it must follow a sync to
        /// show current device data. If parsing fails, TryParse leaves featint at 0, so each option
        /// is evaluated against 0.
        /// </summary>
        public void RefreshFEAT()
        {
            int featint = 0;
            int.TryParse(_feat.FieldObject.MomText, out featint);
            if (_featoptions != null)
            {
                foreach (FactoryOptItem featcurrent in _featoptions)
                {
                    if (featcurrent != null)
                    {
                        featcurrent.IsInstalled = HelperClass.BitFromInt32(featint, featcurrent.OptionIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole mask from the options. Bits without a checked option are cleared, so
        /// every bit comes from the option list and none is kept from the current FEAT value.
        /// </summary>
        public void SetFeat()
        {
            int featint = 0;
            foreach (FactoryOptItem featcurrent in _featoptions)
            {
                // Each checked option sets its bit. Example: with Fan (bit 2) and Mute (bit 10)
                // checked, the mask is 4 + 1024 = 1028.
                if (featcurrent.IsInstalled)
                    featint |= 1 << featcurrent.OptionIndex;
            }
            // Only sets the pending command value on FEAT. Nothing in this class sends it to the
            // device.
            FEAT.FieldObject.SetCommandValue(featint.ToString());
        }

        /// <summary>
        /// Returns the live list instance, not a copy, so changes made by a caller affect this
        /// block.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Collects each field's main SNMP object plus its Ini and Fac objects when they are
        /// non-null. The IsFactory and IsIni arguments are not checked here, unlike in
        /// GeneralProperties.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> alreadyadded = new List<object>();
            foreach (SNMPCommandField currentconfigfield in FieldList)
            {
                alreadyadded.Add(currentconfigfield.SNMPObject);
                if (currentconfigfield.SNMPObjectIni != null)
                    alreadyadded.Add(currentconfigfield.SNMPObjectIni);
                if (currentconfigfield.SNMPObjectFac != null)
                    alreadyadded.Add(currentconfigfield.SNMPObjectFac);
            }
            return alreadyadded;
        }


        /// <summary>
        /// Syncs the fields one by one in list order and always returns true. It does not update
        /// the feature options; call RefreshFEAT afterwards for that.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField currentconfigfield in FieldList)
            {
                currentconfigfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// A superuser gets the main SNMP object of all 18 fields, and anyone else gets an empty
        /// list. The onlyconfig argument is not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> alreadyadded = new List<object>();
            if (superuser)
            {
                foreach (SNMPCommandField configfield in FieldList)
                {
                    alreadyadded.Add(configfield.SNMPObject);
                }
            }
            return alreadyadded;
        }

        
    }

}
