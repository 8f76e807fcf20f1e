/*
 * Holds factory-level device data: the FEAT feature word, serial number, manufacture date,
 * frequency code, sensor calibration values and two fields kept outside the field list. The
 * constructor runs InitFields and then InitFeat, so the SNMP fields and the 32 option entries both
 * exist before any caller uses RefreshFEAT or SetFeat. RefreshFEAT turns FEAT's current text into
 * per-option IsInstalled flags. SetFeat builds the integer back from those flags and stores it as
 * FEAT's command value. GetFieldConfig returns entries only for a superuser.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public class FactoryData : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// One FactoryOptItem per bit position of FEAT, filled by InitFeat.
        /// </summary>
        List<FactoryOptItem> _featoptions = null;

        /// <summary>
        /// Of these, _factorybandwidth and _factoryduplexdistance are never added to _fieldlist, so
        /// they can be reached only through their properties.
        /// </summary>
        SNMPCommandField _feat = null;
        SNMPCommandField _factorybandwidth = null;
        SNMPCommandField _factoryduplexdistance = null;
        SNMPCommandField _factoryserial = null;
        SNMPCommandField _factorymandate = null;
        SNMPCommandField _factoryfreq = null;
        SNMPCommandField _sensorZeroCurrentOffset = null;
        SNMPCommandField _sensorSensitivity = null;

        #endregion

        #region Constructors

        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            this.InitFields(parameters);
            this.InitFeat();
        }
        #endregion

        #region Properties

        public List<FactoryOptItem> FeatOptions { get { return _featoptions; } }
        public SNMPCommandField FEAT { get { return _feat; } }
        public SNMPCommandField FactoryBandwidth { get { return _factorybandwidth; } }
        public SNMPCommandField FactoryDuplexDistance { get { return _factoryduplexdistance; } }
        public SNMPCommandField FactorySerial { get { return _factoryserial; } }
        public SNMPCommandField FactoryManDate { get { return _factorymandate; } }
        public SNMPCommandField FactoryFreq { get { return _factoryfreq; } }
        public SNMPCommandField SensorZeroCurrentOffset { get { return _sensorZeroCurrentOffset; } }
        public SNMPCommandField SensorSensitivity { get { return _sensorSensitivity; } }

        #endregion

        #region Public and private methods
        /// <summary>
        /// Builds 32 entries with indices 0 to 31, one per bit of a 32-bit int. Each name is paired
        /// with the index that RefreshFEAT and SetFeat use as its bit position. Calling this again
        /// replaces the list, and every new entry starts with IsInstalled false.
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
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpfield = null;

            // A single SNMPConfig, built from the constructor parameters, serves every field in
            // this block.
            config = SNMPConfig.GetConfig(actparameters);
            //field40: feature
            commandfield = new CommandField("FEAT", string.Empty, string.Empty, string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);

            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.15.2.100.1.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _feat = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FEAT);

            //field41: bandwidth
            commandfield = new CommandField("Bandwidth", string.Empty, "SETBANDWIDTH", string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.7.0",
                (byte)SnmpType.OctetString,
                config,  commandfield.DisplayName, 
                -1);
            _factorybandwidth = new SNMPCommandField(commandfield, snmpfield);

            //field42: serial number
            commandfield = new CommandField("Serial Number", string.Empty, string.Empty, string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);

            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.2.1.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _factoryserial = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FactorySerial);

            //field43: manufacture date
            commandfield = new CommandField("Man. Date", string.Empty, string.Empty, string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);

            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.2.5.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName, 
                -1);
            _factorymandate = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FactoryManDate);

            //field40: frequency
            commandfield = new CommandField("Freq. Code", string.Empty, string.Empty, string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);

            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.2.60.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName, 
                -1);
            _factoryfreq = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.FactoryFreq);

            //field44: duplex distance
            commandfield = new CommandField("Duplex Dist.", "kHz", "DUPLEXDISTANCE", string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.100.47.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName,
                -1);
            _factoryduplexdistance = new SNMPCommandField(commandfield, snmpfield);

            //field45: sensor zero current
            commandfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.15.2.100.18.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _sensorZeroCurrentOffset = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorZeroCurrentOffset);

            //field46: sensor sensitivity
            commandfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", string.Empty, _deviceparameters, "---", System.Windows.Visibility.Visible);
            snmpfield = new SNMPChannel.SNMPField(
                "1.3.6.1.4.1.38142.5.1.1.2.15.2.100.19.0",
                (byte)SnmpType.OctetString,
                config, commandfield.DisplayName,
                -1);
            _sensorSensitivity = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(SensorSensitivity);

        }

        /// <summary>
        /// Returns the live field list itself, which excludes bandwidth and duplex distance.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }
        /// <summary>
        /// Flattens the list into SNMP objects: each field's SNMPObject, then its SNMPObjectIni and
        /// SNMPObjectFac when they are not null. Bandwidth and duplex distance are absent because
        /// they are not in the list.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> templist = new List<object>();

            foreach (SNMPCommandField field in this.FieldList)
            {
                templist.Add(field.SNMPObject);
                if(field.SNMPObjectIni != null)
                {
                    templist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    templist.Add(field.SNMPObjectFac);
                }
            }
            return templist;
        }
        /// <summary>
        /// Calls SyncValues on each listed field and returns true regardless of the outcome.
        /// RefreshFEAT is not called here, so the option flags change only when a caller runs it
        /// after syncing.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh,forcerefresh);
            }
            return true;
        }
        /// <summary>
        /// Parses FEAT's MomText as a decimal int and passes it with each option's index to
        /// HelperClass.BitFromInt32 to set IsInstalled. If the text does not parse, for example
        /// "---" or a number larger than int.MaxValue, TryParse leaves featnr at 0. Every option
        /// then gets the result for 0.
        /// </summary>
        public void RefreshFEAT()
        {
            int featnr = 0;
            int.TryParse(_feat.FieldObject.MomText, out featnr);
            if (_featoptions != null)
            {
                foreach (FactoryOptItem item in _featoptions)
                {
                    // Null entries are skipped. InitFeat adds none, but the list object is exposed
                    // through FeatOptions, so callers can add entries to it.
                    if (item != null)
                    {
                        item.IsInstalled = HelperClass.BitFromInt32(featnr, item.OptionIndex);
                    }
                }
            }
        }
        /// <summary>
        /// Inverse of RefreshFEAT: sets bit OptionIndex for each installed option and stores the
        /// decimal text as FEAT's command value. Example: Dry Contact (0) and Tamper (6) give
        /// 1 + 64 = 65.
        /// </summary>
        public void SetFeat()
        {
            // Starts from 0, so any option that is not installed leaves its bit clear. The
            // previous FEAT value is not merged in.
            int featnr = 0;
            foreach (FactoryOptItem item in _featoptions)
            {
                if (item.IsInstalled)
                {
                    // Option 31 sets the sign bit, because 1 << 31 is int.MinValue. With only
                    // option 31 installed, the stored text is "-2147483648".
                    featnr |= 1 << item.OptionIndex;
                }
            }
            // The value is passed to SetCommandValue as decimal text. FEAT's MomText, which
            // RefreshFEAT reads, is not changed by any code in this file.
            this.FEAT.FieldObject.SetCommandValue(featnr.ToString());
        }
        /// <summary>
        /// Non-superusers get an empty list. A superuser gets every listed field's SNMPObject,
        /// without the Ini or Fac objects. onlyconfig is not consulted.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> templist = new List<object>();

            if (superuser)
            {
                foreach (SNMPCommandField field in this.FieldList)
                {
                    templist.Add(field.SNMPObject);
                }
            }
            return templist;
        }
        #endregion
    }
}
