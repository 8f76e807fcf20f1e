/*
 * Holds the ISOL settings and result table for one link direction, read over SNMP. The LinkID
 * given to the constructor picks the base OID, and InitFields hangs four scalar fields and one
 * SNMPDataTable off that base. The scalar fields go into the shared _fieldlist, while the table is
 * kept apart. SyncData, GetFields and the GetSNMPFields overloads then merge the list and the
 * table, always putting the scalar fields first.
 */
using System.Collections.Generic;
using MelveTro;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using MelveTro.SNMPChannel;
using System;

namespace DEVICE_BRTL33
{
    public class ISOLData : DevParamBlock
    {
        /// <summary>
        /// Link direction. InitFields reads it for every OID and for the start frequency ID.
        /// </summary>
        private LinkID _link;
        private SNMPCommandField _startfreq;
        private SNMPCommandField _isolstate;
        private SNMPCommandField _isolstart;
        private SNMPCommandField _isolvalidcount;
        private SNMPDataTable _isoltable;

        /// <summary>
        /// _link must be set before InitFields runs, or every OID would be built from the base of
        /// the enum's default value.
        /// </summary>
        public ISOLData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _link = link;
            InitFields(parameters);
        }

        

        #region Properties

        public SNMPCommandField StartFreq
        {
            get { return _startfreq; }
        }

        public SNMPCommandField ISOLState
        {
            get { return _isolstate; }
        }

        public SNMPCommandField ISOLStart
        {
            get { return _isolstart; }
        }

        public SNMPCommandField ISOLValidCount
        {
            get { return _isolvalidcount; }
        }

        public SNMPDataTable ISOLTable
        {
            get { return _isoltable; }
        }

        #endregion

        /// <summary>
        /// Maps UPLINK and DOWNLINK to their own OID prefixes, which differ only in the arc after
        /// .15.
        /// </summary>
        private string GetBaseOid(LinkID actlink)
        {
            string baseoid = string.Empty;
            switch (actlink)
            {
                case LinkID.UPLINK:
                    baseoid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75";
                    break;
                case LinkID.DOWNLINK:
                    baseoid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.75";
                    break;
                // Any other link value gives an empty prefix, so the fields would get bare
                // suffixes such as ".3.0".
                default:
                    break;
            }
            return baseoid;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField commandField = null;
            SNMPField snmpField = null;

            config = SNMPConfig.GetConfig(actparameters);

            // The ID depends on the link, "FREQUP" for uplink and "FREQDOWN" otherwise, so the two
            // ISOLData instances can be told apart. The unit shown is MHz.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start Frequency").SetNameID("IsolStartFreq").SetUnit("MHz").SetID(_link == LinkID.UPLINK ? "FREQUP" : "FREQDOWN"), _deviceparameters, "---");
            // The OID is the link prefix plus ".3.0", for example the uplink prefix followed by
            // .3.0.
            snmpField = new SNMPField(GetBaseOid(_link) + ".3.0", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _startfreq = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(StartFreq);

            // This field and the next two get no SetID call, unlike the start frequency field.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL State").SetNameID("ISOLState"), _deviceparameters, "---");
            snmpField = new SNMPField(GetBaseOid(_link) + ".8.0", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _isolstate = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(ISOLState);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start").SetNameID("ISOLStart"), _deviceparameters, "---");
            snmpField = new SNMPField(GetBaseOid(_link) + ".5.0", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _isolstart = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(ISOLStart);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Valid Count").SetNameID("ISOLValidCount"), _deviceparameters, "---");
            snmpField = new SNMPField(GetBaseOid(_link) + ".7.0", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _isolvalidcount = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(ISOLValidCount);





            // The table is rooted at prefix + ".10.1.2" and gets the raw parameter dictionary and
            // device parameters, not the shared config.
            _isoltable = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", 70, 0, actparameters, _deviceparameters);
        }



        /// <summary>
        /// Always returns true. The fields are synced before the table.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in FieldList)
            {
                // Fields are always synced with autorefresh true, whatever the caller passed,
                // while forcerefresh is passed through.
                field.SyncValues(autorefresh:true, forcerefresh:forcerefresh);
            }
            // The table is synced with fixed arguments, autorefresh true and forcerefresh false,
            // independent of the caller's flags.
            _isoltable.SyncData(autorefresh:true, forcerefresh:false);
            return true;
        }

        /// <summary>
        /// Returns a new list with the scalar fields first and then the table's fields, so callers
        /// see the table rows as ordinary SNMPCommandFields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            var alllist = new List<SNMPCommandField>();
            alllist.AddRange(FieldList);
            alllist.AddRange(_isoltable.GetFields());
            return alllist;
        }
        
        /// <summary>
        /// Same flattening as in other blocks: each field's main object, then its Ini and Fac
        /// objects if non-null, then every SNMP object the table reports.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var objlist = new List<object>();
            foreach (var field in FieldList)
            {
                objlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) objlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) objlist.Add(field.SNMPObjectFac);
            }
            objlist.AddRange(_isoltable.GetSNMPFields());
            return objlist;
        }

        /// <summary>
        /// The flags filter only the scalar fields' Ini and Fac objects. The table's objects are
        /// appended in full either way.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            var objlist = new List<object>();
            foreach (var field in FieldList)
            {
                if (field.SNMPObject != null) objlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && isIni) objlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null && isFactory) objlist.Add(field.SNMPObjectFac);
            }
            objlist.AddRange(_isoltable.GetSNMPFields());
            return objlist;
        }
    }
}
