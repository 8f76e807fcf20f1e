/*
 * Groups a device's SNMP trap and access settings into one parameter block. InitFields first
 * creates the single-value fields: minimum SNMP version, context name, global and heartbeat trap
 * enable, and two trap intervals. It then creates five TrapTableRowData rows, numbered 1 to 5, and
 * appends each row's fields to the same inherited field list. SyncData and GetSNMPFields therefore
 * cover the rows as well as the single-value fields, while GetFieldConfig returns only fields that
 * carry an ID.
 */
using System.Collections.Generic;
using CommonHelpers;
using EllaNix;
using SmallUCLibrary;
using MelveTro;

namespace DEVICE_BRTS28
{
    public class DeviceSNMPSettings : DevParamBlock
    {
        /// <summary>
        /// InitFields is called here explicitly, so the fields and rows are created during
        /// construction.
        /// </summary>
        public DeviceSNMPSettings(System.Collections.Generic.Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region members
        private SNMPCommandField _snmpContext;
        private SNMPCommandField _globaltrapen;
        private SNMPCommandField _trapintervalfailed;
        private SNMPCommandField _trapintervalhb;
        private SNMPCommandField _hbenable;
        private SNMPCommandField _minsnmpversion;
        private SNMPCommandField _mintrapversion;
        /// <summary>
        /// Each row is built with its own row number and contributes its own fields to _fieldlist.
        /// </summary>
        private TrapTableRowData _row1;
        private TrapTableRowData _row2;
        private TrapTableRowData _row3;
        private TrapTableRowData _row4;
        private TrapTableRowData _row5;
        #endregion

        #region public funcs
        public SNMPCommandField SNMPContext { get { return _snmpContext; } }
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

        /// <summary>
        /// Rebuilds _fieldlist with the single-value fields first, then the rows' fields in row
        /// order 1 to 5. All fields share one SNMPConfig built from actparameters and receive
        /// _deviceparameters.
        /// </summary>
        protected override void InitFields(System.Collections.Generic.Dictionary<string, string> actparameters)
        {
            _fieldlist = new System.Collections.Generic.List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snmpfld = null;

            config = MelveTro.SNMPConfig.GetConfig(actparameters);

            // GetFieldConfig keeps only fields whose ID is not string.Empty, so the SetID calls
            // decide which fields it returns. The context name field gets no SetID call.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Min. SNMP Version").SetID("MINSNMP"), _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _minsnmpversion = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(MinSNMPVersion);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("SNMP Context Name"), _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.70.0", Lextm.SharpSnmpLib.SnmpType.OctetString, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _snmpContext = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(SNMPContext);

            // The same converter is set as both the field value converter and the send value
            // converter.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Global Trap Enable").SetID("GLOBALTRAPEN").SetFieldValueConverter(BRTS28Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTS28Parameters.InEnabledDisabledConverter), 
                _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _globaltrapen = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(GlobalTrapEn);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Trap Enable").SetID("HBEN").SetFieldValueConverter(BRTS28Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRTS28Parameters.InEnabledDisabledConverter), 
                _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _hbenable = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(HBEnable);

            // Both interval fields carry the unit s.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Trap Interval").SetID("TFI").SetUnit("s"), _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _trapintervalfailed = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(TrapintervalFailed);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Interval").SetID("THBI").SetUnit("s"), _deviceparameters, "---");
            snmpfld = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0", Lextm.SharpSnmpLib.SnmpType.Integer32, config, cf.DisplayName, index: -1, retries: 2, timeout: 1500);
            _trapintervalhb = new SNMPCommandField(cf, snmpfld);
            _fieldlist.Add(TrapintervalHB);

            // Row fields are appended after the single-value fields, so they come after them in
            // SyncData, GetSNMPFields and GetFieldConfig.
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
        #endregion

        #region public funcs
        public override System.Collections.Generic.List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Uses the same flattening as the capabilities block: each field's main SNMP object is
        /// added unconditionally, then its Ini and Fac objects when they are non-null.
        /// </summary>
        public override System.Collections.Generic.List<object> GetSNMPFields()
        {
            List<object> retList = new List<object>();
            foreach (var fld in this.FieldList)
            {
                retList.Add(fld.SNMPObject);
                if (fld.SNMPObjectIni != null)
                    retList.Add(fld.SNMPObjectIni);

                if (fld.SNMPObjectFac != null)
                    retList.Add(fld.SNMPObjectFac);
            }
            return retList;
        }

        /// <summary>
        /// Syncs every single-value and row field with the given flags and returns true in every
        /// case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Ignores superuser and onlyconfig and returns the SNMPObject of each field whose ID is
        /// not string.Empty. Row fields are included whenever their ID is not empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retList = new List<object>();
            foreach (var fld in FieldList)
            {
                if (fld.FieldObject.ID != string.Empty)
                    retList.Add(fld.SNMPObject);

            }
            return retList;
        }
        #endregion

    }
}
