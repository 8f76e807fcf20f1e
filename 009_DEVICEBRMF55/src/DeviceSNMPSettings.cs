/*
 * Builds the device's SNMP trap and version settings as a parameter block: InitFields creates one
 * command field per setting, pairs it with an SNMP field for its OID, and appends it, along with
 * the fields of five trap table rows, to a single field list. The other overrides all walk that
 * same list, so the order set in InitFields is the order in which objects are returned and
 * synchronised. GetSNMPFields flattens each field into its SNMP objects, SyncData refreshes every
 * field, and GetFieldConfig returns only fields that carry an ID. InitFields runs from the
 * constructor, so the list exists once construction finishes.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    public class DeviceSNMPSettings : DevParamBlock
    {
        private SNMPCommandFieldLocal _globaltrapen;
        private SNMPCommandFieldLocal _trapintervalfailed;
        private SNMPCommandFieldLocal _trapintervalhb;
        private SNMPCommandFieldLocal _hbenable;
        private SNMPCommandFieldLocal _minsnmpversion;
        private SNMPCommandFieldLocal _maxsnmpversion;
        private SNMPCommandFieldLocal _mintrapversion;
        /// <summary>
        /// One row object per trap table entry, numbered 1 to 5, each contributing its own fields
        /// to the shared list.
        /// </summary>
        private TrapTableRowData _row1;
        private TrapTableRowData _row2;
        private TrapTableRowData _row3;
        private TrapTableRowData _row4;
        private TrapTableRowData _row5;

        /// <summary>
        /// InitFields is called after the base constructor has run, with the same parameter
        /// dictionary, which it uses to look up the SNMP config.
        /// </summary>
        public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandFieldLocal GlobalTrapEn
        {
            get { return _globaltrapen; }
        }

        public SNMPCommandFieldLocal TrapintervalFailed
        {
            get { return _trapintervalfailed; }
        }

        public SNMPCommandFieldLocal TrapintervalHB
        {
            get { return _trapintervalhb; }
        }

        public SNMPCommandFieldLocal HBEnable
        {
            get { return _hbenable; }
        }

        public SNMPCommandFieldLocal MinSNMPVersion
        {
            get { return _minsnmpversion; }
        }

        public SNMPCommandFieldLocal MaxSNMPVersion
        {
            get { return _maxsnmpversion; }
        }

        public SNMPCommandFieldLocal MinTrapVersion
        {
            get { return _mintrapversion; }
        }

        public TrapTableRowData Row1
        {
            get { return _row1; }
        }

        public TrapTableRowData Row2
        {
            get { return _row2; }
        }

        public TrapTableRowData Row3
        {
            get { return _row3; }
        }

        public TrapTableRowData Row4
        {
            get { return _row4; }
        }

        public TrapTableRowData Row5
        {
            get { return _row5; }
        }

        /// <summary>
        /// Read-initial checks never report a mismatch, read-set checks use the base comparison,
        /// and any other mode also reports none.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            switch (checkMode)
            {
                case CheckMode.ReadIni:
                    return false;

                case CheckMode.ReadSet:
                    return base.IsParameterMismatch(checkMode);
            }

            return false;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list replaces any previous one, so calling InitFields again rebuilds all
            // fields instead of appending duplicates.
            _fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

            IConfigSNMP config = null;
            CommandField comf = null;
            SNMPField snmpf = null;
            CommandFieldConfig fieldconfig = null;

            // One config is read from the parameters and shared by every scalar field below, while
            // the trap rows are handed the raw parameters instead.
            config = SNMPConfig.GetConfig(actparameters);

            // Each setting follows the same four steps: describe it with a display name and ID,
            // wrap that in a command field bound to the device parameters, create a 32-bit integer
            // SNMP field for its OID labelled with the display name, then pair the two and add the
            // pair to the list.
            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Min. SNMP Version")
                .SetID("MINSNMP");

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _minsnmpversion = new SNMPCommandFieldLocal(comf, snmpf);

            // Adding through the property passes the field just assigned, so the list holds the
            // same object the property exposes.
            _fieldlist.Add(MinSNMPVersion);

            fieldconfig = new CommandFieldConfig()
               .SetDisplayName("Max. SNMP Version")
               .SetID("MINSNMP");

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.65.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _maxsnmpversion = new SNMPCommandFieldLocal(comf, snmpf);

            _fieldlist.Add(MaxSNMPVersion);

            // The enable flags use one enabled/disabled converter for both the field value and the
            // value sent.
            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Global Trap Enable")
                .SetID("GLOBALTRAPEN")
                .SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _globaltrapen = new SNMPCommandFieldLocal(comf, snmpf);

            _fieldlist.Add(GlobalTrapEn);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Heartbeat Trap Enable")
                .SetID("HBEN")
                .SetFieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRMF55Parameters.InEnabledDisabledConverter);

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _hbenable = new SNMPCommandFieldLocal(comf, snmpf);

            _fieldlist.Add(HBEnable);

            // The two interval settings are the only scalar fields given a unit.
            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("Alarm Trap Interval")
                .SetID("TFI")
                .SetUnit("s");

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _trapintervalfailed = new SNMPCommandFieldLocal(comf, snmpf);

            _fieldlist.Add(TrapintervalFailed);

            fieldconfig = new CommandFieldConfig()
               .SetDisplayName("Heartbeat Interval")
               .SetID("THBI")
               .SetUnit("s");

            comf = new CommandField(fieldconfig, _deviceparameters);

            snmpf = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0",
                                  SnmpType.Integer32,
                                  config,
                                  comf.DisplayName);

            _trapintervalhb = new SNMPCommandFieldLocal(comf, snmpf);

            _fieldlist.Add(TrapintervalHB);

            // Rows are created in order 1 to 5 and their fields appended after the scalar
            // settings, so the list holds the six scalar fields first, then row 1's fields, and so
            // on through row 5's.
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
        /// Each field contributes its main SNMP object, then its Ini and Fac objects when they are
        /// not null; for example, a field with an Ini object but no Fac object adds two entries,
        /// main then Ini.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var snmpObjects = new List<object>();

            // The trap rows (CommonDeviceModules' TrapTableRowData) hold plain SNMPCommandFields,
            // so the loops take that type.
            foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
            {
                snmpObjects.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null)
                {
                    snmpObjects.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    snmpObjects.Add(field.SNMPObjectFac);
                }
            }

            return (snmpObjects);
        }

        /// <summary>
        /// Every field is synchronised in list order with the same flags; the method returns true
        /// regardless of each field's outcome, and an exception from one field stops the loop for
        /// the fields after it.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh: forcerefresh);
            }

            return (true);
        }

        /// <summary>
        /// Only the main SNMP object of each field is returned, and fields whose command field has
        /// an empty ID are left out; Ini and Fac objects never appear here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var snmpObjects = new List<object>();

            foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    snmpObjects.Add(field.SNMPObject);
                }
            }

            return (snmpObjects);
        }
    }
}
