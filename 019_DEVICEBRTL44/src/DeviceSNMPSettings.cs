/*
 * Builds the device's SNMP trap and protocol settings as a flat list of SNMPCommandField objects.
 * Each entry pairs a display-side CommandField with an SNMPField bound to a fixed OID. The
 * constructor lets the base class set up _deviceparameters, then runs InitFields, which creates
 * seven scalar fields and five TrapTableRowData rows and appends all their fields to _fieldlist in
 * a fixed order. The other overrides walk that list: SyncData hands each field to SyncValues, and
 * the GetSNMPFields and GetFieldConfig overloads collect the underlying SNMP objects for a caller.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using CommonHelpers;
using System.Collections.Generic;
using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRTL44
{
    public class DeviceSNMPSettings : DevParamBlock
    {
        /// <summary>
        /// Scalar settings, each assigned once in InitFields and also appended to _fieldlist. The
        /// property and the list entry are therefore the same object.
        /// </summary>
        private SNMPCommandField _snmpContext = null;
        private SNMPCommandField _globaltrapen = null;
        private SNMPCommandField _trapintervalfailed = null;
        private SNMPCommandField _trapintervalhb = null;
        private SNMPCommandField _hbenable = null;
        private SNMPCommandField _minsnmpversion = null;
        private SNMPCommandField _maxsnmpversion = null;
        private SNMPCommandField _mintrapversion = null;

        /// <summary>
        /// Trap table rows, created with the numbers 1 to 5 in InitFields. Their fields are merged
        /// into _fieldlist after the scalar settings.
        /// </summary>
        private TrapTableRowData _row1 = null;
        private TrapTableRowData _row2 = null;
        private TrapTableRowData _row3 = null;
        private TrapTableRowData _row4 = null;
        private TrapTableRowData _row5 = null;

        /// <summary>
        /// The base constructor runs first and sets _deviceparameters, using a new BRTL44Parameters
        /// when none is passed, so InitFields can hand it to every CommandField it builds. Only
        /// InitFields reads the parameters dictionary.
        /// </summary>
        public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField SNMPContext => _snmpContext;

        public SNMPCommandField GlobalTrapEn => _globaltrapen;

        public SNMPCommandField TrapintervalFailed => _trapintervalfailed;

        public SNMPCommandField TrapintervalHB => _trapintervalhb;

        public SNMPCommandField HBEnable => _hbenable;

        public SNMPCommandField MinSNMPVersion => _minsnmpversion;
        public SNMPCommandField MaxSNMPVersion => _maxsnmpversion;
        public SNMPCommandField MinTrapVersion => _mintrapversion;

        public TrapTableRowData Row1 => _row1;

        public TrapTableRowData Row2 => _row2;

        public TrapTableRowData Row3 => _row3;

        public TrapTableRowData Row4 => _row4;

        public TrapTableRowData Row5 => _row5;

        /// <summary>
        /// Assigns a new list instead of appending to the one the base constructor made, so a
        /// second call rebuilds the block with new field objects. The resulting order is Min and
        /// Max SNMP version, context name, global trap enable, heartbeat trap enable, alarm trap
        /// interval, heartbeat interval, then the fields of rows 1 to 5.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField f = null;
            SNMPField snmpfield = null;

            // One SNMPConfig, derived from the actual parameters, is shared by every scalar
            // SNMPField below. The trap rows receive the dictionary itself instead.
            config = SNMPConfig.GetConfig(actparameters);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Min. SNMP Version").SetID("MINSNMP"),
                      _deviceparameters, "---");
            // Every scalar field passes the same trailing arguments to SNMPField. Only the OID,
            // the SNMP type and the display name taken from the CommandField differ.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _minsnmpversion = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(MinSNMPVersion);

            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Max. SNMP Version").SetID("MINSNMP"),
                      _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.65.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _maxsnmpversion = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(MaxSNMPVersion);

            #region snmp fields
            //SNMP Context
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("SNMP Context Name"),
                      _deviceparameters, "---");
            // The context name is the only scalar setting typed OctetString; the others are
            // Integer32.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.70.0",
                                       Lextm.SharpSnmpLib.SnmpType.OctetString, config,
                                       f.DisplayName, -1, 2, 1500);
            _snmpContext = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(SNMPContext);
            //Global Trap Enable
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Global Trap Enable").SetID("GLOBALTRAPEN")
                                              .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                                              .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter),
                      _deviceparameters, "---");
            // The same converter is set for the field value and the send value, so a value read
            // from the device and a value written back go through one conversion.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _globaltrapen = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(GlobalTrapEn);
            //heartbeat trap enable
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Heartbeat Trap Enable").SetID("HBEN")
                                  .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                                  .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter),
                      _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _hbenable = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(HBEnable);
            //Trap Interval
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Alarm Trap Interval").SetID("TFI")
                      .SetUnit("s"),
                      _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _trapintervalfailed = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(TrapintervalFailed);
            //Heartbeat Interval
            f = new CommandField(
                      new CommandFieldConfig().SetDisplayName("Heartbeat Interval").SetID("THBI")
                                   .SetUnit("s"),
                      _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0",
                                       Lextm.SharpSnmpLib.SnmpType.Integer32, config,
                                       f.DisplayName, -1, 2, 1500);
            _trapintervalhb = new SNMPCommandField(f, snmpfield);
            _fieldlist.Add(TrapintervalHB);


            //TrapTables
            _row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
            // Each row's fields are appended right after the row is built, so they follow one
            // another in row order at the end of the list.
            _fieldlist.AddRange(_row1.GetFields());
            _row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
            _fieldlist.AddRange(_row2.GetFields());
            _row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
            _fieldlist.AddRange(_row3.GetFields());
            _row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
            _fieldlist.AddRange(_row4.GetFields());
            _row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
            _fieldlist.AddRange(_row5.GetFields());

            #endregion
        }


        /// <summary>
        /// Returns the live list, not a copy. Changes a caller makes to it also change what
        /// SyncData and the GetSNMPFields overloads walk.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// For each field, adds the main SNMP object, then its Ini object and then its factory
        /// object when each is not null. A field with both extras yields three entries; one with
        /// neither yields one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var snmpfds = new List<object>();
            foreach (var fd in FieldList)
            {
                snmpfds.Add(fd.SNMPObject);

                if (fd.SNMPObjectIni != null)
                    snmpfds.Add(fd.SNMPObjectIni);
                if (fd.SNMPObjectFac != null)
                    snmpfds.Add(fd.SNMPObjectFac);
            }
            return snmpfds;
        }

        /// <summary>
        /// Calls SyncValues on every field in list order, passing both flags through unchanged.
        /// Returns true once the loop has finished.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fd in FieldList)
            {
                fd.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }


        /// <summary>
        /// Adds only the main SNMP object, never the Ini or factory object. It does so only for
        /// fields whose ID is not string.Empty, so whether a field built without SetID appears
        /// depends on the ID CommandField gives it.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var snmpfds = new List<object>();
            foreach (var fd in FieldList)
            {
                if (fd.FieldObject.ID != string.Empty)
                    snmpfds.Add(fd.SNMPObject);
            }
            return snmpfds;
        }

        /// <summary>
        /// Keeps the order of the parameterless overload, but IsIni and IsFactory decide whether
        /// the Ini and factory objects are added. With both false the result holds exactly one
        /// entry per field.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            var snmpfds = new List<object>();
            foreach (var fd in FieldList)
            {
                snmpfds.Add(fd.SNMPObject);

                if ((fd.SNMPObjectIni != null) & IsIni)
                    snmpfds.Add(fd.SNMPObjectIni);
                if ((fd.SNMPObjectFac != null) & IsFactory)
                    snmpfds.Add(fd.SNMPObjectFac);
            }
            return snmpfds;
        }
    }
}
