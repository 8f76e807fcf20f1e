using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTS31
{
    /// <summary>
    /// Parameter block for the central unit of a BRTL44 repeater. It holds the monitored supply,
    /// fan and RF values and the adaptive gain, low-power and return-loss settings, and it turns
    /// the device alarm bit list into field alarm levels of 0 or 2.
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// InitFields runs after the base constructor, so every field exists once construction
        /// returns.
        /// </summary>
        public CenterProperties(System.Collections.Generic.Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        #region Fields

        private SNMPCommandField _centervoltage;
        private SNMPCommandField _centercurrent;
        private SNMPCommandField _lmodulevoltage;
        private SNMPCommandField _hmodulevoltage;
        private SNMPCommandField _fancurrent;
        private SNMPCommandField _fanstate;
        private SNMPCommandField _rfstate;
        private SNMPCommandField _rfonoff;
        private SNMPCommandField _adapen;
        private SNMPCommandField _adaplevel;
        private SNMPCommandField _adapspeed;
        private SNMPCommandField _tamper;
        private SNMPCommandField _powermanagerstate;
        private SNMPCommandField _autoSHDN;
        private SNMPCommandField _autoSHDNState;
        private SNMPCommandField _compositeDownlinkLowPower;
        private SNMPCommandField _compositeDownlinkLowPowerEnable;
        private SNMPCommandField _adapGainMaxGain;
        private CommandField _compdownlinklowpoweralarm;
        private SNMPCommandField _returnLosslevel;
        private SNMPCommandField _returnLossMonitor;
        #endregion


        public SNMPCommandField CenterVoltage
        {
            get { return _centervoltage; }
        }

        public SNMPCommandField CenterCurrent
        {
            get { return _centercurrent; }
        }

        public SNMPCommandField LModuleVoltage
        {
            get { return _lmodulevoltage; }
        }

        public SNMPCommandField HModuleVoltage
        {
            get { return _hmodulevoltage; }
        }

        public SNMPCommandField FanCurrent
        {
            get { return _fancurrent; }
        }

        public SNMPCommandField FanState
        {
            get { return _fanstate; }
        }

        public SNMPCommandField RFState
        {
            get { return _rfstate; }
        }

        public SNMPCommandField RFOnOff
        {
            get { return _rfonoff; }
        }

        public SNMPCommandField AdapEn
        {
            get { return _adapen; }
        }

        public SNMPCommandField AdapLevel
        {
            get { return _adaplevel; }
        }

        public SNMPCommandField AdapSpeed
        {
            get { return _adapspeed; }
        }

        public SNMPCommandField Tamper
        {
            get { return _tamper; }
        }

        public SNMPCommandField PowerManagerState
        {
            get { return _powermanagerstate; }
        }

        public SNMPCommandField AutoSHDN
        {
            get { return _autoSHDN; }
        }

        public SNMPCommandField AutoSHDNState
        {
            get { return _autoSHDNState; }
        }


        public SNMPCommandField CompositeDownlinkLowPower
        {
            get { return _compositeDownlinkLowPower; }
        }       

        public SNMPCommandField CompositeDownlinkLowPowerEnable
        {
            get { return _compositeDownlinkLowPowerEnable; }
        }

        public SNMPCommandField AdapGainMaxGain
        {
            get { return _adapGainMaxGain; }
        }


        public CommandField CompDownlinkLowPowerAlarm
        {
            get { return _compdownlinklowpoweralarm; }
        }

        public SNMPCommandField ReturnLosslevel
        {
            get { return _returnLosslevel; }
        }

        public SNMPCommandField ReturnLossMonitor
        {
            get { return _returnLossMonitor; }
        }


        /// <summary>
        /// Every field gets the same index, so the block moves as one unit. Fields outside
        /// _fieldlist keep their old index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        #region Init field
        /// <summary>
        /// This rebuilds _fieldlist from scratch, so a second call drops the earlier field objects.
        /// It reads _deviceparameters, which must already be set before the constructor calls it.
        /// The Add order here fixes the order used by SyncData and GetSNMPFields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new System.Collections.Generic.List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            MelveTro.SNMPChannel.SNMPField gettmpfield = null;
            MelveTro.SNMPChannel.SNMPField settmpfield = null;
            MelveTro.SNMPChannel.SNMPField gettmpfieldfacini = null;
            CommandFieldConfig config = null;



            snmpconfig = SNMPConfig.GetConfig(actparameters);

            config = new CommandFieldConfig()
                  .SetDisplayName("Comp. DL Low Pow. Alarm");

            // This is an alarm-only display field with no SNMP object and no place in _fieldlist.
            // RefreshAlarms is the only place in this class that changes it.
            _compdownlinklowpoweralarm = new CommandField(config, _deviceparameters, "---");

            config = new CommandFieldConfig()
                .SetDisplayName("Center Voltage")
                .SetUnit("V");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.1.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _centervoltage = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(CenterVoltage);

            config = new CommandFieldConfig()
                .SetDisplayName("Center Current")
                .SetUnit("A");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.2.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _centercurrent = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(CenterCurrent);

            config = new CommandFieldConfig()
                .SetDisplayName("L Module Voltage")
                .SetUnit("V");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.3.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _lmodulevoltage = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(LModuleVoltage);

            config = new CommandFieldConfig()
              .SetDisplayName("H Module Voltage")
              .SetUnit("V");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.4.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _hmodulevoltage = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(HModuleVoltage);

            config = new CommandFieldConfig()
             .SetDisplayName("Fan Current")
             .SetUnit("A");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _fancurrent = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(FanCurrent);

            config = new CommandFieldConfig()
                .SetDisplayName("Fan State")
                ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _fanstate = new SNMPCommandField(commandfield, gettmpfield, null, null, new FieldValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter));
            _fieldlist.Add(FanState);


            config = new CommandFieldConfig()
              .SetDisplayName("RF State")
              ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.9.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _rfstate = new SNMPCommandField(commandfield, gettmpfield, null, null, new FieldValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter), null, null);
            _fieldlist.Add(RFState);

            config = new CommandFieldConfig()
               .SetDisplayName("Tamper")
               ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = null;
            settmpfield = null;
            gettmpfieldfacini = null;
            // Tamper is built with no get, set or third SNMP object. RefreshAlarms is the only
            // place in this class that gives it a value.
            _tamper = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini);
            _fieldlist.Add(Tamper);

            config = new CommandFieldConfig()
                .SetDisplayName("Power Manager")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InConnectedConverter))
                ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            // This field is never added to _fieldlist, so SyncData, GetSNMPFields and
            // ChangeDisplayIndex skip it. Of the methods here, only the non-config branch of
            // GetFieldConfig hands its SNMP object out.
            _powermanagerstate = new SNMPCommandField(commandfield, gettmpfield);

            // This field has the same display name as the read-only RF State field above. The ID
            // "RFPOWEN" and the writable OID are what tell them apart.
            config = new CommandFieldConfig()
                .SetDisplayName("RF State")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter))
                .SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter ))
                .SetID("RFPOWEN");
            commandfield = new CommandField(config, _deviceparameters, "---");
            // The three OIDs of a configurable field sit in the same table row and differ only in
            // the column. For example, .8.1.2.1 is read, .8.1.3.1 is written, and .8.1.4.1 is the
            // third object. New settings below follow the same 2/3/4 pattern, or a later pair of
            // columns such as 5/6/7.
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName); 
            _rfonoff = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(RFOnOff);

            config = new CommandFieldConfig()
                .SetDisplayName("Adap. Gain ")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter))
                .SetID("ADAPGAINEN");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName); 
            _adapen = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(AdapEn);


            config = new CommandFieldConfig()
                .SetDisplayName("Adap. Gain Lvl")
                .SetID("ADAPGAINLEVEL")
                .SetUnit("dBm")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.TruncConverter));
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.5.1", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.6.1", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.7.1", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _adaplevel = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(AdapLevel);

            config = new CommandFieldConfig()
                .SetDisplayName("Adap. Gain Speed")
                .SetID("ADAPGAINSPEED")
                .SetUnit("dB/s");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName); 
            _adapspeed = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(AdapSpeed);

            config = new CommandFieldConfig()
                .SetDisplayName("Auto SHDN State")
                .SetFieldAlarmConverter(new FieldAlarmConverter(TetraDigitOffAirParameterBase.ActiveAlarmConverter))
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InActiveConverter))
                ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            // Read-only scalar: one get OID ending in .0 and no set field. ActiveAlarmConverter
            // gives this field its own alarm level, separate from RefreshAlarms.
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.41.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _autoSHDNState = new SNMPCommandField(commandfield, gettmpfield);
            _fieldlist.Add(AutoSHDNState);

            config = new CommandFieldConfig()
                .SetDisplayName("Auto SHDN")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter))
                .SetSendValueConverter(new SendValueConverter(TetraDigitOffAirParameterBase.InOnOffErrorConverter))
                ;
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName); 
            _autoSHDN = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(AutoSHDN);

            config = new CommandFieldConfig()
                .SetDisplayName("Comp. DL Low Pow. En.")
                .SetID("LPOW");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.11.1.4.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            _compositeDownlinkLowPowerEnable = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini,null, null,null);
            _fieldlist.Add(CompositeDownlinkLowPowerEnable);

            config = new CommandFieldConfig()
                .SetDisplayName("Comp. DL Low Pow. Lev.")
                .SetID("COMPLPOWL")
                .SetUnit("dBm");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.2.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.3.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.12.1.4.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            _compositeDownlinkLowPower = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini,null ,null, null);
            _fieldlist.Add(CompositeDownlinkLowPower);

            config = new CommandFieldConfig()
                .SetDisplayName("Adap. Gain Max. Gain")
                .SetID("ADAPGAINMAXGAIN")
                .SetUnit("dB");
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.15.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.16.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.17.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            _adapGainMaxGain = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini, null, null, null);
            _fieldlist.Add(AdapGainMaxGain);

            config = new CommandFieldConfig()
                .SetDisplayName("DL Return Loss Lvl")
                .SetID("RLOSS")
                .SetUnit("dB")
                .SetFieldValueConverter(new FieldValueConverter(TetraDigitOffAirParameterBase.TruncConverter));
            commandfield = new CommandField(config, _deviceparameters, "---");
            gettmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            settmpfield = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.3.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            gettmpfieldfacini = new MelveTro.SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.4.2.40.1.4.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, commandfield.DisplayName);
            _returnLosslevel = new SNMPCommandField(commandfield, gettmpfield, settmpfield, gettmpfieldfacini,null, null, null);
            _fieldlist.Add(ReturnLosslevel);

            config = new CommandFieldConfig()
                .SetDisplayName("DL Return Loss")
                .SetUnit("dB");
            commandfield = new CommandField(config, _deviceparameters, "---");
            // Read-only monitor for the return loss threshold set through ReturnLosslevel. Its
            // alarm comes from the ReturnLoss bit in RefreshAlarms.
            gettmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.4.2.41.0", Lextm.SharpSnmpLib.SnmpType.Counter32, snmpconfig, commandfield.DisplayName);
            _returnLossMonitor = new SNMPCommandField(commandfield, gettmpfield,null, null, null ,null, null);
            _fieldlist.Add(ReturnLossMonitor);
        }
        #endregion
        /// <summary>
        /// Any exception, such as an alarmlist shorter than the highest index read or a null
        /// MomText, is swallowed. Fields already set keep their new levels and the fields after the
        /// failing line keep their old ones, so the order of these lines decides what gets updated
        /// on a short list.
        /// </summary>
        public override void RefreshAlarms(System.Collections.Generic.List<bool> alarmlist)
        {
            try
            {
                if (alarmlist != null)
                {
                    // Every alarm level set here is either 0 or 2. No intermediate level is ever
                    // used in this block.
                    CompDownlinkLowPowerAlarm.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.CompLPowerAlarm] ? 2 : 0);
                    CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.PowerSupply] ? 2 : 0);
                    CenterCurrent.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.PowerFailure] ? 2 : 0);
                    LModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.TunerLModule] ? 2 : 0);
                    HModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.TunerHModule] ? 2 : 0);
                    // FanCurrent and FanState share the FanFailure bit, so both always carry the
                    // same alarm level.
                    FanCurrent.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.FanFailure] ? 2 : 0);
                    FanState.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.FanFailure] ? 2 : 0);
                    // RF State raises its alarm from the displayed text, not from an alarm bit.
                    // Any converted value containing "OFF" in any letter case gives level 2, so
                    // changing what InOnOffErrorConverter returns changes this alarm too.
                    RFState.FieldObject.SetAlarmLevel(RFState.FieldObject.MomText.ToUpper().Contains("OFF") ? 2 : 0);
                    ReturnLossMonitor.FieldObject.SetAlarmLevel(alarmlist[(int)BRTL4.AlarmBitMappe.ReturnLoss] ? 2 : 0);
                    // Index 4 is used directly rather than through BRTL4.AlarmBitMappe. The same
                    // bit drives both the alarm level and the OPEN/CLOSED text, because Tamper has
                    // no SNMP source of its own.
                    Tamper.FieldObject.SetAlarmLevel(alarmlist[4] ? 2 : 0);
                    Tamper.FieldObject.SetMomValue(alarmlist[4] ? "OPEN" : "CLOSED", false, false, true);
                    // The power manager bits count only while the converted state reads
                    // "CONNECTED" (case-insensitive). Any other text, including the initial "---",
                    // forces level 2 whatever the bits say.
                    if (PowerManagerState.FieldObject.MomText.ToUpper() == "CONNECTED")
                    {
                        // The single "|" evaluates both indexes, so both bits must be inside
                        // alarmlist even when the first is already set.
                        PowerManagerState.FieldObject.SetAlarmLevel((alarmlist[(int)BRTL4.AlarmBitMappe.PMAlarm] | alarmlist[(int)BRTL4.AlarmBitMappe.PMComminacationError]) ? 2 : 0);
                    }
                    else
                    {
                        PowerManagerState.FieldObject.SetAlarmLevel(2);
                    }
                    
                }
            }
            catch
            {
                // NOOP
            }
        }

        public override bool IsParameterMismatch()
        {
            // Only these four fields count as a mismatch between the displayed and the device
            // text. AutoSHDN, AdapSpeed, AdapGainMaxGain, ReturnLosslevel and
            // CompositeDownlinkLowPowerEnable can differ without this returning true.
            return (RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText
            || AdapEn.FieldObject.MomDisplayText != AdapEn.FieldObject.MomText
                || CompositeDownlinkLowPower.FieldObject.MomDisplayText != CompositeDownlinkLowPower.FieldObject.MomText
             || AdapLevel.FieldObject.MomDisplayText != AdapLevel.FieldObject.MomText);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> returnlist = new List<object>();
            // Each field contributes its main object, then its two extra objects when they exist.
            // The result is ordered field by field in _fieldlist order, so for three configurable
            // fields it holds nine entries.
            foreach (var field in FieldList)
            {
                returnlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    returnlist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    returnlist.Add(field.SNMPObjectFac);
                }
            }
            return returnlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields sync one after another in _fieldlist order. The result is always true,
            // whatever each field's sync does.
            foreach (var field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> returnlist = new List<object>();

            // The config set covers the writable fields sent or compared as settings. AdapSpeed,
            // AutoSHDN and AdapGainMaxGain are writable but are left out of both branches.
            // superuser is not consulted, so both kinds of user get the same lists.
            if (onlyconfig)
            {
                returnlist.Add(RFOnOff.SNMPObject);
                returnlist.Add(AdapEn.SNMPObject);
                returnlist.Add(AdapLevel.SNMPObject);
                returnlist.Add(CompositeDownlinkLowPower.SNMPObject);
                returnlist.Add(CompositeDownlinkLowPowerEnable.SNMPObject);
                returnlist.Add(ReturnLosslevel.SNMPObject);
            }
            else
            {
                // The full list includes PowerManagerState, which _fieldlist lacks, and repeats
                // three config fields. It omits the auto-shutdown, low-power, max gain, speed and
                // return loss fields.
                returnlist.Add(CenterVoltage.SNMPObject);
                returnlist.Add(CenterCurrent.SNMPObject);
                returnlist.Add(LModuleVoltage.SNMPObject);
                returnlist.Add(HModuleVoltage.SNMPObject);
                returnlist.Add(FanCurrent.SNMPObject);
                returnlist.Add(FanState.SNMPObject);
                returnlist.Add(RFState.SNMPObject);
                returnlist.Add(Tamper.SNMPObject);
                returnlist.Add(PowerManagerState.SNMPObject);
                returnlist.Add(RFOnOff.SNMPObject);
                returnlist.Add(AdapEn.SNMPObject);
                returnlist.Add(AdapLevel.SNMPObject);
            }

            return returnlist;
        }
           
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> returnlist = new List<object>();
            foreach (var field in FieldList)
            {
                returnlist.Add(field.SNMPObject);
                // The non-short-circuit "&" only combines two bools here. The extra objects are
                // added only when they exist and their flag is true.
                if (field.SNMPObjectIni != null & IsIni)
                {
                    returnlist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    returnlist.Add(field.SNMPObjectFac);
                }
            }
            return returnlist;
        }

        public bool GetAdapGainState()
        {
            // This is an exact, case-sensitive match, unlike the upper-cased comparisons in
            // RefreshAlarms. The enabled/disabled converter must produce exactly "ENABLED" for
            // this to return true.
            if (AdapEn.FieldObject.MomText == "ENABLED")
                return true;
            return false;
        }

    }
}
