/*
 * Builds the device's maintenance commands as SNMP command fields and exposes them both singly and
 * as a block list. InitFields pairs each CommandField, which carries the display name and the
 * shared device parameters, with an SNMPField. The SNMPField carries the OID, the SNMP type and
 * the one SNMPConfig read from the constructor's parameters. The user name from that config
 * decides which commands join the list. The list then drives syncing, export and the base class
 * alarm and mismatch checks.
 */
namespace DEVICE_BRNL13
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonHelpers;
    using SnmpType = Lextm.SharpSnmpLib.SnmpType;

    /// <summary>
    /// Maintenance commands for the device. Every command field is always built, so its property is
    /// never null after construction. Some commands enter the field list only for the factory-mode
    /// user of the Core that builds the block, and only listed fields are synced, checked or exported.
    /// </summary>
    public class DeviceCommands : DevParamBlock
    {
        private SNMPCommandField _cnvm;
        private SNMPCommandField _setbootmode;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        private SNMPCommandField _setdebug;
        private SNMPCommandField _indepfreq;
        /// <summary>
        /// InitFields compares this with the configured user name, so it must be set before
        /// InitFields runs, which the constructor's order ensures.
        /// </summary>
        private string _factoryuser;

        /// <summary>
        /// factoryuser is the Core's factory-mode user: CoreBRNL13's "ixvefen" unless given.
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, IParam deviceparameters = null, string factoryuser = "ixvefen")
            : base(parameters, deviceparameters)
        {
            this._factoryuser = factoryuser;
            this.InitFields(parameters);
        }

        public SNMPCommandField CNVM
        {
            get
            {
                return this._cnvm;
            }
        }

        public SNMPCommandField SetBootMode
        {
            get
            {
                return this._setbootmode;
            }
        }

        public SNMPCommandField SaveINI
        {
            get
            {
                return this._saveini;
            }
        }

        public SNMPCommandField RecallINI
        {
            get
            {
                return this._recallini;
            }
        }

        public SNMPCommandField RecallFactory
        {
            get
            {
                return this._recallfactory;
            }
        }

        public SNMPCommandField SaveFactory
        {
            get
            {
                return this._savefactory;
            }
        }

        public SNMPCommandField SetDebug
        {
            get
            {
                return this._setdebug;
            }
        }

        public SNMPCommandField IndepFreq
        {
            get
            {
                return this._indepfreq;
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is made on each call, so running InitFields again replaces the fields
            // rather than appending duplicates.
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            // These locals are reassigned for each command, and every assignment creates new
            // objects, so earlier SNMPCommandFields keep their own instances.
            CommandField commandFields = null;
            SNMPField field = null;
            // One SNMPConfig serves every field in the block and also supplies the user name for
            // the factory-user checks.
            config = SNMPConfig.GetConfig(actparameters);
            // The CommandField is built first because its DisplayName becomes the name given to
            // the matching SNMPField.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEINI"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._saveini = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.SaveINI);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("CNVM"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._cnvm = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            // CNVM is only listed when the configured user name is exactly the factory-mode user
            // (case-sensitive). For other users the property still returns the field, but
            // block-level sync, alarm and mismatch checks skip it.
            if (config.GetUserName() == this._factoryuser)
            {
                this._fieldlist.Add(this.CNVM);
            }

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLINI"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.3.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._recallini = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.RecallINI);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLFACTORY"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.4.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._recallfactory = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.RecallFactory);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEFACTORY"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.5.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._savefactory = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            // This uses the same exact-match gate as CNVM. A non-factory user ends with five
            // listed commands: SAVEINI, RECALLINI, RECALLFACTORY, INDEPFREQ and SETBOOTMODE. The
            // factory user gets all eight, in the order they are built here.
            if (config.GetUserName() == this._factoryuser)
            {
                this._fieldlist.Add(this.SaveFactory);
            }

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("SETDEBUG"), this._deviceparameters, "---");
            // SETDEBUG is the only command here sent as an OctetString, and the others are
            // Integer32.
            field = new SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", SnmpType.OctetString, config, commandFields.DisplayName, -1, 2, 1500);
            this._setdebug = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            if (config.GetUserName() == this._factoryuser)
            {
                this._fieldlist.Add(this.SetDebug);
            }

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("INDEPFREQ"), this._deviceparameters, "---");
            // INDEPFREQ and SETBOOTMODE are listed for every user.
            field = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.22.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._indepfreq = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.IndepFreq);
           
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("SETBOOTMODE"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.3.1.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._setbootmode = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.SetBootMode);
        }

        /// <summary>
        /// Returns the block's own list, not a copy, so changes a caller makes to it affect what
        /// SyncData and the checks see.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens the listed fields into SNMP objects. For each field it adds the main object,
        /// then the ini object and the factory object when they are non-null. If no field carries
        /// those extra objects, the result has one entry per listed field, for example five for a
        /// non-factory user.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> snmpFields = new List<object>();

            foreach (var item in this.FieldList)
            {
                snmpFields.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    snmpFields.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    snmpFields.Add(item.SNMPObjectFac);
                }
            }

            return snmpFields;
        }

        /// <summary>
        /// Calls SyncValues on each listed field in list order and returns true once the loop
        /// finishes. An exception from one field ends the loop and leaves the later fields
        /// unsynced.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// With onlyconfig true the result holds SaveINI's main object alone, and otherwise it is
        /// empty. SaveINI is listed for every user, so this result does not depend on the
        /// factory-user check.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpFields = new List<object>();

            if (onlyconfig == true)
            {
                snmpFields.Add(this.SaveINI.SNMPObject);
            }

            return snmpFields;
        }
    }
}
