/*
 * Maps a device's factory settings onto SNMP objects. Each setting pairs a display-side
 * CommandField with an SNMPField that carries an OID and a value type, and the pair is kept as an
 * SNMPCommandField. The constructor builds every field and the voltage lookup tables once, then
 * fills the 32-entry feature list. Syncing, listing SNMP objects and superuser config all walk the
 * field list built in InitFields. The FEAT integer is also shown as one option item per bit:
 * RefreshFEAT spreads the read value onto the items, and SetFeat folds the items back into a new
 * command value.
 */
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;
using CommonHelpers;
using DEVICE_BRNL13.BRTS28;
using DEVICE_BRNL13.BRTS28.ParameterBlocks;
using System;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Holds the factory fields as typed properties. Each field is also appended to _fieldlist for
    /// the base-class overrides below. The voltage tables are reached only through their own
    /// properties.
    /// </summary>
    public class FactoryData:DevParamBlock
    {
        /// <summary>
        /// One item per bit of the FEAT value, with indexes 0 to 31 as filled by InitFeat; null
        /// until the constructor has run InitFeat.
        /// </summary>
        List<FactoryOptItem> _featoptions;
        /// <summary>
        /// Integer32 field whose MomText RefreshFEAT parses, and into which SetFeat writes the
        /// bitmask rebuilt from _featoptions.
        /// </summary>
        SNMPCommandField _feat;
        SNMPCommandField _fanonoff;
        SNMPCommandField _factorybandwidth;
        SNMPCommandField _factoryduplexdistance;
        SNMPCommandField _factoryserial;
        SNMPCommandField _factorymandate;
        SNMPCommandField _factoryfreq;
        SNMPCommandField _upfreq1correction;
        SNMPCommandField _upfreq2correction;
        SNMPCommandField _downfreq1correction;
        SNMPCommandField _downfreq2correction;
        SNMPCommandField _upforwardvolt;
        SNMPCommandField _downforwardvolt;
        /// <summary>
        /// Each table pairs a base OID with the voltage field built just before it in InitFields;
        /// tables are never added to _fieldlist.
        /// </summary>
        SnmpFactoryTable _uplinkforwardtable;
        SnmpFactoryTable _downlinkforwardtable;
        SNMPCommandField _upalcvolt;
        SNMPCommandField _downalcvolt;
        SnmpFactoryTable _uplinkalctable;
        SnmpFactoryTable _downlinkalctable;
        SNMPCommandField _upoverdvolt;
        SNMPCommandField _downoverdvolt;
        SnmpFactoryTable _uplinkoverdtable;
        SnmpFactoryTable _downlinkoverdtable;
        SNMPCommandField _upcompvolt;
        SNMPCommandField _upcompmode;
        SNMPCommandField _uptemp;
        SNMPCommandField _downcompvolt;
        SNMPCommandField _downcompmode;
        SNMPCommandField _downtemp;
        /// <summary>
        /// Gain compensation tables take two fields, the compensation voltage and the temperature
        /// of the same link.
        /// </summary>
        SnmpFactoryTable _uplinkgaincomptable;
        SnmpFactoryTable _downlinkgaincomptable;
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            // InitFields runs before InitFeat. Both must have finished before SetFeat is called,
            // since SetFeat iterates _featoptions without a null check.
            InitFields(parameters);
            InitFeat();
        }

        #region Properties
        /// <summary>
        /// The items are handed out as they are, so callers can flip IsInstalled on them; only
        /// SetFeat turns those flags into a new FEAT command value.
        /// </summary>
        public List<FactoryOptItem> FeatOptions
        {
            get
            {
                return _featoptions;
            }
        }
        public SNMPCommandField FEAT
        {
            get
            {
                return _feat;
            }
        }
        public SNMPCommandField FanOnOff
        {
            get
            {
                return _fanonoff;
            }
        }
        public SNMPCommandField FactoryBandwidth
        {
            get
            {
                return _factorybandwidth;
            }
        }
        public SNMPCommandField FactoryDuplexDistance
        {
            get
            {
                return _factoryduplexdistance;
            }
        }
        public SNMPCommandField FactorySerial
        {
            get
            {
                return _factoryserial;
            }
        }
        public SNMPCommandField FactoryManDate
        {
            get
            {
                return _factorymandate;
            }
        }
        public SNMPCommandField FactoryFreq
        {
            get
            {
                return _factoryfreq;
            }
        }
        public SNMPCommandField UpFreq1Correction
        {
            get
            {
                return _upfreq1correction;
            }
        }
        public SNMPCommandField UpFreq2Correction
        {
            get
            {
                return _upfreq2correction;
            }
        }
        public SNMPCommandField DownFreq1Correction
        {
            get
            {
                return _downfreq1correction;
            }
        }
        public SNMPCommandField DownFreq2Correction
        {
            get
            {
                return _downfreq2correction;
            }
        }
        public SNMPCommandField UpForwardVolt
        {
            get
            {
                return _upforwardvolt;
            }
        }
        public SNMPCommandField DownForwardVolt
        {
            get
            {
                return _downforwardvolt;
            }
        }

        /// <summary>
        /// Built from UpForwardVolt in InitFields; it has no entry in _fieldlist, so SyncData,
        /// GetSNMPFields and GetFieldConfig leave it out.
        /// </summary>
        public SnmpFactoryTable UplinkForwardTable
        {
            get
            {
                return _uplinkforwardtable;
            }
        }

        public SnmpFactoryTable DownlinkForwardTable
        {
            get
            {
                return _downlinkforwardtable;
            }
        }

        public SNMPCommandField UpALCVolt
        {
            get
            {
                return _upalcvolt;
            }
        }

        public SNMPCommandField DownALCVolt
        {
            get
            {
                return _downalcvolt;
            }
        }
        public SnmpFactoryTable UplinkALCTable
        {
            get
            {
                return _uplinkalctable;
            }
        }

        public SnmpFactoryTable DownlinkALCTable
        {
            get
            {
                return _downlinkalctable;
            }
        }

        public SNMPCommandField UpOverdVolt
        {
            get
            {
                return _upoverdvolt;
            }
        }

        public SNMPCommandField DownOverdVolt
        {
            get
            {
                return _downoverdvolt;
            }
        }
        public SnmpFactoryTable UplinkOverdTable
        {
            get
            {
                return _uplinkoverdtable;
            }
        }

        public SnmpFactoryTable DownlinkOverdTable
        {
            get
            {
                return _downlinkoverdtable;
            }
        }
        public SNMPCommandField UpCompVolt
        {
            get
            {
                return _upcompvolt;
            }
        }

        public SNMPCommandField UpCompMode
        {
            get
            {
                return _upcompmode;
            }
        }

        public SNMPCommandField UpTemp
        {
            get
            {
                return _uptemp;
            }
        }

        public SNMPCommandField DownCompVolt
        {
            get
            {
                return _downcompvolt;
            }
        }

        public SNMPCommandField DownCompMode
        {
            get
            {
                return _downcompmode;
            }
        }

        public SNMPCommandField DownTemp
        {
            get
            {
                return _downtemp;
            }
        }

        /// <summary>
        /// Built from both UpCompVolt and UpTemp, unlike the forward, ALC and overdrive tables,
        /// which take one voltage field.
        /// </summary>
        public SnmpFactoryTable UplinkGainCompTable
        {
            get
            {
                return _uplinkgaincomptable;
            }
        }

        public SnmpFactoryTable DownlinkGainCompTable
        {
            get
            {
                return _downlinkgaincomptable;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the options in index order, so list position matches bit position 0 through 31.
        /// RefreshFEAT and SetFeat use OptionIndex, not list position. Each index appears once,
        /// which SetFeat relies on because it adds powers of two rather than OR-ing bits.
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
            _featoptions.Add(new FactoryOptItem("Factory mode (obsolote)", 13));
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
        /// Replaces _fieldlist with a new list and builds every field from scratch, so a second
        /// call drops the earlier field objects. Each SNMPField takes the CommandField's
        /// DisplayName as its name. Fields are appended in construction order, which is the order
        /// SyncData visits them and GetSNMPFields returns them.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            // One config derived from actparameters serves every scalar field, while the tables
            // are handed actparameters itself.
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);
            // Factory Data
            CommandField field = new CommandField("Man. Fan", "", "", "", _deviceparameters, "---");
            // Scalar OIDs end in .0, the SNMP instance suffix for non-table objects; the table
            // base OIDs further down have no such suffix.
            SNMPField snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", SnmpType.Integer32, config, field.DisplayName);
            _fanonoff = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FanOnOff);

            field = new CommandField("FEAT", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", SnmpType.Integer32, config, field.DisplayName);
            _feat = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FEAT);

            // The third CommandField argument is empty for most fields and set for a few, as here;
            // it is passed on unchanged.
            field = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", SnmpType.OctetString, config, field.DisplayName);
            _factorybandwidth = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FactoryBandwidth);

            field = new CommandField("Serial Number", "", "", "", _deviceparameters, "---");
            // Serial number, manufacture date and frequency code sit under a different OID branch
            // from the other factory settings, but they are built the same way.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", SnmpType.Integer32, config, field.DisplayName);
            _factoryserial = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FactorySerial);

            field = new CommandField("Man. Date", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", SnmpType.OctetString, config, field.DisplayName);
            _factorymandate = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FactoryManDate);

            field = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", SnmpType.OctetString, config, field.DisplayName);
            _factoryfreq = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FactoryFreq);
            
            // Duplex distance is the only Integer32 field here that carries a unit, kHz.
            field = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", SnmpType.Integer32, config, field.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FactoryDuplexDistance);

            field = new CommandField("Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", SnmpType.Integer32, config, field.DisplayName);
            _upfreq1correction= new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpFreq1Correction);

            field = new CommandField("Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", SnmpType.Integer32, config, field.DisplayName);
            _upfreq2correction = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpFreq2Correction);

            field = new CommandField("Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", SnmpType.Integer32, config, field.DisplayName);
            _downfreq1correction = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownFreq1Correction);

            field = new CommandField("Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", SnmpType.Integer32, config, field.DisplayName);
            _downfreq2correction = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownFreq2Correction);

            // Voltage readings use OctetString rather than Integer32, so their values travel as
            // text.
            field = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", SnmpType.OctetString, config, field.DisplayName);
            _upforwardvolt= new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpForwardVolt);

            field = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", SnmpType.OctetString, config, field.DisplayName);
            _downforwardvolt= new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownForwardVolt);

            // UpForwardVolt and DownForwardVolt must already be assigned here. The properties
            // return the backing fields, so building a table before its field would hand the table
            // null.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            field = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", SnmpType.OctetString, config, field.DisplayName);
            _upalcvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpALCVolt);

            field = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", SnmpType.OctetString, config, field.DisplayName);
            _downalcvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownALCVolt);

            // The last constructor argument is true for the ALC and gain compensation tables and
            // false for the forward and overdrive tables.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);

            field = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", SnmpType.OctetString, config, field.DisplayName);
            _upoverdvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpOverdVolt);

            field = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", SnmpType.OctetString, config, field.DisplayName);
            _downoverdvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownOverdVolt);

            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);

            // Each link's compensation voltage and auto mode are separate fields: the mode is
            // Integer32 and the voltage is OctetString.
            field = new CommandField("Up Comp. Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.28.0", SnmpType.OctetString, config, field.DisplayName);
            _upcompvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpCompVolt);

            field = new CommandField("Up Comp. Auto Mode", "", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.29.0", SnmpType.Integer32, config, field.DisplayName);
            _upcompmode = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpCompMode);
            
            field = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.1.6.0", SnmpType.OctetString, config, field.DisplayName);
            _uptemp = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(UpTemp);

            field = new CommandField("Down Comp. Volt", "V", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.46.0", SnmpType.OctetString, config, field.DisplayName);
            _downcompvolt = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownCompVolt);

            field = new CommandField("Down Comp. Auto Mode", "", "FACALC", "", _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.48.0", SnmpType.Integer32, config, field.DisplayName);
            _downcompmode = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownCompMode);

            field = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.6.0", SnmpType.OctetString, config, field.DisplayName);
            _downtemp = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(DownTemp);
            // Gain compensation tables come last because each needs both the compensation voltage
            // and the temperature field of its link.
            _uplinkgaincomptable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.81", UpCompVolt, UpTemp, "DUMMYVOLT", "V", "DUMMYCELSIUS", "°C", true);
            _downlinkgaincomptable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.82", DownCompVolt, DownTemp, "DUMMYVOLT", "V", "DUMMYCELSIUS", "°C", true);
        }

        /// <summary>
        /// Returns FieldList, the same list SyncData and the SNMP listing methods walk; the tables
        /// are not part of it.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }


        /// <summary>
        /// For each field, adds its SNMPObject, then its Ini and Fac objects when they are not
        /// null, so each field's objects stay together. N fields give between N and 3N entries.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> fields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                fields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) fields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) fields.Add(field.SNMPObjectFac);
            }
            return fields;
        }

        /// <summary>
        /// Asks each field to sync with the same autorefresh and forcerefresh flags, in list order.
        /// The method reports true once the loop completes, whatever each field's sync did. An
        /// exception from one field stops the fields after it.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        public void RefreshFEAT()
        {
            int featvalue = 0;
            // TryParse sets featvalue to 0 when MomText is null or not a whole number. The options
            // are then refreshed from 0 rather than left as they were.
            Int32.TryParse(_feat.FieldObject.MomText, out featvalue);
            // Because of this null check, RefreshFEAT does nothing before InitFeat has run.
            if (_featoptions != null)
            {
                foreach (FactoryOptItem opt in _featoptions)
                {
                    if (opt != null)
                    {
                        // Each option takes its flag from HelperClass.BitFromInt32, given
                        // featvalue and the option's own OptionIndex.
                        opt.IsInstalled = HelperClass.BitFromInt32(featvalue, opt.OptionIndex);
                    }
                }
            }
        }
        public void SetFeat()
        {
            // Builds the mask by adding 2 to the power of OptionIndex for every installed option.
            // Example: with Dry Contact (0) and Fan (2) installed, 1 + 4 = 5. Options not
            // installed add nothing, so bits set in the previous FEAT value are lost unless their
            // items are installed.
            int newFeat = 0;
            foreach (FactoryOptItem opt in _featoptions)
            {
                if (opt.IsInstalled)
                {
                    newFeat = newFeat + (int)Math.Pow(2, opt.OptionIndex);
                }
            }

            // The mask goes in as decimal text, through SetCommandValue on the FEAT field object.
            FEAT.FieldObject.SetCommandValue(newFeat.ToString());
        }
        /// <summary>
        /// Superusers get the SNMPObject of every field, without the Ini and Fac objects that
        /// GetSNMPFields adds; any other caller gets an empty list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            if (superuser)
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    result.Add(field.SNMPObject);
                }
            }

            return result;
        }
        #endregion
    }
}
