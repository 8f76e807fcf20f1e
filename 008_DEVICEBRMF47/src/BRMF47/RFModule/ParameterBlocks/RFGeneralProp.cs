/*
 * Describes one RF module's general properties as a parameter block. Five values read from the
 * device (device type, serial number, version, manufacture date, frequency code) each pair a
 * display CommandField with an SNMPField. Two display-only fields show the uplink and downlink
 * frequency ranges. The constructor stores the RF index and then calls InitFields, which builds
 * every field and the list the other methods walk. SyncData refreshes each listed field and then
 * derives both ranges from the frequency code's current text, while GetSNMPFields and
 * GetFieldConfig hand the SNMP objects to callers.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFGeneralProp : DevParamBlock
    {
        #region Data member

        /// <summary>
        /// Index of the RF module this block describes; it must be set before InitFields because
        /// every OID is built from it.
        /// </summary>
        protected int _rfIndex;

        /// <summary>
        /// Display-only fields whose text comes from SyncData; they are never added to _fieldlist,
        /// so the field loops do not sync, list or re-index them.
        /// </summary>
        private CommandField _uplinkfreq;
        private CommandField _downlinkfreq;

        /// <summary>
        /// The five fields read from the device, each appended to _fieldlist in this order.
        /// </summary>
        private SNMPCommandField _deviceType;
        private SNMPCommandField _serialnumber;
        private SNMPCommandField _version;
        private SNMPCommandField _mandate;
        private SNMPCommandField _freqcode;

        #endregion

        #region Constructors

        /// <summary>
        /// Prefix handed to GenerateOid with each OID template and _rfIndex; as a field initializer
        /// it is assigned before the base constructor runs, so InitFields can rely on it.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        /// <summary>
        /// Stores rfIndex before calling InitFields, since InitFields passes it into every OID;
        /// deviceparameters may be omitted and is passed on to the base.
        /// </summary>
        public RFGeneralProp(Dictionary<string, string> parameters, int rfIndex,  IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        #endregion

        #region Properties

        public CommandField UplinkFreq
        {
            get { return _uplinkfreq; }
        }

        public CommandField DownlinkFreq
        {
            get { return _downlinkfreq; }
        }

        public SNMPCommandField DeviceType
        {
            get { return _deviceType; }
        }
     
        public SNMPCommandField SerialNumber
        {
            get { return _serialnumber; }
        }

        public SNMPCommandField Version
        {
            get { return _version;  }
        }

        public SNMPCommandField ManDate
        {
            get { return _mandate; }
        }

        public SNMPCommandField FreqCode
        {
            get { return _freqcode; }
        }
        
        
        #endregion

        #region Methods

        /// <summary>
        /// Gives every listed field the same display index; the null check covers a call made
        /// before InitFields has created the list. The uplink and downlink fields keep their own
        /// index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }

        }

        /// <summary>
        /// Builds all seven fields from one SNMPConfig taken from the parameters. Each listed field
        /// follows the same steps: a config with its display name, a CommandField, and an SNMPField
        /// whose OID comes from GenerateOid and whose label is the field's DisplayName. The pair is
        /// then wrapped in an SNMPCommandField and appended to _fieldlist, and this append order
        /// fixes the order seen by GetFields, GetSNMPFields and SyncData.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list each time, so a second InitFields call rebuilds the fields instead of
            // adding duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;

            CommandField field = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            CommandFieldConfig config = null;

            string settingdisplayname = string.Empty;
            string settingunit = string.Empty;




            snmpconfig = SNMPConfig.GetConfig(actparameters);


            // These two get no SNMPField; their text is set only by SyncData.
            config = new CommandFieldConfig().SetDisplayName("Uplink");
            _uplinkfreq = new CommandField(config, _deviceparameters, string.Empty);

            config = new CommandFieldConfig().SetDisplayName("Downlink");
            _downlinkfreq = new CommandField(config, _deviceparameters, string.Empty);


            config = new CommandFieldConfig().SetDisplayName("Device Type").SetUnit("");
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.2.0", _oidPreTag, _rfIndex), 0x04, snmpconfig, field.DisplayName);
            _deviceType = new SNMPCommandField(field, snmpfield, null, null, null, null, null);
            _fieldlist.Add(DeviceType);


            config = new CommandFieldConfig().SetDisplayName("Serial Number").SetUnit("");
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.3.0", _oidPreTag, _rfIndex), 0x04, snmpconfig, field.DisplayName);
            _serialnumber = new SNMPCommandField(field, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SerialNumber);


            config = new CommandFieldConfig().SetDisplayName("Version").SetUnit("");
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.4.0", _oidPreTag, _rfIndex), 0x04, snmpconfig, field.DisplayName);
            _version = new SNMPCommandField(field, snmpfield, null, null, null, null, null);
            _fieldlist.Add(Version);

            config = new CommandFieldConfig().SetDisplayName("Manufact. Date");
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.5.0", _oidPreTag, _rfIndex), 0x04, snmpconfig, field.DisplayName);
            _mandate = new SNMPCommandField(field, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ManDate);


            // The only field here given an ID; SyncData reads this field's text to compute both
            // frequency ranges.
            config = new CommandFieldConfig().SetDisplayName("Frequency Code").SetID("FREQCODE") ;
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.2.6.0", _oidPreTag, _rfIndex), 0x04, snmpconfig, field.DisplayName);
            _freqcode = new SNMPCommandField(field, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FreqCode);
        }

        /// <summary>
        /// Never reports a mismatch; this block has no checks of its own.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// Never reports a block error.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the listed fields into one list: each field's main SNMP object, followed by its
        /// Ini and Fac objects only when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> element = new List<object>();

            foreach (var item in FieldList)
            {
                element.Add(item.SNMPObject);
                if(item.SNMPObjectIni != null)
                    element.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    element.Add(item.SNMPObjectFac);
            }

            return element;
        }

        /// <summary>
        /// Syncs every listed field first so that FreqCode's MomText is current before it is
        /// parsed, then writes both ranges with SetMomValue. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // If the parsed entries are numbers, FREQUP1MIN 880 and BANDWIDTH 35 give "880 - 915
            // MHz"; the downlink range is built the same way from FREQDOWN1MIN.
            var _CountryCode = CommonHelpers.HelperClass.ProcessCountryCode(this.FreqCode.FieldObject.MomText);
            this._uplinkfreq.SetMomValue(string.Format("{0} - {1} MHz", _CountryCode["FREQUP1MIN"], _CountryCode["FREQUP1MIN"] + _CountryCode["BANDWIDTH"]), false, false, true);
            this._downlinkfreq.SetMomValue(string.Format("{0} - {1} MHz", _CountryCode["FREQDOWN1MIN"], _CountryCode["FREQDOWN1MIN"] + _CountryCode["BANDWIDTH"]), false, false, true);

            return true;
        }

        /// <summary>
        /// With onlyconfig true the list is empty; otherwise it holds the five SNMP objects in a
        /// fixed order. superuser is not consulted.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> objectlist = new List<object>();

            if (!onlyconfig)
            {
                objectlist.Add(this.DeviceType.SNMPObject);
                objectlist.Add(this.SerialNumber.SNMPObject);
                objectlist.Add(this.Version.SNMPObject);
                objectlist.Add(this.ManDate.SNMPObject);
                objectlist.Add(this.FreqCode.SNMPObject);
            }

            return objectlist;
        }


        #endregion



    }
}
