/*
 * Models one SDR link (uplink or other) as a block of SNMP-backed fields plus a set of per-channel
 * child blocks, and keeps a derived connection status for display. The constructor builds the band
 * and channel objects, calls InitFields to create the block's own fields, then appends every
 * channel's fields to the same list so block-wide sync, alarm and SNMP listing calls reach them.
 * SyncData refreshes all fields, recomputes the display status from the connected and status
 * fields, and pushes the overdrive alarm to every channel. Changes to the type, connected or
 * status text raise DKFStateChanged with the current readiness.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CommonDeviceModules.SDR.SDRData
{
    /// <summary>
    /// A link-level parameter block that owns a band object (channel index 0) and 8, 10 or 16
    /// channel objects, depending on the DKFType given at construction.
    /// </summary>
    public class DKFLinkData : ParameterBlock.DevParamBlock, ISDRLinkData, ParameterBlock.ISNMPBlock
    {
        #region // eventok, subjektum

        /// <summary>
        /// Főáramkör állapot jelző
        /// </summary>
        public event EventHandler<DKFStateChangedEventArgs> DKFStateChanged;
        #region // protected virtual void OnDKFStateChanged(eventargs)
        /// <summary>
        /// Raises DKFStateChanged with this block as sender; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnDKFStateChanged(DKFStateChangedEventArgs args)
        {
            DKFStateChanged?.Invoke(this, args);
        }
        #endregion

        #endregion

        /// <summary>
        /// Band first, then channels in ascending index order; it holds only the channel objects
        /// the constructor actually created.
        /// </summary>
        protected List<ChannelData> _channels;
        #region // propertyk
        private DKFType _dKFType;
        private LinkID _link;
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
        private SNMPCommandField _poweroffset;
        private SNMPCommandField _inputdkfoffset;
        private SNMPCommandField _featmask;
        private SNMPCommandField _supplycurrenttDKF;
        private SNMPCommandField _tempDKF;
        private SNMPCommandField _statusDKF;
        private SNMPCommandField _overdrivestateDKF;
        private SNMPCommandField _overdrivelevelDKF;
        private SNMPCommandField _attenDKF;
        private SNMPCommandField _alcDKFen;
        private SNMPCommandField _alcDKFLevel;
        private SNMPCommandField _opmodeDKF;
        private ChannelData _band;
        private ChannelData _ch1;
        private ChannelData _ch2;
        private ChannelData _ch3;
        private ChannelData _ch4;
        private ChannelData _ch5;
        private ChannelData _ch6;
        private ChannelData _ch7;
        private ChannelData _ch8;
        private ChannelData _ch9;
        private ChannelData _ch10;
        private ChannelData _ch11;
        private ChannelData _ch12;
        private ChannelData _ch13;
        private ChannelData _ch14;
        private ChannelData _ch15;
        private ChannelData _ch16;
        private CommandField _dkfdisplaystatus;

        public LinkID Link => _link;
        public SNMPCommandField TypeDKF => _typeDKF;
        public SNMPCommandField SerialDKF => _serialDKF;
        public SNMPCommandField ManDateDKF => _mandateDKF;
        public SNMPCommandField HwVerDkf => _hwverDKF;
        public SNMPCommandField CPUDKF => _cpuDKF;
        public SNMPCommandField FPGADKF => _fpgaDKF;
        public SNMPCommandField MaxChDKF => _maxchDKF;
        public SNMPCommandField MaxBandDKF => _maxbandDKF;
        public SNMPCommandField ConnectedDKF => _connectedDKF;
        public SNMPCommandField ICE => _ice;
        public SNMPCommandField UniBand => _uniband;
        public SNMPCommandField ISOL => _isol;
        public SNMPCommandField MHz7 => _mhz7;
        public SNMPCommandField TimedMute => _timedmute;
        public SNMPCommandField SpectAnal => _spectanal;
        public SNMPCommandField PowerOffset => _poweroffset;
        public SNMPCommandField InputDKFOffset => _inputdkfoffset;
        public SNMPCommandField FeatMask => _featmask;
        public SNMPCommandField SupplyCurrentDKF => _supplycurrenttDKF;
        public SNMPCommandField TempDKF => _tempDKF;
        public SNMPCommandField StatusDKF => _statusDKF;
        public SNMPCommandField OverdriveStateDKF => _overdrivestateDKF;
        public SNMPCommandField OverdriveLevelDKF => _overdrivelevelDKF;
        public SNMPCommandField AttenDKF => _attenDKF;
        public SNMPCommandField ALCDKFEn => _alcDKFen;
        public SNMPCommandField ALCDKFLevel => _alcDKFLevel;
        public SNMPCommandField OpModeDKF => _opmodeDKF;
        public ChannelData Band => _band;
        /// <summary>
        /// CH9 and CH10 are created only for CH10 and CH16 types, and CH11 to CH16 only for CH16,
        /// so for other types these properties return null.
        /// </summary>
        public ChannelData CH1 => _ch1;
        public ChannelData CH2 => _ch2;
        public ChannelData CH3 => _ch3;
        public ChannelData CH4 => _ch4;
        public ChannelData CH5 => _ch5;
        public ChannelData CH6 => _ch6;
        public ChannelData CH7 => _ch7;
        public ChannelData CH8 => _ch8;
        public ChannelData CH9 => _ch9;
        public ChannelData CH10 => _ch10;
        public ChannelData CH11 => _ch11;
        public ChannelData CH12 => _ch12;
        public ChannelData CH13 => _ch13;
        public ChannelData CH14 => _ch14;
        public ChannelData CH15 => _ch15;
        public ChannelData CH16 => _ch16;
        /// <summary>
        /// DKF display status
        /// </summary>
        public CommandField DKFDisplayStatus => _dkfdisplaystatus;

        /// <summary>
        /// Exposes the same list as _channels, so its contents track the block's channels rather
        /// than a snapshot.
        /// </summary>
        public IEnumerable<ChannelData> Channels => _channels;
    #endregion
    #region // fő ctor
#pragma warning disable CS0612 // 'Dictionary<string, string>' is obsolete: 'Use IDictionary'

        /// <summary>
        /// Every ChannelData gets the same link, parameters and type; upBandIndex is passed to all
        /// of them except CH9 and CH10, which always receive 9. After the fields exist, the type,
        /// connected and status field objects are cast to NormalNotify and subscribed to
        /// FieldObject_PropertyChanged, so those objects must be NormalNotify instances or the
        /// constructor throws.
        /// </summary>
        public DKFLinkData(LinkID link, Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, DKFType dKFType = DKFType.Basic
            , int upBandIndex = 9) :
            base(parameters, deviceparameters)
        {
            _dKFType = dKFType;
            _channels = new List<ChannelData>();
            _link = link;
            _band = new ChannelData(link, parameters, deviceparameters, 0, dKFType, upBandIndex);
            _ch1 = new ChannelData(link, parameters, deviceparameters, 1, dKFType, upBandIndex);
            _ch2 = new ChannelData(link, parameters, deviceparameters, 2, dKFType, upBandIndex);
            _ch3 = new ChannelData(link, parameters, deviceparameters, 3, dKFType, upBandIndex);
            _ch4 = new ChannelData(link, parameters, deviceparameters, 4, dKFType, upBandIndex);
            _ch5 = new ChannelData(link, parameters, deviceparameters, 5, dKFType, upBandIndex);
            _ch6 = new ChannelData(link, parameters, deviceparameters, 6, dKFType, upBandIndex);
            _ch7 = new ChannelData(link, parameters, deviceparameters, 7, dKFType, upBandIndex);
            _ch8 = new ChannelData(link, parameters, deviceparameters, 8, dKFType, upBandIndex);

            // The channel list starts with the band and channels 1 to 8; further channels are
            // appended below so the order stays by index.
            _channels = new List<ChannelData>() { _band, _ch1, _ch2, _ch3, _ch4, _ch5, _ch6, _ch7, _ch8 };
            if (_dKFType == DKFType.CH10 || _dKFType == DKFType.CH16)
            {
                _ch9 = new ChannelData(link, parameters, deviceparameters, 9, dKFType, 9);
                _ch10 = new ChannelData(link, parameters, deviceparameters, 10, dKFType, 9);
                _channels.Add(_ch9);
                _channels.Add(_ch10);
                if (_dKFType == DKFType.CH16)
                {
                    _ch11 = new ChannelData(link, parameters, deviceparameters, 11, dKFType, upBandIndex);
                    _ch12 = new ChannelData(link, parameters, deviceparameters, 12, dKFType, upBandIndex);
                    _ch13 = new ChannelData(link, parameters, deviceparameters, 13, dKFType, upBandIndex);
                    _ch14 = new ChannelData(link, parameters, deviceparameters, 14, dKFType, upBandIndex);
                    _ch15 = new ChannelData(link, parameters, deviceparameters, 15, dKFType, upBandIndex);
                    _ch16 = new ChannelData(link, parameters, deviceparameters, 16, dKFType, upBandIndex);
                    _channels.Add(_ch11);
                    _channels.Add(_ch12);
                    _channels.Add(_ch13);
                    _channels.Add(_ch14);
                    _channels.Add(_ch15);
                    _channels.Add(_ch16);
                }
            }

                // InitFields assigns a new _fieldlist, so it has to run before the channel fields
                // are appended on the next line, or they would be discarded; it also creates the
                // fields that the subscriptions below rely on.
                InitFields(parameters);
            // Channel fields join the block's own list, which is why SyncData, IsBlockError and
            // the SNMP listing methods also cover channel fields.
            _channels?.ForEach(x => { _fieldlist.AddRange(x.FieldList); });

            ((NormalNotify)TypeDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged; 
            ((NormalNotify)ConnectedDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged; 
            ((NormalNotify)StatusDKF.FieldObject).PropertyChanged += FieldObject_PropertyChanged;
        }

        /// <summary>
        /// Shared by the type, connected and status fields; any of them changing its text reports
        /// the type text, the readiness from IsFPGAReady and the link.
        /// </summary>
        private void FieldObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property notifications are ignored, so the event fires only on text changes.
            if (e.PropertyName.Equals("MomText"))
            {
                OnDKFStateChanged(new DKFStateChangedEventArgs(TypeDKF.FieldObject.MomText, IsFPGAReady(), _link));
            }
            
        }

#pragma warning restore CS0612 // 'Dictionary<string, string>' is obsolete: 'Use IDictionary'
        #endregion

        /// <summary>
        /// Forwards the gain mode to each channel; the block itself keeps no gain mode state.
        /// </summary>
        public void ChangeGainMode(bool isIndependentChannelGain = false)
        {
            _channels?.ForEach(x => x?.ChangeGainMode(isIndependentChannelGain));
        }
        /// <summary>
        /// Paraméter eltérési alarm érzékelése
        /// </summary>
        public override bool IsParameterMismatch()
        {
            // Only the channels are asked; with no channels, or a null list, the result is false.
            return _channels?.Any(x => x?.IsParameterMismatch() ?? false) ?? false;
        }

        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // Channels receive the whole alarm list before the link check, so they are updated for
            // every link value.
            _channels?.ForEach(x => x?.RefreshAlarms(alarmlist));

            // For links other than UPLINK and DOWNLINK the method stops here without reading
            // alarmlist.
            if (Link != LinkID.UPLINK && Link != LinkID.DOWNLINK)
                return;

            // Index 0 drives the supply current alarm and index 1 the temperature alarm, so for
            // those two links the list needs at least two entries.
            SupplyCurrentDKF.FieldObject.SetAlarmLevel(alarmlist[0] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
            TempDKF.FieldObject.SetAlarmLevel(alarmlist[1] ? (int)FieldAlarmLevel.Alarm : (int)FieldAlarmLevel.NoAlarm);
        }
        #region // fieldokhoz node alapján rendelés
#pragma warning disable CS0612 // 'Dictionary<string, string>' is obsolete: 'Use IDictionary'
        /// <summary>
        /// Each field follows one pattern: a CommandFieldConfig with a display name (and sometimes
        /// a unit, ID or converters), a CommandField starting at "---", an SNMPField from an OID
        /// suffix and SNMP type, and an SNMPCommandField joining them, which is then added to
        /// _fieldlist.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            CommandField fieldtemp = null;

            // Left empty, so each SNMP field name equals its display name.
            string snmppre = ""; // név előtagolásra 
            // UPLINK selects the first OID prefix; every other link value, DOWNLINK included,
            // selects the second.
            string deviceinst = _link == LinkID.UPLINK ? "1.3.6.1.4.1.38142.5.1.1.1.100.15.1" : "1.3.6.1.4.1.38142.5.1.1.1.100.15.5"; // eszköz és board elérési cím
            // Device-level and board-level fields share the same prefix; they differ only in the
            // suffixes appended below.
            string boardinst = deviceinst;

            // Starts a fresh list, dropping any fields it held before; the constructor appends the
            // channel fields after this call.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;

            SNMPField opmodedkfsnmphsdr = null;

            CommandFieldConfig cmdconfig = null;

            // One SNMP configuration derived from the parameters is shared by every field created
            // here.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Status")
                ;
            // Starts at "---" until the first SyncData runs HandleDKFState.
            _dkfdisplaystatus = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Type");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // Identity and version fields under the .5.x branch are read as octet strings; its
            // text is what DKFStateChanged reports as the type.
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.2.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _typeDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(TypeDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Serial");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.5.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _serialDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(SerialDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Man. Date");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.10.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _mandateDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(ManDateDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR HW. Ver.");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.15.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _hwverDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(HwVerDkf);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR CPU Ver.");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.20.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _cpuDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(CPUDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR FPGA Ver.");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.25.0", (byte)SnmpType.OctetString, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _fpgaDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(FPGADKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR MAX Ch.");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // Count fields and the connected flag are Integer32; IsDKFConnected and IsFPGAReady
            // compare the connected text with "1".
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.30.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _maxchDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(MaxChDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR MAX Band");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.35.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _maxbandDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(MaxBandDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Connected");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.40.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _connectedDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(ConnectedDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ICE");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // Feature flags live under .5.70.x, each as its own Integer32 field.
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.1.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _ice = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(ICE);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR UNIBAND");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.5.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _uniband = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(UniBand);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ISOL");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.10.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _isol = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(ISOL);

            cmdconfig = new CommandFieldConfig().SetDisplayName("SDR 7MHz");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.15.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _mhz7 = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(MHz7);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Timed Mute");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.20.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _timedmute = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(TimedMute);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Spec. Anal.");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".5.70.25.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _spectanal = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(SpectAnal);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Supply Current")
                .SetUnit("A");
            
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // Supply current and temperature sit under .10.x; their alarm levels are set from
            // outside by RefreshAlarms.
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".10.1.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _supplycurrenttDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(SupplyCurrentDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Temperature")
                .SetUnit("°C");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".10.5.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _tempDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(TempDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Status")
                ;
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // Its text is parsed as an integer by IsFPGAReady and HandleDKFState to tell booting
            // from ready.
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".10.10.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _statusDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(StatusDKF);

            // The value and alarm converters are borrowed from the TetraDigitOffAir parameter
            // base; the resulting IsAlarm value is what SyncData passes to the channels as link
            // state.
            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Overdrive State")
                .SetFieldValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InOverdriveConverter)
                .SetFieldAlarmConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.OverdriveAlarmConverter);
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".10.15.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _overdrivestateDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(OverdriveStateDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Overdrive Level")
                .SetUnit("dB");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            opmodedkfsnmphsdr = new SNMPField(deviceinst + ".10.16.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _overdrivelevelDKF = new SNMPCommandField(fieldtemp, opmodedkfsnmphsdr);
            _fieldlist.Add(OverdriveLevelDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Attenuator");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            SNMPField attenDKFsnmpfld = new SNMPField(boardinst + ".15.1.1.2.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField attenDKFsnmpini = new SNMPField(boardinst + ".15.1.1.3.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField attenDKFsnmpfac = new SNMPField(boardinst + ".15.1.1.4.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _attenDKF = new SNMPCommandField(fieldtemp, attenDKFsnmpfld);
            _fieldlist.Add(AttenDKF);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ALC En.")
                .SetID("MUTE");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            SNMPField muteDKFsnmpfld = new SNMPField(boardinst + ".15.3.1.2.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField muteDKFsnmpini = new SNMPField(boardinst + ".15.3.1.3.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField muteDKFsnmpfac = new SNMPField(boardinst + ".15.3.1.4.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _alcDKFen = new SNMPCommandField(fieldtemp, muteDKFsnmpfld);
            _fieldlist.Add(ALCDKFEn);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ALC Level")
                .SetID("ALC");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            SNMPField attenDKFsnmpfldinv = new SNMPField(boardinst + ".15.3.1.5.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField attenDKFsnmpiniinv = new SNMPField(boardinst + ".15.3.1.6.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            SNMPField attenDKFsnmpfacinv = new SNMPField(boardinst + ".15.3.1.7.1", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            // Unlike the attenuator and ALC enable fields, this one is built with its main, ini
            // and factory OIDs, so the SNMP listing methods can return all three for it.
            _alcDKFLevel = new SNMPCommandField(fieldtemp, attenDKFsnmpfldinv, attenDKFsnmpiniinv, attenDKFsnmpfacinv);
            _fieldlist.Add(ALCDKFLevel);

            // alkészülék dkf gainek
            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Power Offset")
                .SetID("DKFOFFSETPOWER");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            // The power offset, input offset and feature mask fields are not added to _fieldlist,
            // so SyncData, IsBlockError and the SNMP listing methods do not include them; they are
            // reached only through their properties.
            SNMPField offsetdkfpowerfld = new SNMPField(boardinst + ".15.100.5.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _poweroffset = new SNMPCommandField(fieldtemp, offsetdkfpowerfld);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Input Offset")
                .SetID("DKFOFFSETINPUT");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            SNMPField offsetdkfinputfld = new SNMPField(boardinst + ".15.100.10.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _inputdkfoffset = new SNMPCommandField(fieldtemp, offsetdkfinputfld);

            cmdconfig = new CommandFieldConfig()
                .SetDisplayName("SDR FEAT");
            fieldtemp = new CommandField(cmdconfig, _deviceparameters, "---");
            SNMPField hwfeataskmaskfld = new SNMPField(boardinst + ".15.100.15.0", (byte)SnmpType.Integer32, snmpconfig, snmppre + fieldtemp.DisplayName, -1, 2, 1500);
            _featmask = new SNMPCommandField(fieldtemp, hwfeataskmaskfld);
        }
#pragma warning restore CS0612 // 'Dictionary<string, string>' is obsolete: 'Use IDictionary'

        /// <summary>
        /// Returns FieldList as is, which after construction also holds the channel fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its main SNMP object followed by its ini and factory objects
        /// when present. A call with no arguments binds here rather than to the overload with
        /// optional flags, because C# prefers the candidate that needs no defaulted parameters.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    fieldlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    fieldlist.Add(item.SNMPObjectFac);
            }
            return fieldlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Own fields and appended channel fields are synced first so the state checks below
            // see fresh text.
            foreach (SNMPCommandField fieldobject in FieldList)
            {
                fieldobject.SyncValues(autorefresh, forcerefresh);
            }

            // Each channel then runs its own sync as well.
            _channels?.ForEach(x => x?.SyncData(autorefresh, forcerefresh)); // csatornák adatainak szinkronizálása

            // Runs after the sync so the display status reflects the values just read.
            HandleDKFState(); // dkf beilleszkedett-e

            int linkState = 0;
            // The overdrive field's alarm level becomes the link state handed to every channel.
            linkState = _overdrivestateDKF.FieldObject.IsAlarm; // overdrive alapján
            _channels?.ForEach(x => x?.AddLinkState(linkState));

            // Returns true whatever the fields or channels did during the sync.
            return true;

        }
        #endregion
        #region // DataBlock -ból absztrakt fv-ok
        // ezekkel nincs mit tenni
#pragma warning disable CS0612 // 'Dictionary<string, string>' is obsolete: 'Use IDictionary'
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
         {
            // Only the main SNMP object is returned, never the ini or factory ones.
            List<object> pgkonfiglist = new List<object>();
            foreach (SNMPCommandField fieldobject in FieldList)
            {
                // Fields whose ID equals string.Empty are skipped; channel fields in FieldList are
                // filtered the same way.
                if (fieldobject.FieldObject.ID != string.Empty)
                    pgkonfiglist.Add(fieldobject.SNMPObject); // fieldconfig
            }
            return pgkonfiglist;
        }

        protected bool IsFPGAReady()
        {
            // Ready means connected (text exactly "1") and the status bit read by BitFromInt32 at
            // position 0 clear; a status that does not parse leaves state at 0 before that check.
            if (ConnectedDKF.FieldObject.MomText == "1")
            {
                int state = 0; int.TryParse(StatusDKF.FieldObject.MomText, out state);
                if (HelperClass.BitFromInt32(state, 0))
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        protected virtual bool IsDKFConnected
        {
            get
            {
                // Null-safe: a missing field or field object counts as not connected rather than
                // throwing.
                return ConnectedDKF?.FieldObject?.MomText == "1";
            }
        }

        private void HandleDKFState()
        {
            // Three outcomes: not connected gives an alarm, connected with status bit 0 set shows
            // BOOTING at alarm level 1, and connected with the bit clear shows CONNECTED with no
            // alarm.
            if (IsDKFConnected)
            {
                int state = 0;
                int.TryParse(StatusDKF.FieldObject.MomText, out state);
                if (HelperClass.BitFromInt32(state, 0))
                {
                    DKFDisplayStatus.SetMomValue("BOOTING", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel(1);
                }
                else
                {
                    DKFDisplayStatus.SetMomValue("CONNECTED", false, false, true);
                    DKFDisplayStatus.SetAlarmLevel((int)FieldAlarmLevel.NoAlarm);
                }
            }
            else
            {
                DKFDisplayStatus.SetMomValue("NOT CONNECTED", false, false, true);
                DKFDisplayStatus.SetAlarmLevel((int)FieldAlarmLevel.Alarm);
            }
        }

        public override bool IsBlockError()
        {
            bool ret = false;

            // _fieldlist already holds the channel fields, so a channel field alarm makes the
            // result true here before the channels are asked.
            foreach (SNMPCommandField fieldobject in _fieldlist)
            {
                if (fieldobject.FieldObject.IsAlarm != (int)FieldAlarmLevel.NoAlarm)
                    ret = true;
            }

            // Channels are consulted only when no field in the list is in alarm; a null channel
            // list yields false.
            if (!ret)
                return _channels?.Any(x => x?.IsBlockError() ?? false) ?? false;
            else
                return true;
        }
        #endregion

        /// <summary>
        /// Same flattening as the parameterless overload, except the ini and factory objects are
        /// included only when their flags are true.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> fieldlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null && IsIni)
                    fieldlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null && IsFactory)
                    fieldlist.Add(item.SNMPObjectFac);
            }
            return fieldlist;
        }

         public List<object> GetCurrentFieldList(int chanelIndex, bool IsFactory = true, bool IsIni = true)
        {
            List<object> fieldlist = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                // Skips any field owned by a channel, leaving only the block's own fields; every
                // field is checked against each channel's list.
                if (_channels != null && _channels.Any(c => c != null && c.FieldList.Contains(item)))
                    continue;
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null && IsIni)
                    fieldlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null && IsFactory)
                    fieldlist.Add(item.SNMPObjectFac);
            }
            // Takes the first channel whose index matches; index 0 selects the band, and with no
            // match only the block's own fields are returned.
            var f = _channels?.Where(x => x.ChannelIndex == chanelIndex).FirstOrDefault();
            if (f != null)
            {
                fieldlist.AddRange(f.GetSNMPFields(IsFactory, IsIni));
            }
            return fieldlist;
        } 
        /// <summary>
        /// Returns the internal list itself, so changes a caller makes to it change this block's
        /// channels.
        /// </summary>
        public List<ChannelData> GetAllChannelAndBand()
        {
            return _channels;

        } 
        public virtual IEnumerable<ChannelData> GetRelatedChannels(DKFChannelMode mode)
        {
            // The mode's numeric value is the highest channel index kept, so a mode with value 4
            // keeps the band and channels 1 to 4.
            int limit = (int)mode;
            var localChanels = _channels?.Where(x => x.ChannelIndex <= limit).ToList();
            // CHANNELMODE1 drops the band (index 0) and keeps only the real channels up to its
            // limit; every other mode keeps the band.
            if (mode == DKFChannelMode.CHANNELMODE1)
                return localChanels?.Where(x => x.ChannelIndex != 0).ToList();
            else
                return localChanels;
        }
    }
}
