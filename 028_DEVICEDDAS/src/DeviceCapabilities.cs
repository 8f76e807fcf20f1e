/*
 * Holds one read-only field with a device option value, read over SNMP, and answers whether a
 * given option index is set in that value. The constructor calls InitFields, which builds the
 * field and registers it in the shared field list. SyncData refreshes the field.
 * IsFunctionAvailable only reads the field's last synced text, so a sync has to come first for
 * fresh answers. Display, error and mismatch handling go straight to the base class, and this
 * block adds nothing to configuration listings.
 */
using System.Collections.Generic;
using MelveTro;
using EllaNix;

namespace DEVICE_DDAS
{
    public class DeviceCapabilities : DevParamBlock
    {
        #region Input Fields

        #endregion

        #region Output Fields
        /// <summary>
        /// The only entry in the field list. The DeviceOptions property exposes it, and
        /// IsFunctionAvailable reads its momentary text.
        /// </summary>
        SNMPCommandField _deviceOptions;
        #endregion

        #region Input and Output Fields

        #endregion

        public DeviceCapabilities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        #region Properties
        public SNMPCommandField DeviceOptions
        {
            get
            {
                return _deviceOptions;
            }
        }
        #endregion

        #region External Class Methods

        /// <summary>
        /// Works from the last synced text and never triggers a sync itself. Text that is empty or
        /// is not a whole Int32 returns false before the helper is called; for example "---" or
        /// "3.5" both give false. Otherwise the parsed number and capabilityindex are passed to
        /// BitFromInt32, and its answer is returned as is.
        /// </summary>
        public bool IsFunctionAvailable(int capabilityindex)
        {
            string capValues = DeviceOptions.FieldObject.MomText;

            int intValue = 0;

            if (string.IsNullOrEmpty(capValues) || !int.TryParse(capValues, out intValue))
                return false;

            return CommonHelpers.HelperClass.BitFromInt32(intValue, capabilityindex);
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            base.ChangeDisplayIndex(newindex);
        }
        /// <summary>
        /// Builds and returns a new empty list on every call, whatever the two flags are, so this
        /// block adds no entries to configuration listings.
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
        /// Flattens each field into its main SNMP object, then its initial and factory objects,
        /// each added only when not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> retval = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                retval.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    retval.Add(field.SNMPObjectIni);

                if (field.SNMPObjectFac != null)
                    retval.Add(field.SNMPObjectFac);
            }

            return retval;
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
            foreach (SNMPCommandField field in this.FieldList)
                field.SyncValues(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// Replaces the field list on each call, so calling it again drops the earlier field. The
        /// SNMP name is the display name set just above, with no prefix.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig actcfg = null;
            CommonHelpers.CommandField actfield = null;
            SNMPChannel.SNMPField actswpsnmp = null;
            actcfg = SNMPConfig.GetConfig(actparameters);

            actfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("DeviceCapabilities"), null, "---");
            actswpsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.15.127.0", (byte)SnmpType.Integer32,
                actcfg, actfield.DisplayName, -1, 2, 1500);

            this._deviceOptions = new SNMPCommandField(actfield, actswpsnmp, null, null, null, null, null);

            _fieldlist.Add(this.DeviceOptions);
        }
        #endregion
    }
}
