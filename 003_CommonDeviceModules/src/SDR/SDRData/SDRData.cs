using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using System.Windows;

using static System.Math;
using System.Collections;
using System.Reflection;
using System.Linq;
using System.Windows.Controls;

using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;
using MelveTro.SNMPChannel;
using Lextm.SharpSnmpLib;


namespace CommonDeviceModules.SDR.SDRData
{
    /// <summary>
    /// SDR Parameter Block
    /// </summary>
    public class SDRData : DevParamBlock,ISDRData
    {
        #region Member var section

        /// <summary>
        /// Module type codes compared with the type text received for uplink and downlink.
        /// </summary>
        protected class SDRTypeCodes
        {
            public const string BUFI12 = "BUFI12";
        }

        private DKFType _dkfType;
        private int _originalBandIndex;

        /// <summary>
        /// Number of remaining syncs in which _forcemode is rewritten; 0 means no forcing.
        /// </summary>
        private int _forcedkfmode = 0;
        private DKFChannelMode _forcemode;

        private DKFLinkData _uplink;
        private DKFLinkData _downlink;

        private SNMPCommandField _operationalmode;
        private SNMPCommandField _channelnumber;

        private SNMPCommandField _indepmodeCh1;
        private SNMPCommandField _indepmodeCh2;
        private SNMPCommandField _indepmodeCh3;
        private SNMPCommandField _indepmodeCh4;
        private SNMPCommandField _indepmodeCh5;
        private SNMPCommandField _indepmodeCh6;
        private SNMPCommandField _indepmodeCh7;
        private SNMPCommandField _indepmodeCh8;
        private SNMPCommandField _indepmodeCh9;
        private SNMPCommandField _indepmodeCh10;
        private SNMPCommandField _indepmodeCh11;
        private SNMPCommandField _indepmodeCh12;
        private SNMPCommandField _indepmodeCh13;
        private SNMPCommandField _indepmodeCh14;
        private SNMPCommandField _indepmodeCh15;
        private SNMPCommandField _indepmodeCh16;
        private SNMPCommandField _indepmodeBand;

        private SNMPCommandField _filterenableband;

        private SNMPCommandField _filterenablech1;
        private SNMPCommandField _filterenablech2;
        private SNMPCommandField _filterenablech3;
        private SNMPCommandField _filterenablech4;
        private SNMPCommandField _filterenablech5;
        private SNMPCommandField _filterenablech6;
        private SNMPCommandField _filterenablech7;
        private SNMPCommandField _filterenablech8;
        private SNMPCommandField _filterenablech9;
        private SNMPCommandField _filterenablech10;
        private SNMPCommandField _filterenablech11;
        private SNMPCommandField _filterenablech12;
        private SNMPCommandField _filterenablech13;
        private SNMPCommandField _filterenablech14;
        private SNMPCommandField _filterenablech15;
        private SNMPCommandField _filterenablech16;

        private SNMPCommandField _bandfilter;
        private SNMPCommandField _ch1filter;
        private SNMPCommandField _ch2filter;
        private SNMPCommandField _ch3filter;
        private SNMPCommandField _ch4filter;
        private SNMPCommandField _ch5filter;
        private SNMPCommandField _ch6filter;
        private SNMPCommandField _ch7filter;
        private SNMPCommandField _ch8filter;
        private SNMPCommandField _ch9filter;
        private SNMPCommandField _ch10filter;
        private SNMPCommandField _ch11filter;
        private SNMPCommandField _ch12filter;
        private SNMPCommandField _ch13filter;
        private SNMPCommandField _ch14filter;
        private SNMPCommandField _ch15filter;
        private SNMPCommandField _ch16filter;

        private CommandField _selectedchannelindex;

        #endregion Member var section

        #region Constructors, Initializers

        #region Constructor calls

        /// <summary>
        /// dkfChannelNumber selects the type (10 gives CH10, 16 gives CH16, anything else Basic)
        /// and how many channel fields are built. originalBandIndex is the OID row used for all
        /// band fields.
        /// </summary>
        public SDRData(Dictionary<string, string> parameters, IParam deviceparameters = null, 
            int dkfChannelNumber = 8, int originalBandIndex = 9) : base(parameters, deviceparameters)
        {
            _dkfType = GetDKFType(dkfChannelNumber);
            _originalBandIndex = originalBandIndex;

            _uplink = new DKFLinkData(LinkID.UPLINK, parameters, deviceparameters, this._dkfType ,_originalBandIndex);
            _downlink = new DKFLinkData(LinkID.DOWNLINK,parameters, deviceparameters, this._dkfType, _originalBandIndex);

            // InitFields must run first because it assigns a new _fieldlist. Anything added to the
            // list before this call would be lost, and the Init calls and AddRange calls below all
            // append to it.
            InitFields(parameters);

            // Fields for channels 1 to 8 are always built, even for a smaller count, while
            // _dkfType was already fixed from the unclamped value. The count must not exceed 16:
            // the Init methods look up fields by name through reflection, find no _indepmodeCh17,
            // and the SetValue call on the null result throws. Example: 10 builds fields 1 to 10
            // and leaves 11 to 16 null.
            dkfChannelNumber = dkfChannelNumber >= 8 ? dkfChannelNumber : 8;

            InitDKFIndepMode(parameters, dkfChannelNumber, _originalBandIndex);

            InitSDRFilter(parameters, dkfChannelNumber, _originalBandIndex); 

            InitSDRFilterEnable(parameters, dkfChannelNumber, _originalBandIndex);

            // Link fields are appended after this block's own fields. From here on, _fieldlist and
            // every method that walks it also cover the uplink and downlink fields present at this
            // point.
            _fieldlist.AddRange(_downlink.FieldList);
            _fieldlist.AddRange(_uplink.FieldList);

            // Must follow InitSDRFilterEnable, which assigns the FilterEnable properties; before
            // that they are null. Uplink and downlink receive the same field object for each
            // channel, so one enable value serves both directions.
            _uplink.Band.AddFilterEnable(FilterEnableBand);
            _downlink.Band.AddFilterEnable(FilterEnableBand);
            _uplink.CH1.AddFilterEnable(FilterEnableCh1);
            _downlink.CH1.AddFilterEnable(FilterEnableCh1);
            _uplink.CH2.AddFilterEnable(FilterEnableCh2);
            _downlink.CH2.AddFilterEnable(FilterEnableCh2);
            _uplink.CH3.AddFilterEnable(FilterEnableCh3);
            _downlink.CH3.AddFilterEnable(FilterEnableCh3);
            _uplink.CH4.AddFilterEnable(FilterEnableCh4);
            _downlink.CH4.AddFilterEnable(FilterEnableCh4);
            _uplink.CH5.AddFilterEnable(FilterEnableCh5);
            _downlink.CH5.AddFilterEnable(FilterEnableCh5);
            _uplink.CH6.AddFilterEnable(FilterEnableCh6);
            _downlink.CH6.AddFilterEnable(FilterEnableCh6);
            _uplink.CH7.AddFilterEnable(FilterEnableCh7);
            _downlink.CH7.AddFilterEnable(FilterEnableCh7);
            _uplink.CH8.AddFilterEnable(FilterEnableCh8);
            _downlink.CH8.AddFilterEnable(FilterEnableCh8);

            // Channels 9 and 10 are wired only for CH10 and CH16, and 11 to 16 only for CH16. For
            // Basic, any enable fields built above channel 8 stay unattached to the link channels.
            if (this._dkfType == DKFType.CH10 || this._dkfType == DKFType.CH16)
            {
                _uplink.CH9.AddFilterEnable(FilterEnableCh9);
                _downlink.CH9.AddFilterEnable(FilterEnableCh9);
                _uplink.CH10.AddFilterEnable(FilterEnableCh10);
                _downlink.CH10.AddFilterEnable(FilterEnableCh10);

                if(_dkfType == DKFType.CH16)
                {
                    _uplink.CH11.AddFilterEnable(FilterEnableCh11);
                    _downlink.CH11.AddFilterEnable(FilterEnableCh11);
                    _uplink.CH12.AddFilterEnable(FilterEnableCh12);
                    _downlink.CH12.AddFilterEnable(FilterEnableCh12);
                    _uplink.CH13.AddFilterEnable(FilterEnableCh13);
                    _downlink.CH13.AddFilterEnable(FilterEnableCh13);
                    _uplink.CH14.AddFilterEnable(FilterEnableCh14);
                    _downlink.CH14.AddFilterEnable(FilterEnableCh14);
                    _uplink.CH15.AddFilterEnable(FilterEnableCh15);
                    _downlink.CH15.AddFilterEnable(FilterEnableCh15);
                    _uplink.CH16.AddFilterEnable(FilterEnableCh16);
                    _downlink.CH16.AddFilterEnable(FilterEnableCh16);
                }
            }
        }

        #endregion Constructor calls

        #region Properties

        /// <summary>
        /// DKFType property (DKF10 or DKF16) 
        /// </summary>
        public DKFType DkfType 
        {
            get { return _dkfType; }
        }    

        /// <summary>
        /// SDR Data of UpLink property 
        /// </summary>
        public DKFLinkData UpLink 
        {
            get { return _uplink; }
        }

        /// <summary>
        /// SDR Data of DownLink property 
        /// </summary>
        public DKFLinkData DownLink 
        {
            get { return _downlink; }
        }

        /// <summary>
        /// SDR Parameter - OperationalMode SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField OperationalMode
        {
            get { return _operationalmode; }
        }

        /// <summary>
        /// SDR Parameter - ChannelNumber SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField ChannelNumber
        {
            get { return _channelnumber; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh1 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh1
        {
            get { return _indepmodeCh1; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh2 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh2
        {
            get { return _indepmodeCh2; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh3 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh3
        {
            get { return _indepmodeCh3; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh4 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh4
        {
            get { return _indepmodeCh4; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh5 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh5
        {
            get { return _indepmodeCh5; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh6 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh6
        {
            get { return _indepmodeCh6; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh7 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh7
        {
            get { return _indepmodeCh7; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh8 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh8
        {
            get { return _indepmodeCh8; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh9 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh9
        {
            get { return _indepmodeCh9; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh10 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh10
        {
            get { return _indepmodeCh10; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh11 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh11
        {
            get { return _indepmodeCh11; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh12 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh12
        {
            get { return _indepmodeCh12; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh13 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh13
        {
            get { return _indepmodeCh13; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh14 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh14
        {
            get { return _indepmodeCh14; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh15 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh15
        {
            get { return _indepmodeCh15; }
        }

        /// <summary>
        /// SDR Parameter - IndepModeCh16 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeCh16
        {
            get { return _indepmodeCh16; }
        }

        /// <summary>
        /// SDR Parameter - IndepMode Band SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField IndepModeBand
        {
            get { return _indepmodeBand; }
        }

        /// <summary>
        /// SDR Parameter - FIlterEnableBand SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableBand
        {
            get { return _filterenableband; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh1 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh1
        {
            get { return _filterenablech1; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh2 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh2
        {
            get { return _filterenablech2; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh3 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh3
        {
            get { return _filterenablech3; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh4 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh4
        {
            get { return _filterenablech4; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh5 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh5
        {
            get { return _filterenablech5; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh6 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh6
        {
            get { return _filterenablech6; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh7 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh7
        {
            get { return _filterenablech7; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh8 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh8
        {
            get { return _filterenablech8; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh9 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh9
        {
            get { return _filterenablech9; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh10 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh10
        {
            get { return _filterenablech10; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh11 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh11
        {
            get { return _filterenablech11; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh12 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh12
        {
            get { return _filterenablech12; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh13 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh13
        {
            get { return _filterenablech13; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh14 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh14
        {
            get { return _filterenablech14; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh15SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh15
        {
            get { return _filterenablech15; }
        }

        /// <summary>
        /// SDR Parameter - FilterEnableCh16 SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField FilterEnableCh16
        {
            get { return _filterenablech16; }
        }

        /// <summary>
        /// SDR Parameter - BandFilter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField BandFilter
        {
            get { return _bandfilter; }
        }

        /// <summary>
        /// SDR Parameter - Ch1Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH1Filter
        {
            get { return _ch1filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch2Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH2Filter
        {
            get { return _ch2filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch3Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH3Filter
        {
            get { return _ch3filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch4Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH4Filter
        {
            get { return _ch4filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch5Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH5Filter
        {
            get { return _ch5filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch6Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH6Filter
        {
            get { return _ch6filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch7Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH7Filter
        {
            get { return _ch7filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch8Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH8Filter
        {
            get { return _ch8filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch9Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH9Filter
        {
            get { return _ch9filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch10Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH10Filter
        {
            get { return _ch10filter; }
        }

        /// <summary>
        /// SDR Parameter - Ch11Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH11Filter
        {
            get { return _ch11filter; }
        }

        /// <summary>
        /// SDR Parameter - CH12Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH12Filter
        {
            get { return _ch12filter; }
        }

        /// <summary>
        /// SDR Parameter - CH13Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH13Filter
        {
            get { return _ch13filter; }
        }

        /// <summary>
        /// SDR Parameter - CH14Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH14Filter
        {
            get { return _ch14filter; }
        }

        /// <summary>
        /// SDR Parameter -  CH15Filter SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH15Filter
        {
            get { return _ch15filter; }
        }

        /// <summary>
        /// SDR Parameter - SNMP Field containner 
        /// Consist of Commandfield, snmp field and converter
        /// </summary>
        public SNMPCommandField CH16Filter
        {
            get { return _ch16filter; }
        }

        /// <summary>
        /// Selecte Channel Index for EventLog
        /// </summary>
        public CommandField SelectedChannelIndex
        {
            get { return _selectedchannelindex; }
        }

        #endregion  Properties

        #region ISDR Proeprties
        public bool IsSpectrumAnalyzerInstalled { get; protected set; }
        public bool IsISOLMeasurementInstalled { get; protected set; }
        public bool IsUnibandSupported { get; protected set; }
        public bool IsTimedMuteSupported { get; protected set; }
        public int MaxBandNumber { get; protected set; }
        /// <summary>
        /// Empty when the link is null or no text has been received for its type field.
        /// </summary>
        public string UplinkModuleType { get { return UpLink?.TypeDKF.FieldObject.MomText ?? string.Empty; } } 
        public string DownlinkModuleType { get { return DownLink?.TypeDKF.FieldObject.MomText ?? string.Empty; } }
        public ISDRLinkData UplinkData { get { return UpLink; } }
        public ISDRLinkData DowninkData { get { return DownLink; } }
        #endregion

        #region Init RX and TX banks

        /// <summary>
        /// Only exactly 16 and 10 get their own types. Any other count, including values between 8
        /// and 16 such as 12, is Basic.
        /// </summary>
        private DKFType GetDKFType(int dkChannelNumber)
        {
            if (dkChannelNumber == 16)
            {
                return DKFType.CH16;
            }
            else if (dkChannelNumber == 10)
            {
                return DKFType.CH10;
            }
            return DKFType.Basic;
        }

        #endregion Init RX and TX banks

        #endregion  Constructors, Initializers

        #region Methods

        #region CheckErrors

        /// <summary>
        /// Is Block mismatch method
        /// Looking for parameter values equal or not with arrived MoM data
        /// </summary>
        /// <returns>True | False</returns>
        public override bool IsParameterMismatch()
        {
            // Compares each field's display text with the text last received. Only operating mode,
            // channel number, the filter enables of channels 1 to 8 and of the band, and both
            // links' own checks take part. Independent mode fields, filter fields and enables 9 to
            // 16 are not compared here.
            return OperationalMode.FieldObject.MomDisplayText != OperationalMode.FieldObject.MomText
                   || ChannelNumber.FieldObject.MomDisplayText != ChannelNumber.FieldObject.MomText
                   || FilterEnableCh1.FieldObject.MomDisplayText != FilterEnableCh1.FieldObject.MomText
                   || FilterEnableCh2.FieldObject.MomDisplayText != FilterEnableCh2.FieldObject.MomText
                   || FilterEnableCh3.FieldObject.MomDisplayText != FilterEnableCh3.FieldObject.MomText
                   || FilterEnableCh4.FieldObject.MomDisplayText != FilterEnableCh4.FieldObject.MomText
                   || FilterEnableCh5.FieldObject.MomDisplayText != FilterEnableCh5.FieldObject.MomText
                   || FilterEnableCh6.FieldObject.MomDisplayText != FilterEnableCh6.FieldObject.MomText
                   || FilterEnableCh7.FieldObject.MomDisplayText != FilterEnableCh7.FieldObject.MomText
                   || FilterEnableCh8.FieldObject.MomDisplayText != FilterEnableCh8.FieldObject.MomText
                   || FilterEnableBand.FieldObject.MomDisplayText != FilterEnableBand.FieldObject.MomText
                   || _uplink.IsParameterMismatch()
                   || _downlink.IsParameterMismatch();
               
        }

        /// <returns>All SNMPCommandField Object</returns>
        public override List<SNMPCommandField> GetFields()
        {
            return _fieldlist;
        }

        /// <summary>
        /// Is Block error method
        /// Looking for Error in the SNMPCommandField Objcet 
        /// </summary>
        /// <returns>True | False</returns> 
        public override bool IsBlockError()
        {
            // A nonzero IsAlarm on any field marks the whole block, and the loop does not stop at
            // the first hit. Because || short-circuits, the link checks run only when no field in
            // _fieldlist is in alarm.
            bool returnvalue = false;

            foreach (SNMPCommandField command in _fieldlist)
            {
                if (command.FieldObject.IsAlarm != 0)
                {
                    returnvalue = true;
                }
            }

            return returnvalue || _uplink.IsBlockError() || _downlink.IsBlockError();
        }

        #endregion CheckErrors

        #region Init methods

        public override void RefreshAlarms(List<bool> alarmlist)
        {
        }

        /// <summary>
        /// SDR Parameter - Channel number and operational mode command field, snmp commandfield object initializer
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Replaces any list already present, so this must be the first step that fills
            // _fieldlist.
            _fieldlist = new List<SNMPCommandField>();

            //Intialising parameters
            SNMPConfig config = null;

            CommandField commfield = null;

            SNMPField snmp_get = null;
            SNMPField snmp_set = null;
            SNMPField snmp_ini = null;

            CommandFieldConfig commandfieldconfig = null;


            config = SNMPConfig.GetConfig(actparameters);

            // The selected channel field is not added to _fieldlist, so this block never syncs it,
            // lists it or checks it for alarms.
            commandfieldconfig = new CommandFieldConfig().SetDisplayName("Selected Channel");
            _selectedchannelindex = new CommandField(commandfieldconfig, _deviceparameters, "---");

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("SDR CH. Number").SetID("DKFCHANNELNUMBER");
            commfield = new CommandField(commandfieldconfig, _deviceparameters, "---");
            // Channel number and operating mode each have get, set and ini OIDs, columns 2, 3 and
            // 4 of their table, row 1.
            snmp_get = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.2.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            snmp_set = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.3.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            snmp_ini = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.10.1.4.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            _channelnumber = new SNMPCommandField(commfield, snmp_get, snmp_set, snmp_ini, null);
            _fieldlist.Add(ChannelNumber);

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("SDR Op. Mode").SetID("DKFOPMODE");
            commfield = new CommandField(commandfieldconfig, _deviceparameters, "---");
            snmp_get = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.2.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            snmp_set = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.3.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            snmp_ini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.15.10.5.1.4.1", (byte)SnmpType.Integer32, config, commfield.DisplayName);
            _operationalmode = new SNMPCommandField(commfield, snmp_get, snmp_set, snmp_ini, null);
            _fieldlist.Add(OperationalMode);
        }

        /// <summary>
        /// SDR Parameter - Independant mode (SDRINDEP) command field, snmp commandfield object initializer
        /// </summary>
        private void InitDKFIndepMode(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig config = null;
            CommandField commandField = null;
            SNMPField snmpField = null;

            config = SNMPConfig.GetConfig(actparameters);

            // Covers index 1 to maxchannel inclusive, and each channel's OID ends with its own
            // index. Independent mode fields get only a get OID, with no set or ini OID.
            for (int index = 1; index < maxchannel + 1; index++)
            {
                commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"DKF Indep. Mode CH{index}").SetID("SDRINDEPMODE"), _deviceparameters);
                snmpField = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.{index}", (byte)SnmpType.Integer32, config, commandField.DisplayName);

                SNMPCommandField snmpCommandField = new SNMPCommandField(commandField, snmpField, null, null, null);

                // Reflection ties this loop to the names _indepmodeCh{index} and
                // IndepModeCh{index}. Renaming either makes GetField or GetProperty return null
                // and the constructor throw. The value just stored is read back through the
                // property before it goes into _fieldlist.
                GetType().GetField($"_indepmodeCh{index}", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, snmpCommandField);

                SNMPCommandField snmpcommfield = (SNMPCommandField)GetType().GetProperty($"IndepModeCh{index}", BindingFlags.Public | BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(snmpcommfield);
            }
            
            // The band row sits in the same OID table as the channels and is addressed by
            // originalband (9 by default) as the last element.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"DKF Indep. Mode BAND").SetID("SDRINDEPMODE"), _deviceparameters);
            snmpField = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.15.1.2.{originalband}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
            _indepmodeBand = new SNMPCommandField(commandField, snmpField, null, null, null);
            _fieldlist.Add(IndepModeBand);
        }

        /// <summary>
        /// SDR Parameter - Filter (SDRFILTER) command field, snmp commandfield object initializer
        /// </summary>
        private void InitSDRFilter(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig config = null;
            CommandField commandField = null;
            SNMPField snmpField = null;

            config = SNMPConfig.GetConfig(actparameters);

            for (int index = 1; index < maxchannel + 1; index++)
            {
                // Filter fields are built without SetID, unlike the other fields here.
                // GetFieldConfig keeps only fields whose ID is not empty.
                commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR CH{index} Filter"), 
                    _deviceparameters);
                // Filter values are octet strings rather than integers, and OutFilterDataConverter is
                // passed as the send converter.
                snmpField = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.{index}",
                    (byte)SnmpType.OctetString, config, commandField.DisplayName);
                
                 
                SNMPCommandField snmpCommandField = new SNMPCommandField(commandField, snmpField, null, null, null, 
                    null,
                    new SendValueConverter(TetraDigitOffAirParameterBase.OutFilterDataConverter)
                    );
                // Same reflective pattern as the independent mode loop: _ch{index}filter and
                // CH{index}Filter must keep these names.
                GetType().GetField($"_ch{index}filter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, snmpCommandField);

                SNMPCommandField snmpcommfield = (SNMPCommandField)GetType().GetProperty($"CH{index}Filter", BindingFlags.Public | BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(snmpcommfield);

            }

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR BAND Filter"), _deviceparameters);
            snmpField = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.20.1.2.{originalband}",
                (byte)SnmpType.OctetString, config, commandField.DisplayName);
            _bandfilter = new SNMPCommandField(commandField, snmpField, null, null, null, null, 
                new SendValueConverter(TetraDigitOffAirParameterBase.OutFilterDataConverter)
                );
            _fieldlist.Add(BandFilter);
        }

        /// <summary>
        /// SDR Parameter - Filter enable (FILTEREN) command field, snmp commandfield object initializer
        /// </summary>
        private void InitSDRFilterEnable(Dictionary<string, string> actparameters, int maxchannel, int originalband)
        {
            SNMPConfig config = null;
            CommandField commandField = null;
            SNMPField snmpField_get = null;
            SNMPField snmpField_set = null;
            SNMPField snmpField_ini = null;

            config = SNMPConfig.GetConfig(actparameters);

            // Filter enables have get, set and ini OIDs, columns 2, 3 and 4 of one table, with
            // rows 1 to maxchannel.
            for (int index = 1; index < maxchannel+1; index++)
            {
                commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR CH{index} Filter En.").SetID("SDRFILTEREN"), _deviceparameters);
                snmpField_get = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.{index}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
                snmpField_set = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.{index}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
                snmpField_ini = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.{index}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
                SNMPCommandField snmpCommandField = new SNMPCommandField(commandField, snmpField_get, snmpField_set, snmpField_ini, null);
                // Same reflective pattern: _filterenablech{index} and FilterEnableCh{index} must
                // keep these names.
                GetType().GetField($"_filterenablech{index}", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, snmpCommandField);

                SNMPCommandField snmpcommfield = (SNMPCommandField)GetType().GetProperty($"FilterEnableCh{index}", BindingFlags.Public | BindingFlags.Instance).GetValue(this, null);
                _fieldlist.Add(snmpcommfield);
                
            }
  
            // The band enable uses originalband as its row in the same table as the channel
            // enables.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName($"SDR BAND Filter En.").SetID("SDRFILTEREN"), _deviceparameters);
            snmpField_get = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.2.{originalband}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
            snmpField_set = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.3.{originalband}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
            snmpField_ini = new SNMPField($".1.3.6.1.4.1.38142.5.1.1.1.100.15.10.25.1.4.{originalband}", (byte)SnmpType.Integer32, config, commandField.DisplayName);
            _filterenableband = new SNMPCommandField(commandField, snmpField_get, snmpField_set, snmpField_ini, null);
            _fieldlist.Add(FilterEnableBand);
        }

        #endregion Init methods

        #region User Methods

        /// <summary>
        /// Change DKF Indepmode method
        /// Sets the requested mode on the independent mode field of the given channel (0 - band)
        /// </summary>
        /// <param name="mode">requested device mode</param>
        /// <param name="channelid">channel index, 0 for band</param>
        /// <returns>true if the channel is known, else false</returns>
        public bool ChangeDeviceMode(DeviceMode mode, int channelid)
        {
            // Channel 0 selects the band field and 1 to 16 select the channel fields. An id
            // outside that range leaves commfield null and returns false. So does a channel whose
            // field was never built, such as 9 to 16 on an 8-channel unit.
            SNMPCommandField commfield = null;

            switch (channelid)
            {
                case 0:
                    commfield = IndepModeBand;
                    break;
                case 1:
                    commfield = IndepModeCh1;
                    break;
                case 2:
                    commfield = IndepModeCh2;
                    break;
                case 3:
                    commfield = IndepModeCh3;
                    break;
                case 4:
                    commfield = IndepModeCh4;
                    break;
                case 5:
                    commfield = IndepModeCh5;
                    break;
                case 6:
                    commfield = IndepModeCh6;
                    break;
                case 7:
                    commfield = IndepModeCh7;
                    break;
                case 8:
                    commfield = IndepModeCh8;
                    break;
                case 9:
                    commfield = IndepModeCh9;
                    break;
                case 10:
                    commfield = IndepModeCh10;
                    break;
                case 11:
                    commfield = IndepModeCh11;
                    break;
                case 12:
                    commfield = IndepModeCh12;
                    break;
                case 13:
                    commfield = IndepModeCh13;
                    break;
                case 14:
                    commfield = IndepModeCh14;
                    break;
                case 15:
                    commfield = IndepModeCh15;
                    break;
                case 16:
                    commfield = IndepModeCh16;
                    break;
            }

            if(commfield != null)
            {
                // The value sent is the numeric enum value of mode, as text.
                commfield.FieldObject.SetCommandValue(((int)mode).ToString());
                return true;
            }

            return false;
        }

        public int GetDeviceMode(int channelid)
        {
            // An id outside 0 to 16 leaves value empty, so the method returns -1. It also returns
            // -1 when the received text is not an integer.
            string value = "";

            switch (channelid)
            {
                case 0:
                    value = IndepModeBand.FieldObject.MomText;
                    break;
                case 1:
                    value = IndepModeCh1.FieldObject.MomText;
                    break;
                case 2:
                    value = IndepModeCh2.FieldObject.MomText;
                    break;
                case 3:
                    value = IndepModeCh3.FieldObject.MomText;
                    break;
                case 4:
                    value = IndepModeCh4.FieldObject.MomText;
                    break;
                case 5:
                    value = IndepModeCh5.FieldObject.MomText;
                    break;
                case 6:
                    value = IndepModeCh6.FieldObject.MomText;
                    break;
                case 7:
                    value = IndepModeCh7.FieldObject.MomText;
                    break;
                case 8:
                    value = IndepModeCh8.FieldObject.MomText;
                    break;
                case 9:
                    value = IndepModeCh9?.FieldObject.MomText;
                    break;
                case 10:
                    value = IndepModeCh10?.FieldObject.MomText;
                    break;
                case 11:
                    value = IndepModeCh11?.FieldObject.MomText;
                    break;
                case 12:
                    value = IndepModeCh12?.FieldObject.MomText;
                    break;
                case 13:
                    value = IndepModeCh13?.FieldObject.MomText;
                    break;
                case 14:
                    value = IndepModeCh14?.FieldObject.MomText;
                    break;
                case 15:
                    value = IndepModeCh15?.FieldObject.MomText;
                    break;
                case 16:
                    value = IndepModeCh16?.FieldObject.MomText;
                    break;
            }

            int returnvalue;

            if (int.TryParse(value, out returnvalue))
            {
                return returnvalue;
            }

            return -1;
        }

        /// <summary>
        /// Each mode maps to the pair that SetDKFMode writes. opMode 1 selects band mode and 0
        /// selects channel mode, with channelNum as the channel code. CHANNELMODE10 and
        /// CHANNELMODE16 share code 4. Example: CHANNELMODE4 writes operating mode "0" and channel
        /// number "2".
        /// </summary>
        protected Dictionary<DKFChannelMode, (int opMode, int channelNum)> _modeCodesForSDR = new Dictionary<DKFChannelMode, (int opMode, int channelNum)>()
        {
            {DKFChannelMode.BANDMODE,     (opMode:1,channelNum:0) },
            {DKFChannelMode.CHANNELMODE1, (opMode:0,channelNum:0) },
            {DKFChannelMode.CHANNELMODE2, (opMode:0,channelNum:1) },
            {DKFChannelMode.CHANNELMODE4, (opMode:0,channelNum:2) },
            {DKFChannelMode.CHANNELMODE8, (opMode:0,channelNum:3) },
            {DKFChannelMode.CHANNELMODE10,(opMode:0,channelNum:4) },
            {DKFChannelMode.CHANNELMODE16,(opMode:0,channelNum:4) },
        };

        /// <summary>
        /// Writes the operating mode first, then the channel number, both as command values. For a
        /// mode with no entry it writes nothing and returns false.
        /// </summary>
        private bool SetDKFMode(DKFChannelMode newmode)
        {
            var res = _modeCodesForSDR.TryGetValue(newmode, out var macros);
            if (res)
            {
                _operationalmode.FieldObject.SetCommandValue(macros.opMode.ToString());
                _channelnumber.FieldObject.SetCommandValue(macros.channelNum.ToString());
                return true;
            }
            return false;
        }


        public bool ChangeDKFMode(DKFChannelMode newmode)
        {
            // Forcing is armed for two rounds. SyncData calls DkfModeForce after every field and
            // link sync, so the requested operating mode and channel number are written again on
            // the next two syncs and then left to the device. The counter is armed even when
            // newmode has no entry in _modeCodesForSDR; in that case those later calls write
            // nothing.
            _forcemode = newmode;
            _forcedkfmode = 2;
            return SetDKFMode(newmode);
        }

        /// <summary>
        /// Change Display Index method
        /// SDRDATA need to refresh the SNMP queues and change the sequence
        /// This method is setting the sequence from active parameterblock.
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Sets the index on every field in _fieldlist, which includes the link fields added in
            // the constructor.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Get SNMP Field method 
        /// </summary>
        /// <returns>List of Object</returns>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfieldlist = new List<object>();

            // The get object is always included; ini and factory objects are added only when the
            // field has them.
            foreach (var item in this.FieldList)
            {
                snmpfieldlist.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    snmpfieldlist.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    snmpfieldlist.Add(item.SNMPObjectFac);
                }
            }

            return snmpfieldlist;
        }

        /// <summary>
        /// Runs last in SyncData, after the field sync. Each call with _forcedkfmode above 0
        /// rewrites the forced mode and counts down. With the value 2 set by ChangeDKFMode it acts
        /// on exactly two syncs (2 → 1 → 0) and does nothing after that.
        /// </summary>
        private void DkfModeForce()
        {
            if (_forcedkfmode>0)
            {
                SetDKFMode(_forcemode);
                _forcedkfmode--;
            }
        }

        /// <summary>
        /// Order is own fields, then links, then mode forcing, so a forced mode is written after
        /// the received values are synced. Always returns true.
        /// </summary>
        public override bool SyncData(bool autoRefresh = true, bool forceRefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autoRefresh, forceRefresh);
            }
            _uplink.SyncData(autoRefresh, forceRefresh);
            _downlink.SyncData(autoRefresh, forceRefresh);
            DkfModeForce();
            return true;
        }

        /// <summary>
        /// Get Config Filed method
        /// This method returns only Filed eligible to send back to NMS server for logging
        /// </summary>
        /// <param name="superuser"></param>
        /// <param name="onlyconfig"></param>
        /// <returns>List of SNMP objects</returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfieldlist = new List<object>();

            foreach (var item in this.FieldList)
            {
                // Returns only the get object of each field with a non-empty ID. The superuser and
                // onlyconfig arguments do not affect the result.
                if (item.FieldObject.ID != string.Empty)
                {
                    snmpfieldlist.Add(item.SNMPObject);
                }
            }

            return snmpfieldlist;
        }

        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfieldlist = new List<object>();

            foreach (var item in this.FieldList)
            {
                snmpfieldlist.Add(item.SNMPObject);

                // Non-short-circuit & evaluates both operands; on two bools the result equals that
                // of &&.
                if (item.SNMPObjectIni != null & IsIni)
                {
                    snmpfieldlist.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null & IsFactory)
                {
                    snmpfieldlist.Add(item.SNMPObjectFac);
                }
            }

            return snmpfieldlist;
        }

        public List<object> GetCurrentFieldList(int chanelIndex,bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfieldlist = new List<object>();

            foreach (var item in this.FieldList)
            {
                if (_uplink.FieldList.Contains(item) || _downlink.FieldList.Contains(item))
                {
                    continue;
                }

                // chanelIndex is passed only to the links; this block's own fields are always
                // returned in full.
                snmpfieldlist.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null & IsIni)
                {
                    snmpfieldlist.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null & IsFactory)
                {
                    snmpfieldlist.Add(item.SNMPObjectFac);
                }
            }

            snmpfieldlist.AddRange(_uplink.GetCurrentFieldList(chanelIndex, IsFactory, IsIni));
            snmpfieldlist.AddRange(_downlink.GetCurrentFieldList(chanelIndex, IsFactory, IsIni));

            return snmpfieldlist;
        }

        public void ManageInstalledFeatures()
        {
            var upSpect = UpLink.SpectAnal.FieldObject.MomText;
            var downspect = DownLink.SpectAnal.FieldObject.MomText;

            // A failed parse leaves 0, so empty or non-numeric text counts as not installed. Each
            // feature is reported only when both links return exactly 1.
            int.TryParse(upSpect, out int upSpectAnalValue);
            int.TryParse(downspect, out int downSpectAnalValue);
            // Non-short-circuit & on two bools; both comparisons are evaluated and the result
            // equals that of &&.
            IsSpectrumAnalyzerInstalled = (upSpectAnalValue == 1 & downSpectAnalValue==1);

            var upIsol = UpLink.ISOL.FieldObject.MomText;
            var downIsol = DownLink.ISOL.FieldObject.MomText;

            int.TryParse(upIsol, out int upIsolValue);
            int.TryParse(downIsol, out int downIsolValue);
            IsISOLMeasurementInstalled = (upIsolValue == 1 & downIsolValue == 1);

            var upUni = UpLink.UniBand.FieldObject.MomText;
            var downUni = DownLink.UniBand.FieldObject.MomText;

            int.TryParse(upUni, out int upUnisUValue);
            int.TryParse(downUni, out int downUniValue);
            IsUnibandSupported = (upUnisUValue == 1 & downUniValue == 1);

            var upMute = UpLink.TimedMute.FieldObject.MomText;
            var downMute = DownLink.TimedMute.FieldObject.MomText;

            int.TryParse(upMute, out int upTimedMuteValue);
            int.TryParse(downMute, out int downTimedMuteValue);
            IsTimedMuteSupported = (upTimedMuteValue == 1 & downTimedMuteValue == 1);

            // Turn on/off timed mute parameters for all channels
            UpLink?.Channels?.ToList()?.ForEach(x => x.ChannelMuteTime.FieldObject.ControlVisible = IsTimedMuteSupported ? Visibility.Visible : Visibility.Collapsed);
            DownLink?.Channels?.ToList()?.ForEach(x => x.ChannelMuteTime.FieldObject.ControlVisible = IsTimedMuteSupported ? Visibility.Visible : Visibility.Collapsed);

            // Unparseable text gives 0. The band count used is the lower of the two links; for
            // example, 4 on uplink and 3 on downlink gives 3.
            int.TryParse(UpLink.MaxBandDKF.FieldObject.MomText, out int upbandNumberValue);
            int.TryParse(DownLink.MaxBandDKF.FieldObject.MomText, out int downBandNumberValue);
            MaxBandNumber = Min(upbandNumberValue, downBandNumberValue);

            // Runs after the feature flags are set and reads the module types from the same
            // received data.
            HandleDynamicSDRRelatedParameters();
        }

        /// <summary>
        ///  This method is needed to handle dynamic SDR related parameters when 
        ///  SDR module is being changed on the existing SDR (BUFI12 vs, BU 53,etc)
        /// </summary>
        protected virtual void HandleDynamicSDRRelatedParameters()
        {
            string upTypeCode = UplinkModuleType;
            string downTypeCode = DownlinkModuleType;

            // When uplink and downlink report different module types, the gain limits are left
            // unchanged.
            if(upTypeCode!= downTypeCode)
            {
                return;
            }

            // BUFI12 modules get a DKFCHGAIN edit range of 0 to 30, and every other matching type
            // gets 60 to 96. Nothing is written when _deviceparameters is null.
            if(upTypeCode.Equals(SDRTypeCodes.BUFI12))
            {
                _deviceparameters?.SetValue("DKFCHGAIN","EDITPARAMETER","MIN","0");
                _deviceparameters?.SetValue("DKFCHGAIN","EDITPARAMETER","MAX", "30");
                return;
            }

            _deviceparameters?.SetValue("DKFCHGAIN","EDITPARAMETER","MIN", "60");
            _deviceparameters?.SetValue("DKFCHGAIN","EDITPARAMETER","MAX", "96");
        }

        /// <summary>
        /// Modifies device feature based on feature id and the option state
        /// </summary>
        /// <param name="featureId">feature id</param>
        /// <param name="isEnabled">feature state ; enabled - true, disabled - false</param>
        /// <returns>true - feature id is known and was handled accordingly, else - false</returns>
        public virtual bool ModifyFeature(int featureId, bool isEnabled)
        {
            // Feature 10 switches the external mute fields and 20 switches independent channel
            // gain. Any other id changes nothing and returns false.
            switch(featureId)
            {
                case 10:
                    HandleExternalMuteOption(isEnabled);
                    return true;
                case 20:
                    HandleIndependentChannelGainOption(isEnabled);
                    return true;
                default:
                    return false;
            }
        }

        protected void HandleIndependentChannelGainOption(bool isOptionEnabled)
        {
            // Both links are switched together, and a null link is skipped.
            UpLink?.ChangeGainMode(isOptionEnabled);
            DownLink?.ChangeGainMode(isOptionEnabled);
        }

        protected void HandleExternalMuteOption(bool isOptionEnbaled)
        {
            // The chained assignment below gives unmute level and unmute time the same visibility.
            Visibility visibility = isOptionEnbaled ? Visibility.Visible : Visibility.Collapsed;
            
            // Turn on/off external mute for all channels
            UpLink?.Channels?.ToList()?.ForEach(x => x.ChannelUnMuteLevel.FieldObject.ControlVisible = x.ChannelUnMuteTime.FieldObject.ControlVisible = visibility);
            DownLink?.Channels?.ToList()?.ForEach(x => x.ChannelUnMuteLevel.FieldObject.ControlVisible = x.ChannelUnMuteTime.FieldObject.ControlVisible = visibility);
        }

        public IEnumerable<ChannelData> GetRelatedChannels(LinkID link, DKFChannelMode mode)
        {
            switch(link)
            {
                case LinkID.UPLINK:
                    return UpLink.GetRelatedChannels(mode);
                case LinkID.DOWNLINK:
                    return DownLink.GetRelatedChannels(mode);
                // Unknown link values return an empty list, never null.
                default:
                    return new List<ChannelData>();
            }
        }


        #endregion User Methods

        #endregion  Methods



    }//end class SDRData

}//end namespace
