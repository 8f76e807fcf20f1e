/*
 * Exposes two read and two write SNMP community strings as four OctetString command fields in one
 * parameter block. The constructor runs InitFields, which builds each field from a display name
 * and an SNMP identifier, using one SNMPConfig shared by all four, and adds it to the field list.
 * GetFields, GetSNMPFields, SyncData and ChangeDisplayIndex work over that list. The block never
 * reports a parameter mismatch and returns nothing from GetFieldConfig.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules;

namespace DEVICE_BRTM39
{
    [Serializable]
    public class SnmpCommunities : DevParamBlock
    {
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters) => InitFields(parameters);

        public SNMPCommandField ReadCommunity1 => _readCommunity1;
        public SNMPCommandField ReadCommunity2 => _readCommunity2;
        public SNMPCommandField WriteCommunity1 => _writeCommunity1;
        public SNMPCommandField WriteCommunity2 => _writeCommunity2;

        /// <summary>
        /// Replaces _fieldlist on every call. Each CommandField is configured only with a display
        /// name through CommandFieldConfig, and its display name is passed on as the SNMP field's
        /// name. No field has an ini, factory or converter object attached.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            CommandField commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 1"), this._deviceparameters, "---");
            SNMPChannel.SNMPField snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._readCommunity1 = new SNMPCommandField(commandfield: commandField, snmpfield: snmpField, inisnmpfield: null, factorysnmpfield: null, fieldconverter: null, alarmconverter: null, sendconverter: null);
            this._fieldlist.Add(this.ReadCommunity1);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 2"), this._deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._readCommunity2 = new SNMPCommandField(commandfield: commandField, snmpfield: snmpField, inisnmpfield: null, factorysnmpfield: null, fieldconverter: null, alarmconverter: null, sendconverter: null);
            this._fieldlist.Add(this.ReadCommunity2);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 1"), this._deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._writeCommunity1 = new SNMPCommandField(commandfield: commandField, snmpfield: snmpField, inisnmpfield: null, factorysnmpfield: null, fieldconverter: null, alarmconverter: null, sendconverter: null);
            this._fieldlist.Add(this.WriteCommunity1);
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 2"), this._deviceparameters, "---");
            snmpField = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", SnmpType.OctetString, snmpconfig, commandField.DisplayName, -1, 2, 1500);
            this._writeCommunity2 = new SNMPCommandField(commandfield: commandField, snmpfield: snmpField, inisnmpfield: null, factorysnmpfield: null, fieldconverter: null, alarmconverter: null, sendconverter: null);
            this._fieldlist.Add(this.WriteCommunity2);
        }

        /// <summary>
        /// Returns without effect while the field list is null. Otherwise it gives every field the
        /// same DisplayIndex, so the four community fields move together as one group.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (this._fieldlist == null)
                return;
            foreach (SNMPCommandField field in this._fieldlist)
                field.FieldObject.DisplayIndex = newindex;
        }

        public override bool IsParameterMismatch() => false;

        /// <summary>
        /// Returns the FieldList property itself rather than a copy built here.
        /// </summary>
        public override List<SNMPCommandField> GetFields() => this.FieldList;

        /// <summary>
        /// Main object first, then the ini and factory objects only when they are non-null. With no
        /// extras, four fields give four entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> objectList = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                objectList.Add((object)field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    objectList.Add((object)field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    objectList.Add((object)field.SNMPObjectFac);
            }
            return objectList;
        }

        /// <summary>
        /// Syncs each field in list order with the caller's flags and returns true regardless of
        /// the per-field results.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Returns a new empty list for every combination of superuser and onlyconfig, so these
        /// fields never appear in the configuration list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig) => new List<object>();
    }
}
