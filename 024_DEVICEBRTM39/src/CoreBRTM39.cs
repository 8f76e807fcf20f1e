using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.SDR.SDRData;
using DEVICE_BRTM39.BRTM39.Views;
using DEVICE_BRTM39.Views;
using CommonDeviceModules.Views;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// Device core of the BRTM39 family, written from the calls of PluginBRTM39 after CoreBRTL44
    /// (019): the same blocks (the SDR block is 003's SDRData), registered under 019's screen keys,
    /// the polling worker of CoreBRTM24 (023), and the mode view whose channel count goes back to
    /// the plug-in through ChannelNumberChanged.
    /// </summary>
    public class CoreBRTM39
    {
        // block keys, CoreBRTL44's screen numbers; ALARMSCREEN and FACTORYSCREEN are also the
        // UC_MainScreen tabs whose lists the polling leaves alone while they are shown
        private const int DEVICESCREEN = 0;
        private const int POWERMANAGERSCREEN = 1;
        private const int ALARMSCREEN = 2;
        private const int FACTORYSCREEN = 7;
        private const int ISOLSCREEN = 9;
        private const int SPECSCREEN = 10;
        private const int EXTALARMSCREEN = 12;
        private const int ERRORSCREEN = 16;
        private const int COMMUNITYSCREEN = 17;
        private const int DKFCOMMONBLOCK = 203;

        private bool _refreshmodeauto;	// is it on automode?
        private bool _refreshnow;	// do a complete refesh

        private IParam _deviceparameters;
        private List<Tuple<int, DevParamBlock>> _deviceblocks;

        private GeneralProperties _genprops;
        private CenterProperties _centerprop;
        private CenterAlarms _centeralarm;
        private ExternalAlarms _extalarms;
        private FactoryData _factorysettings;
        private PowerManager _powerman;
        private SnmpCommunities _communitySettings;
        private SDRData _digitKF;
        private ISOLManager _isolhandler;
        private SpecAnalManager _specanalhandler;
        private ErrorLog _errorLogData;
        private ErrorLogView _errorLogInfo;
        private DKFModeView _modeview;
        private BandChannelLimitView _limitViewFactory;

        private CommandField _ttime;
        private CommandField _tabselect;
        private CommandField _devicemainstate;
        private CommandField _powermanagerstate;
        private CommandField _networksettingsstate;
        private CommandField _snmpsettingsstate;

        private IConnection _actconnection;
        private IPAddress _acttargetip;
        private Action<Action> _dispatch;

        private BackgroundWorker _deviceworker;
        private AutoResetEvent _waitfor;
        private int _failedcycles = 0;
        private int _faillimit = 10;

        public event EventHandler<ChannelChangedEventArgs> ChannelNumberChanged;

        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public GeneralProperties GenProps { get { return _genprops; } }
        public CenterProperties CenterProp { get { return _centerprop; } }
        public CenterAlarms CenterAlarm { get { return _centeralarm; } }
        public ExternalAlarms ExtAlarms { get { return _extalarms; } }
        public FactoryData FactorySettings { get { return _factorysettings; } }
        public PowerManager PowerMan { get { return _powerman; } }
        public SnmpCommunities CommunitySettings { get { return _communitySettings; } }
        public SDRData DigitKF { get { return _digitKF; } }
        public ISOLManager ISOLHandler { get { return _isolhandler; } }
        public SpecAnalManager SpecAnalHandler { get { return _specanalhandler; } }
        public ErrorLog ErrorLogData { get { return _errorLogData; } }
        public ErrorLogView ErrorLogInfo { get { return _errorLogInfo; } }
        public DKFModeView ModeView { get { return _modeview; } }
        public BandChannelLimitView LimitViewFactory { get { return _limitViewFactory; } }
        public CommandField TTime { get { return _ttime; } }
        public CommandField TabSelect { get { return _tabselect; } }
        public CommandField DeviceMainState { get { return _devicemainstate; } }
        public CommandField PowerManagerState { get { return _powermanagerstate; } }
        public CommandField NetworkSettingsState { get { return _networksettingsstate; } }
        public CommandField SNMPSettingsState { get { return _snmpsettingsstate; } }
        public IConnection ActConnection { get { return _actconnection; } }

        /// <summary>
        /// dkfChannelNumber sizes the SDR block; upBandIndex reaches it through ValidateBandIndex,
        /// as in CoreBRTL44. refreshOnRequest is 019's per-page refresh, which this core does not
        /// have: it always polls. dispatch is the host's UI-thread runner (the application's
        /// dispatcher when none is given).
        /// </summary>
        public CoreBRTM39(Dictionary<string, string> connectionparameters,
                          IConnection actchannel,
                          int dkfChannelNumber = 8,
                          IParam deviceParameters = null,
                          bool refreshOnRequest = false,
                          int upBandIndex = 9,
                          Action<Action> dispatch = null)
        {
            _refreshmodeauto = true;
            _refreshnow = false;
            _actconnection = actchannel;
            _dispatch = dispatch;
            _waitfor = new AutoResetEvent(true);
            // A missing "IP" key throws here; an unparsable one leaves the target null.
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);

            _deviceparameters = deviceParameters ?? new CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase();

            _genprops = new GeneralProperties(connectionparameters, _deviceparameters);
            _centerprop = new CenterProperties(connectionparameters, _deviceparameters, IsFeatureSupported);
            _centeralarm = new CenterAlarms(connectionparameters, _deviceparameters);
            _extalarms = new ExternalAlarms(connectionparameters, _deviceparameters);
            _factorysettings = new FactoryData(connectionparameters, _deviceparameters);
            _powerman = new PowerManager(connectionparameters, _deviceparameters);
            _communitySettings = new SnmpCommunities(connectionparameters, _deviceparameters);
            _digitKF = new SDRData(connectionparameters, _deviceparameters, dkfChannelNumber, ValidateBandIndex(dkfChannelNumber, upBandIndex));
            _isolhandler = new ISOLManager(connectionparameters, _deviceparameters);
            _specanalhandler = new SpecAnalManager(connectionparameters, _deviceparameters);
            _errorLogData = new ErrorLog(ReadCustomList, connectionparameters, _deviceparameters, () => false);
            _errorLogInfo = new ErrorLogView(_errorLogData, _genprops);

            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, _genprops));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, _centerprop));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, _centeralarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(POWERMANAGERSCREEN, _powerman));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings));
            // FactoryData keeps its calibration tables out of its own lists; they are factory
            // blocks of their own, as in CoreBRTS28 (025).
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.DownlinkALCTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.UplinkALCTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.DownlinkForwardTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.UplinkForwardTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.DownlinkOverdTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.UplinkOverdTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(FACTORYSCREEN, _factorysettings.UplinkMuteTable));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(COMMUNITYSCREEN, _communitySettings));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(DKFCOMMONBLOCK, _digitKF));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(EXTALARMSCREEN, _extalarms));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ERRORSCREEN, _errorLogData));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(ISOLSCREEN, _isolhandler));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(SPECSCREEN, _specanalhandler));

            _modeview = new DKFModeView();
            // The mode view reports the channel count the device offers; the plug-in rebuilds
            // the core when it differs from the one this core was built with.
            _modeview.ModeChanged += (sender, e) => ChannelNumberChanged?.Invoke(this, e);
            _limitViewFactory = new BandChannelLimitView();

            _ttime = new CommandField("Cycle Time", "", "", "", null, "---");
            _tabselect = new CommandField("", "", "", "", null, "---");
            _devicemainstate = new CommandField("", "", "", "", null, "---");
            _powermanagerstate = new CommandField("", "", "", "", null, "---");
            _networksettingsstate = new CommandField("", "", "", "", null, "---");
            _snmpsettingsstate = new CommandField("", "", "", "", null, "---");

            StartWorker();
        }

        /// <summary>
        /// CoreBRTL44's mapping of the detected uplink band index to the SDR block's band row: at
        /// least 9, index 0 on a 10-channel unit gives 11, any other index is shifted up by one.
        /// </summary>
        private int ValidateBandIndex(int dkfChannelNumber, int index)
        {
            if (index == 0 && dkfChannelNumber == 10) // Spectrum analyzer screen
                return 11; // Filter Screen
            else index++;

            if (index > 8) return index;
            else return 9;
        }

        /// <summary>
        /// CenterProperties' feature check: the FEAT bit of the feature (20: Power Manager), as
        /// FactoryData.RefreshFEAT decodes it. Unsupported until FEAT has been read.
        /// </summary>
        private bool IsFeatureSupported(int featureId)
        {
            int feat;
            return int.TryParse(FactorySettings?.FEAT.FieldObject.MomText, out feat) && feat.BitFromInt32(featureId);
        }

        public PluginState GetCoreState()
        {
            if (_failedcycles > _faillimit)
                return PluginState.ERROR;
            else
                return PluginState.RUNNING;
        }

        public bool Stop()
        {
            if (_deviceworker != null)
                _deviceworker.CancelAsync();
            _deviceworker = null;
            _failedcycles = 0;
            return true;
        }

        private bool StartWorker()
        {
            Stop();
            _deviceworker = new BackgroundWorker();
            _deviceworker.WorkerSupportsCancellation = true;
            _deviceworker.DoWork += DeviceCycle;
            _deviceworker.RunWorkerCompleted += _deviceworker_RunWorkerCompleted;
            _deviceworker.RunWorkerAsync();
            return false;
        }

        void _deviceworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that died on an exception reports ERROR from then on.
            if (e.Error != null)
                _failedcycles = _faillimit * 2;
        }

        private void DeviceCycle(object sender, DoWorkEventArgs e)
        {
            while (!((sender as BackgroundWorker).CancellationPending))
            {
                _waitfor.WaitOne(800);

                bool dononautorefresh = false;
                if (_refreshnow)
                {
                    dononautorefresh = true;
                    _refreshnow = false;
                }

                Stopwatch sw = new Stopwatch();
                TTime.SetAlarmLevel(1);
                sw.Start();
                TTime.SetAlarmLevel(DeviceWork(_refreshmodeauto, dononautorefresh) ? 0 : 2);
                sw.Stop();
                TTime.SetMomValue(sw.ElapsedMilliseconds.ToString(), false, false, true);

                HandleBlockState();
            }
        }

        /// <summary>
        /// As CoreBRTL33 (017): IsAlarm follows block errors, IsLatchAlarm parameter mismatches.
        /// The part has no network settings block, so NetworkSettingsState stays clear.
        /// </summary>
        private void HandleBlockState()
        {
            DeviceMainState.IsAlarm = CenterProp.IsBlockError() || GenProps.IsBlockError() || DigitKF.IsBlockError() ? 1 : 0;
            DeviceMainState.IsLatchAlarm = CenterProp.IsParameterMismatch() || GenProps.IsParameterMismatch() || DigitKF.IsParameterMismatch() ? 1 : 0;
            PowerManagerState.IsAlarm = PowerMan.IsBlockError() ? 1 : 0;
            PowerManagerState.IsLatchAlarm = PowerMan.IsParameterMismatch() ? 1 : 0;
            SNMPSettingsState.IsLatchAlarm = CommunitySettings.IsParameterMismatch() ? 1 : 0;
        }

        /// <summary>
        /// Reads every block, syncs it and writes back what was changed, hands the alarm words to
        /// the blocks and the SDR channel counts to the mode view, and runs a requested error log
        /// fetch. As in CoreBRTL44, the spectrum and ISOL limits follow the FREQUP/FREQDOWN
        /// ranges (spectrum points 25 kHz apart, ISOL points 100 kHz apart over the downlink
        /// range, the lower band taken as uplink), and the alarm masks and the feature options
        /// are loaded from the device except while their tab is shown. Only consecutive failed
        /// reads count toward ERROR.
        /// </summary>
        public bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (_actconnection != null)
            {
                List<object> fields = new List<object>();
                foreach (var block in _deviceblocks)
                {
                    fields.AddRange(block.Item2.GetSNMPFields());
                }
                List<object> devlist;
                if (_actconnection.Read(fields, out devlist, new object[] { _acttargetip }))
                {
                    double upMinFreq = _deviceparameters.GetMin("FREQUP", string.Empty, string.Empty, new object[0]);
                    double downMinFreq = _deviceparameters.GetMin("FREQDOWN", string.Empty, string.Empty, new object[0]);
                    double upMaxFreq = _deviceparameters.GetMax("FREQUP", string.Empty, string.Empty, new object[0]);
                    double downMaxFreq = _deviceparameters.GetMax("FREQDOWN", string.Empty, string.Empty, new object[0]);
                    SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(upMinFreq, (int)((upMaxFreq - upMinFreq) / 25000d) + 1, upMinFreq < downMinFreq);
                    SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(downMinFreq, (int)((downMaxFreq - downMinFreq) / 25000d) + 1, !(upMinFreq < downMinFreq));
                    ISOLHandler.ModifySpectrumLimits(upMinFreq, downMinFreq, (int)((downMaxFreq - downMinFreq) / 100000d) + 1);
                    foreach (var block in _deviceblocks)
                    {
                        block.Item2.SyncData(refreshmodeauto, refreshnow);
                        SetFields(block.Item2.GetFields(), _acttargetip);
                    }
                    List<bool> centeralarms = CenterAlarm.GetAlarmStateList(LinkID.CENTER);
                    CenterProp.RefreshAlarms(centeralarms);
                    ExtAlarms.RefreshAlarms(centeralarms);
                    PowerMan.RefreshAlarms(centeralarms);
                    DigitKF.UpLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.UPLINK));
                    DigitKF.DownLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.DOWNLINK));
                    if (TabSelect.MomText != ALARMSCREEN.ToString())
                    {
                        CenterAlarm.RefreshAlarmMask();
                    }
                    if (TabSelect.MomText != FACTORYSCREEN.ToString())
                    {
                        FactorySettings.RefreshFEAT();
                        FactorySettings.RefreshSDRFEAT();
                    }

                    RefreshModeView(refreshmodeauto, refreshnow);
                    ErrorLogData.FetchTables();
                    _failedcycles = 0;
                    return true;
                }
                _failedcycles++;
            }
            return false;
        }

        /// <summary>
        /// CoreBRTL44's mode view update: current mode and channel from the SDR block, and the
        /// offered modes on the UI thread (through the host's dispatch), which raises ModeChanged
        /// with the channel count.
        /// </summary>
        private void RefreshModeView(bool refreshmodeauto, bool refreshnow)
        {
            int opmodeMOM;
            int upMaxCh;
            int downMaxCh;
            int channelIndex;
            int upMaxBand;
            int downMaxBand;
            int.TryParse(DigitKF.OperationalMode.FieldObject.MomText, out opmodeMOM);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.MomText, out upMaxCh);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.MomText, out downMaxCh);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.MomText, out channelIndex);
            int.TryParse(DigitKF.UpLink.MaxBandDKF.FieldObject.MomText, out upMaxBand);
            int.TryParse(DigitKF.DownLink.MaxBandDKF.FieldObject.MomText, out downMaxBand);
            bool bandSupported = upMaxBand > 0 && downMaxBand > 0;
            ModeView.ValidateChannelSettings(upMaxCh, downMaxCh, (DKFMode)opmodeMOM, channelIndex, 0, refreshmodeauto, refreshnow);

            Action update = () =>
            {
                try
                {
                    ModeView.ValidateandChangeModesCollection(upMaxCh, downMaxCh, bandSupported);
                }
                catch
                {
                }
            };
            if (_dispatch != null)
                _dispatch(update);
            else
                Application.Current.Dispatcher.BeginInvoke(update);
        }

        /// <summary>
        /// The error log's table reader: reads the SNMP objects of the given fields in batches of
        /// seven, stepping ErrorLogInfo's progress, as CoreBRTL44 does. False for an empty list or
        /// a failed batch.
        /// </summary>
        protected bool ReadCustomList(List<SNMPCommandField> fieldList)
        {
            if (fieldList == null || fieldList.Count == 0 || _actconnection == null)
                return false;
            List<object> snmpObjectList = new List<object>();
            foreach (SNMPCommandField item in fieldList)
            {
                snmpObjectList.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    snmpObjectList.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    snmpObjectList.Add(item.SNMPObjectFac);
            }
            bool retval = true;
            _errorLogInfo.ProgressMax = snmpObjectList.Count;
            for (int i = 0; i < snmpObjectList.Count; i += 7)
            {
                List<object> result;
                retval &= _actconnection.Read(snmpObjectList.Skip(i).Take(7).ToList(), out result, new object[] { _acttargetip });
                _errorLogInfo.Progress = Math.Min(i + 7, snmpObjectList.Count);
            }
            return retval;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int ret = 0;
            if (fieldstoset != null)
            {
                foreach (var command in fieldstoset)
                {
                    if (command.SetField(actip))
                        ret++;
                }
            }
            return ret;
        }
    }
}
