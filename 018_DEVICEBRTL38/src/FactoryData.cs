/*
 * Exposes the factory parameters of a BRTL38 device as SNMP-backed fields. InitFields builds each
 * field by pairing a CommandField (display name, unit, key) with an SNMPField at a fixed OID, and
 * appends it to _fieldlist; GetFields, GetSNMPFields, SyncData and GetFieldConfig all walk that
 * list in construction order. The forward, ALC, overdrive, mute and reflected voltage fields are
 * also handed to SnmpFactoryTable objects rooted at nearby OID subtrees. The FEAT field carries a
 * 32-bit option mask: InitFeat creates one FactoryOptItem per bit, RefreshFEAT copies the field's
 * current text into those items, and SetFeat packs the items back into a command value.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonHelpers;
using SmallUCLibrary;

namespace DEVICE_BRTL38
{
    /// <summary>
    /// Parameter group BRTL factory
    /// </summary>
    public class FactoryData : DevParamBlock
    {        
        #region [Members and Constructors]
        SNMPCommandField _manualFan;
        SNMPCommandField _rfSHDNMode;
        SNMPCommandField _fanState;
        SNMPCommandField _fanCurrent;
        SNMPCommandField _feat;
        /// <summary>
        /// One FactoryOptItem per FEAT bit, filled by InitFeat, so list position and OptionIndex
        /// both equal the bit number.
        /// </summary>
        List<FactoryOptItem> _featoptions;
        SNMPCommandField _fanonoff;
        SNMPCommandField _factorybandwidth;
        SNMPCommandField _factoryduplexdistance;
        SNMPCommandField _factoryserial;
        SNMPCommandField _factorymandate;
        SNMPCommandField _factoryfreq;

        /// <summary>
        /// Frequency correction fields, two per direction, each with its own OID and key.
        /// </summary>
        SNMPCommandField _upfreq1correction, _upfreq2correction;
        SNMPCommandField _downfreq1correction, _downfreq2correction;
        SNMPCommandField _uplinkTurbo;
        SNMPCommandField _downlinkTurbo;
        SNMPCommandField _upforwardvolt;        
        SNMPCommandField _downforwardvolt;
        /// <summary>
        /// The tables below each receive one of the voltage fields when they are built in
        /// InitFields; they are held apart from _fieldlist.
        /// </summary>
        private SnmpFactoryTable _uplinkforwardtable;
        private SnmpFactoryTable _downlinkforwardtable;
        SNMPCommandField _upalcvolt;      
        SNMPCommandField _downalcvolt;
        private SnmpFactoryTable _uplinkalctable;
        private SnmpFactoryTable _downlinkalctable;
        SNMPCommandField _upoverdvolt;        
        SNMPCommandField _downoverdvolt;
        private SnmpFactoryTable _uplinkoverdtable;
        private SnmpFactoryTable _downlinkoverdtable;
        SNMPCommandField _upmutevolt;        
        private SnmpFactoryTable _uplinkmutetable;

        SNMPCommandField _downReflectedVolt;
        private SnmpFactoryTable _downReflectedTable;
        
        /// <summary>
        /// InitFields uses _deviceparameters from DevParamBlock, so it can only run once the base
        /// constructor has finished. InitFeat runs afterwards, but it does not depend on the
        /// fields, so swapping the two calls would not break it.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null)
        : base(parameters, deviceparameters)
        {
            InitFields(parameters);

            InitFeat();
        }

        /// <summary>
        /// The field properties return the instances created in InitFields and never replace them,
        /// so a caller may hold on to them across SyncData calls.
        /// </summary>
        public SNMPCommandField ManualFan
        {
            get { return _manualFan; }
        }



        public SNMPCommandField RfSHDNMode
        {
            get { return _rfSHDNMode; }
        }

        public SNMPCommandField FanState
        {
            get { return _fanState; }
        }



        public SNMPCommandField FanCurrent
        {
            get { return _fanCurrent; }
        }

        /// <summary>
        /// IsInstalled, RefreshFEAT and SetFeat all read or write the option mask through this
        /// field's FieldObject.
        /// </summary>
        public SNMPCommandField FEAT
        {
            get { return _feat; }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a view can toggle item IsInstalled flags
        /// and then call SetFeat to turn those flags into a command value.
        /// </summary>
        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }

        public SNMPCommandField FanOnOff
        {
            get { return _fanonoff; }
        }

        public SNMPCommandField FactoryBandwidth
        {
            get { return _factorybandwidth; }
        }

        public SNMPCommandField FactoryDuplexDistance
        {
            get { return _factoryduplexdistance; }
        }

        public SNMPCommandField FactorySerial
        {
            get { return _factoryserial; }
        }

        public SNMPCommandField FactoryManDate
        {
            get { return _factorymandate; }
        }

        public SNMPCommandField FactoryFreq
        {
            get { return _factoryfreq; }
        }

        public SNMPCommandField UpFreq1Correction
        {
            get { return _upfreq1correction; }
        }

        public SNMPCommandField UpFreq2Correction
        {
            get { return _upfreq2correction; }
        }

        public SNMPCommandField DownFreq1Correction
        {
            get { return _downfreq1correction; }
        }

        public SNMPCommandField DownFreq2Correction
        {
            get { return _downfreq2correction; }
        }

        public SNMPCommandField UplinkTurbo
        {
            get { return _uplinkTurbo; }
        }

        public SNMPCommandField DownlinkTurbo
        {
            get { return _downlinkTurbo; }
        }

        public SNMPCommandField UpForwardVolt
        {
            get { return _upforwardvolt; }
        }



        public SNMPCommandField DownForwardVolt
        {
            get { return _downforwardvolt; }
        }

        /// <summary>
        /// These tables are not in FieldList, so GetFields, GetSNMPFields, SyncData and
        /// GetFieldConfig in this class never reach them; callers work with them directly.
        /// </summary>
        public SnmpFactoryTable UplinkForwardTable
        {
            get { return _uplinkforwardtable; }
        }

        public SnmpFactoryTable DownlinkForwardTable
        {
            get { return _downlinkforwardtable; }
        }

        public SNMPCommandField UpALCVolt
        {
            get { return _upalcvolt; }
        }



        public SNMPCommandField DownALCVolt
        {
            get { return _downalcvolt; }
        }

        public SnmpFactoryTable UplinkALCTable
        {
            get { return _uplinkalctable; }
        }

        public SnmpFactoryTable DownlinkALCTable
        {
            get { return _downlinkalctable; }
        }

        public SNMPCommandField UpOverdVolt
        {
            get { return _upoverdvolt; }
        }



        public SNMPCommandField DownOverdVolt
        {
            get { return _downoverdvolt; }
        }

        public SnmpFactoryTable UplinkOverdTable
        {
            get { return _uplinkoverdtable; }
        }

        public SnmpFactoryTable DownlinkOverdTable
        {
            get { return _downlinkoverdtable; }
        }

        public SNMPCommandField UpMuteVolt
        {
            get { return _upmutevolt; }
        }


        
        public SnmpFactoryTable UplinkMuteTable
        {
            get { return _uplinkmutetable; }
        }

        public SNMPCommandField DownReflectedVolt
        {
            get { return _downReflectedVolt; }
        }

        public SnmpFactoryTable DownReflectedTable
        {
            get { return _downReflectedTable; }
        }

        
        #endregion [Members and Constructors]

        /// <summary>
        /// Tests one bit of the FEAT mask using the field's current text, not the FactoryOptItem
        /// flags, so it can differ from FeatOptions until RefreshFEAT runs. Null or empty text
        /// returns false, and so does text that int.TryParse rejects, including values above
        /// 2147483647. Otherwise the answer comes from HelperClass.BitFromInt32 with the parsed
        /// value and the index.
        /// </summary>
        public bool IsInstalled(int index)
        {
            string feat = FEAT.FieldObject.MomText;
            int ifeat;
            if (string.IsNullOrEmpty(feat))
                return false;

            if (int.TryParse(feat, out ifeat))
                return HelperClass.BitFromInt32(ifeat, index);

            return false;
        }

        /// <summary>
        /// Labels for bits 0 through 31, added in ascending order. Anything that maps bit numbers
        /// to items, such as SetFeat's shift, relies on OptionIndex rather than on list position.
        /// </summary>
        void InitFeat()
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
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
        }

        #region [Parameter Handling]
        /// <summary>
        /// Replaces _fieldlist each time it runs, so earlier field instances drop out of the list,
        /// although the private fields keep pointing at the newest ones. Every block follows the
        /// same pattern: build the CommandField, build the SNMPField at its OID with the shared
        /// config, wrap both, and append the result. The append order sets the order of FieldList.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            // One SNMPConfig, built from the constructor parameters, is shared by every SNMPField
            // created below.
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);
            CommandField cmd = null;
            SNMPChannel.SNMPField snmp = null;

            cmd = new CommandField("Man. Fan", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.1.0", 4, config, cmd.DisplayName);
            // Only this field gets a value converter, BRTL38Parameters.InConnectedConverter; every
            // other field uses the two-argument SNMPCommandField constructor.
            _fanonoff = new SNMPCommandField(cmd, snmp, null, null, new FieldValueConverter(BRTL38Parameters.InConnectedConverter));
            _fieldlist.Add(FanOnOff);

            cmd = new CommandField("FEAT", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.1.0", 2, config, cmd.DisplayName);
            _feat = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FEAT);

            cmd = new CommandField("Manual Fan", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.5.0", 2, config, cmd.DisplayName);
            _manualFan = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(ManualFan);

            cmd = new CommandField("Fan Current", "A", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", 2, config, cmd.DisplayName);
            _fanCurrent = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FanCurrent);

            cmd = new CommandField("Bandwidth", "", "SETBANDWIDTH", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0", 4, config, cmd.DisplayName);
            _factorybandwidth = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FactoryBandwidth);

            
            cmd = new CommandField("Serial Number", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, config, cmd.DisplayName);
            _factoryserial = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FactorySerial);

            cmd = new CommandField("Man. Date", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, config, cmd.DisplayName);
            _factorymandate = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FactoryManDate);

            cmd = new CommandField("Freq. Code", "", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, config, cmd.DisplayName);
            _factoryfreq = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FactoryFreq);

            cmd = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0", 2, config, cmd.DisplayName);
            _factoryduplexdistance = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(FactoryDuplexDistance);

            cmd = new CommandField("Up Freq1 Corr.", "", "FREQC1UP", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.10.0", 2, config, cmd.DisplayName);
            _upfreq1correction = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpFreq1Correction);

            cmd = new CommandField("Up Freq2 Corr.", "", "FREQC2UP", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.11.0", 2, config, cmd.DisplayName);
            _upfreq2correction = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpFreq2Correction);

            cmd = new CommandField("Down Freq1 Corr.", "", "FREQC1DOWN", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.30.0", 2, config, cmd.DisplayName);
            _downfreq1correction = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownFreq1Correction);

            cmd = new CommandField("Down Freq2 Corr.", "", "FREQC2DOWN", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.31.0", 2, config, cmd.DisplayName);
            _downfreq2correction = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownFreq2Correction);

            cmd = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.20.0", 4, config, cmd.DisplayName);
            _upforwardvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpForwardVolt);

            cmd = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.40.0", 4, config, cmd.DisplayName);
            _downforwardvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownForwardVolt);

            // Each table takes the voltage field it belongs to, so the field has to be created
            // first. The table OID is a subtree root without the trailing .0 that the scalar
            // fields use. The ALC and mute tables are built with an extra true argument that these
            // forward tables do not get.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.50", UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.55", DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            // Sets the title for the table; the other tables get their own titles in the same way
            // just after they are created.
            _uplinkforwardtable.ChangeTableName("Uplink Forward Power Table");
            _downlinkforwardtable.ChangeTableName("Downlink Forward Power Table");

            cmd = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.25.0", 4, config, cmd.DisplayName);
            _upalcvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpALCVolt);

            cmd = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.45.0", 4, config, cmd.DisplayName);
            _downalcvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownALCVolt);

            // Like the forward tables, but with the extra true argument.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.65", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _uplinkalctable.ChangeTableName("Uplink ALC Table");
            _downlinkalctable.ChangeTableName("Downlink ALC Table");

            cmd = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.15.0", 4, config, cmd.DisplayName);
            _upoverdvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpOverdVolt);

            cmd = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.35.0", 4, config, cmd.DisplayName);
            _downoverdvolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownOverdVolt);

            // The overdrive tables take the same arguments as the forward tables, apart from their
            // OID roots and voltage fields.
            _uplinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.70", UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _downlinkoverdtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.75", DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _uplinkoverdtable.ChangeTableName("Uplink Overdrive Table");
            _downlinkoverdtable.ChangeTableName("Downlink Overdrive Table");

            cmd = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.27.0", 4, config, cmd.DisplayName);
            _upmutevolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UpMuteVolt);

            // Uplink only: there is no downlink mute voltage field or table in this group.
            _uplinkmutetable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.80", UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _uplinkmutetable.ChangeTableName("Uplink Mute Table ");

            cmd = new CommandField("Down Refl Volt", "V", "FACMUTE", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.36.0", 4, config, cmd.DisplayName);
            // This field reads the downlink reflected power voltage used by the table below.
            _downReflectedVolt = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownReflectedVolt);

            // This table is tied to the reflected voltage field built just above it.
            _downReflectedTable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.95", DownReflectedVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm");
            _downReflectedTable.ChangeTableName("Downlink Reflected Power Table");

            // The two turbo fields sit under separate per-direction OID branches, and both use the
            // key FACTURBO.
            cmd = new CommandField("Uplink Turbo(dB)", "", "FACTURBO", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.1.4.1.5.0", 2, config, cmd.DisplayName);
            _uplinkTurbo = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(UplinkTurbo);

            cmd = new CommandField("Downlink Turbo(dB)", "", "FACTURBO", "", _deviceparameters);
            snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.4.1.5.0", 2, config, cmd.DisplayName);
            _downlinkTurbo = new SNMPCommandField(cmd, snmp);
            _fieldlist.Add(DownlinkTurbo);
        }
        #endregion [Parameter Handling]

        /// <summary>
        /// Pushes the FEAT mask into every FactoryOptItem, raising IsInstalled notifications for
        /// each one. If the text is null or does not parse, TryParse leaves ifeat at 0 and every
        /// item is marked not installed; stale flags are never kept. Null items are skipped, as is
        /// a null list.
        /// </summary>
        public void RefreshFEAT()
        {
            int ifeat = 0;
            int.TryParse(_feat.FieldObject.MomText, out ifeat);

            if (_featoptions != null)
                foreach (FactoryOptItem o in _featoptions)
                    if (o != null)
                        o.IsInstalled = HelperClass.BitFromInt32(ifeat, o.OptionIndex);
        }

        /// <summary>
        /// Builds the mask from the items by OR-ing 1 shifted left by each installed item's
        /// OptionIndex. For example, with only items 0 and 2 installed the value is 1 | 4 = 5, and
        /// the text "5" is passed on. If bit 31 is installed, 1 &lt;&lt; 31 is int.MinValue, so the
        /// decimal text is negative. The result goes to the FEAT field through SetCommandValue;
        /// whether it reaches the device is up to that field.
        /// </summary>
        public void SetFeat()
        {
            int iFeat = 0;
            foreach (FactoryOptItem o in _featoptions)
            {
                if (o.IsInstalled)
                    iFeat |= 1 << o.OptionIndex;
            }

            // The whole mask is written every time, so any bit whose item is not installed is
            // cleared.
            _feat.FieldObject.SetCommandValue(iFeat.ToString());
        }

        /// <summary>
        /// Returns the same list that InitFields built, not a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Gathers the raw SNMP objects of every field, in FieldList order. Each field adds one to
        /// three entries, depending on whether its Ini and Fac objects exist.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> a = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                a.Add(f.SNMPObject); // Always add the running config
                // The Ini and Fac variants are optional per field and are added only when they are
                // non-null, Ini before Fac.
                if (f.SNMPObjectIni != null)
                    a.Add(f.SNMPObjectIni);

                if (f.SNMPObjectFac != null)
                    a.Add(f.SNMPObjectFac);
            }
            return a;
        }

        /// <summary>
        /// Asks every field to sync, in list order, passing both flags through unchanged. It
        /// returns true whatever the fields do, so the result carries no success information.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField c in FieldList)
                c.SyncValues(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// Superusers get the running SNMP object of every field in FieldList order; everyone else
        /// gets an empty list. Unlike GetSNMPFields, the Ini and Fac variants are never included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> a = new List<object>();
            if (superuser)
            {
                foreach (SNMPCommandField f in FieldList)
                {
                    a.Add(f.SNMPObject);
                }

            }
            return a;
        }

    }

    /// <summary>
    /// One bindable entry per FEAT bit, raising property change notifications through NormalNotify
    /// so a view can show and edit the installed state.
    /// </summary>
    public class FactoryOptItem : NormalNotify
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only, so an item's bit position never
        /// changes after creation.
        /// </summary>
        int _optionindex;
        string _optionname;
        bool _isinstalled;

        public FactoryOptItem(string name, int index)
        {
            _optionname = name;
            _optionindex = index;
        }

        public int OptionIndex
        {
            get { return _optionindex; }
        }

        public string OptionName
        {
            get { return _optionname; }
            // Raises OptionName on every assignment, even when the value is unchanged.
            set { _optionname = value; OnPropertyChanged("OptionName"); }
        }

        public bool IsInstalled
        {
            get { return _isinstalled; }
            // Raises IsInstalled on every assignment, which RefreshFEAT does for all items on each
            // refresh, even when a bit has not changed.
            set { _isinstalled = value; OnPropertyChanged("IsInstalled"); }
        }

        
    }
}
