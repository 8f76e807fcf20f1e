/*
 * Defines the per-module command fields save INI, recall INI and recall factory as Integer32 SNMP
 * objects. Their OIDs are generated from a shared prefix and the module index. The constructor
 * records the index, then InitFields builds the fields into _fieldlist, which the display,
 * SNMP-list and sync methods iterate. The block reports no mismatch or error and adds nothing to
 * the field configuration, so these commands are reached only through GetFields and GetSNMPFields.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using CommonHelpers;
using MelveTro;
using EllaNix;

using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFCommands : DevParamBlock
    {
        /// <summary>
        /// Module index used by GenerateOid; the constructor assigns it before InitFields reads it.
        /// </summary>
        protected int _rfIndex;

        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        /// <summary>
        /// Prefix passed to GenerateOid with each OID template.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFCommands(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField SaveINI { get { return _saveini; } }
        public SNMPCommandField RecallINI { get { return _recallini; } }
        public SNMPCommandField RecallFactory { get { return _recallfactory; } }
        public SNMPCommandField SaveFactory { get { return _savefactory; } }

        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    // Every command field gets the same display index, so the commands move
                    // together as one group.
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cfield = null;
            SNMPField snmpf = null;

            string oid = string.Empty;
            string tablename = string.Empty;

            // All three commands share one SNMP config built from the block parameters.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVE INI").SetUnit(""), _deviceparameters, "---");

            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.1.2.0", _oidPreTag, _rfIndex);
            // Typed through the SnmpType enum as Integer32; each following command repeats this
            // pattern with its own template.
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);
            _saveini = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.SaveINI);


            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALL INI").SetUnit(""), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.1.3.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);
            _recallini = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.RecallINI);


            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALL FACTORY").SetUnit(""), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.1.4.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);
            _recallfactory = new SNMPCommandField(cfield, snmpf);
            // Fields are added in the order save INI, recall INI, recall factory, and GetFields,
            // GetSNMPFields and SyncData follow that order.
            _fieldlist.Add(this.RecallFactory);

        }

        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            // Each field adds its live object, then its INI and factory objects only when they are
            // non-null.
            List<object> retlist = new List<object>();
            foreach (SNMPCommandField fields in FieldList)
            {
                retlist.Add(fields.SNMPObject);
                if (fields.SNMPObjectIni != null)
                    retlist.Add(fields.SNMPObjectIni);
                if (fields.SNMPObjectFac != null)
                    retlist.Add(fields.SNMPObjectFac);
            }
            return retlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                // Each command field is synced with the caller's flags, and the method reports
                // success after the loop.
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Returns a new empty list whatever superuser and onlyconfig are, so no command
            // appears in the field configuration.
            return new List<object>();
        }
    }

}
