/*
 * Builds and maintains the parameter block for one center unit of an optical slave device,
 * presenting its readings and settings as SNMP-backed command fields. The constructor stores the
 * RF and slave indices and then runs InitFields. InitFields builds every field and registers the
 * SNMP-backed ones in _fieldlist, resolving most OIDs through HelperClass.GenerateOid with
 * _oidPreTag and those indices. A second group of plain CommandFields has no SNMP source and stays
 * hidden. RefreshAlarms drives both groups from a positional boolean alarm list. The other
 * overrides let the owning code poll fields (GetSNMPFields, SyncData), compare configuration
 * (IsParameterMismatch) and ask whether any visible field is in alarm (IsBlockError).
 */
using Lextm.SharpSnmpLib;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// Parameter block for one center unit. Every public property returns a field created in
    /// InitFields, so all of them are null until InitFields has run.
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// RF and slave indices are fed into every GenerateOid call. They default to 1 and are
        /// replaced by the constructor arguments before the fields are built.
        /// </summary>
        private int _rfIndex = 1;
        private int _slaveIndex = 1;

        /// <summary>
        /// LD/PD readings that do have an SNMP source. Their alarm levels are set in RefreshAlarms
        /// from the same alarm bit as the matching plain LD/PD alarm field.
        /// </summary>
        private SNMPCommandField _ldMonitorV;
        private SNMPCommandField _ldMonitordBm;
        /// <summary>
        /// Plain CommandFields, here and below, have no SNMP object. They are created hidden and
        /// only RefreshAlarms changes them.
        /// </summary>
        private CommandField _ldAlarm;

        private SNMPCommandField _pdMonitorV;
        private SNMPCommandField _pdMonitordBm;
        private CommandField _pdAlarm;

        private CommandField _ldMonitorA;
        private CommandField _ldMonitorB;
        private CommandField _ldAlarmB;

        private CommandField _pdMonitorA;
        private CommandField _pdMonitorB;
        private CommandField _pdAlarmB;

        private CommandField _ldStateA;
        private CommandField _pdStateA;
        private CommandField _ldStateB;
        private CommandField _pdStateB;

        /// <summary>
        /// RSSI alarm fields for the A and B sides, set from alarm bits 20 and 25 respectively.
        /// </summary>
        private CommandField _rssiAlarmA;
        private CommandField _rssiAlarmB;

        private SNMPCommandField _centerTemperature;
        private SNMPCommandField _centervoltage;
        private SNMPCommandField _supplyVoltageA;
        private SNMPCommandField _supplyVoltageB;

        private SNMPCommandField _fanState;

        private SNMPCommandField _rfstate;
        private SNMPCommandField _rfonoff;

        /// <summary>
        /// _autoShen is the writable enable setting with three OIDs. _autoShState is the read-only
        /// status.
        /// </summary>
        private SNMPCommandField _autoShen;
        private SNMPCommandField _autoShState;

        private SNMPCommandField _adapen;
        private SNMPCommandField _adaplevel;

        private SNMPCommandField _tamper;

        private SNMPCommandField _fancurrent;

        /// <summary>
        /// Prefix passed to GenerateOid together with _rfIndex and _slaveIndex when each field's
        /// OID is resolved.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
        private string _nonexistentField = "NoSuchObject";

        /// <summary>
        /// Passes parameters and deviceparameters to DevParamBlock, then builds all fields from the
        /// same parameters dictionary.
        /// </summary>
        public CenterProperties(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // The indices must be assigned before InitFields runs, because every GenerateOid call
            // in InitFields reads them; building the fields first would leave the default of 1 in
            // the OIDs.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }


        /// <summary>
        /// Read-only accessors; InitFields adds these properties, not the backing fields, to
        /// _fieldlist, so both return the same instance.
        /// </summary>
        public SNMPCommandField LDMonitorV { get => _ldMonitorV; }
        public SNMPCommandField LDMonitordBm { get => _ldMonitordBm; }
        public CommandField LDAlarm { get => _ldAlarm; }

        public SNMPCommandField PDMonitorV { get => _pdMonitorV; }
        public SNMPCommandField PDMonitordBm { get => _pdMonitordBm; }
        public CommandField PDAlarm { get => _pdAlarm; }

        public CommandField LDMonitorA { get => _ldMonitorA; }
        public CommandField LDMonitorB { get => _ldMonitorB; }
        public CommandField LDAlarmB { get => _ldAlarmB; }

        public CommandField PDMonitorA { get => _pdMonitorA; }
        public CommandField PDMonitorB { get => _pdMonitorB; }
        public CommandField PDAlarmB { get => _pdAlarmB; }

        public CommandField LDStateA { get => _ldStateA; }
        public CommandField PDStateA { get => _pdStateA; }
        public CommandField LDStateB { get => _ldStateB; }
        public CommandField PDStateB { get => _pdStateB; }

        public CommandField RSSIAlarmA { get => _rssiAlarmA; }
        public CommandField RSSIAlarmB { get => _rssiAlarmB; }

        public SNMPCommandField CenterTemperature { get => _centerTemperature; }
        public SNMPCommandField CenterVoltage { get => _centervoltage; }
        public SNMPCommandField SupplyVoltageA { get => _supplyVoltageA; }
        public SNMPCommandField SupplyVoltageB { get => _supplyVoltageB; }

        public SNMPCommandField FanState { get => _fanState; }
        public SNMPCommandField RFState { get => _rfstate; }
       
        public SNMPCommandField RFOnOff { get => _rfonoff; }
        public SNMPCommandField AutoShEn { get => _autoShen; }
        public SNMPCommandField AutoShState { get => _autoShState; }
       
        public SNMPCommandField AdapEn { get => _adapen; }
        public SNMPCommandField AdapLevel { get => _adaplevel; }

        public SNMPCommandField Tamper { get => _tamper; }
        public SNMPCommandField FanCurrent { get => _fancurrent; }

        /// <summary>
        /// Moves every registered field to a new display index. The hidden plain CommandFields are
        /// not in _fieldlist, so their DisplayIndex stays unchanged.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Guards against a call made before InitFields has created the list.
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }

        }
        /// <summary>
        /// Creates all fields in a fixed order and appends the SNMP-backed ones to _fieldlist. That
        /// insertion order is the order that SyncData, GetSNMPFields and IsBlockError later walk.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list on every call, so a second call replaces the registered fields instead
            // of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            // One SNMP configuration, taken from the parameters dictionary, is shared by every
            // SNMPField built below.
            MelveTro.SNMPConfig defconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            CommandField define1extfield;
            // These three locals are reused for every field, so each field must set or clear all
            // of the ones it passes on.
            MelveTro.SNMPChannel.SNMPField extfield1 = null;
            MelveTro.SNMPChannel.SNMPField extfield2 = null;
            MelveTro.SNMPChannel.SNMPField extfield3 = null;


            CommandFieldConfig conf;



            // Plain fields with no SNMP source. They are never added to _fieldlist, so SyncData,
            // GetSNMPFields, GetFieldConfig and IsBlockError never see them.
            conf = new CommandFieldConfig()
            .SetDisplayName("LD Alarm");
            _ldAlarm = new CommandField(conf, _deviceparameters);
            // Collapsed keeps the field hidden from the display; only its alarm level changes,
            // through RefreshAlarms.
            _ldAlarm.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD Alarm");
            _pdAlarm = new CommandField(conf, _deviceparameters);
            _pdAlarm.ControlVisible = Visibility.Collapsed;

            // The B-side fields reuse the A-side display names; only the backing field and the
            // alarm bit used in RefreshAlarms tell them apart.
            conf = new CommandFieldConfig()
            .SetDisplayName("LD Alarm");
            _ldAlarmB = new CommandField(conf, _deviceparameters);
            _ldAlarmB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD Alarm");
            _pdAlarmB = new CommandField(conf, _deviceparameters);
            _pdAlarmB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("LD Monitor");
            _ldMonitorA = new CommandField(conf, _deviceparameters);
            _ldMonitorA.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD Monitor");
            _pdMonitorA = new CommandField(conf, _deviceparameters);
            _pdMonitorA.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("LD Monitor");
            _ldMonitorB = new CommandField(conf, _deviceparameters);
            _ldMonitorB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD Monitor");
            _pdMonitorB = new CommandField(conf, _deviceparameters);
            _pdMonitorB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("LD State");
            _ldStateA = new CommandField(conf, _deviceparameters);
            _ldStateA.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD State");
            _pdStateA = new CommandField(conf, _deviceparameters);
            _pdStateA.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("LD State");
            _ldStateB = new CommandField(conf, _deviceparameters);
            _ldStateB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("PD State");
            _pdStateB = new CommandField(conf, _deviceparameters);
            _pdStateB.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("RSSI");
            _rssiAlarmA = new CommandField(conf, _deviceparameters);
            _rssiAlarmA.ControlVisible = Visibility.Collapsed;

            conf = new CommandFieldConfig()
            .SetDisplayName("RSSI");
            _rssiAlarmB = new CommandField(conf, _deviceparameters);
            _rssiAlarmB.ControlVisible = Visibility.Collapsed;

            #region Center Metrics
            // Voltage readings pass through LimitDecPlacesConverter before display and carry a
            // unit of V.
            conf = new CommandFieldConfig()
           .SetDisplayName("LD Monitor.")
           .SetUnit("V")
           .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);

            // The third argument "---" is given to every CommandField built in this method.
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // The OID template, _oidPreTag and both indices go to GenerateOid. The value is read
            // as an OctetString rather than as a number.
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.1.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            // The two-argument form is used for read-only values; only the three RF-region
            // settings below get three OIDs.
            _ldMonitorV = new SNMPCommandField(define1extfield, extfield1);
            _fieldlist.Add(LDMonitorV);

            conf = new CommandFieldConfig()
           .SetDisplayName("PD Monitor.")
           .SetUnit("V")
           .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);


            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.2.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _pdMonitorV = new SNMPCommandField(define1extfield, extfield1);
            _fieldlist.Add(PDMonitorV);

            // The dBm variants share the LD/PD Monitor display names but read different OIDs and
            // have no value converter.
            conf = new CommandFieldConfig()
           .SetDisplayName("LD Monitor")
           .SetUnit("dBm");
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.20.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _ldMonitordBm = new SNMPCommandField(define1extfield, extfield1);
            _fieldlist.Add(LDMonitordBm);

            conf = new CommandFieldConfig()
           .SetDisplayName("PD Monitor")
           .SetUnit("dBm");
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.25.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _pdMonitordBm = new SNMPCommandField(define1extfield, extfield1);
            _fieldlist.Add(PDMonitordBm);
            #endregion
          

            #region StatusSeries

            // Status readings: temperature, voltages, tamper, auto-shutdown status, RF state, fan.
            conf = new CommandFieldConfig()
                .SetDisplayName("Temperature")
                .SetUnit("°C")
                .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.4.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            // Explicit nulls for the second and third SNMP fields mark this as a single-OID,
            // read-only field.
            _centerTemperature = new SNMPCommandField(define1extfield, extfield1, null, null);
            _fieldlist.Add(CenterTemperature);

            conf = new CommandFieldConfig()
                .SetDisplayName("Center Voltage")
                .SetUnit("V")
                .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.65.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _centervoltage = new SNMPCommandField(define1extfield, extfield1, null, null);
            _fieldlist.Add(CenterVoltage);

            conf = new CommandFieldConfig()
              .SetDisplayName("Tamper")
              .SetID("ADAPGAINLEVEL");

            // Tamper is built with no SNMP field at all; its value comes only from alarm bit 11 in
            // RefreshAlarms, as OPEN or CLOSED.
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // All three locals are cleared so that no OID left over from the previous field is
            // attached to Tamper.
            extfield1 = null;
            extfield2 = null;
            extfield3 = null;


            _tamper = new SNMPCommandField(define1extfield, extfield1, extfield2, extfield3);
            _fieldlist.Add(Tamper);

            // Read-only auto-shutdown status. It uses one converter for the displayed value and a
            // separate one for the alarm.
            conf = new CommandFieldConfig()
                .SetDisplayName("Auto Shutdown")
                .SetFieldValueConverter(SlaveBaseParameters.InActiveConverter)
                .SetFieldAlarmConverter(SlaveBaseParameters.ActiveAlarmConverter);

            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // Read as Integer32, unlike most status values, which are OctetStrings.
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.5.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            _autoShState = new SNMPCommandField(define1extfield, extfield1, null, null);
            _fieldlist.Add(AutoShState);

            conf = new CommandFieldConfig()
               .SetDisplayName("RF State");

            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // RF status text. RefreshAlarms raises its alarm whenever this text contains OFF.
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.4.1.5.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            // Here InOnOffErrorConverter is passed as a fifth constructor argument rather than set
            // on the config.
            _rfstate = new SNMPCommandField(define1extfield, extfield1, null, null, SlaveBaseParameters.InOnOffErrorConverter);
            _fieldlist.Add(RFState);

            conf = new CommandFieldConfig()
                .SetDisplayName("Supply Voltage A")
                .SetUnit("V")
                .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _supplyVoltageA = new SNMPCommandField(define1extfield, extfield1, null, null);
            _fieldlist.Add(SupplyVoltageA);

            conf = new CommandFieldConfig()
                .SetDisplayName("Supply Voltage B")
                .SetUnit("V")
                .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter);
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.6.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _supplyVoltageB = new SNMPCommandField(define1extfield, extfield1, null, null);
            _fieldlist.Add(SupplyVoltageB);

            conf = new CommandFieldConfig()
                .SetDisplayName("Fan");
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.9.0", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            // Fan state also uses InOnOffErrorConverter as a fifth argument; its alarm comes from
            // bit 10.
            _fanState = new SNMPCommandField(define1extfield, extfield1, null, null, SlaveBaseParameters.InOnOffErrorConverter);
            _fieldlist.Add(FanState);

            ///////////////Fan Current
            conf = new CommandFieldConfig()
              .SetDisplayName("Fan Current")
              .SetUnit("A");
          
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // This OID is passed as written instead of through GenerateOid, so it does not change
            // with _rfIndex or _slaveIndex.
            extfield1 = new MelveTro.SNMPChannel.SNMPField((".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.7.0"), SnmpType.OctetString, defconfig, define1extfield.DisplayName);

            _fancurrent = new SNMPCommandField(define1extfield, extfield1);
            _fieldlist.Add(FanCurrent);

            #endregion

            #region RF

            // Writable RF setting. The same converter handles both the displayed value and the
            // value sent to the device.
            conf = new CommandFieldConfig()
                .SetDisplayName("RF State")
                .SetFieldValueConverter(SlaveBaseParameters.InOnOffErrorConverter)//value,isini ,isdef
                .SetSendValueConverter(SlaveBaseParameters.InOnOffErrorConverter)//value,isini,isdef
                .SetID("RFPOWEN");

            define1extfield = new CommandField(conf, _deviceparameters, "---");
            // The three OIDs differ only in the column just before the final index (.2, .3, .4).
            // GetSNMPFields reports any second or third object alongside the first.
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield2 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield3 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);

            // One of the three fields that IsParameterMismatch compares and that GetFieldConfig
            // returns in config-only mode.
            _rfonoff = new SNMPCommandField(define1extfield, extfield1, extfield2, extfield3);
            _fieldlist.Add(RFOnOff);

            // Adaptive gain enable. GetAdapGainState reads its displayed text, which must come out
            // of InEnabledDisabledConverter as exactly ENABLED.
            conf = new CommandFieldConfig()
               .SetDisplayName("Adap. Gain ")
               .SetFieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter)//value,isini ,isdef
               .SetSendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter)//value,isini,isdef
               .SetID("ADAPGAINEN");

            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.2.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield2 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.3.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield3 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.4.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            _adapen = new SNMPCommandField(define1extfield, extfield1, extfield2, extfield3);
            _fieldlist.Add(AdapEn);

            // Adaptive gain level is read as OctetString with a dBm unit, while the enable setting
            // is Integer32.
            conf = new CommandFieldConfig()
                .SetDisplayName("Adap. Gain Lvl")
                .SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter)
                .SetID("ADAPGAINLEVEL")
                .SetUnit("dBm");
            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.5.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);
            extfield2 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.6.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);
            extfield3 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.35.1.7.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.OctetString, defconfig, define1extfield.DisplayName);
            _adaplevel = new SNMPCommandField(define1extfield, extfield1, extfield2, extfield3);
            _fieldlist.Add(AdapLevel);


            // Writable auto-shutdown enable. It uses columns .2 to .4 of the same OID table whose
            // column .5 feeds the read-only AutoShState.
            conf = new CommandFieldConfig()
              .SetDisplayName("Auto Shutdown")
              .SetFieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter)//value,isini ,isdef
              .SetSendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter)//value,isini,isdef
              .SetID("ADAPGAINEN");

            define1extfield = new CommandField(conf, _deviceparameters, "---");
            extfield1 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.2.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield2 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.3.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            extfield3 = new MelveTro.SNMPChannel.SNMPField((HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.4.1", _oidPreTag, _rfIndex, _slaveIndex)), SnmpType.Integer32, defconfig, define1extfield.DisplayName);
            // AutoShEn is registered for polling but is not among the fields that
            // IsParameterMismatch or GetFieldConfig list.
            _autoShen = new SNMPCommandField(define1extfield, extfield1, extfield2, extfield3);
            _fieldlist.Add(AutoShEn);




            #endregion

        }
        /// <summary>
        /// Maps a positional alarm bit list onto field alarm levels: a set bit gives level 2 and a
        /// clear bit gives level 0.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            #region alarms

            // A null list makes the comparison false, so null and empty lists both leave every
            // field unchanged. Any non-empty list must hold at least 32 entries, since index 31 is
            // read.
            if (alarmlist?.Count > 0)
            {
                // Bit 9 drives both CenterVoltage and SupplyVoltageA.
                CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);
                // This alarm comes from the field's current text, not from the list. For example,
                // "Off" becomes "OFF" after ToUpper and gives level 2, while "On" gives 0.
                RFState.FieldObject.SetAlarmLevel(RFState.FieldObject.MomText.ToUpper().Contains("OFF") ? 2 : 0);
                CenterTemperature.FieldObject.SetAlarmLevel(alarmlist[8] ? 2 : 0);
               
                Tamper.FieldObject.SetAlarmLevel(alarmlist[11] ? 2 : 0);
                // Sets Tamper's displayed value directly, because Tamper has no SNMP source: bit
                // 11 true shows OPEN, false shows CLOSED.
                Tamper.FieldObject.SetMomValue(alarmlist[11] ? "OPEN" : "CLOSED", false, false, true);

                // Side A LD: bit 17 drives the alarm and both monitor readings, bit 16 drives
                // LDMonitorA. Side B uses bits 22 and 21.
                LDAlarm.SetAlarmLevel(alarmlist[17] ? 2 : 0);
                LDMonitorV.FieldObject.SetAlarmLevel(alarmlist[17] ? 2 : 0);
                LDMonitordBm.FieldObject.SetAlarmLevel(alarmlist[17] ? 2 : 0);
                LDMonitorA.SetAlarmLevel(alarmlist[16] ? 2 : 0);
                LDAlarmB.SetAlarmLevel(alarmlist[22] ? 2 : 0);
                LDMonitorB.SetAlarmLevel(alarmlist[21] ? 2 : 0);

                // A state is in alarm when either of its side's two bits is set. For example, bits
                // 16=false and 17=true still give LDStateA level 2.
                LDStateA.SetAlarmLevel((alarmlist[17] || alarmlist[16]) ? 2 : 0);
                LDStateB.SetAlarmLevel((alarmlist[22] || alarmlist[21]) ? 2 : 0);

                // PD follows the LD layout: side A uses bits 19 and 18, side B uses bits 24 and
                // 23.
                PDAlarm.SetAlarmLevel(alarmlist[19] ? 2 : 0);
                PDMonitorV.FieldObject.SetAlarmLevel(alarmlist[19] ? 2 : 0);
                PDMonitordBm.FieldObject.SetAlarmLevel(alarmlist[19] ? 2 : 0);
                PDMonitorA.SetAlarmLevel(alarmlist[18] ? 2 : 0);
                PDAlarmB.SetAlarmLevel(alarmlist[24] ? 2 : 0);
                PDMonitorB.SetAlarmLevel(alarmlist[23] ? 2 : 0);

                PDStateA.SetAlarmLevel((alarmlist[19] || alarmlist[18]) ? 2 : 0);
                PDStateB.SetAlarmLevel((alarmlist[24] || alarmlist[23]) ? 2 : 0);

                RSSIAlarmA.SetAlarmLevel(alarmlist[20] ? 2 : 0);
                RSSIAlarmB.SetAlarmLevel(alarmlist[25] ? 2 : 0);

                // Bit 10 is the fan, bit 9 supply A and bit 31 supply B.
                FanState.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
                SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);
                SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[31] ? 2 : 0);
            }

            #endregion
        }
        /// <summary>
        /// Only the writable RF on/off, adaptive gain enable and adaptive gain level fields go to
        /// the base ValidatParameters check, using the given check mode.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            List<SNMPCommandField> fieldlistToCompare = new List<SNMPCommandField>();

            fieldlistToCompare.Add(RFOnOff);
            fieldlistToCompare.Add(AdapEn);
            fieldlistToCompare.Add(AdapLevel);
            return ValidatParameters(fieldlistToCompare, checkMode);
        }

        /// <summary>
        /// Reports true when at least one registered field is in alarm and visible. The hidden
        /// plain CommandFields are not in _fieldlist, so they never count here.
        /// </summary>
        public override bool IsBlockError()
        {
            bool isError = false;

            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    // Casting Visibility to byte and comparing with 0 selects Visibility.Visible;
                    // Hidden and Collapsed fields are ignored even when in alarm.
                    if ((field.FieldObject.IsAlarm != 0 && (byte)field.FieldObject.ControlVisible == 0))
                        isError = true;
                }
            }

            return isError;
        }

        /// <summary>
        /// True only when the displayed text is exactly ENABLED. The comparison is case-sensitive,
        /// and any other text, including "---", gives false.
        /// </summary>
        public bool GetAdapGainState()
        {
            if (AdapEn.FieldObject.MomText == "ENABLED")
                return true;
            else
                return false;

        }

        /// <summary>
        /// Returns FieldList from the base class, the registered SNMP-backed fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its SNMP objects: the primary object always, then the Ini and
        /// Fac objects only when present. A read-only field contributes one entry and a three-OID
        /// setting contributes three.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfieldlist = new List<object>();
            foreach (var field in FieldList)
            {
                snmpfieldlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    snmpfieldlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    snmpfieldlist.Add(field.SNMPObjectFac);
            }
            return snmpfieldlist;
        }
        /// <summary>
        /// Runs SyncValues on every registered field in registration order, passing both flags
        /// through unchanged, and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Config-only mode returns the primary SNMP objects of the three writable settings.
        /// Otherwise it also returns those of center voltage, RF state and tamper, placed before
        /// them.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfieldlist = new List<object>();

            if (onlyconfig)
            {
                snmpfieldlist.Add(RFOnOff.SNMPObject);
                snmpfieldlist.Add(AdapEn.SNMPObject);
                snmpfieldlist.Add(AdapLevel.SNMPObject);
            }
            else
            {
                snmpfieldlist.Add(CenterVoltage.SNMPObject);
                snmpfieldlist.Add(RFState.SNMPObject);
                snmpfieldlist.Add(Tamper.SNMPObject);
                snmpfieldlist.Add(RFOnOff.SNMPObject);
                snmpfieldlist.Add(AdapEn.SNMPObject);
                snmpfieldlist.Add(AdapLevel.SNMPObject);
            }

            return snmpfieldlist;
        }
    }
}
