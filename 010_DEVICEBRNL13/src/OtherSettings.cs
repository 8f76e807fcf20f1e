using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRNL13
{
    /// <summary>
    /// Block holding a single reading: whether a fan is installed.
    /// </summary>
    public class OtherSettings: DevParamBlock
    {
        private SNMPCommandField _faninstalled;// Fan installed
        
        public OtherSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField FanInstalled
        {
            get { return _faninstalled; }
        }

        /// <summary>
        /// Checks if any configurable field in the display is not syncronized
        /// </summary>
        /// <returns> True if any configurable field is not syncronized, false otherwise</returns>
        public override bool IsParameterMismatch()
        {
            // Compares every field in the list rather than a fixed set, so any field added in
            // InitFields takes part. With a null list, the result is false.
            bool ret = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig _config = SNMPConfig.GetConfig(actparameters);
            // No ID is set here. GetFieldConfig returns only fields with a non-empty ID, so
            // whether this field is returned depends on CommandField's default ID.
            CommandField curr = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters);
            // Unlike the LSaw block, the description has no "Uplink " prefix and is the display
            // name alone.
            SNMPChannel.SNMPField snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", Lextm.SharpSnmpLib.SnmpType.OctetString, _config, curr.DisplayName);
            _faninstalled = new SNMPCommandField(curr, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FanInstalled);

        }

        #region SNMP Functions
        /// <summary>
        /// Gets the SNMP objects for all command lists but this list not torage ones
        /// </summary>
        /// <param name="isFactory"> If this its a facotory parameter. True if it is</param>
        /// <param name="isIni"> If this its a initialization flag. True if it is</param>
        /// <returns> List of the snmp objects</returns>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            // Same ordering as the LSaw block: live, then ini, then factory. With null ini and
            // factory objects, each field contributes one entry.
            List<object> ret = new List<object>();
            foreach (SNMPCommandField fi in FieldList)
            {
                ret.Add(fi.SNMPObject);
                if (fi.SNMPObjectIni != null)
                {
                    ret.Add(fi.SNMPObjectIni);
                }
                if (fi.SNMPObjectFac != null)
                {
                    ret.Add(fi.SNMPObjectFac);
                }
            }
            return ret;
        }

        /// <summary>
        /// Refreshes the conected SNMP fields
        /// </summary>
        /// <param name="autorefresh"> True if autorefreshes form the device</param>
        /// <param name="forcerefresh"> True if forces a refresh from the device</param>
        /// <returns> True if parameters succesfully read, false otherwise</returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // The method always returns true, whatever the per-field sync does.
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Refreshes the Alarms for this display
        /// </summary>
        /// <param name="alarmlist">List of fields with alarms</param>
        public void RefreshAlarms(List<bool> alarmlist)
        {
        }

#endregion

        /// <summary>
        /// List of the available configuration fields for the block
        /// </summary>
        /// <param name="superuser"> True if administartor mode</param>
        /// <param name="onlyconfig"> True if only the configurable fields are wanted</param>
        /// <returns> List of the elements prepared for transmision via WCF</returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            // Filters on ID alone. superuser and onlyconfig are not consulted.
            foreach (SNMPCommandField fi in FieldList)
            {
                if (fi.FieldObject.ID != string.Empty)
                {
                    ret.Add(fi.SNMPObject);
                }
            }
            return ret;
        }
    }


}
