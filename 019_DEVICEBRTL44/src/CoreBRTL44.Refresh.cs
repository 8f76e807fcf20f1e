/*
 * Runs one refresh cycle of the device view. RefreshValues syncs each parameter block, then passes
 * its fields to SetFields, which sends those with pending commands to ActTargetIP. It also
 * revalidates the channel and mode settings for the current (MomText), INIT and Factory values,
 * and queues list updates on the UI dispatcher. For blocks that belong to a tab, the
 * automatic-refresh flag is cleared while that tab is selected. A countdown over the first cycles
 * switches later cycles to immediate refresh. HandleOffsetMode, GetSetList and SendAllPending
 * support offset checks and bulk sending, and Capture_Click takes a screenshot named after the
 * device.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using CommonDeviceModules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DEVICE_BRTL44.BRTL44.Views;
using System.Collections.Concurrent;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using System.Net;

namespace DEVICE_BRTL44
{
	public partial class CoreBRTL44
	{
		/// <summary>
		/// Order matters: DigitKF is synced before its MomText values are parsed below, and
		/// CenterAlarm is synced first so every RefreshAlarms call reads this cycle's alarm state.
		/// </summary>
		private void RefreshValues(bool refreshmodeauto  = true, bool refreshnow = false)
		{
			CenterAlarm.SyncData(refreshmodeauto,refreshnow);
			foreach (var block in _deviceblocks)
			{
				// Blocks with index 0 and 7 are skipped here. A block that sent at least one
				// command is queued with its index and false in _forceSyncQueue.
				if ((block.Item1 != 0) && (block.Item1 != 7))
				{
					if (SetFields(block.Item2.FieldList, ActTargetIP) > 0)
					{
						_forceSyncQueue.Enqueue(new Tuple<int, bool>(block.Item1, false));
					}
				}
			}
			GenProps.SyncData(refreshmodeauto, refreshnow);
			DevCapabilities.SyncData(true,true);
			CenterProp.SyncData(refreshmodeauto, refreshnow);	
			CenterProp.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
			if (!LModule.ISModuleDisabled()) {
				LModule.SyncData(refreshmodeauto, refreshnow);
				LModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
				SetFields(LModule.FieldList, ActTargetIP);
				LModule.SetAdaptiveGain (CenterProp.GetAdapGainState ());
			}

			if (!HModule.ISModuleDisabled()) {
				HModule.SyncData(refreshmodeauto, refreshnow);
				HModule.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
				SetFields(HModule.FieldList,ActTargetIP);
				HModule.SetAdaptiveGain (CenterProp.GetAdapGainState ());
			}
			
			DigitKF.SyncData(refreshmodeauto, refreshnow);
			SetFields(DigitKF.FieldList, ActTargetIP);
			DigitKF.UpLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.UPLINK));
			DigitKF.DownLink.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.DOWNLINK));
			// Syncs every block from BANDindex upward, except the CH9index and CH10index blocks.
			DeviceBlocks.Where((Tuple<int, DevParamBlock> b) => b.Item1 >= BANDindex && b.Item1 != CH10index && b.Item1 != CH9index).ToList().ForEach((Tuple<int, DevParamBlock> x)=> { x.Item2.SyncData(refreshmodeauto, refreshnow); });
			int opmode = 0;
			int opmodeMOM = 0;
			int upmax = 0;
			int downmax = 0;
			int ch = 0;
			int offset = 0;

			bool bandSupported = true;

			int ubandmax = 0;
			int dbandmax = 0;

			// TryParse leaves 0 when the text is not a number, so an empty or garbled MomText
			// reads as 0 (no band, no channels, mode 0).
			int.TryParse(DigitKF.UpLink.MaxBandDKF.FieldObject.MomText, out ubandmax);
			int.TryParse(DigitKF.DownLink.MaxBandDKF.FieldObject.MomText, out dbandmax);
			bandSupported = this.GetBandModeIsSupported ();


			int.TryParse(DigitKF.OperationalMode.FieldObject.MomText, out opmodeMOM);
			int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.MomText, out upmax);
			int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.MomText, out downmax);
			int.TryParse(DigitKF.ChannelNumber.FieldObject.MomText, out ch);

			ModeView.ValidateChannelSettings(upmax, downmax, (DKFMode)opmodeMOM, ch, 0, refreshmodeauto, refreshnow);
			// These copies are captured by the dispatcher lambdas. BeginInvoke runs them later,
			// after upmax, downmax and opmode have been overwritten with the INIT and Factory
			// values below, so capturing the originals would pass the wrong numbers.
			int umax = upmax;
			int dmax = downmax;
			int opm = opmodeMOM;
			// Any exception in the UI-thread update is swallowed, so a failure here does not end
			// the refresh cycle.
			Application.Current.Dispatcher.BeginInvoke((Action)(()=> { 
				try
				{
					ModeView.ValidateandChangeModesCollection(umax,dmax, bandSupported);
				}
				catch { }
			}));
			Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				try
				{
					// The channel list is sized by the larger link. For example, umax 8 and dmax
					// 12 give 12.
					FilterManager.RefreshChannels (Math.Max(umax, dmax),(DKFMode)opm);
				}
				catch { }
			}));

			//Special Handling for the Init fields
			int.TryParse(DigitKF.OperationalMode.FieldObject.INITEXT, out opmode);
			// The same variables are reused for the INIT values. ValidateChannelSettings gets the
			// INIT visibility mode and true as the auto flag.
			int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.INITEXT, out upmax);
			int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.INITEXT, out downmax);
			int.TryParse(DigitKF.ChannelNumber.FieldObject.INITEXT, out ch);

			ModeView.ValidateChannelSettings(upmax, downmax, (DKFMode)opmode, ch, (int)VisibilityModes.INIT, true);

			//Special Handling for the Factory fields
			int.TryParse(DigitKF.OperationalMode.FieldObject.FactoryText, out opmode);
			int.TryParse(DigitKF.UpLink.MaxChDKF.FieldObject.FactoryText, out upmax);
			int.TryParse(DigitKF.DownLink.MaxChDKF.FieldObject.FactoryText, out downmax);
			int.TryParse(DigitKF.ChannelNumber.FieldObject.FactoryText, out ch);

			// Same check for the Factory values, using the FACTORY visibility mode.
			ModeView.ValidateChannelSettings(upmax, downmax, (DKFMode)opmode, ch, (int)VisibilityModes.FACTORY, true);

			int.TryParse(ModeView.ActDKFChannelIndex.MomText, out offset);
			ModeView.SetDevMode(DigitKF.GetDeviceMode(offset));

			// HandleOffsetMode sets _validateOffsetMode back to true while the common offset is
			// Unknown, so the check repeats on each cycle until both links agree.
			if (_validateOffsetMode)
			{
				var actoffset = HandleOffsetMode(out _validateOffsetMode);
				if (actoffset != OffsetMode.Unknown)
				{
					ModeView.ActDKFChannelOffset.MomText = ((int)actoffset).ToString();
				}
			}
		
			// The channel offset control is hidden in BANDMODE and shown in every other channel
			// mode.
			ModeView.ActDKFChannelOffset.ControlVisible = ModeView.ActChannelMode == DKFChannelMode.BANDMODE ? Visibility.Collapsed : Visibility.Visible;

			if (DevCapabilities.IsFunctionAvailable((int)CapabilityIndex.POWERMANAGEMENT))
			{
				PowerMan.SyncData(refreshmodeauto, refreshnow);
				PowerMan.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
				SetFields(PowerMan.FieldList, ActTargetIP);
			}

			// Tab indexes are compared as strings against _tabselect.MomText, so "3" matches but "
			// 3" does not.
			bool netactive = _tabselect.MomText == 3.ToString();
			NetworkSettings.SyncData(refreshmodeauto && !netactive, refreshnow);
			SetFields(NetworkSettings.FieldList, ActTargetIP);

			bool snmpactive = _tabselect.MomText == 4.ToString();
			SNMPSettings.SyncData(refreshmodeauto && !snmpactive, refreshnow);
			SetFields(SNMPSettings.FieldList, ActTargetIP);

			ISOLHandler.SyncData(refreshmodeauto, refreshnow);
			SetFields(ISOLHandler.FieldList, ActTargetIP);
			SetFields(ISOLHandler.UplinkISOL.FieldList, ActTargetIP);
			SetFields(ISOLHandler.DownlinkISOL.FieldList, ActTargetIP);

			bool modemactive = _tabselect.MomText == MODEMSCREEN.ToString();
			ModemInfo.SyncData((refreshmodeauto && !modemactive), refreshnow);
			ModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
			SetFields(ModemInfo.FieldList, ActTargetIP);

			bool gprsactive = _tabselect.MomText == GPRSMODEMSCREEN.ToString();
			GPRSModemInfo.SyncData((refreshmodeauto && !gprsactive), refreshnow);
			GPRSModemInfo.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
			SetFields(GPRSModemInfo.FieldList, ActTargetIP);

      		AutoMask.SyncData(refreshmodeauto , refreshnow);
      		AutoMask.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
			SetFields(AutoMask.FieldList, ActTargetIP);

			// Frequency limits come from the device parameter table: the minimum and maximum for
			// uplink and downlink.
			double lfup = _deviceparameters.GetMin("FREQUP", string.Empty, string.Empty);
			double lfdown = _deviceparameters.GetMin("FREQDOWN", string.Empty, string.Empty);
			double hfup = _deviceparameters.GetMax("FREQUP", string.Empty, string.Empty);
			double hfdown = _deviceparameters.GetMax("FREQDOWN", string.Empty, string.Empty);
			// Point count is the span in 25 kHz steps plus one. For example, 880e6 to 915e6 gives
			// 35e6/25e3 = 1400, so 1401 points. The third argument is true for the uplink only
			// when its lower limit is below the downlink's, and the downlink gets the negation, so
			// exactly one of the two is true.
			SpecAnalHandler.UplinkSpec.ModifySpectrumLimits(lfup, (int)((hfup - lfup) / 25e3) + 1,lfup<lfdown);
			SpecAnalHandler.DownlinkSpec.ModifySpectrumLimits(lfdown, (int)((hfdown - lfdown) / 25e3) + 1, !(lfup < lfdown));
			// ISOL uses 100 kHz steps over the downlink span.
			ISOLHandler.ModifySpectrumLimits(lfup, lfdown, (int)((hfdown - lfdown) / 100e3) + 1);
			SpecAnalHandler.SyncData(refreshmodeauto, refreshnow);
			SetFields(SpecAnalHandler.GetFields(), ActTargetIP);

			bool eventsactive = _tabselect.MomText == EXTALARMSCREEN.ToString();
			ExtAlarms.SyncData(refreshmodeauto && !eventsactive, refreshnow);
			ExtAlarms.RefreshAlarms(CenterAlarm.GetAlarmStateList(LinkID.CENTER));
			SetFields(ExtAlarms.FieldList, ActTargetIP);

			bool erractive = _tabselect.MomText == ERRORSCREEN.ToString();
			ErrorLogData.SyncData(refreshmodeauto && !erractive, refreshnow);
			SetFields(ErrorLogData.FieldList, ActTargetIP);

			bool factoryactive = _tabselect.MomText == 7.ToString();
			FactorySettings.SyncData(refreshmodeauto && !factoryactive, refreshnow);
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
			// The alarm mask is not refreshed while tab 2 is shown, and the FEAT data is not
			// refreshed while tab 7 is shown.
			if (_tabselect.MomText != 2.ToString ())
			{
				CenterAlarm.RefreshAlarmMask();
			}
			if (_tabselect.MomText != 7.ToString())
			{
				FactorySettings.RefreshFEAT();
				FactorySettings.RefreshSDRFEAT();
			}

			// The automask refresh flag is true unless its screen is selected, or when refreshnow
			// forces it.
			AutoMask.RefreshAutoMask(_tabselect.MomText != AUTOMASKSCREEN.ToString() || refreshnow);

			ConfigManager.ExecuteAction();
			HandleOptionalCapabilities();

			// SNMPVERSION value 5 selects the V3 options. Any other number, or text that fails to
			// parse (read as 0), selects V2. Without the key, both visibilities keep their
			// previous state.
			if (_actconnection.GetConnectionParameters ().ContainsKey ("SNMPVERSION")) {
				int snmpv = -1;
				Int32.TryParse (_actconnection.GetConnectionParameters () ["SNMPVERSION"], out snmpv);
				if (snmpv == 5) {
					UserManager.ExecuteAction ();
					if (_usermanager.V3UserNames != null) {
						SNMPSettings.Row1.RefreshUserNames (_usermanager.V3UserNames);
						SNMPSettings.Row2.RefreshUserNames (_usermanager.V3UserNames);
						SNMPSettings.Row3.RefreshUserNames (_usermanager.V3UserNames);
						SNMPSettings.Row4.RefreshUserNames (_usermanager.V3UserNames);
						SNMPSettings.Row5.RefreshUserNames (_usermanager.V3UserNames);
					}

					SNMPV3Options.ControlVisible = System.Windows.Visibility.Visible;
					SNMPV2Options.ControlVisible = System.Windows.Visibility.Collapsed;
				} else {
					SNMPV3Options.ControlVisible = System.Windows.Visibility.Collapsed;
					SNMPV2Options.ControlVisible = System.Windows.Visibility.Visible;
				}
			}
			// Community settings sync only while the V2 options are visible, which covers the
			// state left from earlier cycles too.
			if (SNMPV2Options.ControlVisible == Visibility.Visible) {
				CommunitySettings.SyncData(refreshmodeauto, refreshnow);
				SetFields (CommunitySettings.FieldList, ActTargetIP);
			}

			// During the first cycles the counter counts down. When it reaches zero or below,
			// later cycles switch to immediate, non-automatic refresh.
			if (_firstcycle) {
				_firstCycleCounter--;
			}

			if (_firstcycle && (_firstCycleCounter <= 0)) {
				_firstcycle = false;
				_firstCycleCounter = 0;
				_refreshmodeauto = false;
				_refreshnow = true;
				if (_actconnection.GetConnectionParameters ().ContainsKey ("SNMPVERSION"))
				{
					int snmpv = -1;
					Int32.TryParse (_actconnection.GetConnectionParameters () ["SNMPVERSION"], out snmpv);
					if (snmpv == 5)
					{
						ParseCommand (CommandCode.V3USER_REFRESH);
						// On SNMP V3, a FirstTimeSetup value of "0" outside factory mode moves the
						// view to tab 5 and shows the setup notice. This happens once, because
						// _firstcycle is cleared first.
						if (GenProps.FirstTimeSetup.FieldObject.MomText == "0" && !_factorymode) {
							TabSelect.MomText = 5.ToString();
							MessageBox.Show ("This device has not had its user configuration changed from factory defaults.\nDevice parameters can be monitored, but not changed in this state.\nTo enable write access, please perform the first-time setup procedure. ", "First Time Setup");
						}
					}
				}
			}
			// Reached only when no step above threw, so the failure count resets only after a
			// complete cycle.
			_failedcycles = 0;
		}

		/// <summary>
		/// Compares the CH1 offset modes of both links. recheckNeeded is true only when they yield
		/// Unknown, and the common mode is returned either way.
		/// </summary>
		protected OffsetMode HandleOffsetMode(out bool recheckNeeded)
		{
			recheckNeeded = false;
			bool ocheck = false;
			OffsetMode itemp = DigitKF.UpLink.CH1.GetCommonOffsetMode(true);
			OffsetMode otemp = DigitKF.DownLink.CH1.GetCommonOffsetMode(true);
			OffsetMode commonOffset = AreTheTwoLinkOffsetModesIdentical(itemp,otemp,out ocheck);
			if (commonOffset != OffsetMode.Unknown)
			{
				if (ocheck)
				{
					// CHANGE_OFFSET is sent only when AreTheTwoLinkOffsetModesIdentical reports it through ocheck.
					ParseCommand(CommandCode.CHANGE_OFFSET, ((int)commonOffset).ToString());
				}
				recheckNeeded = false;
				return commonOffset;
			}
			recheckNeeded = true;
			return commonOffset;
		}

		/// <summary>
		/// Collects the fields whose CmdOn is set from every block. Null blocks and null field
		/// lists are skipped through the ?. chain, and a block that throws is ignored.
		/// </summary>
		private List<SNMPCommandField> GetSetList()
		{
			List <SNMPCommandField> pendingitems = new List<SNMPCommandField> ();
			foreach (var x in DeviceBlocks) {
				try {
					var fields = x.Item2?.GetFields()?.Where (y => y.FieldObject.CmdOn)?.ToList();
					if (fields != null) {
						pendingitems.AddRange (fields);
					} 
				} catch {
				}
			}
			return pendingitems;
		}
		/// <summary>
		/// Sends every field of every block through SetFields. An exception in one block does not
		/// stop the remaining blocks.
		/// </summary>
		protected void SendAllPending(){
			foreach (var x in DeviceBlocks) {
				try {
					SetFields (x.Item2.GetFields(), ActTargetIP);
				} catch {
				}
			}
		}

		/// <summary>
		/// Returns how many fields reported a successful SetField, and 0 for a null list. When
		/// overlapped mode is supported, the calling thread sleeps 1500 ms before each field with
		/// CmdOn, so three such fields add 4.5 s.
		/// </summary>
		private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
		{
			int commandssent = 0;
			if (fieldstoset != null)
			{
				foreach (var f in fieldstoset)
				{
					if (f.FieldObject.CmdOn && ConnectionSupportsOverlappedMode)
					{
						System.Threading.Thread.Sleep(1500);
					}
					if (f.SetField(actip))
					{
						commandssent++;
					}
				}
			}
			return commandssent;
		}

		/// <summary>
		/// The screenshot id is the device type followed by the serial number, or empty without
		/// GenProps. Tabs 9 and 10 use the WinForms capture. Any other tab, including a non-numeric
		/// one (read as 0), uses the other capture.
		/// </summary>
		public void Capture_Click(Window act)
		{
			string idvalue = "";
			if (GenProps != null) {
				idvalue = GenProps.DeviceType.FieldObject.MomText + GenProps.SerialNumber.FieldObject.MomText;
			}
			int tabval;
			Int32.TryParse (TabSelect.MomText, out tabval);
			if ((tabval == 9) || (tabval == 10)) {
				HelperClass.CreateScreenShotWinforms (act, idvalue);
			} else {
				HelperClass.CreateScreenShot (act, idvalue);
			}
		}
  	}

}
