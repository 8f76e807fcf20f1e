/*
 * Holds the command fields of one RF center: save INI, recall INI and recall factory. Each is an
 * Integer32 SNMP field whose OID is generated from a fixed OID, the shared prefix and the RF
 * index. SyncData and GetSNMPFields work over them in the order they were built. GetFieldConfig
 * offers only the save INI field, and only in config mode.
 */
using System.Collections.Generic;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFCommands : DevParamBlock
    {
        protected int _rfIndex;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        public RFCommands(Dictionary<string, string> parameters, int rfIndex, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Stored before InitFields because each command OID is generated from it.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField SaveINI { get { return this._saveini; } }

        public SNMPCommandField RecallINI { get { return this._recallini; } }

        public SNMPCommandField RecallFactory { get { return this._recallfactory; } }

        public SNMPCommandField SaveFactory { get { return this._savefactory; } }

        /// <summary>
        /// Applies one display index to every command field; does nothing while the list is not
        /// built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any earlier list; the adds below fix the order of sync and of SNMP object
            // listing.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobj = null;
            // The three commands share this one SNMPConfig from the block's parameters.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("SAVEINI").SetUnit(""), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.1.2.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _saveini = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(SaveINI);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("RECALL INI").SetUnit(""), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.1.3.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _recallini = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(RecallINI);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("RECALL FACTORY").SetUnit(""), _deviceparameters);
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.1.4.0", _oidPreTag, _rfIndex), (byte)SnmpType.Integer32, snmpconfig, commandfield.DisplayName, -1, 2, 1500);
            _recallfactory = new SNMPCommandField(commandfield, snmpobj);
            _fieldlist.Add(RecallFactory);
        }
        
        /// <summary>
        /// This block never reports a mismatch or an error.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Returns each field's main SNMP object, plus its Ini and Fac objects when they are not
        /// null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Syncs each command field in list order; the result is true whatever the fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// In config mode only SaveINI is returned; outside config mode the list is empty, so the
        /// recall commands never appear here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldwindowobjects = new List<object>();
            if (onlyconfig)
            {
                fieldwindowobjects.Add(this.SaveINI.SNMPObject);
            }
            return fieldwindowobjects;
        }
    }
}
