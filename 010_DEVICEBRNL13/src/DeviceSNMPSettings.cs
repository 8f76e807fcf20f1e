/*
 * Builds the device's SNMP and trap settings: five scalar fields plus five trap table rows, all
 * gathered into one block list. InitFields creates the scalar fields from a single SNMPConfig,
 * then builds rows 1 to 5 with TrapTableRowData and appends each row's fields. As a result,
 * syncing, export and the base alarm and mismatch checks cover the row fields as well. The same
 * field objects stay reachable through the Row properties.
 */
namespace DEVICE_BRNL13
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonHelpers;
    using SnmpType = Lextm.SharpSnmpLib.SnmpType;

    public class DeviceSNMPSettings : DevParamBlock
    {
        private SNMPCommandField _globaltrapen;
        private SNMPCommandField _trapintervalfailed;
        private SNMPCommandField _trapintervalhb;
        private SNMPCommandField _hbenable;
        private SNMPCommandField _minsnmpversion;
        private SNMPCommandField _mintrapversion;


        /// <summary>
        /// Each row is built with its index, from 1 to 5, and shares its field objects with the
        /// block list.
        /// </summary>
        private TrapTableRowData _row1;
        private TrapTableRowData _row2;
        private TrapTableRowData _row3;
        private TrapTableRowData _row4;
        private TrapTableRowData _row5;

        public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Runs after the base constructor, so _deviceparameters is set before the fields and
            // rows receive it.
            this.InitFields(parameters);
        }

        public SNMPCommandField GlobalTrapEn
        {
            get
            {
                return this._globaltrapen;
            }
        }

        public SNMPCommandField TrapintervalFailed
        {
            get
            {
                return this._trapintervalfailed;
            }
        }

        public SNMPCommandField TrapintervalHB
        {
            get
            {
                return this._trapintervalhb;
            }
        }

        public SNMPCommandField HBEnable
        {
            get
            {
                return this._hbenable;
            }
        }

        public SNMPCommandField MinSNMPVersion
        {
            get
            {
                return this._minsnmpversion;
            }
        }

        public SNMPCommandField MinTrapVersion
        {
            get
            {
                return this._mintrapversion;
            }
        }

        public TrapTableRowData Row1
        {
            get
            {
                return this._row1;
            }
        }

        public TrapTableRowData Row2
        {
            get
            {
                return this._row2;
            }
        }

        public TrapTableRowData Row3
        {
            get
            {
                return this._row3;
            }
        }

        public TrapTableRowData Row4
        {
            get
            {
                return this._row4;
            }
        }

        public TrapTableRowData Row5
        {
            get
            {
                return this._row5;
            }
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is made on each call. It ends with the five scalar fields followed by
            // the fields of rows 1 through 5, in row order.
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField commandFields = null;
            SNMPField field = null;
            // This one SNMPConfig is used by every scalar field, while the rows receive
            // actparameters directly rather than this config.
            config = SNMPConfig.GetConfig(actparameters);

            // MINSNMP is an Integer32 with no value converter set here.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Min. SNMP Version").SetID("MINSNMP"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._minsnmpversion = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.MinSNMPVersion);

            // Both trap enables use InEnabledDisabledConverter in the receive and send directions,
            // while the value on the wire is an Integer32.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Global Trap Enable").SetID("GLOBALTRAPEN").SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._globaltrapen = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.GlobalTrapEn);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Trap Enable").SetID("HBEN").SetFieldValueConverter(BRNL13Parameters.InEnabledDisabledConverter).SetSendValueConverter(BRNL13Parameters.InEnabledDisabledConverter), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._hbenable = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.HBEnable);

            // SetUnit attaches "s" to the two interval fields only.
            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Trap Interval").SetID("TFI").SetUnit("s"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._trapintervalfailed = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.TrapintervalFailed);

            commandFields = new CommandField(new CommandFieldConfig().SetDisplayName("Heartbeat Interval").SetID("THBI").SetUnit("s"), this._deviceparameters, "---");
            field = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0", SnmpType.Integer32, config, commandFields.DisplayName, -1, 2, 1500);
            this._trapintervalhb = new SNMPCommandField(commandFields, field, null, null, null, null, null);
            this._fieldlist.Add(this.TrapintervalHB);

            // Each row gets the raw parameters, its index and the device parameters. AddRange
            // copies the references that the row's GetFields returns at this point, so the block
            // list holds the same field objects as the row.
            this._row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
            this._fieldlist.AddRange(this._row1.GetFields());
            this._row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
            this._fieldlist.AddRange(this._row2.GetFields());
            this._row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
            this._fieldlist.AddRange(this._row3.GetFields());
            this._row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
            this._fieldlist.AddRange(this._row4.GetFields());
            this._row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
            this._fieldlist.AddRange(this._row5.GetFields());
        }

        /// <summary>
        /// Returns the live list, including the row fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// For each listed field, row fields included, adds the main object and then the ini and
        /// factory objects when they are non-null.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> snmpFields = new List<object>();

            foreach (var item in this.FieldList)
            {
                snmpFields.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    snmpFields.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    snmpFields.Add(item.SNMPObjectFac);
                }
            }

            return snmpFields;
        }

        /// <summary>
        /// Syncs the scalar fields first, then rows 1 to 5, following list order, and returns true
        /// once the loop completes. An exception from a field stops the remaining ones from
        /// syncing.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns the main object of every listed field whose ID differs from string.Empty. Unlike
        /// DeviceNetworkSettings, the ID filter applies for both values of onlyconfig. The five
        /// scalar fields carry IDs set here, and which row fields pass depends on the IDs that
        /// TrapTableRowData gives them.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpFields = new List<object>();

            foreach (var item in this.FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                {
                    snmpFields.Add(item.SNMPObject);
                }
            }

            return snmpFields;
        }
    }
}
