/*
 * Models one link of a BRTL33 SDR unit as a parameter block. It holds SNMP-backed fields for
 * identity, feature flags, readings and settings, plus a band entry and eight or ten ChannelData
 * entries. The constructor builds the channels first, then InitFields builds the block's own
 * fields in a fresh _fieldlist, and then each channel's filter ID and name fields are appended to
 * that list. SyncData polls the list and syncs every channel, derives a display status from the
 * connected and status readings, and passes the overdrive alarm down to each channel. The
 * mismatch, alarm and block-error checks combine this block's fields with the same checks run on
 * each present channel.
 */
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using CommonDeviceModules.SDR.SDRData;

namespace DEVICE_BRTL33.BRTL33.ParameterBlocks
{
    /// <summary>
    /// Channel count follows _dKFType: every use of _ch9 and _ch10 in this class sits behind a
    /// DKFType.CH10 check, because for any other type those two fields are never assigned and stay
    /// null.
    /// </summary>
    public class DKFLinkData : DevParamBlock
    {
        #region Private variables
        /// <summary>
        /// Fixed at construction; CH10 means ten numbered channels, and any other value means
        /// eight.
        /// </summary>
        protected DKFType _dKFType;
        /// <summary>
        /// Assigned before InitFields runs, because InitFields picks its OID prefix from Link;
        /// RefreshAlarms also reads it to decide whether the temperature alarm is driven.
        /// </summary>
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
        /// <summary>
        /// Channel 0 of the block; it is built, synced and checked alongside the numbered channels
        /// in every method that walks them.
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
        /// Created only for DKFType.CH10, like _ch10 below; otherwise null.
        /// </summary>
        private ChannelData _ch9;
        private ChannelData _ch10;
        
        /// <summary>
        /// Status text with no SNMP object behind it; it is never added to _fieldlist, so it is not
        /// polled by SyncData's loop, not returned by the SNMP field getters and not counted by
        /// IsBlockError. HandleDKFState sets its text and alarm level.
        /// </summary>
        private CommandField _dkfdisplaystatus;
        #endregion
        #region Public properties        
        /// <summary>
        /// Read by InitFields for the OID prefix and by RefreshAlarms for the temperature alarm.
        /// </summary>
        public LinkID Link
        {
            get
            {
                return _link;
            }
        }
        /// <summary>
        /// This property and the SNMP field properties below return the fields InitFields assigns;
        /// each is also present in _fieldlist.
        /// </summary>
        public SNMPCommandField TypeDKF
        {
            get
            {
                return _typeDKF;
            }
        }

        public SNMPCommandField SerialDKF
        {
            get
            {
                return _serialDKF;
            }
        }

        public SNMPCommandField ManDateDKF
        {
            get
            {
                return _mandateDKF;
            }
        }

        public SNMPCommandField HwVerDkf
        {
            get
            {
                return _hwverDKF;
            }
        }

        public SNMPCommandField CPUDKF
        {
            get
            {
                return _cpuDKF;
            }
        }

        public SNMPCommandField FPGADKF
        {
            get
            {
                return _fpgaDKF;
            }
        }

        public SNMPCommandField MaxChDKF
        {
            get
            {
                return _maxchDKF;
            }
        }

        public SNMPCommandField MaxBandDKF
        {
            get
            {
                return _maxbandDKF;
            }
        }

        public SNMPCommandField ConnectedDKF
        {
            get
            {
                return _connectedDKF;
            }
        }

        public SNMPCommandField ICE
        {
            get
            {
                return _ice;
            }
        }

        public SNMPCommandField UniBand
        {
            get
            {
                return _uniband;
            }
        }

        public SNMPCommandField ISOL
        {
            get
            {
                return _isol;
            }
        }

        public SNMPCommandField MHz7
        {
            get
            {
                return _mhz7;
            }
        }

        public SNMPCommandField TimedMute
        {
            get
            {
                return _timedmute;
            }
        }

        public SNMPCommandField SpectAnal
        {
            get
            {
                return _spectanal;
            }
        }

        public SNMPCommandField PowerOffset
        {
            get
            {
                return _poweroffset;
            }
        }

        public SNMPCommandField InputDKFOffset
        {
            get
            {
                return _inputdkfoffset;
            }
        }

        public SNMPCommandField FeatMask
        {
            get
            {
                return _featmask;
            }
        }

        public SNMPCommandField SupplyCurrentDKF
        {
            get
            {
                return _supplycurrenttDKF;
            }
        }

        public SNMPCommandField TempDKF
        {
            get
            {
                return _tempDKF;
            }
        }

        public SNMPCommandField StatusDKF
        {
            get
            {
                return _statusDKF;
            }
        }

        public SNMPCommandField OverdriveStateDKF
        {
            get
            {
                return _overdrivestateDKF;
            }
        }

        public SNMPCommandField OverdriveLevelDKF
        {
            get
            {
                return this._overdrivelevelDKF;
            }
        }

        public SNMPCommandField AttenDKF
        {
            get
            {
                return this._attenDKF;
            }
        }

        public SNMPCommandField ALCDKFEn
        {
            get
            {
                return this._alcDKFen;
            }
        }

        public SNMPCommandField ALCDKFLevel
        {
            get
            {
                return this._alcDKFLevel;
            }
        }

        public SNMPCommandField OpModeDKF
        {
            get
            {
                return this._opmodeDKF;
            }
        }

        public ChannelData Band
        {
            get
            {
                return _band;
            }
        }
        public ChannelData CH1
        {
            get
            {
                return _ch1;
            }
        }
        public ChannelData CH2
        {
            get
            {
                return _ch2;
            }
        }
        public ChannelData CH3
        {
            get
            {
                return _ch3;
            }
        }
        public ChannelData CH4
        {
            get
            {
                return _ch4;
            }
        }
        public ChannelData CH5
        {
            get
            {
                return _ch5;
            }
        }
        public ChannelData CH6
        {
            get
            {
                return _ch6;
            }
        }
        public ChannelData CH7
        {
            get
            {
                return _ch7;
            }
        }
        public ChannelData CH8
        {
            get
            {
                return _ch8;
            }
        }
        /// <summary>
        /// Returns null unless the block was built with DKFType.CH10, as does CH10; callers must
        /// check the type or the value.
        /// </summary>
        public ChannelData CH9
        {
            get
            {
                return _ch9;
            }
        }
        public ChannelData CH10
        {
            get
            {
                return _ch10;
            }
        }
        
        /// <summary>
        /// Value and alarm level are rewritten by HandleDKFState on every SyncData call.
        /// </summary>
        public CommandField DKFDisplayStatus
        {
            get
            {
                return _dkfdisplaystatus;
            }
        }
        #endregion

        #region Public constructor

        /// <summary>
        /// Builds the band and channel entries with the same link, parameters and type as this
        /// block, then the block's own fields. Optional arguments default to no device parameters
        /// and the Basic type, which gives eight channels.
        /// </summary>
        public DKFLinkData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null, DKFType dKFType = DKFType.Basic)
            : base(parameters, deviceparameters)
        {
            _link = link;
            _dKFType = dKFType;
            // Each channel gets the same link, parameters and type as this block, so its OIDs
            // follow the same link choice. The band's row is 9, or 11 in the ten-channel layout
            // (as DKFData's band fields).
            _band = new ChannelData(link, parameters, deviceparameters, 0, dKFType, dKFType == DKFType.CH10 ? 11 : 9);
            _ch1 = new ChannelData(link, parameters, deviceparameters, 1, dKFType);
            _ch2 = new ChannelData(link, parameters, deviceparameters, 2, dKFType);
            _ch3 = new ChannelData(link, parameters, deviceparameters, 3, dKFType);
            _ch4 = new ChannelData(link, parameters, deviceparameters, 4, dKFType);
            _ch5 = new ChannelData(link, parameters, deviceparameters, 5, dKFType);
            _ch6 = new ChannelData(link, parameters, deviceparameters, 6, dKFType);
            _ch7 = new ChannelData(link, parameters, deviceparameters, 7, dKFType);
            _ch8 = new ChannelData(link, parameters, deviceparameters, 8, dKFType);
            if (_dKFType == DKFType.CH10)
            {
                _ch9 = new ChannelData(link, parameters, deviceparameters, 9, dKFType);
                _ch10 = new ChannelData(link, parameters, deviceparameters, 10, dKFType);
            }
            // Must come after _link is set and before the channel filter fields are added:
            // InitFields replaces _fieldlist with a new list, so anything appended earlier would
            // be lost.
            InitFields(parameters);
            // Appending the filter fields puts them under IsBlockError's loop over _fieldlist. The
            // list ends with 18 channel entries for eight channels (band plus eight, two each), or
            // 22 for CH10.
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
            if (_dKFType == DKFType.CH10)
            {
                _fieldlist.Add(_ch9.FilterID);
                _fieldlist.Add(_ch9.FilterName);
                _fieldlist.Add(_ch10.FilterID);
                _fieldlist.Add(_ch10.FilterName);
            }
        }
        #endregion

        #region Public method

        /// <summary>
        /// True when the band or any present channel reports a mismatch. The || chain stops at the
        /// first true, so later channels are not asked; this block's own fields take no part in the
        /// result.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool ret = _band.IsParameterMismatch() ||
                _ch1.IsParameterMismatch() ||
                _ch2.IsParameterMismatch() ||
                _ch3.IsParameterMismatch() ||
                _ch4.IsParameterMismatch() ||
                _ch5.IsParameterMismatch() ||
                _ch6.IsParameterMismatch() ||
                _ch7.IsParameterMismatch() ||
                _ch8.IsParameterMismatch();
            if (_dKFType == DKFType.CH10)
            {
                ret = ret || _ch9.IsParameterMismatch() ||
                    _ch10.IsParameterMismatch();
            }
            return ret;
        }

        /// <summary>
        /// The band and each channel read the shared alarm list first. Then, on the uplink only,
        /// alarmlist[1] is mapped onto the temperature field: true gives level 2, false gives level
        /// 0. Downlink and center leave that alarm as it was. On the uplink the list needs at least
        /// two entries, or the index throws ArgumentOutOfRangeException.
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
            if (_dKFType == DKFType.CH10)
            {
                _ch9.RefreshAlarms(alarmlist);
                _ch10.RefreshAlarms(alarmlist);
            }
            switch (Link)
            {
                case (LinkID.UPLINK):
                    TempDKF.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                    break;
                case (LinkID.DOWNLINK):
                case (LinkID.CENTER):
                    break;
            }
        }
        #endregion
        #region Protected members

        /// <summary>
        /// Every field is built the same way: a CommandFieldConfig with display name and name ID, a
        /// CommandField over the device parameters, an SNMPField on the field's OID, and an
        /// SNMPCommandField pairing them, which is then added to the new list. The display status
        /// field is built first but kept out of the list.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Kept empty, so each SNMPField is named by the display name alone, for example "SDR
            // Temperature".
            string linkprefix = "";
            // Uplink uses the subtree ending .1; downlink and center share the one ending .5. Each
            // field appends its own suffix, so the uplink temperature OID is this prefix followed
            // by .10.5.0.
            string oidprefix = (Link == LinkID.UPLINK) ? "1.3.6.1.4.1.38142.5.1.1.1.100.15.1" : "1.3.6.1.4.1.38142.5.1.1.1.100.15.5";
            _fieldlist = new List<SNMPCommandField>();

            MelveTro.SNMPConfig devconfig = null;
            CommonHelpers.CommandField ncommandfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            MelveTro.SNMPChannel.SNMPField snmpini = null;
            MelveTro.SNMPChannel.SNMPField snmpfac = null;
            CommonHelpers.CommandFieldConfig fieldconfig = null;
            // A single SNMP config, taken from the actual parameters, is shared by every field
            // built in this method.
            devconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Status")
                .SetNameID("DKFDisplayStatus");
            // Built with no SNMPField, so it has nothing to poll; its value comes only from
            // HandleDKFState.
            _dkfdisplaystatus = new CommandField(fieldconfig, _deviceparameters, "---");

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Type")
                .SetNameID("TypeDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            // The first six identity fields under .5, type through FPGA version, pass 4 as the
            // second SNMPField argument, where every later field passes 2. The trailing -1, 2,
            // 1500 are the same for every field built here.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.2.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _typeDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(TypeDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Serial")
                .SetNameID("SerialDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.5.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _serialDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SerialDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Man. Date")
                .SetNameID("ManDateDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.10.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _mandateDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ManDateDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR HW. Ver.")
                .SetNameID("HwVerDkf");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.15.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _hwverDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(HwVerDkf);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR CPU Ver.")
                .SetNameID("CPUDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.20.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _cpuDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(CPUDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR FPGA Ver.")
                .SetNameID("FPGADKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.25.0", 4, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _fpgaDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FPGADKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR MAX Ch.")
                .SetNameID("MaxChDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            // From here on the second argument is 2. The .5.70 group that follows holds the flags
            // from ICE through Spec. Anal.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.30.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _maxchDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(MaxChDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR MAX Band")
                .SetNameID("MaxBandDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.35.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _maxbandDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(MaxBandDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Connected")
                .SetNameID("ConnectedDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            // HandleDKFState treats the block as connected only when this field's text is exactly
            // "1".
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.40.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _connectedDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ConnectedDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ICE")
                .SetNameID("ICE");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.1.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _ice = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ICE);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR UNIBAND")
                .SetNameID("UniBand");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.5.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _uniband = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(UniBand);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ISOL")
                .SetNameID("ISOL");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.10.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _isol = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ISOL);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR 7MHz")
                .SetNameID("MHz7");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.15.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _mhz7 = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(MHz7);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Timed Mute")
                .SetNameID("TimedMute");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.20.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _timedmute = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(TimedMute);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Spec. Anal.")
                .SetNameID("SpectAnal");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".5.70.25.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _spectanal = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SpectAnal);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Supply Current")
                .SetUnit("A")
                .SetNameID("SupplyCurrentDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            // Readings sit under .10. TempDKF is the field RefreshAlarms drives on the uplink, and
            // StatusDKF's text is parsed as an integer by HandleDKFState.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".10.1.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _supplycurrenttDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(SupplyCurrentDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Temperature")
                .SetUnit("°C")
                .SetNameID("TempDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".10.5.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _tempDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(TempDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Status")
                .SetNameID("StatusDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".10.10.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _statusDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(StatusDKF);

            // Value and alarm pass through the two BRTL33Parameters converters. The resulting
            // IsAlarm is what SyncData hands to every channel through AddLinkState.
            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Overdrive State")
                .SetNameID("OverdriveStateDKF")
                .SetFieldValueConverter(BRTL33Parameters.InOverdriveConverter)
                .SetFieldAlarmConverter(BRTL33Parameters.OverdriveAlarmConverter);
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".10.15.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            this._overdrivestateDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveStateDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Overdrive Level")
                .SetUnit("dB")
                .SetNameID("OverdriveLevelDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".10.16.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            this._overdrivelevelDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(OverdriveLevelDKF);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Attenuator")
                .SetNameID("AttenDKF");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            // Settings sit under .15, and the attenuator and ALC OIDs end in .1 rather than .0.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.1.1.2.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpini = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.1.1.3.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpfac = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.1.1.4.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            this._attenDKF = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(AttenDKF);

            // Giving a field an ID puts it in GetFieldConfig's result. In this method only ALC
            // enable, ALC level, power offset and input offset get one.
            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ALC En.")
                .SetNameID("ALCDKFEn")
                .SetID("MUTE");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.2.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpini = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.3.1", 2,  devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpfac = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.4.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            this._alcDKFen = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(ALCDKFEn);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR ALC Level")
                .SetNameID("ALCDKFLevel")
                .SetID("ALC");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.5.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpini = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.6.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            snmpfac = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.3.1.7.1", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            // The only field built here whose ini (.15.3.1.6.1) and factory (.15.3.1.7.1)
            // SNMPFields are handed to its SNMPCommandField. The SNMP field getters therefore
            // return three objects for it: main, ini, then factory.
            this._alcDKFLevel = new SNMPCommandField(ncommandfield, snmpfield, snmpini, snmpfac, null, null, null);
            _fieldlist.Add(ALCDKFLevel);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Power Offset")
                .SetNameID("PowerOffset")
                .SetID("DKFOFFSETPOWER");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.100.5.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _poweroffset = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(PowerOffset);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR Input Offset")
                .SetNameID("InputDKFOffset")
                .SetID("DKFOFFSETINPUT");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.100.10.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _inputdkfoffset = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(InputDKFOffset);

            fieldconfig = new CommandFieldConfig()
                .SetDisplayName("SDR FEAT")
                .SetNameID("FeatMask");
            ncommandfield = new CommandField(fieldconfig, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(oidprefix + ".15.100.15.0", 2, devconfig, linkprefix + ncommandfield.DisplayName, -1, 2, 1500);
            _featmask = new SNMPCommandField(ncommandfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(FeatMask);
        }        

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens the field list into SNMP objects in field order: each field's main object, then
        /// its ini and factory objects when they are non-null. The main object is added without a
        /// null check.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldlist = new List<object>();
            foreach (var item in FieldList)
            {
                fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    fieldlist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    fieldlist.Add(item.SNMPObjectFac);
                }
            }
            return fieldlist;
        }

        /// <summary>
        /// Same flattening, but isIni and isFactory can leave out the ini or factory objects, and a
        /// null main object is skipped. With both flags false only main objects come back; for ALC
        /// level that means one object instead of three.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> fieldlist = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.SNMPObject != null)
                    fieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null & isIni)
                {
                    fieldlist.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null & isFactory)
                {
                    fieldlist.Add(item.SNMPObjectFac);
                }
            }
            return fieldlist;
        }

        /// <summary>
        /// Polls this block's fields, then the band and each present channel. HandleDKFState runs
        /// after the polling, so it reads the fresh connected and status values. The overdrive
        /// state's IsAlarm is likewise read after the sync and pushed into every channel with
        /// AddLinkState. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            _band.SyncData(autorefresh,forcerefresh);
            _ch1.SyncData(autorefresh, forcerefresh);
            _ch2.SyncData(autorefresh, forcerefresh);
            _ch3.SyncData(autorefresh, forcerefresh);
            _ch4.SyncData(autorefresh, forcerefresh);
            _ch5.SyncData(autorefresh, forcerefresh);
            _ch6.SyncData(autorefresh, forcerefresh);
            _ch7.SyncData(autorefresh, forcerefresh);
            _ch8.SyncData(autorefresh, forcerefresh);
            if (_dKFType == DKFType.CH10)
            {
                _ch9.SyncData(autorefresh, forcerefresh);
                _ch10.SyncData(autorefresh, forcerefresh);
            }
            HandleDKFState();
            // One value shared by all channels; it is overwritten on the next line with the
            // overdrive alarm.
            int dkfalarm = 0;
            dkfalarm = this._overdrivestateDKF.FieldObject.IsAlarm;
            _band.AddLinkState(dkfalarm);
            _ch1.AddLinkState(dkfalarm);
            _ch2.AddLinkState(dkfalarm);
            _ch3.AddLinkState(dkfalarm);
            _ch4.AddLinkState(dkfalarm);
            _ch5.AddLinkState(dkfalarm);
            _ch6.AddLinkState(dkfalarm);
            _ch7.AddLinkState(dkfalarm);
            _ch8.AddLinkState(dkfalarm);
            if (_dKFType == DKFType.CH10)
            {
                _ch9.AddLinkState(dkfalarm);
                _ch10.AddLinkState(dkfalarm);
            }
            return true;
        }

        /// <summary>
        /// Returns the main SNMP object of each field whose ID is not empty, in list order; fields
        /// built without SetID in InitFields are the ones expected to drop out.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldlist = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                {
                    fieldlist.Add(item.SNMPObject);
                }
            }
            return fieldlist;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Connected text exactly "1" means connected; bit 0 of the status reading then chooses
        /// BOOTING with alarm level 1 over CONNECTED with level 0. Any other connected text, such
        /// as "0", gives NOT CONNECTED with level 2. Hungarian language selects translated text for
        /// the connected and not-connected states.
        /// </summary>
        private void HandleDKFState()
        {
            if (this.ConnectedDKF.FieldObject.MomText == "1")
            {
                int attn = 0;
                // If the status text is not an integer, TryParse leaves attn at 0, so bit 0 is
                // clear and the unit shows CONNECTED. Example: text "5" parses to 5, binary 101,
                // so bit 0 is set and BOOTING is shown.
                int.TryParse(this.StatusDKF.FieldObject.MomText, out attn);
                if (HelperClass.BitFromInt32(attn, 0))
                {
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    {
                        this.DKFDisplayStatus.SetMomValue("BOOTING", false, false, true);
                    }
                    else
                    {
                        this.DKFDisplayStatus.SetMomValue("BOOTING", false, false, true);
                    }
                    this.DKFDisplayStatus.SetAlarmLevel(1);
                }
                else
                {
                    if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                    {
                        this.DKFDisplayStatus.SetMomValue("ELÉRHETŐ", false, false, true);
                    }
                    else
                    {
                        this.DKFDisplayStatus.SetMomValue("CONNECTED", false, false, true);
                    }
                    this.DKFDisplayStatus.SetAlarmLevel(0);
                }
            }
            else
            {
                if (CoreBRTL33.CurrentLanguage == EllaNix.Language.Hungarian)
                {
                    this.DKFDisplayStatus.SetMomValue("NEM ELÉRHETŐ", false, false, true);
                }
                else
                {
                    this.DKFDisplayStatus.SetMomValue("NOT CONNECTED", false, false, true);
                }
                this.DKFDisplayStatus.SetAlarmLevel(2);
            }
        }

        /// <summary>
        /// True when any field in _fieldlist, the appended channel filter fields included, has a
        /// non-zero IsAlarm, or when the band or any present channel reports a block error. The
        /// loop checks every field even after a hit, while the channel chain stops at the first
        /// true.
        /// </summary>
        public override bool IsBlockError()
        {
            bool block = false;
            foreach (SNMPCommandField item in _fieldlist)
            {
                if (item.FieldObject.IsAlarm != 0)
                {
                    block = true;
                }
            }
            // Once block is true from the fields, the || chain skips every channel's IsBlockError
            // call.
            block =  block || _band.IsBlockError() ||
                _ch1.IsBlockError() ||
                _ch2.IsBlockError() ||
                _ch3.IsBlockError() ||
                _ch4.IsBlockError() ||
                _ch5.IsBlockError() ||
                _ch6.IsBlockError() ||
                _ch7.IsBlockError() ||
                _ch8.IsBlockError();
            if (_dKFType == DKFType.CH10)
            {
                block = block || _ch9.IsBlockError() ||
                    _ch10.IsBlockError();
            }
            return block;
        }
        #endregion
    }
}
