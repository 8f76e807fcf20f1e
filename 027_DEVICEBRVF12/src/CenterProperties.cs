/*
 * Builds and maintains a block of monitored values for a center unit that is polled over SNMP. The
 * constructor stores the RF and slave indexes, then InitFields creates each value field and pairs
 * most of them with SNMPField objects whose OIDs come from HelperClass.GenerateOid, using a shared
 * config, the prefix tag and those indexes. Every SNMPCommandField is gathered in _fieldlist,
 * which later drives polling (GetSNMPFields, SyncData), display-index changes and the block error
 * check. Alarm-only fields are plain CommandFields outside that list and change only through
 * RefreshAlarms, which maps a list of boolean alarm flags onto alarm levels 0 or 2.
 */
using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro.SNMPChannel;

namespace DEVICE_BRVF12
{
    public class CenterProperties : DevParamBlock
    {
        #region Fields
        /// <summary>
        /// Passed with _oidPreTag into every GenerateOid call in InitFields, so it must be set
        /// before InitFields runs; it defaults to 1 through the constructor.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        private SNMPCommandField _ldMonitor;
        private SNMPCommandField _ldMonitorComp;
        /// <summary>
        /// Plain CommandField with no SNMP binding and not added to _fieldlist; its alarm level is
        /// set only in RefreshAlarms.
        /// </summary>
        private CommandField _ldAlarm;
        private SNMPCommandField _ldMonitorB;
        private SNMPCommandField _ldMonitorCompB;
        private CommandField _ldAlarmB;

        private SNMPCommandField _pdMonitor;
        private SNMPCommandField _pdMonitorComp;
        private CommandField _pdAlarm;
        private SNMPCommandField _pdMonitorB;
        private SNMPCommandField _pdMonitorCompB;
        private CommandField _pdAlarmB;

        private SNMPCommandField _centerTemperature;
        private SNMPCommandField _centervoltage;
        private SNMPCommandField _supplyVoltageA;
        private SNMPCommandField _supplyVoltageB;
        private SNMPCommandField _centerconnected;
        private CommandField _pamstate;
        private CommandField _pamstate2;
        /// <summary>
        /// Created with null measurement, set and release SNMP fields, so its shown value comes
        /// only from RefreshAlarms, which writes OPEN or CLOSED.
        /// </summary>
        private SNMPCommandField _tamper;
        #endregion

        #region Construtor
        // Constructor
        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            // Both indexes are assigned before InitFields because every OID is generated from
            // them. _oidPreTag is already set at this point, since C# runs field initializers
            // before the base constructor.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }
        #endregion

        #region Properties 
        public SNMPCommandField LDMonitor { get => _ldMonitor; }
        public SNMPCommandField LDCMonitorComp { get => _ldMonitorComp; }
        public CommandField LDAlarm { get => _ldAlarm; }

        public SNMPCommandField LDMonitorB { get => _ldMonitorB; }
        public SNMPCommandField LDCMonitorCompB { get => _ldMonitorCompB; }
        public CommandField LDAlarmB { get => _ldAlarmB; }

        public SNMPCommandField PDMonitor { get => _pdMonitor; }
        public SNMPCommandField PDMonitorComp { get => _pdMonitorComp; }
        public CommandField PDAlarm { get => _pdAlarm; }

        public SNMPCommandField PDMonitorB { get => _pdMonitorB; }
        public SNMPCommandField PDMonitorCompB { get => _pdMonitorCompB; }
        public CommandField PDAlarmB { get => _pdAlarmB; }

        public SNMPCommandField CenterTemperature { get => _centerTemperature; }
        public SNMPCommandField CenterVoltage { get => _centervoltage; }
        public SNMPCommandField SupplyVoltageA { get => _supplyVoltageA; }
        public SNMPCommandField SupplyVoltageB { get => _supplyVoltageB; }
        public SNMPCommandField CenterConnected { get => _centerconnected; }
        public CommandField PAMState { get => _pamstate; }
        public CommandField PAMState2 { get => _pamstate2; }
        public SNMPCommandField Tamper { get => _tamper; }

        /// <summary>
        /// Prefix passed as the second argument to each GenerateOid call, together with a full
        /// template OID and the two indexes.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        #endregion

        #region Protected
        /// <inheritdoc/>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Only the SNMP-backed fields in _fieldlist get the new index; the plain alarm and PAM
            // CommandFields keep theirs.
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <inheritdoc/>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list is created on every call, so calling InitFields again drops the fields
            // built earlier.
            _fieldlist = new List<SNMPCommandField>();

            // One config, read from the parameter dictionary, is shared by every SNMPField built
            // below.
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);
            CommandField valueField;
            SNMPField snmp_ValueMeas_Field;
            SNMPField snmp_ValueSet_Field;
            SNMPField snmp_ValueRel_Field;

            // create amp Left common field
            // AMP Connected state
            CommandFieldConfig defconfig = new CommandFieldConfig().SetDisplayName("AMP Connected");
            // create value field
            _pamstate = new CommandField(defconfig, _deviceparameters, string.Empty);

            // Left Input
            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Alarm");
            // create value field
            _ldAlarm = new CommandField(defconfig, _deviceparameters, string.Empty);

            // The LD and PD alarms reuse the display names Alarm and Alarm B, so they are told
            // apart only by the field or property holding them.
            defconfig = new CommandFieldConfig().SetDisplayName("Alarm B");
            // create value field
            _ldAlarmB = new CommandField(defconfig, _deviceparameters, string.Empty);

            // Left Output
            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Alarm");
            // create value field
            _pdAlarm = new CommandField(defconfig, _deviceparameters, string.Empty);

            defconfig = new CommandFieldConfig().SetDisplayName("Alarm B");
            // create value field
            _pdAlarmB = new CommandField(defconfig, _deviceparameters, string.Empty);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Level").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // Single read OID of type OctetString. Only the measurement field is passed to
            // SNMPCommandField, so this value is read but has no set or release OID.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.1.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _ldMonitor = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(LDMonitor);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Level B").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // Same template as Level with the component before the last two changed from 8 to 9,
            // which selects the B channel; PD below uses the same pattern with 1 changed to 2.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.1.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _ldMonitorB = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(LDMonitorB);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Level").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.2.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _pdMonitor = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(PDMonitor);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Level B").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.2.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _pdMonitorB = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(PDMonitorB);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // The compensation fields take three OIDs that differ only in the component before the
            // last: 2 for the measured value, 3 for the set value and 4 for the release value, all
            // passed to the four-argument SNMPCommandField.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueSet_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueRel_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            // One of the two compensation fields checked by IsParameterMismatch and returned by
            // GetFieldConfig.
            _ldMonitorComp = new SNMPCommandField(valueField, snmp_ValueMeas_Field, snmp_ValueSet_Field, snmp_ValueRel_Field);
            _fieldlist.Add(LDCMonitorComp);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl B").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // B variant of the LD compensation level. It is polled like the A variant but not
            // compared in IsParameterMismatch or returned by GetFieldConfig.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueSet_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueRel_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _ldMonitorCompB = new SNMPCommandField(valueField, snmp_ValueMeas_Field, snmp_ValueSet_Field, snmp_ValueRel_Field);
            _fieldlist.Add(LDCMonitorCompB);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // All four compensation fields share the ID LDPD. The PD ones use component 5 where
            // the LD ones use 4.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueSet_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueRel_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _pdMonitorComp = new SNMPCommandField(valueField, snmp_ValueMeas_Field, snmp_ValueSet_Field, snmp_ValueRel_Field);
            _fieldlist.Add(PDMonitorComp);

            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl B").SetUnit("V").SetID("LDPD").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.5.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueSet_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.5.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            snmp_ValueRel_Field = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.9.5.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _pdMonitorCompB = new SNMPCommandField(valueField, snmp_ValueMeas_Field, snmp_ValueSet_Field, snmp_ValueRel_Field);
            _fieldlist.Add(PDMonitorCompB);

            // create and init config of the temperature field
            defconfig = new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create temperature field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // Temperature, voltage and supply readings each bind only a measurement OID, read as
            // OctetString and shown through the decimal-limiting converter.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.4.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _centerTemperature = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(CenterTemperature);

            // create and init config of the center voltage field
            defconfig = new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create voltage field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.65.0",_oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _centervoltage = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(CenterVoltage);

            // create and init config of the supply voltage field
            defconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create supply voltage field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _supplyVoltageA = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(SupplyVoltageA);

            // create and init config of the supply voltage field
            defconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetUnit("V").SetFieldValueConverter(BRVFBaseParameters.LimitDecPlacesConverter);
            // create supply voltage field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.6.0",_oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.OctetString, snmpconfig, valueField.DisplayName, -1);
            _supplyVoltageB = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(SupplyVoltageB);

            // Center Connected
            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Center Connected");
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // Read as Integer32 rather than OctetString, with no value converter.
            snmp_ValueMeas_Field = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpconfig, valueField.DisplayName, -1);
            _centerconnected = new SNMPCommandField(valueField, snmp_ValueMeas_Field);
            _fieldlist.Add(CenterConnected);

            // Tamper
            // create and init config of the value field
            defconfig = new CommandFieldConfig().SetDisplayName("Tamper");
            // create value field
            valueField = new CommandField(defconfig, _deviceparameters, "---");
            // All three SNMP parts are null on purpose, so Tamper sits in _fieldlist for
            // display-index changes and error checks but gets its value from RefreshAlarms.
            snmp_ValueMeas_Field = null;
            snmp_ValueSet_Field = null;
            snmp_ValueRel_Field = null;

            _tamper = new SNMPCommandField(valueField, snmp_ValueMeas_Field, snmp_ValueSet_Field, snmp_ValueRel_Field);
            // Added through the backing field; this is the same object the Tamper property
            // returns.
            _fieldlist.Add(_tamper);
        }

        /// <summary>
        /// Maps alarm flags to levels, true to 2 and false to 0, using the CenterAlarms constants
        /// as list indexes. A-channel and other entries are indexed directly, so the list must
        /// reach every such index or the List indexer throws ArgumentOutOfRangeException. B-channel
        /// entries go through CalculateAlarmLevel and are treated as 0 when missing.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            // Bounds-checked lookup: for a list of 5 flags, index 3 returns 2 if that flag is
            // true, while index 5 or higher returns 0 and does not throw.
            int CalculateAlarmLevel(int alarmId, List<bool> alarms)
            {
                if(alarmId < alarms.Count)
                    return alarms[alarmId] == false?0:2;
                else
                    return 0;
            }

            // Null or empty lists leave every alarm level and the Tamper text unchanged.
            if (alarmlist is not null && alarmlist.Count > 0)
            {
                SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.V12V] ? 2 : 0);
                SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.V12V_B] ? 2 : 0);
                PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);
                PAMState.SetAlarmLevel(alarmlist[CenterAlarms.PAMSTATE] ? 2 : 0);
                Tamper.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.TAMPER] ? 2 : 0);
                // The same TAMPER flag sets both the alarm level and the shown text, so a raised
                // tamper alarm always reads OPEN.
                Tamper.FieldObject.SetMomValue(alarmlist[CenterAlarms.TAMPER]? "OPEN" : "CLOSED", false, false, true);

                // Alarm LD A
                LDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.LDALARMA] ? 2 : 0);
                // Goes through the bounds-checked helper, so a shorter flag list that lacks
                // B-channel entries still refreshes the A channel.
                LDAlarmB.SetAlarmLevel(CalculateAlarmLevel(CenterAlarms.LDALARMB, alarmlist));

                // Monitoring LD A
                LDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LDLEVELA] ? 2 : 0);
                LDMonitorB.FieldObject.SetAlarmLevel(CalculateAlarmLevel(CenterAlarms.LDLEVELB, alarmlist));

                // Alarm PD A
                PDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.PDALARMA] ? 2 : 0);
                PDAlarmB.SetAlarmLevel(CalculateAlarmLevel(CenterAlarms.PDALARMB, alarmlist));

                // Monitoring PD A
                PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);
                PDMonitorB.FieldObject.SetAlarmLevel(CalculateAlarmLevel(CenterAlarms.PDLEVELB, alarmlist));                
            }
        }
        #endregion
        #region Public
        /// <inheritdoc/>
        public override bool IsParameterMismatch()
        {
            // Returns true when either the PD or the LD compensation field shows text that differs
            // from its current value text. The B compensation fields are not compared.
            return PDMonitorComp.FieldObject.MomDisplayText != PDMonitorComp.FieldObject.MomText || LDCMonitorComp.FieldObject.MomDisplayText != LDCMonitorComp.FieldObject.MomText;
        }

        /// <inheritdoc/>
        public override bool IsBlockError()
        {
            // Scans every field in the list with no early exit. A field counts only if its alarm
            // level is nonzero and its control is Visible, so hidden fields in alarm do not set
            // the error.
            bool IsError = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    if (field.FieldObject.IsAlarm!=0 && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        IsError = true;
                    }
                }
            }
            return IsError;
        }

        /// <summary>
        /// Always returns false. It reads no state.
        /// </summary>
        public bool GetAdapGainState()
        {
            return false;
        }
        #region Base Interface
        /// <inheritdoc/>
        public override List<SNMPCommandField> GetFields()
        {
            // Returns the list object itself rather than a copy, so changes made by callers affect
            // this block.
            return FieldList;
        }

        /// <inheritdoc/>
        public override List<object> GetSNMPFields()
        {
            // Builds the polling list in field order: each field's SNMPObject always, then its
            // SNMPObjectIni and SNMPObjectFac only when they are not null.
            List<object> updateCalls = new List<object>();
            foreach (var field in FieldList)
            {
                updateCalls.Add(field.SNMPObject);
                if (field.SNMPObjectIni is not null)
                    updateCalls.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac is not null)
                    updateCalls.Add(field.SNMPObjectFac);
            }
            return updateCalls;
        }

        /// <inheritdoc/>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field syncs on its own with the same flags. The result is true whatever the
            // fields do.
            foreach (var field in FieldList)
            { // get snmp parameters
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Ignores both arguments and always returns the SNMPObject of the PD and LD compensation
        /// fields, in that order.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object> { PDMonitorComp.SNMPObject, LDCMonitorComp.SNMPObject };
        }
       #endregion
        #endregion
    }
}
