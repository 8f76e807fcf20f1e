/*
 * Reads which optional functions a BRSC10 unit reports over SNMP and answers whether a given
 * function is available. The constructor stores the rf and slave indexes and runs InitFields,
 * which builds one Integer32 field for the overall capability value and one for each option. The
 * constructor then maps capability indexes to option fields. IsFunctionAvailable combines the
 * capability value with the mapped option field, so its answers depend on the fields' current
 * MomText values. SyncData asks every field to sync those values.
 */
using CommonDeviceModules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_BRSC10
{
    public class DeviceCapabilities : DevParamBlock
    {
        /// <summary>
        /// Prefix passed to GenerateOid, with the rf and slave indexes, for every capability OID.
        /// The templates in InitFields begin with this same text.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        /// <summary>
        /// Defaults to 1. The constructor overwrites both indexes before InitFields runs, and they
        /// go into every OID built there.
        /// </summary>
        int _rfIndex = 1;
        int _slaveIndex = 1;
        /// <summary>
        /// Maps a capability index to the option field whose own value can also mark that function
        /// as present. It is filled in the constructor and read by FunctionInstalled. An index with
        /// no entry is decided by the capability value alone.
        /// </summary>
        Dictionary<int, SNMPCommandField> _optionDictionary;

        /// <summary>
        /// Functions asked for by the core, each at its capability index.
        /// </summary>
        public enum FunctionID
        {
            DryAlarm = BRSC10Parameters.FEAT_DRYCONTACT,
            RelayAlarm = BRSC10Parameters.FEAT_DRYCONTACTEXTENDED,
            ExtAlarms = BRSC10Parameters.FEAT_EXTALARM,
            HWMute = BRSC10Parameters.FEAT_MUTE,
            FastMute = BRSC10Parameters.FEAT_DELAYEDMUTE,
            Agc = BRSC10Parameters.FEAT_ADAPGAIN,
            Tamper = BRSC10Parameters.FEAT_TAMPER,
            Curve = BRSC10Parameters.FEAT_POWERMANAGER
        }

        #region Fields
        SNMPCommandField _deviceOptions;
        SNMPCommandField _dryContactOption;
        SNMPCommandField _fanOption;
        SNMPCommandField _extAlarmOption;
        SNMPCommandField _modemOption;
        SNMPCommandField _tamperOption;
        SNMPCommandField _errorLogOption;
        SNMPCommandField _rtcOption;
        SNMPCommandField _multiGainOption;
        #endregion

        /// <summary>
        /// Order matters here. The indexes are stored before InitFields so the OIDs use them. The
        /// dictionary is built after InitFields because the option properties return the fields it
        /// creates; building it first would store null fields.
        /// </summary>
        public DeviceCapabilities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            InitFields(parameters);

            _optionDictionary = new Dictionary<int, SNMPCommandField>();

            // Keys 0 and 7 both point at DryContactOption, so either index is answered by the same
            // field's value.
            _optionDictionary.Add(0, DryContactOption);
            //0 is legacy from BRSC7 and BRSC8, it should not be used in the future

            _optionDictionary.Add(2, FanOption);

            _optionDictionary.Add(3, ExtAlarmOption);
            _optionDictionary.Add(4, ModemOption);
            _optionDictionary.Add(6, TamperOption);
            _optionDictionary.Add(7, DryContactOption);

            _optionDictionary.Add(14, ErrorLogOption);
            _optionDictionary.Add(15, RTCOption);
            _optionDictionary.Add(17, MultiGainOption);


        }

        #region Properties

        /// <summary>
        /// Holds the single Integer32 capability value that IsFunctionAvailable passes, with a
        /// capability index, to BitFromInt32.
        /// </summary>
        public SNMPCommandField DeviceOptions
        {
            get
            {
                return _deviceOptions;
            }            
        }

        public SNMPCommandField DryContactOption
        {
            get
            {
                return _dryContactOption;
            }
        }

        public SNMPCommandField FanOption
        {
            get
            {
                return _fanOption;
            }
        }

        public SNMPCommandField ExtAlarmOption
        {
            get
            {
                return _extAlarmOption;
            }
        }

        public SNMPCommandField ModemOption
        {
            get
            {
                return _modemOption;
            }
        }

        public SNMPCommandField TamperOption
        {
            get
            {
                return _tamperOption;
            }
        }

        public SNMPCommandField ErrorLogOption
        {
            get
            {
                return _errorLogOption;
            }
        }

        public SNMPCommandField RTCOption
        {
            get
            {
                return _rtcOption;
            }
        }

        public SNMPCommandField MultiGainOption
        {
            get
            {
                return _multiGainOption;
            }
        }

        #endregion

        /// <summary>
        /// The result is BitFromInt32 applied to the parsed DeviceOptions value at this index,
        /// OR-ed with FunctionInstalled. Example: if DeviceOptions holds empty or non-numeric text,
        /// the first part is false, so for index 3 the answer rests on ExtAlarmOption alone: "1"
        /// gives true and "0" gives false. An index with no dictionary entry, such as 5, depends
        /// only on the DeviceOptions value.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            string mom = DeviceOptions.FieldObject.MomText;

            bool ret = false;

            int imom;
            if (!string.IsNullOrEmpty(mom) && Int32.TryParse(mom, out imom))
            {
                ret = CommonHelpers.HelperClass.BitFromInt32(imom, capabilityindex);
            }

            // The non-short-circuit | means FunctionInstalled is evaluated even when the
            // capability value already gave true.
            return ret | FunctionInstalled(capabilityindex);
        }

        /// <summary>
        /// Casts the enum to its underlying int, so each FunctionID value is used directly as the
        /// capability index.
        /// </summary>
        public bool IsFunctionAvailable(FunctionID function)
        {
            return IsFunctionAvailable((int)function);
        }

        /// <summary>
        /// An unmapped index returns false, so it never adds to the DeviceOptions result.
        /// </summary>
        private bool FunctionInstalled(int capabilityIndex)
        {
            bool resp = false;
            if (_optionDictionary.ContainsKey(capabilityIndex))
            {
                resp = OptionOn(_optionDictionary[capabilityIndex]);
            }

            return resp;
        }

        /// <summary>
        /// An option counts as on only when its text parses as an Int32 greater than zero. For
        /// example, "2" gives true, while null, "0", "-1" or "abc" give false.
        /// </summary>
        bool OptionOn(SNMPCommandField field)
        {
            string val = field.FieldObject.MomText;

            int num;

            return (val != null && Int32.TryParse(val, out num) && num > 0);


        }

        #region OverrideMethods
        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// Returns an empty list whatever the flags are, so no capability field is offered as
        /// configuration.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into SNMP objects in FieldList order. The main SNMPObject is always
        /// added for each field, and the Ini and Fac objects only when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    ret.Add(field.SNMPObjectFac);
            }
            return ret;
        }
        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        public override bool IsParameterMismatch()
        {
            return base.IsParameterMismatch();
        }

        /// <summary>
        /// Asks each field in FieldList to sync with the given flags and returns true whatever the
        /// fields do. An exception from SyncValues is not caught here.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Every field here is Integer32, and its CommandField receives null rather than
        /// _deviceparameters. Each field is stored in its backing member and appended to the new
        /// _fieldlist, in the order that GetSNMPFields and SyncData later follow.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig snmpconfig = null;

            CommonHelpers.CommandField medcommandfield = null;
            MelveTro.SNMPChannel.SNMPField snmpobjectfield = null;

            snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            //System Dynamics Fields Start

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null);
            // The OID comes from GenerateOid given this template, _oidPreTag and the rf and slave
            // indexes. Blocks built with different indexes therefore pass different inputs for the
            // same template.
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _deviceOptions = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DeviceOptions);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DryContactOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.1.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _dryContactOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(DryContactOption);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("FanOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.10.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _fanOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(FanOption);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("ExtAlarmOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.20.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _extAlarmOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(ExtAlarmOption);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("ModemOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.30.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _modemOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(ModemOption);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("TamperOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.40.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _tamperOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(TamperOption);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("ErrorLogOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.72.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _errorLogOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(ErrorLogOption);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RTCOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.74.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _rtcOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(RTCOption);


            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("MultiGainOption"), null);
            snmpobjectfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.15.76.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _multiGainOption = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(MultiGainOption);



        }

        #endregion
    }
}
