/*
 * Builds a set of command-named SNMP fields for the device and exposes each one through a
 * property. InitFields creates every field, but it lists only some of them and holds three back
 * unless the SNMP user is the factory user. SyncData syncs whatever is listed. GetSNMPFields hands
 * out nothing, and GetFieldConfig offers only SaveINI, and only when configuration alone is asked
 * for.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRMF47
{
    public class DeviceCommands : DevParamBlock
    {
        /// <summary>
        /// The base constructor runs first. InitFields then assigns the backing fields, so the
        /// properties below return null until it has run.
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            this.InitFields(parameters);
        }

        #region Property

        public SNMPCommandField CNVM { get { return this._cnvm; } }

        public SNMPCommandField SetBootMode { get { return this._setbootmode; } }

        public SNMPCommandField SaveINI { get { return this._saveini; } }

        public SNMPCommandField RecallINI { get { return this._recallini; } }

        public SNMPCommandField RecallFactory { get { return this._recallfactory; } }

        public SNMPCommandField SaveFactory { get { return this._savefactory; } }

        public SNMPCommandField SetDebug { get { return this._setdebug; } }

        public SNMPCommandField IndepFreq { get { return this._indepfreq; } }

        public SNMPCommandField RestartDevice { get { return this._restartDevice; } }

        public SNMPCommandField ResetCommunicationStats { get { return this._resetCommunicationStats; } }
        #endregion Property

        #region Methods
        /// <summary>
        /// Starts from a new list on each call and shares one SNMPConfig, taken from the
        /// parameters, across all fields. Unlike the capability block, each CommandField here gets
        /// the block's device parameters. Fields are listed in this order: SAVEINI, CNVM,
        /// RECALLINI, RECALLFACTORY, SAVEFACTORY, SETDEBUG, RESTART, SETBOOTMODE,
        /// RESETCOMMUNICATIONSTAT. SyncData visits them in the same order. For a non-factory user
        /// the list holds six fields; for the factory user it holds nine.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField uiConfig = null;
            SNMPChannel.SNMPField field = null;

            config = SNMPConfig.GetConfig(actparameters);

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEINI"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._saveini = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.SaveINI);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("CNVM"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._cnvm = new SNMPCommandField(uiConfig, field);
            // CNVM is listed only when the SNMP user name is exactly the factory user "ixvefen"
            // (CoreBRMF47.CheckFactoryMode). For any other user it is reachable only through its
            // property and is never synced.
            if (config.GetUserName() == "ixvefen")
            {
                // String == compares ordinally and case-sensitively, so a user name differing only
                // in letter case does not qualify. A null user name compares unequal without
                // throwing.
                this._fieldlist.Add(this.CNVM);
            }
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLINI"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.3.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._recallini = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.RecallINI);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLFACTORY"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.4.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._recallfactory = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.RecallFactory);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEFACTORY"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.5.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._savefactory = new SNMPCommandField(uiConfig, field);
            // SaveFactory follows the same rule as CNVM and is listed only for the factory user.
            if (config.GetUserName() == "ixvefen")
            {
                this._fieldlist.Add(this.SaveFactory);
            }

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("SETDEBUG"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", 4, config, uiConfig.DisplayName, -1, 2, 1500);
            this._setdebug = new SNMPCommandField(uiConfig, field);
            // SetDebug is listed only for the factory user.
            if (config.GetUserName() == "ixvefen")
            {
                this._fieldlist.Add(this.SetDebug);
            }

            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("INDEPFREQ"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.22.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._indepfreq = new SNMPCommandField(uiConfig, field);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("RESTART"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.2.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._restartDevice = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.RestartDevice);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("SETBOOTMODE"), this._deviceparameters);
            field = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.1.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._setbootmode = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.SetBootMode);
            uiConfig = new CommandField(new CommandFieldConfig().SetDisplayName("RESETCOMMUNICATIONSTAT"), this._deviceparameters);
            field = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.2.15.2.55.0", 2, config, uiConfig.DisplayName, -1, 2, 1500);
            this._resetCommunicationStats = new SNMPCommandField(uiConfig, field);
            this._fieldlist.Add(this.ResetCommunicationStats);
        }
        #endregion Methods

        #region Interface
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Returns a new empty list on every call, so none of these command objects appear in the
        /// SNMP object export, unlike the other two blocks.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            return new List<object>();
        }

        /// <summary>
        /// Syncs only the listed fields, in list order, and returns true whatever each sync does.
        /// The three factory-only fields are therefore synced only for the factory user.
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
        /// The superuser flag is ignored. With onlyconfig true the result holds exactly one entry,
        /// SaveINI's SNMPObject, for any user; with onlyconfig false it is empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> reval = new List<object>();
            if (onlyconfig)
            {
                reval.Add(this.SaveINI.SNMPObject);
            }
            return reval;
        }
        #endregion Interface
        #region Private
        /// <summary>
        /// Each backing field is assigned in InitFields whether or not it enters the list, so every
        /// property is non-null once the constructor returns.
        /// </summary>
        private SNMPCommandField _cnvm;
        private SNMPCommandField _setbootmode;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        private SNMPCommandField _setdebug;
        private SNMPCommandField _indepfreq;
        private SNMPCommandField _restartDevice;
        private SNMPCommandField _resetCommunicationStats;

        #endregion Private
    }
}
