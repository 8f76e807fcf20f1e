/*
 * Builds the factory calibration fields for one module's downlink forward reading: a voltage
 * field, a save-factory command, and a table that SnmpFactoryTable creates from a base OID and the
 * voltage field. The table's fields are appended to _fieldlist, so listing, syncing and config
 * cover them without separate handling. Field config is returned only for superusers.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using MelveTro;
using CommonHelpers;
using EllaNix;

using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFFactory : DevParamBlock
    {
        /// <summary>
        /// Module index passed to GenerateOid for every OID in this block, including the table's
        /// base OID.
        /// </summary>
        private int _rfIndex;
        private SNMPCommandField _downforwardvolt;
        private SNMPCommandField _saveFactory;
        private SnmpFactoryTable _downlinkforwardtable;

        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFFactory(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField DownForwardVolt { get { return _downforwardvolt; } }
        public SNMPCommandField SaveFactory { get { return _saveFactory; } }
        public SnmpFactoryTable DownlinkForwardTable { get { return _downlinkforwardtable; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cfield = null;
            SNMPField snmpf = null;

            string oid = string.Empty;
            string tablename = string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // Uses the positional CommandField constructor with an explicit Visibility instead of
            // the config builder used in the other blocks.
            cfield = new CommonHelpers.CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.10.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _downforwardvolt = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.DownForwardVolt);


            cfield = new CommonHelpers.CommandField("Save Factory", "", "", "", _deviceparameters, "---", Visibility.Visible);
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.1.5.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);
            _saveFactory = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.SaveFactory);

            // Base OID for the table; the table is handed DownForwardVolt, so the volt field must
            // already exist at this point.
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.100.10", _oidPreTag, _rfIndex);
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, oid, DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            // Appending puts the table's fields after volt and save factory, so GetFields,
            // GetSNMPFields, SyncData and GetFieldConfig treat them as ordinary fields.
            _fieldlist.AddRange(_downlinkforwardtable.FieldList);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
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
                // Both parameters are ignored and every field is synced with (true, false), so a
                // caller cannot force a refresh through this block.
                field.SyncValues(true,false);
            }

            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retlist = new List<object>();
            // Non-superusers get an empty list; superusers get the live object of every field,
            // table fields included, but no INI or factory objects.
            if (superuser)
            {
                foreach (SNMPCommandField field in FieldList)
                {
                    retlist.Add(field.SNMPObject);
                }
            }
            return retlist;
        }
    }
}
