using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace OPTICAL_SLAVE
{
    public class HSawModuleData : DevParamBlock
    {
        private int _rfIndex;
        private int _slaveIndex;
        private CommandField _visibleModuleCount;
        private SNMPCommandField _rfState;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _overdriveLevel;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _current;
        private SNMPCommandField _reflectedPower;
        private SNMPCommandField _pamState;
        private CommandField _pamDisplayState;
        private SNMPCommandField _mutestate;
        private SNMPCommandField _lowPowerMonitor;
        private SNMPCommandField _gain;
        private SNMPCommandField _gainB;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;
        private SNMPCommandField _returnLoss;
        private SNMPCommandField _returnLossMonitor;
        private SNMPCommandField _muteen;
        private SNMPCommandField _mutelevel;
        private SNMPCommandField _mutespeed;
        private SNMPCommandField _lowPowerEnable;
        private SNMPCommandField _lowPowerLevel;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4"; //OID prefix replaced by RFIndex.SlaveIndex.

        public HSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters, null)
        {
            this._rfIndex = rfIndex;
            this._slaveIndex = slaveIndex;
            this.InitFields(parameters);
        }

        public CommandField VisibleModuleCount { get { return _visibleModuleCount; } }
        public SNMPCommandField RFState { get { return _rfState; } }
        public SNMPCommandField ALCRegVolt { get { return _alcregvolt; } }
        public SNMPCommandField OverdriveState { get { return _overdrivestate; } }
        public SNMPCommandField OverdriveLevel { get { return _overdriveLevel; } }
        public SNMPCommandField ForwardPower { get { return _forwardpower; } }
        public SNMPCommandField Current { get { return _current; } }
        public SNMPCommandField ReflectedPower { get { return _reflectedPower; } }
        public SNMPCommandField PAMState { get { return _pamState; } }
        public CommandField PamDisplayState { get { return _pamDisplayState; } }
        public SNMPCommandField MuteState { get { return _mutestate; } }
        public SNMPCommandField LowPowerMonitor { get { return _lowPowerMonitor; } }
        public SNMPCommandField Gain { get { return _gain; } }
        public SNMPCommandField GainB { get { return _gainB; } }
        public SNMPCommandField ALC { get { return _alc; } }
        public SNMPCommandField OverdriveProt { get { return _overdriveprot; } }
        public SNMPCommandField ReturnLoss { get { return _returnLoss; } }
        public SNMPCommandField ReturnLossMonitor { get { return _returnLossMonitor; } }
        public SNMPCommandField MuteEn { get { return _muteen; } }
        public SNMPCommandField MuteLevel { get { return _mutelevel; } }
        public SNMPCommandField MuteSpeed { get { return _mutespeed; } }
        public SNMPCommandField LowPowerEnable { get { return _lowPowerEnable; } }
        public SNMPCommandField LowPowerLevel { get { return _lowPowerLevel; } }

        /// <summary>
        /// Iterates through all fields and adjust the index for sorting
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (this._fieldlist != null)
            {
                foreach (SNMPCommandField i in _fieldlist)
                {
                    i.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        #region Edit Section Ok _ Do not edit below this line if not knowing what you are doing!

        /// <summary>
        /// Creates the dictionary required for the block generation 
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            string DEVICENAME = "Downlink ";
            _fieldlist =  new List<SNMPCommandField>(); //List for fast iterating through all fields

            //Required for all tables
            CommonHelpers.CommandField commonentry;
            SNMPConfig cfg = SNMPConfig.GetConfig(actparameters);

            _visibleModuleCount = new CommandField("", "", "", "", null, "---", System.Windows.Visibility.Visible);


            #region Init RF State

            //### Init Common Items defaults
            CommandFieldConfig cfgden = new CommandFieldConfig().SetDisplayName("RF State").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.InOnOffErrorConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(SlaveBaseParameters.OnOffAlarmConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            var cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.7.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _rfState = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(RFState);

            #endregion


            #region Init Overdrive Prot

            //### Init Common Items defaults
            cfgden = new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.InOverdriveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(SlaveBaseParameters.OverdriveAlarmConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            string ovrenoid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            cmden = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.9.0", 0x04, cfg, DEVICENAME + commonentry.DisplayName);
            cmden = new SNMPField(ovrenoid, 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _overdrivestate = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(OverdriveState);

            #endregion

            #region Init Overdrive Power
            //### Init Common Items defaults
            cfgden = new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.17.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _overdriveLevel = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(OverdriveLevel);

            #endregion

            #region Init Forward Power

            //### Init Common Items defaults
            cfgden = new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.10.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _forwardpower = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(ForwardPower);

            #endregion

            #region Init Current

            //### Init Common Items defaults
            cfgden = new CommandFieldConfig().SetDisplayName("PAM Current").SetUnit("A").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.11.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _current = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(Current);

            #endregion

            #region Init ALC
            cfgden = new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetControlVisible(System.Windows.Visibility.Collapsed)
                    .SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.8.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _alcregvolt = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(ALCRegVolt);

            #endregion

            #region IÜnit Reflected Power

            cfgden = new CommandFieldConfig().SetDisplayName("Reflected Power").SetUnit("V").SetControlVisible(System.Windows.Visibility.Collapsed);
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.20.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _reflectedPower = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(ReflectedPower);

            #endregion

            #region Init PAM State

            cfgden = new CommandFieldConfig().SetDisplayName("PAM State");
            commonentry = new CommandField(cfgden, this._deviceparameters);
            _pamDisplayState = new CommandField(cfgden, this._deviceparameters);

            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.4.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, commonentry.DisplayName);

            _pamState = new SNMPCommandField(commonentry, cmden, null, null, new FieldValueConverter(SlaveBaseParameters.InOnOffErrorConverter));

            _fieldlist.Add(PAMState);

            #endregion Init PAM State

            #region Init Mute
            cfgden = new CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter((new FieldValueConverter(SlaveBaseParameters.InActiveConverter)))
                .SetFieldAlarmConverter(new FieldAlarmConverter(SlaveBaseParameters.ActiveAlarmConverter)).SetControlVisible(Visibility.Visible);
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _mutestate = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(MuteState);

            #endregion

            #region Init low Power Monitor

            cfgden = new CommandFieldConfig().SetDisplayName("Low Power").SetUnit("").SetControlVisible(System.Windows.Visibility.Visible);
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.23.0", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _lowPowerMonitor = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(LowPowerMonitor);

            #endregion


            #region Init Gain

            cfgden = new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN").SetGroupID("SETPARAM");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            SNMPField minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            SNMPField step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _gain = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(Gain);

            #endregion

            #region Init Gain B

            cfgden = new CommandFieldConfig().SetDisplayName("Gain (B)").SetUnit("dB").SetID("GAIN").SetGroupID("SETPARAM");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.6.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.2.1.7.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _gainB = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(GainB);

            #endregion

            #region Init ALC

            cfgden = new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCDOWN").SetGroupID("SETPARAM").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.TruncConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.1.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _alc = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(ALC);

            #endregion

            #region Init Overdrive Prot
            cfgden = new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetGroupID("SETPARAM")
                    .SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter))
                    .SetSendValueConverter(new SendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.3.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _overdriveprot = new SNMPCommandField(commonentry, cmden, minmax, step);

            _fieldlist.Add(OverdriveProt);
            #endregion

            #region Init ReturnLoss Monitor

            cfgden = new CommandFieldConfig().SetDisplayName("Return Loss Level").SetUnit("dB").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter))
                    .SetControlVisible(System.Windows.Visibility.Visible);
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.23.0", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _returnLossMonitor = new SNMPCommandField(commonentry, cmden);
            _fieldlist.Add(ReturnLossMonitor);

            #endregion

            #region Init ReturnLoss

            cfgden = new CommandFieldConfig().SetDisplayName("Return Loss Limit ").SetID("LPOWL").SetGroupID("SETPARAM").SetUnit("dB");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.22.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.22.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.22.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _returnLoss = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(ReturnLoss);

            #endregion

            #region Init Mute En
            cfgden = new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE").SetGroupID("SETPARAM").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter))
                    .SetSendValueConverter(new SendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _muteen = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(MuteEn);
            #endregion

            #region Init Mute Level
            cfgden = new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetGroupID("SETPARAM").SetFieldValueConverter(new FieldValueConverter(SlaveBaseParameters.TruncConverter));
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.9.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.10.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.11.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _mutelevel = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(MuteLevel);
            #endregion

            #region Init Mute Time
            cfgden = new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)").SetGroupID("SETPARAM");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.6.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.7.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.8.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _mutespeed = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(MuteSpeed);
            #endregion

            #region Init Low Power Enable
            cfgden = new CommandFieldConfig().SetDisplayName("Low Power Enable").SetID("MUTES").SetGroupID("SETPARAM");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 0x02, cfg, DEVICENAME + commonentry.DisplayName);

            _lowPowerEnable = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(LowPowerEnable);
            #endregion

            #region Init Low Power Monitor
            cfgden = new CommandFieldConfig().SetDisplayName("Low Power Level").SetID("LPOWL").SetGroupID("SETPARAM");
            commonentry = new CommandField(cfgden, this._deviceparameters);

            //###Command 1 get l1 or l2
            cmden = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            minmax = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.6.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);
            step = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.5.35.1.7.1", _oidPreTag, _rfIndex, _slaveIndex), 0x04, cfg, DEVICENAME + commonentry.DisplayName);

            _lowPowerLevel = new SNMPCommandField(commonentry, cmden, minmax, step);
            _fieldlist.Add(LowPowerLevel);

            #endregion
        }

        protected void HandlePamState(List<bool> alarmlist)
        {
            bool vswr = alarmlist[5];
            bool overpower = alarmlist[4];
            bool pamoff = PAMState.FieldObject.MomText.ToUpper().Contains("OFF");
            bool alarm = vswr || overpower || pamoff;

            string t = "OK";
            if (pamoff) t = "OFF";
            if (overpower) t = "OVERPOWER";
            if (vswr) t = "VSWR";

            PamDisplayState.MomText = t;
            PamDisplayState.SetAlarmLevel(alarm ? 2 : 0);
        }

        /// <summary>
        /// Command to update the alarms. Needs to be overwritten and toggle the Fields FieldObject.IsAlarm true if there is a fault
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[28] ? 2 : 0);
            ForwardPower.FieldObject.SetAlarmLevel(alarmlist[4] ? 2 : 0);
            Current.FieldObject.SetAlarmLevel(alarmlist[7] ? 2 : 0);
            ReturnLossMonitor.FieldObject.SetAlarmLevel(alarmlist[5] ? 2 : 0);
            LowPowerMonitor.FieldObject.SetAlarmLevel(alarmlist[29] ? 2 : 0);
            LowPowerMonitor.FieldObject.MomText = alarmlist[29] ? "ACTIVE" : "INACTIVE";
            HandlePamState(alarmlist);
        }

        /// <summary>
        /// Command to indicate that the device has a complete block failure, that means no communication possible.
        /// Default is to check if any entry has an alarm
        /// </summary>
        /// <returns>true if a module wide failure has occured</returns>
        public override bool IsBlockError()
        {
            bool haserror = false;
            foreach (var field in _fieldlist)
            {
                if (field.FieldObject.IsAlarm != 0)
                    haserror = true;
            }
            return haserror & !ISModuleDisabled();
        }

        /// <summary>
        /// Command to compare the SNMP Config with a given device config
        /// </summary>
        /// <param name="checkMode">mode of the parameter check</param>
        /// <returns>true if there is a parameter mismatch</returns>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            List<SNMPCommandField> checkfields = new List<SNMPCommandField>();

            checkfields.Add(Gain);
            checkfields.Add(GainB);
            checkfields.Add(ALC);
            checkfields.Add(OverdriveProt);
            checkfields.Add(ReturnLoss);
            checkfields.Add(MuteEn);
            checkfields.Add(MuteLevel);
            checkfields.Add(MuteSpeed);
            checkfields.Add(LowPowerEnable);
            checkfields.Add(LowPowerLevel);

            return ValidatParameters(checkfields, checkMode);
        }

        public bool ISModuleDisabled()
        {
            return false;
        }

        #endregion Do not edit below this line if not knowing what you are doing!

        /// <summary>
        /// Disables the gain, ALC and overdrive protection settings while adaptive gain is active and enables them otherwise.
        /// </summary>
        /// <param name="adapstate"></param>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                Gain.FieldObject.IsEnabled = false;
                GainB.FieldObject.IsEnabled = false;
                ALC.FieldObject.IsEnabled = false;
                OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                Gain.FieldObject.IsEnabled = true;
                GainB.FieldObject.IsEnabled = true;
                ALC.FieldObject.IsEnabled = true;
                OverdriveProt.FieldObject.IsEnabled = true;
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            var list = new List<object>();

            foreach (var cfield in this.FieldList)
            {
                list.Add(cfield.SNMPObject);
                if (cfield.SNMPObjectIni != null)
                    list.Add(cfield.SNMPObjectIni);
                if (cfield.SNMPObjectFac != null)
                    list.Add(cfield.SNMPObjectFac);
            }

            return list;

        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var cfield in this.FieldList)
            {
                cfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;

        }

        /// <summary>
        /// Retrieves the selected settings for periodic config dump i.e. attenuator setting or predistortion settings
        /// </summary>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var list = new List<object>();
            if (onlyconfig)
            {
                list.Add(Gain.SNMPObject);
                list.Add(GainB.SNMPObject);
                list.Add(ALC.SNMPObject);
                list.Add(OverdriveProt.SNMPObject);
                list.Add(ReturnLoss.SNMPObject);
            }
            else
            {
                list.Add(OverdriveState.SNMPObject);
                list.Add(ForwardPower.SNMPObject);
                list.Add(Current.SNMPObject);
                list.Add(ReflectedPower.SNMPObject);
                list.Add(ALCRegVolt.SNMPObject);
                list.Add(Gain.SNMPObject);
                list.Add(GainB.SNMPObject);
                list.Add(ALC.SNMPObject);
                list.Add(OverdriveProt.SNMPObject);
                list.Add(ReturnLoss.SNMPObject);
            }
            return list;
        }

    }
}
