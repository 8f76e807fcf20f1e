using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonHelpers;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using CommonDeviceModules.ParameterBlock;

namespace CommonDeviceModules
{
    /// <summary>
    /// Hidden debug settings. They are read and synced like other blocks, but GetFieldConfig
    /// returns an empty list, so they never appear in the field configuration.
    /// </summary>
    public class DebugParameters:DevParamBlock
    {
        private SNMPCommandField _debugparam = null;
        private SNMPCommandField _debugmode = null;
        private SNMPCommandField _debugip = null;
        private SNMPCommandField _debugport = null;
        private SNMPCommandField _debugcommand = null;
        private SNMPCommandField _eepromversion = null;
        public DebugParameters(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters,deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField DebugParam
        {
            get { return _debugparam; }
        }

        public SNMPCommandField DebugMode
        {
            get { return _debugmode; }
        }

        public SNMPCommandField DebugIP
        {
            get { return _debugip; }
        }

        public SNMPCommandField DebugPort
        {
            get { return _debugport; }
        }

        public SNMPCommandField DebugCommand
        {
            get { return _debugcommand; }
        }

        public SNMPCommandField EEPROMVersion
        {
            get { return _eepromversion; }
        }

        /// <summary>
        /// Fields are added in construction order, and that order is what GetFields, GetSNMPFields
        /// and SyncData return.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField fieldconfig = null;
            SNMPField snmpparam = null;
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Debug Parameter"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", (byte)SnmpType.OctetString, snmpconfig, fieldconfig.DisplayName);
            _debugparam = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(DebugParam);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Debug Mode"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.5.0", (byte)SnmpType.Integer32, snmpconfig, fieldconfig.DisplayName);
            _debugmode = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(DebugMode);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Debug IP"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.10.0", (byte)SnmpType.IPAddress, snmpconfig, fieldconfig.DisplayName);
            _debugip = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(DebugIP);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Debug Port"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.15.0", (byte)SnmpType.Integer32, snmpconfig, fieldconfig.DisplayName);
            _debugport = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(DebugPort);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Debug Command"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.30.0", (byte)SnmpType.Integer32, snmpconfig, fieldconfig.DisplayName);
            _debugcommand = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(DebugCommand);
            fieldconfig = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("EEPROM Version"), _deviceparameters);
            snmpparam = new SNMPField(".1.3.6.1.4.1.38142.2.20.25.0", (byte)SnmpType.Integer32, snmpconfig, fieldconfig.DisplayName);
            _eepromversion = new SNMPCommandField(fieldconfig, snmpparam);
            _fieldlist.Add(EEPROMVersion);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> results = new List<object>();
            foreach(SNMPCommandField i in FieldList)
            {
                results.Add(i.SNMPObject);
                if(i.SNMPObjectIni!=null)
                {
                    results.Add(i.SNMPObjectIni);
                }

                if(i.SNMPObjectFac!=null)
                {
                    results.Add(i.SNMPObjectFac);
                }
            }
            return results;
        }

        public override bool SyncData (bool autorefresh=true, bool forcerefresh=false)
        {
            foreach(SNMPCommandField i in FieldList)
            {
                i.SyncValues(autorefresh,forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Always empty, whatever superuser or onlyconfig is, so these debug fields stay out of
        /// configuration exports.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
