/*
 * Exposes four SNMP community strings, two read and two write, as editable device fields.
 * InitFields, called from the constructor, pairs each CommandField with an OctetString SNMPField
 * at a fixed OID and keeps the pairs in _fieldlist. The remaining overrides walk that list to hand
 * out SNMP objects, set display order and sync values. GetFieldConfig returns an empty list, and
 * IsParameterMismatch always returns false.
 */
using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTL44
{
    public class SnmpCommunities : DevParamBlock
    {
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        /// <summary>
        /// Runs after the base constructor and passes the same parameters dictionary to InitFields.
        /// </summary>
        public SnmpCommunities(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField ReadCommunity1 { get { return _readCommunity1; } }

        public SNMPCommandField ReadCommunity2 { get { return _readCommunity2; } }

        public SNMPCommandField WriteCommunity1 { get { return _writeCommunity1; } }

        public SNMPCommandField WriteCommunity2 { get { return _writeCommunity2; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Assigns a new list, so a second call discards the earlier field objects. Fields are
            // added in the order Read 1, Read 2, Write 1, Write 2, which is the order every getter
            // below returns.
            _fieldlist = new List<SNMPCommandField>();
            var mysnmpconfig = SNMPConfig.GetConfig(actparameters);
            var fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Read Community 1"), _deviceparameters);
            // The read and write OIDs differ only in one arc, .1 for read and .2 for write, and
            // the last arc picks community 1 or 2.
            var snmpinfo = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, mysnmpconfig, fieldobject.DisplayName);
            _readCommunity1 = new SNMPCommandField(fieldobject, snmpinfo);
            _fieldlist.Add(ReadCommunity1);
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Read Community 2"), _deviceparameters);
            snmpinfo = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, mysnmpconfig, fieldobject.DisplayName);
            _readCommunity2 = new SNMPCommandField(fieldobject, snmpinfo);
            _fieldlist.Add(ReadCommunity2);
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Write Community 1"), _deviceparameters);
            snmpinfo = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, mysnmpconfig, fieldobject.DisplayName);
            _writeCommunity1 = new SNMPCommandField(fieldobject, snmpinfo);
            _fieldlist.Add(WriteCommunity1);
            fieldobject = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Write Community 2"), _deviceparameters);
            snmpinfo = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, mysnmpconfig, fieldobject.DisplayName);
            _writeCommunity2 = new SNMPCommandField(fieldobject, snmpinfo);
            _fieldlist.Add(WriteCommunity2);
        }

        /// <summary>
        /// Gives every field in the block the same display index, so they stay grouped together.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }


        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Acts like the two-flag overload with both flags true. The main SNMPObject is added
        /// without a null check.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var helperlist = new List<object>();
            foreach (var field in FieldList)
            {
                helperlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) { helperlist.Add(field.SNMPObjectIni); }
                if (field.SNMPObjectFac != null) { helperlist.Add(field.SNMPObjectFac); }
            }
            return helperlist;
        }

        /// <summary>
        /// For example, (false, true) returns each main object followed by its Ini object when one
        /// exists.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            var helperlist = new List<object>();
            foreach (var field in FieldList)
            {
                helperlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && IsIni) { helperlist.Add(field.SNMPObjectIni); }
                if (field.SNMPObjectFac != null && IsFactory) { helperlist.Add(field.SNMPObjectFac); }
            }
            return helperlist;
        }

        /// <summary>
        /// Passes both flags to every field and returns true without looking at the field results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Ignores both flags and returns a new empty list on every call.
        /// </summary>
        public override List<Object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<Object> configstate = new List<object>();
            return configstate;
        }
    }
}
