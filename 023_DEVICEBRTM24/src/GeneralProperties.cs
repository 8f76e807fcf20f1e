using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM24
{
    /// <summary>
    /// Read-only identity block. It also fills two display-only fields with the uplink and downlink
    /// ranges derived from the frequency code.
    /// </summary>
    public class GeneralProperties : DevParamBlock
    {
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
        /// These two fields have no SNMP object and are not in _fieldlist. They are neither synced
        /// nor exported; SyncData alone sets their text.
        /// </summary>
        private CommonHelpers.CommandField _uplinkfreq;
        private CommonHelpers.CommandField _downlinkfreq;

        public GeneralProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField DeviceType { get { return _deviceType; } }
        public SNMPCommandField SerialNumber { get { return _serialnumber; } }
        public SNMPCommandField Version { get { return _version; } }
        public SNMPCommandField ManDate { get { return _mandate; } }
        public SNMPCommandField FreqCode { get { return _freqcode; } }

        public SNMPCommandField BandWidth { get { return _bandwidth; } }
        public SNMPCommandField Iden { get { return _iden; } }
        public SNMPCommandField ActUserPrivilege { get { return _actuserprivilege; } }
        public SNMPCommandField FirstTimeSetup { get { return _firsttimesetup; } }

        public CommonHelpers.CommandField UplinkFreq { get { return _uplinkfreq; } }
        public CommonHelpers.CommandField _DownlinkFreq { get { return _downlinkfreq; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommonHelpers.CommandField cfstem = null;
            MelveTro.SNMPChannel.SNMPField objstem = null;

            config = SNMPConfig.GetConfig(actparameters);
            _uplinkfreq = new CommonHelpers.CommandField("Uplink:", "", "", "", _deviceparameters, "---");
            _downlinkfreq = new CommonHelpers.CommandField("Downlink:", "", "", "", _deviceparameters, "---");

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.2.0", 4, config, cfstem.DisplayName);
            _deviceType = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(DeviceType);

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Serial Number"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.3.0", 4, config, cfstem.DisplayName);
            _serialnumber = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(SerialNumber);

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Version"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.4.0", 4, config, cfstem.DisplayName);
            _version = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(Version);

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Manufact. Date"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.5.0", 4, config, cfstem.DisplayName);
            _mandate = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(ManDate);

            // SyncData uses the ID FREQCODE as the key when it publishes the code to the device
            // parameters.
            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.6.0", 4, config, cfstem.DisplayName);
            _freqcode = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FreqCode);

            // The ID SETBANDWIDTH matches the one on the bandwidth field in FactoryData. Both
            // fields therefore map to the same device-parameter key.
            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Bandwidth(MHz)").SetID("SETBANDWIDTH"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.7.0", 4, config, cfstem.DisplayName);
            _bandwidth = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(BandWidth);

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Remark").SetID("REMARK"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.1.9.0", 4, config, cfstem.DisplayName);
            _iden = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(Iden);

            // ActUserPriv and FirstTimeSetup are synced with the other fields, but GetFieldConfig
            // never returns them.
            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("ActUserPriv"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.60.0", 2, config, cfstem.DisplayName);
            _actuserprivilege = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(ActUserPrivilege);

            cfstem = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("FirstTimeSetup"), _deviceparameters, "---");
            objstem = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.55.0", 2, config, cfstem.DisplayName);
            _firsttimesetup = new SNMPCommandField(cfstem, objstem);
            _fieldlist.Add(FirstTimeSetup);
        }

        /// <summary>
        /// This block never reports a mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields(bool IsFactory=true, bool IsIni=true)
        {
            List<object> alreadyadded = new List<object>();
            foreach (SNMPCommandField currentconfigfield in FieldList)
            {
                alreadyadded.Add(currentconfigfield.SNMPObject);
                // Both operands are bool, so `&` gives the same result as `&&`. The Ini and
                // factory objects are added only when present and their flag is set.
                if (currentconfigfield.SNMPObjectIni != null & IsIni)
                    alreadyadded.Add(currentconfigfield.SNMPObjectIni);
                if (currentconfigfield.SNMPObjectFac != null & IsFactory)
                    alreadyadded.Add(currentconfigfield.SNMPObjectFac);
            }
            return alreadyadded;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField currentconfigfield in FieldList)
            {
                currentconfigfield.SyncValues(autorefresh, forcerefresh);
            }

            // This must follow the sync loop, so the freq code and bandwidth are published from
            // freshly read values rather than older ones.
            _deviceparameters.SetValue(_freqcode.FieldObject.ID, string.Empty, string.Empty, FreqCode.FieldObject.MomText);
            _deviceparameters.SetValue(_bandwidth.FieldObject.ID, string.Empty, string.Empty, BandWidth.FieldObject.MomText);
            // The dictionary indexer throws KeyNotFoundException if ProcessCountryCode leaves out
            // any key used below. Both ranges take their width from the same BANDWIDTH value.
            // Example: FREQUP1MIN 806 with BANDWIDTH 5 shows "806 - 811 MHz".
            Dictionary<string, double> result = HelperClass.ProcessCountryCode(FreqCode.FieldObject.MomText);
            _uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz",result["FREQUP1MIN"],result["FREQUP1MIN"] + result["BANDWIDTH"]), false, false, true);
            _downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", result["FREQDOWN1MIN"], result["FREQDOWN1MIN"] + result["BANDWIDTH"]), false, false, true);

            // Always returns true, even if a field failed to sync.
            return true;
        }

        /// <summary>
        /// With onlyconfig, only Remark is returned. Otherwise the seven identity fields are
        /// returned. superuser is not checked.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> alreadyadded = new List<object>();
            if (onlyconfig)
            {
                alreadyadded.Add(Iden.SNMPObject);
            }
            else
            {
                alreadyadded.Add(DeviceType.SNMPObject);
                alreadyadded.Add(SerialNumber.SNMPObject);
                alreadyadded.Add(Version.SNMPObject);
                alreadyadded.Add(ManDate.SNMPObject);
                alreadyadded.Add(FreqCode.SNMPObject);
                alreadyadded.Add(BandWidth.SNMPObject);
                alreadyadded.Add(Iden.SNMPObject);
            }
            return alreadyadded;
        }
    }
}
