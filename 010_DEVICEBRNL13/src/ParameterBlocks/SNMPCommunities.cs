/*
 * Defines the device's two read and two write SNMP community strings as parameter-block fields.
 * After the base constructor, InitFields builds the four fields from SNMP settings derived from
 * the same dictionary. Each field pairs a display configuration with an OctetString SNMP object on
 * its own OID, and the fields are added to _fieldlist in read-1, read-2, write-1, write-2 order.
 * The other overrides work on that list by setting the display index, listing SNMP objects and
 * syncing values. IsParameterMismatch always reports false and GetFieldConfig returns an empty
 * list, so these fields add nothing to either.
 */
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;




namespace DEVICE_BRNL13.ParameterBlocks
{
    public class SnmpCommunities : DevParamBlock
    {
 
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;
        // Konstruktor
        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        { 
            // Fields are built from the same dictionary that was passed to the base constructor.
            InitFields(parameters);           
        }

        public SNMPCommandField ReadCommunity1
        {
            get { return _readCommunity1; }

        }
        public SNMPCommandField ReadCommunity2
        {
            get { return _readCommunity2; }

        }
        public SNMPCommandField WriteCommunity1
        {
            get { return _writeCommunity1; }

        }
        public SNMPCommandField WriteCommunity2
        {
            get { return _writeCommunity2; }

        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Creates a new list on each call, so calling InitFields again drops the previous
            // fields.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMP configuration, built from the passed parameters, is shared by all four
            // fields.
            var snmpConfig = SNMPConfig.GetConfig(actparameters);
           
            // The display name set here is also given to the matching SNMP object below.
            var cfg = new CommandField(new CommandFieldConfig().
                SetDisplayName("Read Community 1"), _deviceparameters, "---");
            // Read communities sit under .6.1.1.2 with indexes 1 and 2, and write communities
            // under .6.2.1.2 with the same indexes.
            var snmp = new SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpConfig, cfg.DisplayName);
            this._readCommunity1 = new SNMPCommandField(cfg, snmp);
            _fieldlist.Add(ReadCommunity1);

            cfg = new CommandField(new CommandFieldConfig().
                SetDisplayName("Read Community 2"), _deviceparameters, "---");
            snmp = new SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpConfig, cfg.DisplayName);
            this._readCommunity2 = new SNMPCommandField(cfg, snmp);
            _fieldlist.Add(ReadCommunity2);
  
            cfg = new CommandField(new CommandFieldConfig().
                SetDisplayName("Write Community 1"), _deviceparameters, "---");
            snmp = new SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpConfig, cfg.DisplayName);
            this._writeCommunity1 = new SNMPCommandField(cfg, snmp);
            _fieldlist.Add(WriteCommunity1);

            cfg = new CommandField(new CommandFieldConfig().
                SetDisplayName("Write Community 2"), _deviceparameters, "---");
            snmp = new SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpConfig, cfg.DisplayName);
            this._writeCommunity2 = new SNMPCommandField(cfg, snmp);
            _fieldlist.Add(WriteCommunity2);                                           
        }
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    // Every field gets the same display index.
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public override bool IsParameterMismatch()
        {

            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// For each field, the main SNMP object comes first, followed by its Ini and then its Fac
        /// object when present. With neither present the four fields yield four entries; with both
        /// present they yield twelve.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> snmpfields = new List<object>();
            foreach (var field in this.FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }
            }
            return snmpfields;
        }

        /// <summary>
        /// Passes both flags to each field's SyncValues and returns true without checking what the
        /// fields report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
