/*
 * Builds the SNMP-backed status fields for one RF module's centre readings (temperature, LD level,
 * PD level and hardware version) and lets the shared block methods list, sync and flag them. The
 * constructor stores the module index before calling InitFields, because the OIDs are built from
 * that index. InitFields fills _fieldlist, and the display-index, SNMP-list and sync methods all
 * walk that list. SyncData refreshes every field and then writes the hardware version's current
 * text into the shared device parameters. RefreshAlarms maps a caller's boolean list onto the
 * three measured fields.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using CommonHelpers;
using MelveTro;
using EllaNix;

using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFCenterProperties : DevParamBlock
    {
        /// <summary>
        /// Module index that goes into each generated OID; it must hold its value before InitFields
        /// runs.
        /// </summary>
        protected int _rfIndex;

        private SNMPCommandField _temperature;
        private SNMPCommandField _ldLevel;
        private SNMPCommandField _pdLevel;
        private SNMPCommandField _hardwareVersion;

        /// <summary>
        /// Prefix handed to HelperClass.GenerateOid together with each OID template and _rfIndex.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFCenterProperties(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Assigned first because InitFields reads _rfIndex when it builds the OIDs.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField Temperature { get { return _temperature; } }
        public SNMPCommandField LDLevel { get { return _ldLevel; } }
        public SNMPCommandField PDLevel { get { return _pdLevel; } }
        public SNMPCommandField HardwareVersion { get { return _hardwareVersion; } }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list is created on every call, so calling InitFields again replaces the fields
            // instead of appending to them.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cfield = null;
            SNMPField snmpf = null;

            string oid = string.Empty;
            string tablename = string.Empty;

            // One SNMP config, built from the block parameters, is shared by every field below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // Temperature, LD level and PD level all pass their values through
            // RFParameters.LimitDecPlacesConverter; only the unit differs between them.
            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Temperature").SetFieldValueConverter(new FieldValueConverter(RFParameters.LimitDecPlacesConverter)).SetUnit("°C"), _deviceparameters, "---");
            snmpf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.1.0", _oidPreTag, _rfIndex), 4, snmpconfig, cfield.DisplayName);
            _temperature = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.Temperature);


            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("LD Level").SetFieldValueConverter(new FieldValueConverter(RFParameters.LimitDecPlacesConverter)).SetUnit("V"), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.2.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _ldLevel = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(LDLevel);


            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Hardware Version"), _deviceparameters, "---");
            // Hardware version uses a fixed OID that does not go through GenerateOid, so it reads
            // the same address whatever _rfIndex is.
            oid = ".1.3.6.1.4.1.38142.5.1.1.2.15.1.25.0";
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _hardwareVersion = new SNMPCommandField(cfield, snmpf);
            // Hardware version is added before PD level, so the list order is temperature, LD,
            // hardware version, PD rather than the order of the properties.
            _fieldlist.Add(HardwareVersion);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("PD Level").SetFieldValueConverter(new FieldValueConverter(RFParameters.LimitDecPlacesConverter)).SetUnit("V"), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.3.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _pdLevel = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(PDLevel);
        }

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

        /// <summary>
        /// Flattens each field into its live SNMP object, followed by its INI and factory objects
        /// when those are non-null.
        /// </summary>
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
                // Every field is synced before the device parameters are written, so the MomText
                // read below comes from this pass.
                field.SyncValues(autorefresh, forcerefresh);
            }

            _deviceparameters.SetValue("GAINDOWN", string.Empty, string.Empty, _hardwareVersion.FieldObject.MomText);
            _deviceparameters.SetValue("GAINUP", string.Empty, string.Empty, _hardwareVersion.FieldObject.MomText);
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Both branches add the same three measured fields, so onlyconfig makes no difference
            // here and hardware version never appears in the field config.
            List<object> retlist = new List<object>();
            if (onlyconfig)
            {
                retlist.Add(Temperature.SNMPObject);
                retlist.Add(LDLevel.SNMPObject);
                retlist.Add(PDLevel.SNMPObject);
            }
            else
            {
                retlist.Add(Temperature.SNMPObject);
                retlist.Add(LDLevel.SNMPObject);
                retlist.Add(PDLevel.SNMPObject);

            }
            return retlist;
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
            // A true entry sets alarm level 2 and a false entry sets 0; entries 0, 1 and 2 go to
            // temperature, LD and PD in that order.
            if (alarmlist != null && alarmlist.Count > 0)
            {
                this.Temperature.FieldObject.SetAlarmLevel((alarmlist[0] == true) ? 2 : 0);
                this.LDLevel.FieldObject.SetAlarmLevel((alarmlist[1] == true) ? 2 : 0);
                this.PDLevel.FieldObject.SetAlarmLevel((alarmlist[2] == true) ? 2 : 0);
            }
        }
    }

}
