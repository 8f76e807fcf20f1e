/*
 * Defines eight SNMP-backed command fields, named for saving and recalling INI and factory
 * settings, debug, boot mode, INDEPFREQ and reboot. The constructor calls InitFields, which
 * creates each field on a fixed OID with one shared SNMPConfig and appends it to the inherited
 * field list in a set order. SyncData, both GetSNMPFields overloads and GetFieldConfig all walk or
 * pick from that list. The order in InitFields is therefore the order in which fields are synced
 * and exported.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using EllaNix;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Each of the eight fields is created once in InitFields and exposed through a read-only
    /// property, which stays null until InitFields has run.
    /// </summary>
    public class DeviceCommands : DevParamBlock
    {
        private SNMPCommandField _reboot;
        private SNMPCommandField _setbootmode;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        private SNMPCommandField _setdebug;
        private SNMPCommandField _indepfreq;

        /// <summary>
        /// Field creation reads _deviceparameters. The base constructor call runs before this body,
        /// which is why InitFields is invoked from here.
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField Reboot {
            get {
                return _reboot;
            }
        }
        public SNMPCommandField SetBootMode {
            get {
                return _setbootmode;
            }
        }
        public SNMPCommandField SaveINI {
            get {
                return _saveini;
            }
        }
        public SNMPCommandField RecallINI {
            get {
                return _recallini;
            }
        }
        public SNMPCommandField RecallFactory {
            get {
                return _recallfactory;
            }
        }
        public SNMPCommandField SaveFactory {
            get {
                return _savefactory;
            }
        }
        public SNMPCommandField SetDebug {
            get {
                return _setdebug;
            }
        }

        public SNMPCommandField  IndepFreq {
            get {
                return _indepfreq;
            }
        }

        /// <summary>
        /// Fields are added in this order rather than property order: SAVEINI, RECALLINI,
        /// RECALLFACTORY, SAVEFACTORY, SETDEBUG, INDEPFREQ, SETBOOTMODE, REBOOT. As a result
        /// SyncData reaches REBOOT last.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField MomCommandField = null;
            SNMPField snmpFieldPID = null;

            // The single config built here is shared by all eight SNMPFields.
            config = SNMPConfig.GetConfig(actparameters);

            // Each CommandField gets _deviceparameters and "---". SETDEBUG is the only field typed
            // OctetString; all the others are Integer32.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEINI"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._saveini = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(SaveINI);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLINI"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.3.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._recallini = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(RecallINI);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("RECALLFACTORY"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.4.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._recallfactory = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(RecallFactory);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEFACTORY"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.5.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._savefactory = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(SaveFactory);

            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("SETDEBUG"), this._deviceparameters, "---");
            // Typed as an SNMP OctetString, not Integer32 like the other command fields.
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._setdebug = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(SetDebug);

            
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("INDEPFREQ"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.22.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._indepfreq = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(IndepFreq);

            
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("SETBOOTMODE"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.1.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._setbootmode = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(SetBootMode);

            // Added last, so it is the final field synced and the final entry in the GetSNMPFields
            // output.
            MomCommandField = new CommandField(new CommandFieldConfig().SetDisplayName("REBOOT"), this._deviceparameters, "---");
            snmpFieldPID = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.2.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32, config, MomCommandField.DisplayName, -1, 2, 1500);
            this._reboot = new SNMPCommandField(MomCommandField, snmpFieldPID, null, null, null, null, null);
            _fieldlist.Add(Reboot);
        }

        /// <summary>
        /// Returns the inherited FieldList as is.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Each field yields its SNMPObject, followed by SNMPObjectIni and SNMPObjectFac when those
        /// are not null. A call with no arguments resolves to this overload.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                outtuple.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null) 
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null) 
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }

        /// <summary>
        /// Syncs each field in InitFields order with the given flags and always returns true.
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
        /// When onlyconfig is true, the list holds only the SAVEINI SNMP object; otherwise it is
        /// empty. The superuser flag does not affect the result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fielddef = new List<object>();
            if (onlyconfig)
            {
                fielddef.Add(SaveINI.SNMPObject);
            }
            return fielddef;
        }

        /// <summary>
        /// IsIni and IsFactory filter out the optional objects. The non-short-circuit &amp; gives
        /// the same outcome here as &amp;&amp; would.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> outtuple = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                outtuple.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null & IsIni)
                {
                    outtuple.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    outtuple.Add(field.SNMPObjectFac);
                }
            }
            return outtuple;
        }
    }
}
