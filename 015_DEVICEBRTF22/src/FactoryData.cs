/*
 * Exposes a device's factory-level SNMP values (serial number, manufacture date, frequency code,
 * service attenuations, forward and ALC voltages, a restart command and a FEAT bitmask) as
 * SNMPCommandField wrappers, plus four SnmpFactoryTable objects built on the voltage fields. The
 * constructor builds all fields in InitFields and then the 32 FactoryOptItem entries in InitFeat.
 * SyncData syncs every listed field and, when forced, RefreshFEAT decodes the FEAT integer into
 * the options' IsInstalled flags. SetFeat does the reverse, packing the flags into one integer and
 * setting it as FEAT's command value.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using DEVICE_BRNL13.BRTS28.ParameterBlocks;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTF22
{
    public class FactoryData : DevParamBlock
    {
        /// <summary>
        /// One entry per bit of the FEAT integer, filled by InitFeat; each item's OptionIndex is
        /// its bit position and equals its position in the list.
        /// </summary>
        List<FactoryOptItem> _featoptions;
        SNMPCommandField _feat;
        SNMPCommandField _restartdev;

        SNMPCommandField _factoryserial;
        SNMPCommandField _factorymandate;
        SNMPCommandField _factoryfreq;
        SNMPCommandField _upServiceAtten;
        SNMPCommandField _downServiceAtten;

        SNMPCommandField _upforwardvolt;
        SNMPCommandField _downforwardvolt;
        /// <summary>
        /// The four tables are kept outside _fieldlist, so SyncData, GetSNMPFields and
        /// GetFieldConfig never touch them; callers reach them only through their properties.
        /// </summary>
        SnmpFactoryTable _uplinkforwardtable;
        SnmpFactoryTable _downlinkforwardtable;

        SNMPCommandField _upalcvolt;
        SNMPCommandField _downalcvolt;
        SnmpFactoryTable _uplinkalctable;
        SnmpFactoryTable _downlinkalctable;
        /// <summary>
        /// InitFields runs before InitFeat. RefreshFEAT reads _feat, and both RefreshFEAT and
        /// SetFeat walk _featoptions, so neither works until the constructor has finished both
        /// steps.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            InitFeat();
        }

        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }

        public SNMPCommandField FEAT
        {
            get { return _feat; }
        }

        public SNMPCommandField RestartDev
        {
            get { return _restartdev; }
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

        public SNMPCommandField UpServiceAtten
        {
            get { return _upServiceAtten; }
        }

        public SNMPCommandField DownServiceAtten
        {
            get { return _downServiceAtten; }
        }

        public SNMPCommandField UpForwardVolt
        {
            get { return _upforwardvolt; }
        }

        public SNMPCommandField DownForwardVolt
        {
            get { return _downforwardvolt; }
        }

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

        /// <summary>
        /// Builds 32 options, indices 0 through 31, one for each of the 32 bits of an Int32; the
        /// index is the bit that RefreshFEAT and SetFeat use for that option. Calling this again
        /// would replace the list and drop any IsInstalled flags already set.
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
            _featoptions.Add(new FactoryOptItem("Bit21", 21));
            _featoptions.Add(new FactoryOptItem("Bit22", 22));
            _featoptions.Add(new FactoryOptItem("Bit23", 23));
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
        /// Each field is built in three steps: a CommandField with its display name, an SNMPField
        /// bound to an OID with that same display name and the shared config, and an
        /// SNMPCommandField joining the two. That SNMPCommandField is then appended to _fieldlist.
        /// Each Add reads the property just after its backing field is assigned, so swapping those
        /// two lines would add null.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;
            // One SNMPConfig, derived from the same parameters dictionary the constructor
            // received, is shared by every SNMPField in this block.
            config = SNMPConfig.GetConfig(actparameters);

            cmdfield = new CommandField("Serial Number", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", SnmpType.Integer32, config, cmdfield.DisplayName);
            _factoryserial = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FactorySerial);

            cmdfield = new CommandField("FEAT", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.1.0", SnmpType.Integer32, config, cmdfield.DisplayName);
            _feat = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FEAT);

            cmdfield = new CommandField("Man. Date", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _factorymandate = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FactoryManDate);

            cmdfield = new CommandField("Freq. Code", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _factoryfreq = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(FactoryFreq);

            // Both service attenuation fields share the third CommandField argument, as do the two
            // ALC voltage fields below; the forward voltage fields leave it empty.
            cmdfield = new CommandField("Up Service ATT", "dB", "SERATT", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.7.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _upServiceAtten = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(UpServiceAtten);

            cmdfield = new CommandField("Down Service ATT", "dB", "SERATT", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.8.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _downServiceAtten = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(DownServiceAtten);

            cmdfield = new CommandField("Restart Device", "", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.3.20.0", SnmpType.Integer32, config, cmdfield.DisplayName);
            _restartdev = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(RestartDev);

            cmdfield = new CommandField("Up FWPM Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.15.11.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _upforwardvolt = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(UpForwardVolt);

            cmdfield = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.20.15.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _downforwardvolt = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(DownForwardVolt);

            // These tables take UpForwardVolt and DownForwardVolt as arguments, so they must be
            // built after those two fields; moving them above would pass null. Both forward tables
            // get false as the last argument, while the ALC tables below get true.
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.10", UpForwardVolt, "DUMMYVOLTALT", "V", "DUMMYDB", "dBm", false);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.20", DownForwardVolt, "DUMMYVOLTALT", "V", "DUMMYDB", "dBm", false);

            cmdfield = new CommandField("Up ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.5.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _upalcvolt = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(UpALCVolt);

            cmdfield = new CommandField("Down ALC Volt", "V", "FACALC", "", _deviceparameters);
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.6.0", SnmpType.OctetString, config, cmdfield.DisplayName);
            _downalcvolt = new SNMPCommandField(cmdfield, snmpfield);
            _fieldlist.Add(DownALCVolt);

            // As with the forward tables, UpALCVolt and DownALCVolt must already exist at this
            // point.
            _uplinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.60", UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
            _downlinkalctable = new SnmpFactoryTable(actparameters, ".1.3.6.1.4.1.38142.5.1.1.1.15.10.10.100.70", DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);

        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens every listed field into its SNMP objects: the main SNMPObject always, then
        /// SNMPObjectIni and SNMPObjectFac only when non-null, so each field contributes one to
        /// three entries in that order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldlist = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    fieldlist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    fieldlist.Add(item.SNMPObjectFac);
                }
            }

            return fieldlist;
        }
        /// <summary>
        /// Every field is synced with the fixed arguments true and false, whatever autorefresh and
        /// forcerefresh hold; forcerefresh only decides whether the FEAT flags are decoded
        /// afterwards. The method always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(true, false);
            }

            if (forcerefresh)
            {
                RefreshFEAT();
            }

            return true;
        }

        public void RefreshFEAT()
        {
            int featint = 0;
            // If MomText is null, empty or not an integer, TryParse leaves featint at 0 and every
            // option is marked not installed.
            int.TryParse(_feat.FieldObject.MomText, out featint);
            if (_featoptions != null)
            {
                foreach (FactoryOptItem featopt in _featoptions)
                {
                    if (featopt != null)
                    {
                        // Each non-null option's flag is replaced by HelperClass.BitFromInt32
                        // applied to featint and its OptionIndex, overwriting any flag set locally
                        // since the last call.
                        featopt.IsInstalled = HelperClass.BitFromInt32(featint, featopt.OptionIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Packs the IsInstalled flags back into one integer, the inverse of RefreshFEAT, and hands
        /// its decimal text to FEAT's SetCommandValue. Options not installed add nothing, so with
        /// none installed the value sent is 0.
        /// </summary>
        public void SetFeat()
        {
            int result = 0;
            foreach (FactoryOptItem featopt in _featoptions)
            {
                if (featopt.IsInstalled)
                {
                    // Each installed option adds 2 to the power of its index; for example, with
                    // Fan (2) and Mute (10) installed, result is 4 + 1024 = 1028.
                    result += (int)Math.Pow(2, featopt.OptionIndex);
                }
            }
            FEAT.FieldObject.SetCommandValue(result.ToString());
        }

        /// <summary>
        /// Returns each listed field's main SNMPObject only for a superuser and an empty list
        /// otherwise. The method does not consult onlyconfig, and unlike GetSNMPFields it leaves
        /// out the Ini and Fac objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldlist = new List<object>();
            if (superuser)
            {
                foreach (SNMPCommandField item in FieldList)
                {
                    fieldlist.Add(item.SNMPObject);
                }

            }
            return fieldlist;
        }

    }
}
