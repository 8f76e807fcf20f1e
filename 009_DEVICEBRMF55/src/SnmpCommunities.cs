/*
 * Exposes two read and two write SNMP community strings of the device as a parameter block.
 * InitFields builds the four fields as plain SNMPCommandField values of type OctetString sharing
 * one SNMP configuration, and stores them in the shared field list. The other overrides walk that
 * list. The block never reports a parameter mismatch and gives the config window no entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    public class SnmpCommunities : DevParamBlock
    {
        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null) :
            base(parameters, deviceparameters)
        {
            // The properties stay null until this call returns.
            InitFields(parameters);
        }

        public SNMPCommandField ReadCommunity1 { get { return _readCommunity1; } }
        public SNMPCommandField ReadCommunity2 { get { return _readCommunity2; } }
        public SNMPCommandField WriteCommunity1 { get { return _writeCommunity1; } }
        public SNMPCommandField WriteCommunity2 { get { return _writeCommunity2; } }

        #region Parameter fields     

        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        #endregion

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list each call, so repeated initialization replaces the four fields rather
            // than duplicating them.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField basefield = null;
            SNMPField snmpfield = null;

            // The configuration built from the parameters is shared by all four community fields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //Read Community1
            basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 1"),
                _deviceparameters);
            // These fields are built from a CommandFieldConfig that carries only a display name
            // and are typed with the library's SnmpType.OctetString. Within the read pair and
            // within the write pair, the OIDs differ only in their final index.
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", SnmpType.OctetString, snmpconfig, basefield.DisplayName, -1, 2);
            _readCommunity1 = new SNMPCommandField(basefield, snmpfield);
            _fieldlist.Add(ReadCommunity1);

            //Read Community2
            basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 2"),
                _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", SnmpType.OctetString, snmpconfig, basefield.DisplayName, -1, 2);
            _readCommunity2 = new SNMPCommandField(basefield, snmpfield);
            _fieldlist.Add(ReadCommunity2);

            //Write Community1
            basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 1"),
                _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", SnmpType.OctetString, snmpconfig, basefield.DisplayName, -1, 2);
            _writeCommunity1 = new SNMPCommandField(basefield, snmpfield);
            _fieldlist.Add(WriteCommunity1);

            //Write Community2
            basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 2"),
                _deviceparameters);
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", SnmpType.OctetString, snmpconfig, basefield.DisplayName, -1, 2);
            _writeCommunity2 = new SNMPCommandField(basefield, snmpfield);
            _fieldlist.Add(WriteCommunity2);
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            // The null check covers a call made before InitFields has created the list; after
            // that, all four fields take the same newindex.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            // A constant false, whatever checkMode is, so the communities never count as
            // mismatched.
            return false;
        }

        public override List<object> GetSNMPFields()
        {
            var retval = new List<object>();

            // FieldList is walked with var, so no cast is made. Ini and Fac objects are added only
            // when non-null, which gives four objects when no field has them.
            foreach (var field in FieldList)
            {
                retval.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) retval.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) retval.Add(field.SNMPObjectFac);
            }

            return retval;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field syncs in list order with the same flags, and true is returned regardless
            // of the loop.
            foreach (var field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Helper function for parameter config window
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retval = new List<object>();

            // The list stays empty whatever superuser and onlyconfig are, so the config window
            // receives no community fields from this block.
            return retval;
        }
    }
}
