/*
 * Builds the block of SNMP trap settings: five scalar Integer32 fields, followed by the fields of
 * five trap table rows. InitFields collects all of them into _fieldlist when the object is
 * constructed. GetSNMPFields flattens that list into SNMP objects, SyncData calls SyncValues on
 * each entry, and GetFieldConfig picks the entries that have an ID. Every method walks the same
 * list, so the order in which InitFields adds fields is the order seen everywhere else.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public class DeviceSNMPSettings : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// Scalar trap settings. Each one pairs a CommandField shown to the user with an SNMPField
        /// at a fixed OID.
        /// </summary>
        SNMPCommandField _globaltrapen = null;
        SNMPCommandField _trapintervalfailed = null;
        SNMPCommandField _trapintervalhb = null;
        SNMPCommandField _hbenable = null;
        SNMPCommandField _minsnmpversion = null;
        SNMPCommandField _mintrapversion = null;
        /// <summary>
        /// Trap table rows 1 to 5. Each row builds its own fields from the same parameters and its
        /// row number, and those fields are also appended to _fieldlist.
        /// </summary>
        TrapTableRowData _row1 = null;
        TrapTableRowData _row2 = null;
        TrapTableRowData _row3 = null;
        TrapTableRowData _row4 = null;
        TrapTableRowData _row5 = null;

        #endregion

        #region Constructors

        public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            this.InitFields(parameters);
        }
        #endregion

        #region Properties

        public SNMPCommandField GlobalTrapEn { get { return _globaltrapen; } }
        public SNMPCommandField TrapintervalFailed { get { return _trapintervalfailed; } }
        public SNMPCommandField TrapintervalHB { get { return _trapintervalhb; } }
        public SNMPCommandField HBEnable { get { return _hbenable; } }
        public SNMPCommandField MinSNMPVersion { get { return _minsnmpversion; } }
        public SNMPCommandField MinTrapVersion { get { return _mintrapversion; } }
        public TrapTableRowData Row1 { get { return _row1; } }
        public TrapTableRowData Row2 { get { return _row2; } }
        public TrapTableRowData Row3 { get { return _row3; } }
        public TrapTableRowData Row4 { get { return _row4; } }
        public TrapTableRowData Row5 { get { return _row5; } }
        #endregion

        #region Public and private methods
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpfield = null;

            // One SNMPConfig, built from the constructor parameters, is shared by every scalar
            // field below.
            config = SNMPConfig.GetConfig(actparameters);

            //field1: min. SNMP version
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Min. SNMP Version").SetID("MINSNMP").SetFieldValueConverter(new FieldValueConverter(BRMF47Parameters.InSNMPVersionConverter)), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _minsnmpversion = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.MinSNMPVersion);

            //field2: global trap enable
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Global Trap Enable").SetID("GLOBALTRAPEN").SetFieldValueConverter(
                                                new FieldValueConverter(BRMF47Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRMF47Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.1.6.3.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _globaltrapen = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.GlobalTrapEn);

            //field3: HB enable
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Trap Enable").SetID("HBEN").SetFieldValueConverter(
                                                new FieldValueConverter(BRMF47Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRMF47Parameters.InEnabledDisabledConverter)), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.1.6.7.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _hbenable = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.HBEnable);

            //field4: TrapIntervalFailed
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Trap Interval").SetID("TFI").SetUnit("s"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.1.6.5.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _trapintervalfailed = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.TrapintervalFailed);

            //field5: heartbeat interval
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Interval").SetID("THBI").SetUnit("s"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(
                ".1.3.6.1.4.1.38142.2.1.6.6.0",
                (byte)SnmpType.Integer32,
                config, commandfield.DisplayName, 
                -1);
            _trapintervalhb = new SNMPCommandField(commandfield, snmpfield);
            _fieldlist.Add(this.TrapintervalHB);

            //trap rows 1..5
            _row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
            _fieldlist.AddRange(_row1.GetFields());

            _row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
            _fieldlist.AddRange(_row2.GetFields());

            _row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
            _fieldlist.AddRange(_row3.GetFields());

            _row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
            _fieldlist.AddRange(_row4.GetFields());

            _row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
            _fieldlist.AddRange(_row5.GetFields());
        }
        /// <summary>
        /// Returns the live list, not a copy, so a caller that modifies it changes this block.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }
        /// <summary>
        /// Can return more objects than there are fields. Each field adds its SNMPObject, then its
        /// SNMPObjectIni and SNMPObjectFac when they are not null. Example: three fields where only
        /// one has an Ini object give four entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> templist = new List<object>();

            foreach (SNMPCommandField field in this.FieldList)
            {
                templist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    templist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    templist.Add(field.SNMPObjectFac);
                }
            }
            return templist;
        }
        /// <summary>
        /// Calls SyncValues on every field with the caller's flags, then returns true. It does not
        /// report whether any value changed.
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
        /// Neither superuser nor onlyconfig affects the result here. The only filter is whether the
        /// field's ID differs from string.Empty, and only SNMPObject is added, not the Ini or Fac
        /// objects.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> templist = new List<object>();

            foreach (SNMPCommandField field in this.FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    templist.Add(field.SNMPObject);
                }
            }
            return templist;

        }
        #endregion
    }
}
