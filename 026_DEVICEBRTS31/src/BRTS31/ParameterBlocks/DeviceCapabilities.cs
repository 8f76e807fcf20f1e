using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonHelpers;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTS31.BRTS31.ParameterBlocks
{
    /// <summary>
    /// Reads the device capability bitmask and the minimum and maximum SNMP versions, and answers
    /// from them whether a given function is available.
    /// </summary>
    public class DeviceCapabilities : DevParamBlock
    {
        private SNMPCommandField _deviceOptions;
        private SNMPCommandField _minSNMPVersion;
        private SNMPCommandField _maxSNMPversion;

        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        public SNMPCommandField DeviceOptions { get { return _deviceOptions; } }
        public SNMPCommandField MinSNMPVersion { get { return _minSNMPVersion; } }
        public SNMPCommandField MaxSNMPVersion { get { return _maxSNMPversion; } }

        /// <summary>
        /// Check if a System Function is available in the Device.
        /// </summary>
        /// <param name="capabilityIndex">
        /// Capability Index
        /// </param>
        /// <returns>
        /// True/False. Is the Capability Index available in the Device?
        /// </returns>
        public bool IsFunctionAvailable(int capabilityIndex)
        {
            // Indices up to 31 are bits of the integer in DeviceOptions. Higher indices go to
            // IsSpecFunctionAvailable or the device parameters' feature check. If the capability
            // text is empty or not an integer, every index, including those above 31, is reported
            // unavailable.
            string strcapoptions = DeviceOptions.FieldObject.MomText;
            int capoptions = 0;
            if (string.IsNullOrEmpty(strcapoptions) == false && int.TryParse(strcapoptions, out capoptions))
            {
                if (capabilityIndex > 31)
                {
                    // The non-short-circuit | always evaluates both checks.
                    return IsSpecFunctionAvailable(capabilityIndex) | _deviceparameters.IsFeatureSupported(capabilityIndex);
                }
                return HelperClass.BitFromInt32(capoptions, capabilityIndex);
            }
            return false;
        }
        
        /// <summary>
        /// Check if a System Function is available in the Device. Written for Capabilities that are Integer Values
        /// </summary>
        /// <param name="capabilityIndex">
        /// Capability Index
        /// </param>
        /// <returns>
        /// True/False. Is the Capability Index available in the Device?
        /// </returns>
        protected bool IsSpecFunctionAvailable(int capabilityIndex)
        {
            // Index 101 is true when the version range includes 1; for example, min 1 and max 3
            // gives true, but min 2 and max 3 gives false. Index 102 is true when max is 3 or
            // more. Any other index, or a version text that does not parse, gives false.
            int SNMPV3oldVal = 1;   // old value for the SNMPv3
            int SNMPV3newVal = 3;   // new value for the SNMPv3
            int intMaxSNMPversion = -1;   // Max SNMP value that will be displayed
            switch (capabilityIndex)
            {
                case 101:
                    int intMinSNMPversion; // Min SNMP value that will be displayed
                    if (int.TryParse(_maxSNMPversion.FieldObject.MomText, out intMaxSNMPversion) 
                        && (int.TryParse(_minSNMPVersion.FieldObject.MomText, out intMinSNMPversion)))
                    {
                        //only for old devices with SNMP V1
                        return (intMaxSNMPversion >= SNMPV3oldVal && intMinSNMPversion <= SNMPV3oldVal);
                    }
                    break;
                case 102:
                    if (int.TryParse(_maxSNMPversion.FieldObject.MomText, out intMaxSNMPversion))
                    {
                        return (intMaxSNMPversion >= SNMPV3newVal);
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Change the Display Order
        /// </summary>
        /// <param name="newindex">
        /// Index to be changed to
        /// </param>
        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }

        /// <summary>
        /// If or only Config Value for Writing to Device
        /// </summary>
        /// <param name="superuser">
        /// for Superuser and user configuration
        /// </param>
        /// <param name="onlyconfig">
        /// no commands only write values
        /// </param>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Always empty, so this block contributes nothing to saved configurations.
            return new List<object>();
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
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
        public bool IsSNMPv2Supported()
        {
            int optimSNMPvalue = 0; // Optimal SNMP value that will be displayed
            {
                int.TryParse(_minSNMPVersion.FieldObject.MomText, out optimSNMPvalue);
            }
            int intMaxSNMPversion = 0; // Max SNMP value that will be displayed
            {
                int.TryParse(_minSNMPVersion.FieldObject.MomText, out intMaxSNMPversion);
            }
            return false;
        }

        public bool IsSNMPV3Supported()
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return base.IsBlockError();
        }

        public override bool IsParameterMismatch()
        {
            return base.IsParameterMismatch();
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// All three fields share one SNMPConfig, are read with a slow 5000 ms timeout, and are given
        /// null device parameters. The OIDs here are written with a leading dot.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField cbcf = null;
            SNMPField snmpfld = null;
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.3.15.127.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            _deviceOptions = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(DeviceOptions);

            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("Max SNMP Version"), null, "---");
            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.65.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            _maxSNMPversion = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(MaxSNMPVersion);

            // Backs MinSNMPVersion, which IsSpecFunctionAvailable reads for index 101.
            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("Max SNMP Version"), null, "---");
            snmpfld = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            _minSNMPVersion = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(MinSNMPVersion);
        }
    } 
}
