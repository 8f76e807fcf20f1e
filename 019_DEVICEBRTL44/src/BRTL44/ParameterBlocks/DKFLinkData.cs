/*
 * Models one link of the device as a parameter block. It builds SNMP-backed fields for the
 * module's identity, feature flags, supply current, temperature, status, overdrive, attenuator and
 * ALC, and it owns a band object plus 8, 10 or 16 ChannelData channels chosen by DKFType. The
 * constructor creates the channels, runs InitFields, then appends each channel's filter fields to
 * the block's field list. SyncData is the polling path: it syncs the block's fields, then each
 * created channel, then derives a display status from the connected and status fields and pushes
 * the overdrive alarm into every channel. Alarm, mismatch and error queries fan out across the
 * band and whichever channels exist, skipping those left null.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.SDR.SDRData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTL44.BRTL44.ParameterBlocks
{
    /// <summary>
    /// The band and channels 1 to 8 always exist after construction. Channels 9 to 16 depend on the
    /// type, so code that touches them must either check _dKFType first or tolerate null with ?.
    /// </summary>
    public class DKFLinkData : DevParamBlock
    {
        #region Fields
        /// <summary>
        /// The Basic default is always overwritten by the constructor argument. This value decides
        /// which of _ch9 to _ch16 are created, synced, listed by GetAllChannelAndBand and given
        /// filter fields.
        /// </summary>
        private DKFType _dKFType = DKFType.Basic;
        private LinkID _link; // uplink/downlink
        /// <summary>
        /// Each SNMPCommandField below pairs a display CommandField with an SNMPField built in
        /// InitFields. All of them stay null until InitFields runs.
        /// </summary>
        private SNMPCommandField _typeDKF;
        private SNMPCommandField _serialDKF;
        private SNMPCommandField _mandateDKF;
        private SNMPCommandField _hwverDKF;
        private SNMPCommandField _cpuDKF;
        private SNMPCommandField _fpgaDKF;
        private SNMPCommandField _maxchDKF;
        private SNMPCommandField _maxbandDKF;
        private SNMPCommandField _connectedDKF;
        private SNMPCommandField _ice;
        private SNMPCommandField _uniband;        
        private SNMPCommandField _isol;
        private SNMPCommandField _mhz7;
        private SNMPCommandField _timedmute;
        private SNMPCommandField _spectanal;
        /// <summary>
        /// This field and the next two are created in InitFields but never added to _fieldlist. As
        /// a result, IsBlockError and the field-list walks in this class do not reach them, and
        /// they are reachable only through their properties.
        /// </summary>
        private SNMPCommandField _poweroffset;
        private SNMPCommandField _inputdkfoffset;
        private SNMPCommandField _featmask;
        private SNMPCommandField _supplycurrenttDKF;
        private SNMPCommandField _tempDKF;
        private SNMPCommandField _statusDKF;
        /// <summary>
        /// After every SyncData its IsAlarm level is read and handed to each channel's
        /// AddLinkState.
        /// </summary>
        private SNMPCommandField _overdrivestateDKF;
        private SNMPCommandField _overdrivelevelDKF;
        private SNMPCommandField _attenDKF;
        private SNMPCommandField _alcDKFen;
        private SNMPCommandField _alcDKFLevel;
        private SNMPCommandField _opmodeDKF;

        /// <summary>
        /// Built with channel index 0, which is also the index GetCurrentFieldList maps to the
        /// band.
        /// </summary>
        private ChannelData _band;
        private ChannelData _ch1;
        private ChannelData _ch2;
        private ChannelData _ch3;
        private ChannelData _ch4;
        private ChannelData _ch5;
        private ChannelData _ch6;
        private ChannelData _ch7;
        private ChannelData _ch8;
        /// <summary>
        /// _ch9 and _ch10 are created only for CH10 and CH16, and _ch11 to _ch16 only for CH16. For
        /// any other type they stay null.
        /// </summary>
        private ChannelData _ch9;
        private ChannelData _ch10;
        private ChannelData _ch11;
        private ChannelData _ch12;
        private ChannelData _ch13;
        private ChannelData _ch14;
        private ChannelData _ch15;
        private ChannelData _ch16;

        // support value
        private CommandField _dkfdisplaystatus;

        #endregion

        #region Declare events

        /// <summary>
        /// Raised from FieldObject_PropertyChanged whenever the MomText of the type, connected or
        /// status field changes. It carries the type text, the IsFPGAReady result and the link.
        /// </summary>
        public event EventHandler<DKFStateChangedEventArgs> OnDKFStateChanged;

        #endregion

        #region Constructors
        /// <summary>
        /// upBandIndex reaches the band and channels 1 to 8 and 11 to 16. base(parameters,
        /// deviceparameters) runs before any field of this class is assigned.
        /// </summary>
        public DKFLinkData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null, DKFType dKFType = DKFType.Basic, int upBandIndex = 9) : base(parameters, deviceparameters)
        {
            this._dKFType = dKFType;
            _link = link;
            // The ChannelData objects are built before InitFields, so their construction does not
            // depend on this block's SNMP fields.
            _band = new ChannelData(link, parameters, deviceparameters, 0, dKFType, upBandIndex);
            _ch1 = new ChannelData(link, parameters, deviceparameters, 1, dKFType, upBandIndex);
            _ch2 = new ChannelData(link, parameters, deviceparameters, 2, dKFType, upBandIndex);
            _ch3 = new ChannelData(link, parameters, deviceparameters, 3, dKFType, upBandIndex);
            _ch4 = new ChannelData(link, parameters, deviceparameters, 4, dKFType, upBandIndex);
            _ch5 = new ChannelData(link, parameters, deviceparameters, 5, dKFType, upBandIndex);
            _ch6 = new ChannelData(link, parameters, deviceparameters, 6, dKFType, upBandIndex);
            _ch7 = new ChannelData(link, parameters, deviceparameters, 7, dKFType, upBandIndex);
            _ch8 = new ChannelData(link, parameters, deviceparameters, 8, dKFType, upBandIndex);

            // CH10 adds channels 9 and 10. CH16 adds those two and then 11 to 16, for 16 channels
            // in all.
            if (this._dKFType == DKFType.CH10 || this._dKFType == DKFType.CH16)
            {
                // Channels 9 and 10 always get band index 9, whatever upBandIndex was passed.
                // Every other channel and the band get upBandIndex.
                _ch9 = new ChannelData(link, parameters, deviceparameters, 9, dKFType, 9);
                _ch10 = new ChannelData(link, parameters, deviceparameters, 10, dKFType, 9);
            }

            if (this._dKFType == DKFType.CH16)
            {
                _ch11 = new ChannelData(link, parameters, deviceparameters, 11, dKFType, upBandIndex);
                _ch12 = new ChannelData(link, parameters, deviceparameters, 12, dKFType, upBandIndex);
                _ch13 = new ChannelData(link, parameters, deviceparameters, 13, dKFType, upBandIndex);
                _ch14 = new ChannelData(link, parameters, deviceparameters, 14, dKFType, upBandIndex);
                _ch15 = new ChannelData(link, parameters, deviceparameters, 15, dKFType, upBandIndex);
                _ch16 = new ChannelData(link, parameters, deviceparameters, 16, dKFType, upBandIndex);

            }

            // InitFields replaces _fieldlist with a fresh list, so it must run before the filter
            // fields are appended below; moving those Add calls above this line would lose them.
            // It also creates TypeDKF, ConnectedDKF and StatusDKF, whose FieldObjects the
            // PropertyChanged subscriptions at the end of the constructor need.
            InitFields(parameters);

            // Each created channel contributes its FilterID and FilterName, band first and then
            // channels in order. IsBlockError, which walks _fieldlist, therefore covers them along
            // with the block's own fields. Example: a CH10 block appends 22 filter fields, two
            // each for the band and 10 channels.
            _fieldlist.Add(_band.FilterID);
            _fieldlist.Add(_band.FilterName);
            _fieldlist.Add(_ch1.FilterID);
            _fieldlist.Add(_ch1.FilterName);
            _fieldlist.Add(_ch2.FilterID);
            _fieldlist.Add(_ch2.FilterName);
            _fieldlist.Add(_ch3.FilterID);
            _fieldlist.Add(_ch3.FilterName);
            _fieldlist.Add(_ch4.FilterID);
            _fieldlist.Add(_ch4.FilterName);
            _fieldlist.Add(_ch5.FilterID);
            _fieldlist.Add(_ch5.FilterName);
            _fieldlist.Add(_ch6.FilterID);
            _fieldlist.Add(_ch6.FilterName);
            _fieldlist.Add(_ch7.FilterID);
            _fieldlist.Add(_ch7.FilterName);
            _fieldlist.Add(_ch8.FilterID);
            _fieldlist.Add(_ch8.FilterName);
            if (this._dKFType == DKFType.CH10 || this._dKFType == DKFType.CH16)
            {
                _fieldlist.Add(_ch9.FilterID);
                _fieldlist.Add(_ch9.FilterName);
                _fieldlist.Add(_ch10.FilterID);
                _fieldlist.Add(_ch10.FilterName);
            }

            // Only CH16 reaches here, adding 12 more filter fields for channels 11 to 16.
            if (this._dKFType == DKFType.CH16)
            {
                _fieldlist.Add(_ch11.FilterID);
                _fieldlist.Add(_ch11.FilterName);
                _fieldlist.Add(_ch12.FilterID);
                _fieldlist.Add(_ch12.FilterName);
                _fieldlist.Add(_ch13.FilterID);
                _fieldlist.Add(_ch13.FilterName);
                _fieldlist.Add(_ch14.FilterID);
                _fieldlist.Add(_ch14.FilterName);
                _fieldlist.Add(_ch15.FilterID);
                _fieldlist.Add(_ch15.FilterName);
                _fieldlist.Add(_ch16.FilterID);
                _fieldlist.Add(_ch16.FilterName);
            }

            ((NormalNotify)this.TypeDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged;
            ((NormalNotify)this.ConnectedDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged;
            ((NormalNotify)this.StatusDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged;
        }

        /// <summary>
        /// Shared handler for the type, connected and status FieldObjects. Only a "MomText"
        /// property change raises OnDKFStateChanged; any other property name is ignored.
        /// </summary>
        void FieldObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("MomText"))
            {
                // The event always reports TypeDKF's text, even when the change came from the
                // connected or status field. It recomputes readiness at the moment of the change.
                // With no subscribers, ?. skips the call.
                OnDKFStateChanged?.Invoke(this, new DKFStateChangedEventArgs(TypeDKF.FieldObject.MomText, this.IsFPGAReady(), _link));
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// This link value picks the OID base in InitFields and the alarm mapping in RefreshAlarms.
        /// </summary>
        public LinkID Link
        {
            get { return _link; }
        }


        /// <summary>
        /// These getters expose the fields built in InitFields and return null if read before it
        /// has run.
        /// </summary>
        public SNMPCommandField TypeDKF { get { return _typeDKF; } }
        public SNMPCommandField SerialDKF { get { return _serialDKF; } }
        public SNMPCommandField ManDateDKF { get { return _mandateDKF; } }
        public SNMPCommandField HwVerDkf { get { return _hwverDKF; } }
        public SNMPCommandField CPUDKF { get { return _cpuDKF; } }
        public SNMPCommandField FPGADKF { get { return _fpgaDKF; } }
        public SNMPCommandField MaxChDKF { get { return _maxchDKF; } }
        public SNMPCommandField MaxBandDKF { get { return _maxbandDKF; } }
        public SNMPCommandField ConnectedDKF { get { return _connectedDKF; } }
        public SNMPCommandField ICE { get { return _ice; } }
        public SNMPCommandField UniBand { get { return _uniband; } }
        public SNMPCommandField ISOL { get { return _isol; } }
        public SNMPCommandField MHz7 { get { return _mhz7; } }
        public SNMPCommandField TimedMute { get { return _timedmute; } }
        public SNMPCommandField SpectAnal { get { return _spectanal; } }
        public SNMPCommandField PowerOffset { get { return _poweroffset; } }
        public SNMPCommandField InputDKFOffset { get { return _inputdkfoffset; } }
        public SNMPCommandField FeatMask { get { return _featmask; } }
        public SNMPCommandField SupplyCurrentDKF { get { return _supplycurrenttDKF; } }
        public SNMPCommandField TempDKF { get { return _tempDKF; } }
        public SNMPCommandField StatusDKF { get { return _statusDKF; } }
        public SNMPCommandField OverdriveStateDKF { get { return _overdrivestateDKF; } }
        public SNMPCommandField OverdriveLevelDKF { get { return _overdrivelevelDKF; } }
        public SNMPCommandField AttenDKF { get { return _attenDKF; } }
        public SNMPCommandField ALCDKFEn { get { return _alcDKFen; } }
        public SNMPCommandField ALCDKFLevel { get { return _alcDKFLevel; } }
        public SNMPCommandField OpModeDKF { get { return _opmodeDKF; } }

        /// <summary>
        /// Band and CH1 to CH8 are always set. CH9 to CH16 return null unless the constructor's
        /// type created them.
        /// </summary>
        public ChannelData Band { get { return _band; } }
        public ChannelData CH1 { get { return _ch1; } }
        public ChannelData CH2 { get { return _ch2; } }
        public ChannelData CH3 { get { return _ch3; } }
        public ChannelData CH4 { get { return _ch4; } }
        public ChannelData CH5 { get { return _ch5; } }
        public ChannelData CH6 { get { return _ch6; } }
        public ChannelData CH7 { get { return _ch7; } }
        public ChannelData CH8 { get { return _ch8; } }
        public ChannelData CH9 { get { return _ch9; } }
        public ChannelData CH10 { get { return _ch10; } }
        public ChannelData CH11 { get { return _ch11; } }
        public ChannelData CH12 { get { return _ch12; } }
        public ChannelData CH13 { get { return _ch13; } }
        public ChannelData CH14 { get { return _ch14; } }
        public ChannelData CH15 { get { return _ch15; } }
        public ChannelData CH16 { get { return _ch16; } }

        /// <summary>
        /// Not backed by SNMP and not in the field list. HandleDKFState rewrites its text and alarm
        /// level on every SyncData.
        /// </summary>
        public CommandField DKFDisplayStatus { get { return _dkfdisplaystatus; } }

        #endregion

        #region Methods

        /// <summary>
        /// Forwards one gain mode to the band and every channel. The ?. on each call skips channels
        /// this type never created, so the same call works whatever the channel count.
        /// </summary>
        public void ChangeGainMode(bool isIndependentChannelGain = false)
        {
            this._band?.ChangeGainMode(isIndependentChannelGain);
            this._ch1?.ChangeGainMode(isIndependentChannelGain);
            this._ch2?.ChangeGainMode(isIndependentChannelGain);
            this._ch3?.ChangeGainMode(isIndependentChannelGain);
            this._ch4?.ChangeGainMode(isIndependentChannelGain);
            this._ch5?.ChangeGainMode(isIndependentChannelGain);
            this._ch6?.ChangeGainMode(isIndependentChannelGain);
            this._ch7?.ChangeGainMode(isIndependentChannelGain);
            this._ch8?.ChangeGainMode(isIndependentChannelGain);
            this._ch9?.ChangeGainMode(isIndependentChannelGain);
            this._ch10?.ChangeGainMode(isIndependentChannelGain);
            this._ch11?.ChangeGainMode(isIndependentChannelGain);
            this._ch12?.ChangeGainMode(isIndependentChannelGain);
            this._ch13?.ChangeGainMode(isIndependentChannelGain);
            this._ch14?.ChangeGainMode(isIndependentChannelGain);
            this._ch15?.ChangeGainMode(isIndependentChannelGain);
            this._ch16?.ChangeGainMode(isIndependentChannelGain);
        }


        /// <summary>
        /// Short-circuits on the first mismatch, band first and then channels in order. The band
        /// and channels 1 to 8 are called directly because the constructor always creates them. For
        /// 9 to 16, ?. yields null on a missing channel, and null == true is false, so an absent
        /// channel counts as no mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return _band.IsParameterMismatch() ||
                   _ch1.IsParameterMismatch() ||
                   _ch2.IsParameterMismatch() ||
                   _ch3.IsParameterMismatch() ||
                   _ch4.IsParameterMismatch() ||
                   _ch5.IsParameterMismatch() ||
                   _ch6.IsParameterMismatch() ||
                   _ch7.IsParameterMismatch() ||
                   _ch8.IsParameterMismatch() ||
                   _ch9?.IsParameterMismatch() == true ||
                   _ch10?.IsParameterMismatch() == true ||
                   _ch11?.IsParameterMismatch() == true ||
                   _ch12?.IsParameterMismatch() == true ||
                   _ch13?.IsParameterMismatch() == true ||
                   _ch14?.IsParameterMismatch() == true ||
                   _ch15?.IsParameterMismatch() == true ||
                   _ch16?.IsParameterMismatch() == true;
        }

        /// <summary>
        /// Every existing channel receives the same alarmlist before this block reads its first two
        /// entries.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            _band.RefreshAlarms(alarmlist);
            _ch1.RefreshAlarms(alarmlist);
            _ch2.RefreshAlarms(alarmlist);
            _ch3.RefreshAlarms(alarmlist);
            _ch4.RefreshAlarms(alarmlist);
            _ch5.RefreshAlarms(alarmlist);
            _ch6.RefreshAlarms(alarmlist);
            _ch7.RefreshAlarms(alarmlist);
            _ch8.RefreshAlarms(alarmlist);
            _ch9?.RefreshAlarms(alarmlist);
            _ch10?.RefreshAlarms(alarmlist);
            _ch11?.RefreshAlarms(alarmlist);
            _ch12?.RefreshAlarms(alarmlist);
            _ch13?.RefreshAlarms(alarmlist);
            _ch14?.RefreshAlarms(alarmlist);
            _ch15?.RefreshAlarms(alarmlist);
            _ch16?.RefreshAlarms(alarmlist);
            // For UPLINK and DOWNLINK, entry 0 drives the supply current alarm and entry 1 the
            // temperature alarm, at level 2 when true and 0 when false. CENTER and any other link
            // leave both fields untouched, so only the first two links need alarmlist to hold at
            // least two entries. Example: [true, false] on UPLINK sets supply current to 2 and
            // temperature to 0.
            switch (Link)
            {
                // uplink
                case LinkID.UPLINK:
                    SupplyCurrentDKF.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
                    TempDKF.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                    break;
                case LinkID.DOWNLINK:
                    SupplyCurrentDKF.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
                    TempDKF.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                    break;
                case LinkID.CENTER:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds every block-level field in the same pattern. A CommandFieldConfig gets a display
        /// name and sometimes a unit, converter or ID. A CommandField then starts at "---". An
        /// SNMPField sits at the base OID plus a suffix, typed OctetString for text identity values
        /// and Integer32 for the rest.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // fielddescr stays empty, so each SNMPField's description is just the display name.
            string fielddescr = "";
            // The base OID is picked by the link's numeric value: 0 gets the base ending in .15.1,
            // and any other value gets the base ending in .15.5. Example: on link 0 the type field
            // below reads base + ".5.2.0".
            string MODULE_BRTL44 = ((int)_link == 0) ? "1.3.6.1.4.1.38142.5.1.1.1.100.15.1" : "1.3.6.1.4.1.38142.5.1.1.1.100.15.5";
            // Discards any earlier list. The constructor appends the channel filter fields only
            // after this call returns.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField command = null;
            SNMPField obj = null;
            SNMPField objFactory = null;
            SNMPField objIni = null;
            CommandFieldConfig commandCfg = null;
            #region DKF
            // One SNMPConfig derived from the parameters is shared by every SNMPField built in
            // this method.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // The display status is a plain CommandField with no SNMP object, and it is not added
            // to _fieldlist.
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Status");
            _dkfdisplaystatus = new CommandField(commandCfg, _deviceparameters, "---");

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Type");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // Changes to this field's MomText raise OnDKFStateChanged, and its text is what that
            // event carries.
            obj = new SNMPField(MODULE_BRTL44 + ".5.2.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _typeDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(TypeDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Serial");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.5.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _serialDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(SerialDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Man. Date");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.10.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _mandateDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(ManDateDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR HW. Ver.");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.15.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _hwverDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(HwVerDkf);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR CPU Ver.");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.20.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _cpuDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(CPUDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR FPGA Ver.");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.25.0", SnmpType.OctetString, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _fpgaDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(FPGADKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR MAX Ch.");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // MAX Ch., MAX Band and Connected are identity values read as Integer32, unlike the
            // OctetString fields above them.
            obj = new SNMPField(MODULE_BRTL44 + ".5.30.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _maxchDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(MaxChDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR MAX Band");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.35.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _maxbandDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(MaxBandDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Connected");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // HandleDKFState and IsFPGAReady treat a MomText of exactly "1" as connected. Any
            // other text, including the initial "---", counts as not connected.
            obj = new SNMPField(MODULE_BRTL44 + ".5.40.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _connectedDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(ConnectedDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR ICE");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // The feature flags from ICE to Spec. Anal. share the .5.70 branch, each read as
            // Integer32 with no unit.
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.1.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _ice = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(ICE);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR UNIBAND");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.5.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _uniband = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(UniBand);

            
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR ISOL");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.10.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _isol = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(ISOL);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR 7MHz");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.15.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _mhz7 = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(MHz7);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Timed Mute");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.20.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _timedmute = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(TimedMute);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Spec. Anal.");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".5.70.25.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _spectanal = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(SpectAnal);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Supply Current").SetUnit("A");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // RefreshAlarms sets this field's alarm level from alarmlist[0] on UPLINK and DOWNLINK
            // links.
            obj = new SNMPField(MODULE_BRTL44 + ".10.1.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _supplycurrenttDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(SupplyCurrentDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Temperature").SetUnit("°C");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // RefreshAlarms sets this field's alarm level from alarmlist[1] on UPLINK and DOWNLINK
            // links.
            obj = new SNMPField(MODULE_BRTL44 + ".10.5.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _tempDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(TempDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Status");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            // Its MomText is parsed as an integer and tested with HelperClass.BitFromInt32 at
            // position 0 to tell a booting module from a connected one.
            obj = new SNMPField(MODULE_BRTL44 + ".10.10.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _statusDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(StatusDKF);

            // Value and alarm converters from TetraDigitOffAirParameterBase shape this field's
            // text and alarm level. SyncData reads the resulting IsAlarm and passes it to every
            // channel.
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Overdrive State").SetFieldValueConverter(TetraDigitOffAirParameterBase.InOverdriveConverter).SetFieldAlarmConverter(TetraDigitOffAirParameterBase.OverdriveAlarmConverter);
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".10.15.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _overdrivestateDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(OverdriveStateDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Overdrive Level").SetUnit("dB");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".10.16.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _overdrivelevelDKF = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(OverdriveLevelDKF);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Attenuator");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.1.1.2.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objFactory = new SNMPField(MODULE_BRTL44 + ".15.1.1.3.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objIni = new SNMPField(MODULE_BRTL44 + ".15.1.1.4.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _attenDKF = new SNMPCommandField(command,
                obj,
                null,
                null);

            _fieldlist.Add(AttenDKF);


            // Sets an ID, which GetFieldConfig checks. ALC Level below is the only other
            // block-level field in _fieldlist given one.
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR ALC En.").SetID("MUTE");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.3.1.2.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objFactory = new SNMPField(MODULE_BRTL44 + ".15.3.1.3.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objIni = new SNMPField(MODULE_BRTL44 + ".15.3.1.4.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _alcDKFen = new SNMPCommandField(command,
                obj,
                null,
                null);
            _fieldlist.Add(ALCDKFEn);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR ALC Level").SetID("ALC");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.3.1.5.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objFactory = new SNMPField(MODULE_BRTL44 + ".15.3.1.6.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            objIni = new SNMPField(MODULE_BRTL44 + ".15.3.1.7.1", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);

            // The only block-level field built with factory and ini objects. It is therefore the
            // only block field that adds extra entries in GetSNMPFields and GetCurrentFieldList.
            _alcDKFLevel = new SNMPCommandField(command,
                obj,
                objFactory,
                objIni);


            _fieldlist.Add(ALCDKFLevel);

            // Dodatkowe offsety
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Power Offset").SetID("DKFOFFSETPOWER");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.100.5.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _poweroffset = new SNMPCommandField(command,
                                                            obj,
                                                            null,
                                                            null);

            // Like the power offset above and the feature mask below, this field is kept out of
            // _fieldlist.
            commandCfg = new CommandFieldConfig().SetDisplayName("SDR Input Offset").SetID("DKFOFFSETINPUT");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.100.10.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _inputdkfoffset = new SNMPCommandField(command,
                                                            obj,
                                                            null,
                                                            null);

            commandCfg = new CommandFieldConfig().SetDisplayName("SDR FEAT");
            command = new CommandField(commandCfg, _deviceparameters, "---");            
            obj = new SNMPField(MODULE_BRTL44 + ".15.100.15.0", SnmpType.Integer32, snmpconfig, fielddescr + command.DisplayName, -1, 2, 1500);
            _featmask = new SNMPCommandField(command,
                                                            obj,
                                                            null,
                                                            null);

            #endregion DKF
        }

        /// <summary>
        /// Hands out FieldList as is. Channel-specific SNMP objects beyond the filter fields come
        /// from GetCurrentFieldList instead.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its live SNMP object, followed by its ini object and then its
        /// factory object when those exist. Example: ALC Level yields three entries, while the type
        /// field yields one.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    result.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    result.Add(field.SNMPObjectFac);
                }
            }
            return result;
        }

        /// <summary>
        /// Order matters. Block fields are synced first, so HandleDKFState and the overdrive alarm
        /// read fresh values. Channels are then synced according to the type, and the overdrive
        /// alarm is pushed last to whatever channels exist. The method returns true on every path.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            // The band and channels 1 to 8 are synced unconditionally because the constructor
            // always creates them.
            _band.SyncData(autorefresh, forcerefresh);
            _ch1.SyncData(autorefresh, forcerefresh);
            _ch2.SyncData(autorefresh, forcerefresh);
            _ch3.SyncData(autorefresh, forcerefresh);
            _ch4.SyncData(autorefresh, forcerefresh);
            _ch5.SyncData(autorefresh, forcerefresh);
            _ch6.SyncData(autorefresh, forcerefresh);
            _ch7.SyncData(autorefresh, forcerefresh);
            _ch8.SyncData(autorefresh, forcerefresh);
            if (this._dKFType == DKFType.CH10 || this._dKFType == DKFType.CH16)
            {
                // Called without ?. because the type check above matches the one that created
                // these channels in the constructor.
                _ch9.SyncData(autorefresh, forcerefresh);
                _ch10.SyncData(autorefresh, forcerefresh);
            }

            if (this._dKFType == DKFType.CH16)
            {
                _ch11.SyncData(autorefresh, forcerefresh);
                _ch12.SyncData(autorefresh, forcerefresh);
                _ch13.SyncData(autorefresh, forcerefresh);
                _ch14.SyncData(autorefresh, forcerefresh);
                _ch15.SyncData(autorefresh, forcerefresh);
                _ch16.SyncData(autorefresh, forcerefresh);
            }
            // Must follow the field sync above, since it reads the freshly synced MomText of the
            // connected and status fields.
            HandleDKFState();
            int overdriveAlarm = 0;

            // IsAlarm is an integer level. The band and every existing channel receive this same
            // value.
            overdriveAlarm = _overdrivestateDKF.FieldObject.IsAlarm;
            _band.AddLinkState(overdriveAlarm);
            _ch1.AddLinkState(overdriveAlarm);
            _ch2.AddLinkState(overdriveAlarm);
            _ch3.AddLinkState(overdriveAlarm);
            _ch4.AddLinkState(overdriveAlarm);
            _ch5.AddLinkState(overdriveAlarm);
            _ch6.AddLinkState(overdriveAlarm);
            _ch7.AddLinkState(overdriveAlarm);
            _ch8.AddLinkState(overdriveAlarm);
            _ch9?.AddLinkState(overdriveAlarm);
            _ch10?.AddLinkState(overdriveAlarm);
            _ch11?.AddLinkState(overdriveAlarm);
            _ch12?.AddLinkState(overdriveAlarm);
            _ch13?.AddLinkState(overdriveAlarm);
            _ch14?.AddLinkState(overdriveAlarm);
            _ch15?.AddLinkState(overdriveAlarm);
            _ch16?.AddLinkState(overdriveAlarm);
            return true;
        }

        /// <summary>
        /// Returns only the live SNMP objects of fields whose ID differs from string.Empty, without
        /// their ini or factory objects. Among the block's own fields, only ALC En and ALC Level
        /// call SetID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    result.Add(field.SNMPObject);
                }
            }
            return result;
        }

        /// <summary>
        /// Ready means connected ("1") and HelperClass.BitFromInt32 reporting false for position 0
        /// of the parsed status. Example: status text "abc" fails int.TryParse and leaves 0, which
        /// is then tested like any other value. The result is true exactly when HandleDKFState
        /// shows CONNECTED.
        /// </summary>
        protected bool IsFPGAReady()
        {
            if (ConnectedDKF.FieldObject.MomText == "1")
            {
                int fpgastatus = 0;
                int.TryParse(StatusDKF.FieldObject.MomText, out fpgastatus);
                if (HelperClass.BitFromInt32(fpgastatus, 0) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps three states to display text and alarm level. Not connected gives NOT CONNECTED at
        /// level 2. Connected with the status test true gives BOOTING at level 1. Connected
        /// otherwise gives CONNECTED at level 0.
        /// </summary>
        private void HandleDKFState()
        {
            if (ConnectedDKF.FieldObject.MomText == "1")
            {
                int fpgastatus = 0;
                int.TryParse(StatusDKF.FieldObject.MomText, out fpgastatus);
                if (HelperClass.BitFromInt32(fpgastatus, 0) == true)
                {
                    DKFDisplayStatus.SetMomValue("BOOTING", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel(1);
                }
                else
                {
                    DKFDisplayStatus.SetMomValue("CONNECTED", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel(0);
                }
            }
            else
            {
                DKFDisplayStatus.SetMomValue("NOT CONNECTED", false, false, true);
                DKFDisplayStatus.SetAlarmLevel(2);
            }
        }

        /// <summary>
        /// Every field in _fieldlist is checked, including the channel filter fields added in the
        /// constructor. Then the band and each created channel are asked in turn, stopping at the first
        /// that reports an error.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;
            foreach (var item in this._fieldlist)
            {
                // Any non-zero level counts, so even a level 1 field makes the block an error.
                // DKFDisplayStatus is not in _fieldlist, so its BOOTING or NOT CONNECTED level is
                // not checked here.
                if (item.FieldObject.IsAlarm != 0)
                {
                    result = true;
                }
            }

            return result ||
                   this._band.IsBlockError() ||
                   this._ch1.IsBlockError() ||
                   this._ch2.IsBlockError() ||
                   this._ch3.IsBlockError() ||
                   this._ch4.IsBlockError() ||
                   this._ch5.IsBlockError() ||
                   this._ch6.IsBlockError() ||
                   this._ch7.IsBlockError() ||
                   this._ch8.IsBlockError() ||
                   this._ch9?.IsBlockError() == true ||
                   this._ch10?.IsBlockError() == true ||
                   this._ch11?.IsBlockError() == true ||
                   this._ch12?.IsBlockError() == true ||
                   this._ch13?.IsBlockError() == true ||
                   this._ch14?.IsBlockError() == true ||
                   this._ch15?.IsBlockError() == true ||
                   this._ch16?.IsBlockError() == true;
        }

        /// <summary>
        /// Works like the parameterless overload, but IsIni and IsFactory can leave out those
        /// objects. Example: with IsFactory false, ALC Level yields its live and ini objects only.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null & IsIni)
                {
                    result.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    result.Add(field.SNMPObjectFac);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the block's objects as GetSNMPFields(IsFactory, IsIni) does, then appends the
        /// objects of one channel: index 0 selects the band and 1 to 10 select that channel.
        /// </summary>
        public List<object> GetCurrentFieldList(int chanelIndex, bool IsFactory = true, bool IsIni = true)
        {
            List<object> result = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null & IsIni)
                {
                    result.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null & IsFactory)
                {
                    result.Add(field.SNMPObjectFac);
                }
            }

            // Indexes 11 to 16, and any other value, fall to default and add nothing, so channels
            // 11 to 16 cannot be fetched this way. Indexes 9 and 10 dereference _ch9 and _ch10
            // without ?., so callers must pass them only when the type is CH10 or CH16; otherwise
            // a NullReferenceException is thrown.
            switch (chanelIndex)
            {
                case 0:
                    result.AddRange(_band.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 1:
                    result.AddRange(_ch1.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 2:
                    result.AddRange(_ch2.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 3:
                    result.AddRange(_ch3.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 4:
                    result.AddRange(_ch4.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 5:
                    result.AddRange(_ch5.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 6:
                    result.AddRange(_ch6.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 7:
                    result.AddRange(_ch7.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 8:
                    result.AddRange(_ch8.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 9:
                    result.AddRange(_ch9.GetSNMPFields(IsFactory, IsIni));
                    break;
                case 10:
                    result.AddRange(_ch10.GetSNMPFields(IsFactory, IsIni));
                    break;
                default:
                    break;
            }

            return result;
        }


        /// <summary>
        /// Returns the band first, then the channels in order, with no null entries. Types other
        /// than CH10 and CH16 give 9 entries, CH10 gives 11 and CH16 gives 17.
        /// </summary>
        public List<ChannelData> GetAllChannelAndBand()
        {
            List<ChannelData> result = new List<ChannelData>();
            result.Add(Band);
            result.Add(CH1);
            result.Add(CH2);
            result.Add(CH3);
            result.Add(CH4);
            result.Add(CH5);
            result.Add(CH6);
            result.Add(CH7);
            result.Add(CH8);

            if (this._dKFType == DKFType.CH10 || this._dKFType == DKFType.CH16)
            {
                result.Add(CH9);
                result.Add(CH10);
            }

            if (this._dKFType == DKFType.CH16)
            {
                result.Add(CH11);
                result.Add(CH12);
                result.Add(CH13);
                result.Add(CH14);
                result.Add(CH15);
                result.Add(CH16);
            }
            return result;
        }
        #endregion
    }
}
