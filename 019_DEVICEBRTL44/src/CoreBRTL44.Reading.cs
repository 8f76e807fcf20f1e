/*
 * Runs the device read cycle, using an overlapped SNMP path when the connection supports it and a
 * synchronous one otherwise. The overlapped path sends chunked requests tagged with
 * RefreshSettings. Its response callbacks parse values, drop answers from older cycles, sync
 * single blocks and refresh the display; forced block reads use cycle 0, so that filter never
 * drops them. The synchronous path does one read, then syncs every parameter block in a fixed
 * order, feeding alarm states, channel limits and the filter mode into the mode view and other
 * handlers. Both paths count failures in _failedcycles and reset it on success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using MelveTro;
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using Lextm.SharpSnmpLib;
using SNMPJobAbstract = MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager.SNMPJobAbstract;
using SNMPOverlappedResponseManager = MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseManager;
using SNMPOverlappedResponseParamsContext = MelveTro.SnmpMessageExtensionSerial.SNMPOverlappedResponseParamsContext;

namespace DEVICE_BRTL44
{
    public partial class CoreBRTL44
    {
        /// <summary>
        /// Builds the list of block ids for a full read. Channels 1 to 8 are always included, 9 and
        /// 10 only for the CH10 and CH16 filter types, 11 to 16 only for CH16, and id 7 only in
        /// factory mode. A CH10 device therefore yields ten channel ids.
        /// </summary>
        private List<int> GetAllReadIDs()
        {
            List<int> ids = new List<int>();
            ids.Add(1);
            ids.Add(LMODULEBLOCK);
            ids.Add(HMODULEBLOCK);
            ids.Add(DKFCOMMONBLOCK);
            ids.Add(BANDindex);
            ids.Add(CH1index);
            ids.Add(CH2index);
            ids.Add(CH3index);
            ids.Add(CH4index);
            ids.Add(CH5index);
            ids.Add(CH6index);
            ids.Add(CH7index);
            ids.Add(CH8index);
            if (DKFType.CH10 == DigitKF.DkfType || DKFType.CH16 == DigitKF.DkfType)
            {
                ids.Add(CH9index);
                ids.Add(CH10index);
            }
            if (DKFType.CH16 == DigitKF.DkfType)
            {
                ids.Add(CH11index);
                ids.Add(CH12index);
                ids.Add(CH13index);
                ids.Add(CH14index);
                ids.Add(CH15index);
                ids.Add(CH16index);
            }
            ids.Add(2);
            ids.Add(3);
            ids.Add(4);
            ids.Add(5);
            ids.Add(6);
            ids.Add(8);
            ids.Add(8);
            ids.Add(9);
            ids.Add(SPECSCREEN);
            ids.Add(EXTALARMSCREEN);
            ids.Add(MODEMSCREEN);
            ids.Add(GPRSMODEMSCREEN);
            ids.Add(AUTOMASKSCREEN);
            ids.Add(COMMUNITYSCREEN);
            if (_factorymode)
            {
                ids.Add(7);
            }
            return ids;
        }

        private bool DeviceWork(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (ConnectionSupportsOverlappedMode)
            {
                return OverlappedMode(refreshmodeauto, refreshnow, customReadIDs);
            }
            return SyncMode(refreshmodeauto, refreshnow, customReadIDs);
        }

        /// <summary>
        /// Band mode counts as supported only when both links report a positive maximum band value;
        /// unparsable text counts as 0 and so as unsupported.
        /// </summary>
        protected bool GetBandModeIsSupported()
        {
            int upMaxBand;
            int.TryParse(DigitKF.UpLink.MaxBandDKF.FieldObject.MomText, out upMaxBand);
            int downMaxBand;
            int.TryParse(DigitKF.DownLink.MaxBandDKF.FieldObject.MomText, out downMaxBand);
            return upMaxBand > 0 && downMaxBand > 0;
        }

        /// <summary>
        /// The overlapped branch needs both ConnectionSupportsOverlappedMode and
        /// DoOverlappedIfSerial. Otherwise the synchronous branch runs, even when called from
        /// OverlappedMode.
        /// </summary>
        private bool ReadByDeviceList(List<object> devicelist, bool refreshmodeauto = true, bool refreshnow = false, RefreshSettings refreshSettings = null)
        {
            List<object> response;
            if (ConnectionSupportsOverlappedMode && DoOverlappedIfSerial)
            {
                _faillimit = 340;
                int timeout = _actconnection is ChannelSerial ? 20000 : 40000;
                Thread.Sleep(GetSendDelay());

                ChannelSNMPBase.SNMP_Params overlappedParams = new ChannelSNMPBase.SNMP_Params() { SyncGet = false };
                // Chunks hold at most 8 fields; a null list gives 4, and a list of 3 gives 3.
                overlappedParams.PreferredChunkSize = Math.Min(8, devicelist?.Count ?? 4);
                overlappedParams.ReqTimeout = timeout;
                overlappedParams.FallbackToSingleReRequest = false;
                overlappedParams.ResponseFunc = BRTL44_SNMPGetOverlappedResponseCallback;

                RefreshSettings settings = refreshSettings;
                // Without caller settings, the request is tagged with the cycle after the last one
                // seen at the time of this call, so its first answer counts as a new cycle in the
                // response callback.
                if (refreshSettings == null)
                {
                    settings = new RefreshSettings();
                    settings.Refreshmodeauto = refreshmodeauto;
                    settings.Refreshnow = refreshnow;
                    settings.CycleID = _lastCycleID + 1;
                }
                overlappedParams.GetResponseCallbackOptionalParam = settings;
                overlappedParams.ResponseTimeoutFunc = BRTL44_SNMPGetOverlappedResponseTimeoutCallback;

                // In this branch a successful Read does not refresh values; that happens in
                // BRTL44_SNMPGetOverlappedResponseCallback.
                if (_actconnection.Read(devicelist, out response, new object[] { overlappedParams }))
                {
                    return true;
                }
                _failedcycles++;
                return false;
            }

            ChannelSNMPBase.SNMP_Params syncParams = new ChannelSNMPBase.SNMP_Params() { SyncGet = true, PreferredChunkSize = 14 };
            syncParams.ReqTimeout = 10000;
            if (_actconnection.Read(devicelist, out response, new object[] { syncParams }))
            {
                // The synchronous branch refreshes right after the read returns.
                RefreshValues(refreshmodeauto, refreshnow);
                return true;
            }
            _failedcycles++;
            return false;
        }

        /// <summary>
        /// Ends a cycle: stops the timer, runs the post-work step as successful, stores the elapsed
        /// milliseconds in TTime, allows the next cycle, and removes the job by its request id.
        /// </summary>
        public void BRTL44_SNMPCycleToken(SNMPJobAbstract sender, Stopwatch context)
        {
            context.Stop();
            DeviceWork_PostWork(true);
            TTime.SetMomValue(context.ElapsedMilliseconds.ToString(), false, false, true);
            MakeAnotherCycle = true;
            SNMPOverlappedResponseManager.Instance.KillJob(sender.RequestID);
        }

        /// <summary>
        /// On timeout the stopwatch is not stopped. The post-work step runs as failed, and every
        /// device block is synced with automatic and immediate refresh.
        /// </summary>
        public void BRTL44_SNMPCycleTokenTimeout(SNMPJobAbstract sender, Stopwatch context)
        {
            DeviceWork_PostWork(false);
            MakeAnotherCycle = true;
            _deviceblocks.ForEach(x => x.Item2.SyncData(true, true));
        }

        /// <summary>
        /// Values are parsed into the fields before the cycle check, so even a stale answer updates
        /// them; only the refresh, block sync and failure reset are skipped. Without
        /// RefreshSettings, a new default object is used.
        /// </summary>
        public void BRTL44_SNMPGetOverlappedResponseCallback(SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context, IList<Variable> response)
        {
            RefreshSettings refreshSettings = new RefreshSettings();
            if (context.GetResponseCallbackOptionalParam is RefreshSettings)
            {
                refreshSettings = (RefreshSettings)context.GetResponseCallbackOptionalParam;
            }

            ChannelSNMPBase.ParseResponseFieldValues(context.Fields, response);

            // A higher cycle id refreshes the display (except for cycle 1) and becomes the last
            // one seen. For example, with _lastCycleID 4, an answer for cycle 5 refreshes and sets
            // it to 5, and a later answer for cycle 4 returns here. Cycle 0 is never treated as
            // stale.
            if (refreshSettings.CycleID != _lastCycleID)
            {
                if (refreshSettings.CycleID > _lastCycleID)
                {
                    if (refreshSettings.CycleID > 1)
                    {
                        RefreshValues(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow);
                    }
                    _lastCycleID = refreshSettings.CycleID;
                }
                else if (refreshSettings.CycleID < _lastCycleID && refreshSettings.CycleID != 0)
                {
                    return;
                }
            }

            // Answers tagged with a block id, as forced reads are, sync that block right away.
            if (refreshSettings.BlockID != 0)
            {
                _deviceblocks.Where(x => x.Item1 == refreshSettings.BlockID).ToList()
                    .ForEach(x => x.Item2.SyncData(refreshSettings.Refreshmodeauto, refreshSettings.Refreshnow));
            }
            _failedcycles = 0;
        }

        /// <summary>
        /// Every timeout adds one failure. A job that was in the Sent state and was sent more than
        /// 60 seconds ago adds a second one.
        /// </summary>
        public void BRTL44_SNMPGetOverlappedResponseTimeoutCallback(SNMPJobAbstract sender, SNMPOverlappedResponseParamsContext context)
        {
            if (sender.PreviousState == SNMPJobAbstract.JobState.Sent)
            {
                DateTime sentAt = sender.SendTimestampUTC ?? DateTime.Now;
                if ((DateTime.Now.ToUniversalTime() - sentAt).TotalSeconds > 60d)
                {
                    _failedcycles++;
                }
            }
            _failedcycles++;
        }

        /// <summary>
        /// Pending device commands are sent both before and after the reads.
        /// </summary>
        protected bool OverlappedMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            int chunksize = 6;
            if (_actconnection == null)
            {
                return false;
            }

            SetFields(DevCommands.FieldList, ActTargetIP);
            SendAllPending();

            bool result = true;
            bool readInit = true;
            bool readFactory = true;
            int displayIndex;
            // DisplayValueIndex picks which extra value sets are read along with the current
            // values: 0 none, 1 (Initial) init only, 2 (Factory) factory only; readInit and
            // readFactory go in as GetFieldDoubleList's factory and init flags. Any other or
            // unparsable value reads both.
            if (int.TryParse(DisplayValueIndex.MomText, out displayIndex))
            {
                switch (displayIndex)
                {
                    case 0:
                        readInit = false;
                        readFactory = false;
                        break;
                    case 1:
                        readInit = false;
                        readFactory = true;
                        break;
                    case 2:
                        readInit = true;
                        readFactory = false;
                        break;
                }
            }

            List<int> readIDs = GetReadIDs(false);
            List<List<object>> fieldLists = null;
            // Custom ids replace the whole cycle: only those blocks are read, each chunk with
            // automatic and immediate refresh, and their blocks are synced at once. The forced
            // queue and normal list are left for a later call.
            if (customReadIDs?.Count > 0)
            {
                fieldLists = GetFieldDoubleList(_deviceblocks, customReadIDs, chunksize, readInit, readFactory);
                foreach (List<object> fields in fieldLists)
                {
                    result &= ReadByDeviceList(fields, refreshmodeauto, refreshnow, new RefreshSettings() { Refreshmodeauto = true, Refreshnow = true });
                }
                _deviceblocks.Where(x => customReadIDs.Contains(x.Item1)).ToList()
                    .ForEach(x => x.Item2.SyncData(true, true));
                return result;
            }

            Tuple<int, bool> forced;
            // Each forced entry holds a block id and an immediate-refresh flag. The flag applies
            // only to the block's last chunk, cycle id 0 keeps the answers from being dropped as
            // stale, and the block is removed from the normal list so it is not read twice.
            while (_forceSyncQueue.TryDequeue(out forced))
            {
                fieldLists = GetFieldDoubleList(_deviceblocks, new List<int>() { forced.Item1 }, chunksize, readInit, readFactory);
                for (int i = 0; i < fieldLists.Count; i++)
                {
                    bool lastChunk = i == fieldLists.Count - 1;
                    result &= ReadByDeviceList(fieldLists[i], refreshmodeauto, refreshnow, new RefreshSettings()
                    {
                        Refreshmodeauto = _refreshmodeauto,
                        Refreshnow = lastChunk ? forced.Item2 : _refreshnow,
                        CycleID = 0,
                        BlockID = forced.Item1
                    });
                }
                readIDs.Remove(forced.Item1);
            }

            // Null settings let each chunk take the next cycle id. The &= keeps reading after a
            // failed chunk but makes the overall result false.
            fieldLists = GetFieldDoubleList(_deviceblocks, readIDs, chunksize, readInit, readFactory);
            foreach (List<object> fields in fieldLists)
            {
                if (_refreshOnRequest)
                {
                    Thread.Sleep(55);
                }
                result &= ReadByDeviceList(fields, refreshmodeauto, refreshnow, null);
            }
            ErrorLogData.FetchTables();
            SendAllPending();
            return result;
        }

        protected bool SyncMode(bool refreshmodeauto = true, bool refreshnow = false, List<int> customReadIDs = null)
        {
            if (_actconnection == null)
            {
                return false;
            }

            SetFields(DevCommands.FieldList, ActTargetIP);
            // Without custom ids, the id list depends on whether this is the first cycle.
            customReadIDs = customReadIDs ?? GetReadIDs(_firstcycle);
            List<object> response;
            List<object> requestFields = GetFieldList(_deviceblocks, customReadIDs, true, true);
            // A failed read counts a failure and returns before any block is synced.
            if (!_actconnection.Read(requestFields, out response, new object[] { ActTargetIP }))
            {
                _failedcycles++;
                return false;
            }

            // CenterAlarm is synced first because the later blocks take their alarm state lists
            // from it. CenterProp comes before the modules because they take its adaptive-gain
            // state.
            CenterAlarm.SyncData(refreshmodeauto, refreshnow);
            SetFields(CenterAlarm.FieldList, ActTargetIP);
            GenProps.SyncData(refreshmodeauto, refreshnow);
            SetFields(GenProps.FieldList, ActTargetIP);
            DevCapabilities.SyncData(true, true);
            CenterProp.SyncData(refreshmodeauto, refreshnow);
            CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(CenterProp.FieldList, ActTargetIP);

            if (!LModule.ISModuleDisabled())
            {
                LModule.SyncData(refreshmodeauto, refreshnow);
                LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(LModule.FieldList, ActTargetIP);
                LModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }
            if (!HModule.ISModuleDisabled())
            {
                HModule.SyncData(refreshmodeauto, refreshnow);
                HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(HModule.FieldList, ActTargetIP);
                HModule.SetAdaptiveGain(CenterProp.GetAdapGainState());
            }

            AutoMask.SyncData(refreshmodeauto, refreshnow);
            // The mask is refreshed unless its tab is the selected one, and always when refreshnow
            // is set.
            AutoMask.RefreshAutoMask(_tabselect.MomText != AUTOMASKSCREEN.ToString() | refreshnow);
            AutoMask.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(AutoMask.FieldList, ActTargetIP);

            // While a block's tab is selected, its automatic refresh is turned off; an immediate
            // refresh still goes through.
            bool modemTabActive = _tabselect.MomText == MODEMSCREEN.ToString();
            ModemInfo.SyncData(refreshmodeauto & !modemTabActive, refreshnow);
            ModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(ModemInfo.FieldList, ActTargetIP);

            bool gprsTabActive = _tabselect.MomText == GPRSMODEMSCREEN.ToString();
            GPRSModemInfo.SyncData(refreshmodeauto & !gprsTabActive, refreshnow);
            GPRSModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(GPRSModemInfo.FieldList, ActTargetIP);

            DigitKF.SyncData(refreshmodeauto, refreshnow);
            SetFields(DigitKF.FieldList, ActTargetIP);
            DigitKF.UpLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.UPLINK));
            DigitKF.DownLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.DOWNLINK));

            bool bandSupported = GetBandModeIsSupported();
            int opmodeMOM;
            int upMaxCh;
            int downMaxCh;
            int channelIndex;
            int.TryParse(DigitKF.OperationalMode.FieldObject.MomText, out opmodeMOM);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.MomText, out upMaxCh);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.MomText, out downMaxCh);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.MomText, out channelIndex);
            // Valuetype 0 handles the current values. The call runs on this thread before the
            // collection rebuild posted below, so ModeIndex uses the index map from the previous
            // rebuild.
            ModeView.ValidateChannelSettings(upMaxCh, downMaxCh, (DKFMode)opmodeMOM, channelIndex, 0, refreshmodeauto, refreshnow);

            // Both updates are posted to the dispatcher and run later; exceptions inside them are
            // swallowed.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    ModeView.ValidateandChangeModesCollection(upMaxCh, downMaxCh, bandSupported);
                }
                catch
                {
                }
            }));
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    FilterManager.RefreshChannels(Math.Max(upMaxCh, downMaxCh), (DKFMode)opmodeMOM);
                }
                catch
                {
                }
            }));

            int mode;
            int upCh;
            int downCh;
            int chIndex;
            // Initial and factory texts go through the same validation with valuetype 1 and 2,
            // which only write the mode field's matching text.
            int.TryParse(DigitKF.OperationalMode.FieldObject.INITEXT, out mode);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.INITEXT, out upCh);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.INITEXT, out downCh);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.INITEXT, out chIndex);
            ModeView.ValidateChannelSettings(upCh, downCh, (DKFMode)mode, chIndex, 1, true, false);

            int.TryParse(DigitKF.OperationalMode.FieldObject.FactoryText, out mode);
            int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.FactoryText, out upCh);
            int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.FactoryText, out downCh);
            int.TryParse(DigitKF.ChannelNumber.FieldObject.FactoryText, out chIndex);
            ModeView.ValidateChannelSettings(upCh, downCh, (DKFMode)mode, chIndex, 2, true, false);

            int activeChannel;
            int.TryParse(ModeView.ActDKFChannelIndex.MomText, out activeChannel);
            // The device mode shown follows the channel index the view currently holds; 0 or
            // unparsable text reads the whole-uplink mode.
            ModeView.SetDevMode(DigitKF.GetDeviceMode(activeChannel));

            if (_validateOffsetMode)
            {
                // HandleOffsetMode also decides, through its out argument, whether the next cycle
                // checks the offset mode again.
                OffsetMode offsetMode = HandleOffsetMode(out _validateOffsetMode);
                if (offsetMode != OffsetMode.Unknown)
                {
                    ModeView.ActDKFChannelOffset.MomText = ((int)offsetMode).ToString();
                }
            }
            // The offset control is hidden while the view's active channel mode is band mode.
            ModeView.ActDKFChannelOffset.ControlVisible = ModeView.ActChannelMode == DKFChannelMode.BANDMODE ? Visibility.Collapsed : Visibility.Visible;

            if (DevCapabilities.IsFunctionAvailable(20))
            {
                PowerMan.SyncData(refreshmodeauto, refreshnow);
                PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
                SetFields(PowerMan.FieldList, ActTargetIP);
            }

            bool networkTabActive = _tabselect.MomText == 3.ToString();
            NetworkSettings.SyncData(refreshmodeauto & !networkTabActive, refreshnow);
            SetFields(NetworkSettings.FieldList, ActTargetIP);

            bool snmpTabActive = _tabselect.MomText == 4.ToString();
            SNMPSettings.SyncData(refreshmodeauto & !snmpTabActive, refreshnow);
            SetFields(SNMPSettings.FieldList, ActTargetIP);

            ISOLHandler.SyncData(refreshmodeauto, refreshnow);
            SetFields(ISOLHandler.FieldList, ActTargetIP);
            SetFields(ISOLHandler.UplinkISOL.FieldList, ActTargetIP);
            SetFields(ISOLHandler.DownlinkISOL.FieldList, ActTargetIP);

            double upMinFreq = _deviceparameters.GetMin("FREQUP", string.Empty, string.Empty, new object[0]);
            double downMinFreq = _deviceparameters.GetMin("FREQDOWN", string.Empty, string.Empty, new object[0]);
            double upMaxFreq = _deviceparameters.GetMax("FREQUP", string.Empty, string.Empty, new object[0]);
            double downMaxFreq = _deviceparameters.GetMax("FREQDOWN", string.Empty, string.Empty, new object[0]);
            // The point count is the span divided by 25000, truncated, plus one; a span of 1000000
            // gives 41. The flag is true for the spectrum of whichever link has the lower minimum;
            // when the minimums are equal, the downlink gets true.
            SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(upMinFreq, (int)((upMaxFreq - upMinFreq) / 25000d) + 1, upMinFreq < downMinFreq);
            SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(downMinFreq, (int)((downMaxFreq - downMinFreq) / 25000d) + 1, !(upMinFreq < downMinFreq));
            // The ISOL handler uses the downlink span with a step of 100000.
            ISOLHandler.ModifySpectrumLimits(upMinFreq, downMinFreq, (int)((downMaxFreq - downMinFreq) / 100000d) + 1);
            SpecAnalHandler.SyncData(refreshmodeauto, refreshnow);
            SetFields(SpecAnalHandler.GetFields(), ActTargetIP);

            bool extAlarmTabActive = _tabselect.MomText == EXTALARMSCREEN.ToString();
            ExtAlarms.SyncData(refreshmodeauto & !extAlarmTabActive, refreshnow);
            ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
            SetFields(ExtAlarms.FieldList, ActTargetIP);

            bool factoryTabActive = _tabselect.MomText == 7.ToString();
            FactorySettings.SyncData(refreshmodeauto & !factoryTabActive, refreshnow);
            FactorySettings.UplinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkForwardTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkALCTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownlinkOverdTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.UplinkMuteTable.SyncData(refreshmodeauto, refreshnow);
            FactorySettings.DownReflectedTable.SyncData(refreshmodeauto, refreshnow);
            SetFields(FactorySettings.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkForwardTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkForwardTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkALCTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkALCTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownlinkOverdTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.UplinkMuteTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.DownReflectedTable.FieldList, ActTargetIP);
            SetFields(FactorySettings.AmpCompDown.FieldList, ActTargetIP);
            SetFields(FactorySettings.AmpCompUp.FieldList, ActTargetIP);

            DevCommands.SyncData(refreshmodeauto, refreshnow);

            if (_tabselect.MomText != 2.ToString())
            {
                CenterAlarm.RefreshAlarmMask();
            }
            if (_tabselect.MomText != 7.ToString())
            {
                FactorySettings.RefreshFEAT();
                FactorySettings.RefreshSDRFEAT();
            }

            UserManager.ExecuteAction();
            ConfigManager.ExecuteAction();
            HandleOptionalCapabilities();
            ErrorLogData.FetchTables();

            // SNMPVERSION 5 shows the V3 options and refreshes the five rows' user names when they
            // are available. Any other or unparsable value shows the V2 options, and a missing key
            // leaves both as they were.
            if (_actconnection.GetConnectionParameters().ContainsKey("SNMPVERSION"))
            {
                int snmpVersion = -1;
                int.TryParse(_actconnection.GetConnectionParameters()["SNMPVERSION"], out snmpVersion);
                if (snmpVersion == 5)
                {
                    if (_usermanager.V3UserNames != null)
                    {
                        SNMPSettings.Row1.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row2.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row3.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row4.RefreshUserNames(_usermanager.V3UserNames);
                        SNMPSettings.Row5.RefreshUserNames(_usermanager.V3UserNames);
                    }
                    SNMPV3Options.ControlVisible = Visibility.Visible;
                    SNMPV2Options.ControlVisible = Visibility.Collapsed;
                }
                else
                {
                    SNMPV3Options.ControlVisible = Visibility.Collapsed;
                    SNMPV2Options.ControlVisible = Visibility.Visible;
                }
            }

            // Community settings are synced only while the V2 options are visible.
            if (SNMPV2Options.ControlVisible == Visibility.Visible)
            {
                CommunitySettings.SyncData(refreshmodeauto, refreshnow);
                SetFields(CommunitySettings.FieldList, ActTargetIP);
            }

            _failedcycles = 0;
            // The final refresh uses the stored _refreshmodeauto and _refreshnow rather than this
            // call's arguments.
            RefreshValues(_refreshmodeauto, _refreshnow);
            return true;
        }
    }
}
