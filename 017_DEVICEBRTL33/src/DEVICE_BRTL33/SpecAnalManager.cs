namespace DEVICE_BRTL33
{
    using EllaNix;
    using CommonHelpers;
    using System.Collections.Generic;

    /// <summary>
    /// Holds the uplink and downlink spectrum views. Its own field list stays empty, so the loops
    /// over FieldList do nothing and the work happens in the two SpecAnalData objects.
    /// </summary>
    public class SpecAnalManager : DevParamBlock
    {
        private SpecAnalData _uplinkspec;
        private SpecAnalData _downlinkspec;

        private CommandField _functionenabled;

        /// <summary>
        /// deviceparameters is stored by the base and handed to both links in InitFields.
        /// </summary>
        public SpecAnalManager(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region objects and properties
        public SpecAnalData UplinkSpec
        {
            get
            {
                return this._uplinkspec;
            }
        }

        public SpecAnalData DownlinkSpec
        {
            get
            {
                return this._downlinkspec;
            }
        }

        public CommandField FunctionEnabled
        {
            get
            {
                return this._functionenabled;
            }
        }

        #endregion

        #region functions
        /// <summary>
        /// Only sets the start/stop command to "1" on the chosen link; any other LinkID does
        /// nothing.
        /// </summary>
        public void StartSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    this._uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    break;
                case LinkID.DOWNLINK:
                    this._downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the start/stop command to "0"; if AutoRefresh is on, the next sync sets it back to
        /// "1" once the state is no longer "1".
        /// </summary>
        public void StopSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    this._uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    break;
                case LinkID.DOWNLINK:
                    this._downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    break;
                default:
                    break;
            }
        }
        #endregion


        public override List<object> GetSNMPFields()
        {
            List<object> returnlist = new List<object>();
            foreach (var fielditem in this.FieldList)
            {
                returnlist.Add(fielditem.SNMPObject);
                if (fielditem.SNMPObjectIni != null)
                    returnlist.Add(fielditem.SNMPObjectIni);
                if (fielditem.SNMPObjectFac != null)
                    returnlist.Add(fielditem.SNMPObjectFac);
            }
            // Uplink objects always come before downlink objects.
            returnlist.AddRange(this._uplinkspec.GetSNMPFields());
            returnlist.AddRange(this._downlinkspec.GetSNMPFields());
            return returnlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fielditem in this.FieldList)
            {
                fielditem.SyncValues(autorefresh, forcerefresh);
            }
            _uplinkspec.SyncData(autorefresh, forcerefresh);
            // Uplink syncs first, then downlink, each with the same flags.
            _downlinkspec.SyncData(autorefresh, forcerefresh);
            return true;
        }

        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> returnlist = new List<SNMPCommandField>();
            returnlist.AddRange(this.FieldList);
            returnlist.AddRange(this._uplinkspec.GetFields());
            returnlist.AddRange(this._downlinkspec.GetFields());
            return returnlist;
        }

        /// <summary>
        /// FunctionEnabled is not added to _fieldlist, so it is never synced and has no SNMP object
        /// in any list.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            CommonHelpers.CommandFieldConfig commandconfig = null;
            MelveTro.SNMPConfig actconfig = null;

            actconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            this._uplinkspec = new SpecAnalData(LinkID.UPLINK, actparameters, this._deviceparameters);
            this._downlinkspec = new SpecAnalData(LinkID.DOWNLINK, actparameters, this._deviceparameters);

            commandconfig = new CommandFieldConfig()
                .SetDisplayName("Function Enabled");
            this._functionenabled = new CommonHelpers.CommandField(commandconfig, this._deviceparameters, "---");
        }

        /// <summary>
        /// Always empty, so neither link's fields appear in the field configuration.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
