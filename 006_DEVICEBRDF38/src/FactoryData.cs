/*
 * Builds and holds the factory-level SNMP parameters for one RF index and slave index pair. These
 * cover the FEAT option word, fan and shutdown settings, serial number, manufacture date and
 * frequency code, and service attenuations. They also cover forward, ALC, overdrive, mute and
 * reflected voltages with their calibration tables, current-sensor settings, and two
 * supply-voltage calibrations. The constructor stores the two indices, and InitFields then creates
 * every SNMPCommandField and SnmpFactoryTable and collects them in _fieldlist. GetFields,
 * GetSNMPFields, SyncData and GetFieldConfig all walk FieldList. InitFeat fills the 32 FEAT option
 * entries; RefreshFEAT copies the device value into them and SetFeat packs them back into a
 * command value. Supply compensation is either written at once with SetManualCompensate, or queued
 * with SetAutoCompensateVoltage and run one request per DoAutoCompensate call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonHelpers;

using DEVICE_BRDF38.BRTS28.ParameterBlocks;
using System.Windows;
using CommonDeviceModules;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// Fac - RW
    /// </summary>
    public class FactoryData : DevParamBlock
    {
        // PRE TAG - OID PREFIX USED ON ALL FIELDS
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4"; // _oidPreTag + PortionOid[] + LevelOid[Rf(1-2) - Sector] + IndexOid[Slave]
        /// <summary>
        /// Both calibrations are created at the end of InitFields from one shared map of five OIDs
        /// and differ only in the nominal voltage they are given, 12 or 48. They stay null until
        /// InitFields has run, so SetManualCompensate and DoAutoCompensate need a fully constructed
        /// object.
        /// </summary>
        private CommonDeviceModules.Calibration.VoltageCalibration _calibration12;
        private CommonDeviceModules.Calibration.VoltageCalibration _calibration48;

        /// <summary>
        /// Pending auto-compensation requests, each a nominal voltage paired with a target supply
        /// input. SetAutoCompensateVoltage appends and DoAutoCompensate removes one per call in
        /// first-in, first-out order; the concurrent queue lets those two calls come from different
        /// threads. It is created in the constructor after InitFields and InitFeat, so neither of
        /// those may touch it.
        /// </summary>
        protected ConcurrentQueue<Tuple<CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput>> _compensationActions;

		#region Fac PRIVATE FIELDS
		/// <summary>
		/// Set in the constructor before InitFields runs, because every GenerateOid call there
		/// passes _rfIndex and _slaveIndex; changing them afterwards does not alter the OIDs of
		/// fields already built.
		/// </summary>
		int _rfIndex;
		int _slaveIndex;

		/// <summary>
		/// Filled by InitFeat with one entry per FEAT bit; RefreshFEAT and SetFeat translate
		/// between this list and the FEAT field's value.
		/// </summary>
		List<FactoryOptItem> _featoptions;
		CommonDeviceModules.SNMPCommandField _feat;
		CommonDeviceModules.SNMPCommandField _slaveAddress;
		CommonDeviceModules.SNMPCommandField _SHDNMode;

		/// <summary>
		/// The serial number, manufacture date and frequency code use fixed OIDs that are not
		/// passed through GenerateOid, so they address the same object whatever RF and slave index
		/// this block has.
		/// </summary>
		CommonDeviceModules.SNMPCommandField _factoryserial;
		CommonDeviceModules.SNMPCommandField _factorymandate;
		CommonDeviceModules.SNMPCommandField _factoryfreq;
		CommonDeviceModules.SNMPCommandField _manualFan;
		CommonDeviceModules.SNMPCommandField _fanCurrent;

		// UP SERVICE ATTENUATION
        CommonDeviceModules.SNMPCommandField _upServiceAtten;
        CommonDeviceModules.SNMPCommandField _downServiceAtten;
        CommonDeviceModules.SNMPCommandField _upServiceAtten2;
        CommonDeviceModules.SNMPCommandField _downServiceAtten2;

        /// <summary>
        /// Each volt field below is created as its own SNMP field and the same instance is also
        /// handed to the SnmpFactoryTable of the same kind. Names ending in 2 follow the same
        /// pattern with their own OIDs.
        /// </summary>
        CommonDeviceModules.SNMPCommandField _upforwardvolt;
        CommonDeviceModules.SNMPCommandField _downforwardvolt;

        /// <summary>
        /// Tables hold no OID of their own here; InitFields builds each one from an OID prefix and
        /// the matching volt field.
        /// </summary>
        SnmpFactoryTable _uplinkforwardtable;
        SnmpFactoryTable _downlinkforwardtable;
        CommonDeviceModules.SNMPCommandField _upforwardvolt2;
        CommonDeviceModules.SNMPCommandField _downforwardvolt2;

        SnmpFactoryTable _uplinkforwardtable2;
        SnmpFactoryTable _downlinkforwardtable2;

        CommonDeviceModules.SNMPCommandField _upalcvolt;
        CommonDeviceModules.SNMPCommandField _downalcvolt;

        SnmpFactoryTable _uplinkalctable;
        SnmpFactoryTable _downlinkalctable;
        CommonDeviceModules.SNMPCommandField _upalcvolt2;
        CommonDeviceModules.SNMPCommandField _downalcvolt2;

        SnmpFactoryTable _uplinkalctable2;
        SnmpFactoryTable _downlinkalctable2;

        CommonDeviceModules.SNMPCommandField _upoverdvolt;
        CommonDeviceModules.SNMPCommandField _downoverdvolt;

        SnmpFactoryTable _uplinkoverdtable;
        SnmpFactoryTable _downlinkoverdtable;
        CommonDeviceModules.SNMPCommandField _upoverdvolt2;
        CommonDeviceModules.SNMPCommandField _downoverdvolt2;

        SnmpFactoryTable _uplinkoverdtable2;
        SnmpFactoryTable _downlinkoverdtable2;

		/// <summary>
		/// Only the uplink has mute fields and mute tables; there is no downlink counterpart.
		/// </summary>
		CommonDeviceModules.SNMPCommandField _upmutevolt;

        SnmpFactoryTable _uplinkmutetable;
        CommonDeviceModules.SNMPCommandField _upmutevolt2;

        SnmpFactoryTable _uplinkmutetable2;

		/// <summary>
		/// Only the downlink has reflected voltage fields and reflected tables.
		/// </summary>
		CommonDeviceModules.SNMPCommandField _downReflectedVolt;

		SnmpFactoryTable _downReflectedTable;
        CommonDeviceModules.SNMPCommandField _downReflectedVolt2;

        SnmpFactoryTable _downReflectedTable2;

		/// <summary>
		/// Offset and sensitivity settings for two current sensors, created after all tables and
		/// just before the calibration objects.
		/// </summary>
		CommonDeviceModules.SNMPCommandField _sensorZeroCurrentOffset;
		CommonDeviceModules.SNMPCommandField _sensorSensitivity;
		CommonDeviceModules.SNMPCommandField _sensorZeroCurrentOffset2;
		CommonDeviceModules.SNMPCommandField _sensorSensitivity2;

		#endregion
		
		/// <summary>
		/// The order here matters: the indices must be stored before InitFields builds OIDs from
		/// them, and the compensation queue is created last. The _oidPreTag initializer has already
		/// run at this point, because C# runs instance field initializers before the base
		/// constructor call. Both indices default to 1 when omitted.
		/// </summary>
		public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) :
			base(parameters, deviceparameters)
		{
			_rfIndex = rfIndex;
			_slaveIndex = slaveIndex;
			InitFields(parameters);
			InitFeat();
			_compensationActions = new ConcurrentQueue<Tuple<CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput>>();
		}

        /// <summary>
        /// Exposes the Nominal12 calibration built in InitFields; DoAutoCompensate uses it for
        /// Nominal12 requests.
        /// </summary>
        public CommonDeviceModules.Calibration.VoltageCalibration Calibration12
        {
            get { return _calibration12; }
        }

        /// <summary>
        /// Exposes the Nominal48 calibration; SetManualCompensate writes through it for both target
        /// inputs, and DoAutoCompensate uses it for Nominal48 requests.
        /// </summary>
        public CommonDeviceModules.Calibration.VoltageCalibration Calibration48
        {
            get { return _calibration48; }
        }

		/// <summary>
		/// The list instance itself is returned, so a caller that sets IsInstalled on its items
		/// changes what SetFeat will pack next.
		/// </summary>
		public List<FactoryOptItem> FeatOptions
		{
			get { return _featoptions; }
		}

		/// <summary>
		/// Returns the field that RefreshFEAT reads from and SetFeat writes to.
		/// </summary>
		public CommonDeviceModules.SNMPCommandField FEAT
		{
			get { return _feat; }
		}

		public CommonDeviceModules.SNMPCommandField SlaveAddress
		{
			get { return _slaveAddress; }
		}
		
		public CommonDeviceModules.SNMPCommandField SHDNMode
		{
			get { return _SHDNMode; }
		}

		/// <summary>
		/// FactorySerial, FactoryManDate and FactoryFreq return the fields bound to fixed OIDs,
		/// independent of the RF and slave index.
		/// </summary>
		public CommonDeviceModules.SNMPCommandField FactorySerial
		{
			get { return _factoryserial; }
		}

		public CommonDeviceModules.SNMPCommandField FactoryManDate
		{
			get { return _factorymandate; }
		}

		public CommonDeviceModules.SNMPCommandField FactoryFreq
		{
			get { return _factoryfreq; }
		}

		public CommonDeviceModules.SNMPCommandField ManualFan
		{
			get { return _manualFan; }
		}

		public CommonDeviceModules.SNMPCommandField FanCurrent
		{
			get { return _fanCurrent; }
		}

		public CommonDeviceModules.SNMPCommandField UpServiceAtten
		{
			get { return _upServiceAtten; }
		}

        public CommonDeviceModules.SNMPCommandField DownServiceAtten
		{
			get { return _downServiceAtten; }
		}

        public CommonDeviceModules.SNMPCommandField UpServiceAtten2
		{
			get { return _upServiceAtten2; }
		}

        public CommonDeviceModules.SNMPCommandField DownServiceAtten2
		{
			get { return _downServiceAtten2; }
		}

        /// <summary>
        /// Set 1 uplink forward volt field; it is the same instance UplinkForwardTable was built
        /// with.
        /// </summary>
        public CommonDeviceModules.SNMPCommandField UpForwardVolt
		{
			get { return _upforwardvolt; }
		}

		public CommonDeviceModules.SNMPCommandField DownForwardVolt
		{
			get { return _downforwardvolt; }
		}

		public SnmpFactoryTable UplinkForwardTable
		{
			get { return _uplinkforwardtable; }
		}

		public SnmpFactoryTable DownlinkForwardTable
		{
			get { return _downlinkforwardtable; }
		}

        public CommonDeviceModules.SNMPCommandField UpForwardVolt2
		{
			get { return _upforwardvolt2; }
		}

        public CommonDeviceModules.SNMPCommandField DownForwardVolt2
		{
			get { return _downforwardvolt2; }
		}

		/// <summary>
		/// Set 2 uplink forward table; it carries the same display name, Uplink FWPM, as
		/// UplinkForwardTable.
		/// </summary>
		public SnmpFactoryTable UplinkForwardTable2
		{
			get { return _uplinkforwardtable2; }
		}

		public SnmpFactoryTable DownlinkForwardTable2
		{
			get { return _downlinkforwardtable2; }
		}

        public CommonDeviceModules.SNMPCommandField UpALCVolt
		{
			get { return _upalcvolt; }
		}

        public CommonDeviceModules.SNMPCommandField DownALCVolt
		{
			get { return _downalcvolt; }
		}

		public SnmpFactoryTable UplinkALCTable
		{
			get { return _uplinkalctable; }
		}

		public SnmpFactoryTable DownlinkALCTable
		{
			get { return _downlinkalctable; }
		}

        public CommonDeviceModules.SNMPCommandField UpALCVolt2
		{
			get { return _upalcvolt2; }
		}

        public CommonDeviceModules.SNMPCommandField DownALCVolt2
		{
			get { return _downalcvolt2; }
		}

		public SnmpFactoryTable UplinkALCTable2
		{
			get { return _uplinkalctable2; }
		}

		public SnmpFactoryTable DownlinkALCTable2
		{
			get { return _downlinkalctable2; }
		}

        public CommonDeviceModules.SNMPCommandField UpOverdVolt
		{
			get { return _upoverdvolt; }
		}

        public CommonDeviceModules.SNMPCommandField DownOverdVolt
		{
			get { return _downoverdvolt; }
		}

		public SnmpFactoryTable UplinkOverdTable
		{
			get { return _uplinkoverdtable; }
		}

		public SnmpFactoryTable DownlinkOverdTable
		{
			get { return _downlinkoverdtable; }
		}

        public CommonDeviceModules.SNMPCommandField UpOverdVolt2
		{
			get { return _upoverdvolt2; }
		}

        public CommonDeviceModules.SNMPCommandField DownOverdVolt2
		{
			get { return _downoverdvolt2; }
		}

		public SnmpFactoryTable UplinkOverdTable2
		{
			get { return _uplinkoverdtable2; }
		}

		public SnmpFactoryTable DownlinkOverdTable2
		{
			get { return _downlinkoverdtable2; }
		}

		/// <summary>
		/// UpMuteVolt is also the field UplinkMuteTable was built with, and UpMuteVolt2 the one for
		/// UplinkMuteTable2.
		/// </summary>
		public CommonDeviceModules.SNMPCommandField UpMuteVolt
		{
			get { return _upmutevolt; }
		}

		public SnmpFactoryTable UplinkMuteTable
		{
			get { return _uplinkmutetable; }
		}

        public CommonDeviceModules.SNMPCommandField UpMuteVolt2
		{
			get { return _upmutevolt2; }
		}

		public SnmpFactoryTable UplinkMuteTable2
		{
			get { return _uplinkmutetable2; }
		}

		public CommonDeviceModules.SNMPCommandField DownReflectedVolt
		{
			get { return _downReflectedVolt; }
		}

		public SnmpFactoryTable DownReflectedTable
		{
			get { return _downReflectedTable; }
		}

        public CommonDeviceModules.SNMPCommandField DownReflectedVolt2
		{
			get { return _downReflectedVolt2; }
		}

		public SnmpFactoryTable DownReflectedTable2
		{
			get { return _downReflectedTable2; }
		}

		/// <summary>
		/// Sensor fields of set 1 and set 2 share the same display units, V for offset and V/A for
		/// sensitivity.
		/// </summary>
		public CommonDeviceModules.SNMPCommandField SensorZeroCurrentOffset
		{
			get { return _sensorZeroCurrentOffset; }
		}

		public CommonDeviceModules.SNMPCommandField SensorSensitivity
		{
			get { return _sensorSensitivity; }
		}

		public CommonDeviceModules.SNMPCommandField SensorZeroCurrentOffset2
		{
			get { return _sensorZeroCurrentOffset2; }
		}

		public CommonDeviceModules.SNMPCommandField SensorSensitivity2
		{
			get { return _sensorSensitivity2; }
		}

		/// <summary>
		/// Writes a compensation value straight into a command field without queuing. Both cases
		/// write through Calibration48: Input12 selects its CorrectionA field and Input48 its
		/// CorrectionB field. Any other target, such as None, matches no case and nothing is
		/// written. The string reaches SetCommandValue unchanged, with no parsing or range check in
		/// this method.
		/// </summary>
		public void SetManualCompensate(CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput targetInput, string compValue)
        {
            switch (targetInput)
            {
                case CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.Input12:
                    Calibration48.CorrectionA.FieldObject.SetCommandValue(compValue);
                    break;
                case CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.Input48:
                    Calibration48.CorrectionB.FieldObject.SetCommandValue(compValue);
                    break;
            }
        }

        /// <summary>
        /// Only records the request; nothing happens on the device side until DoAutoCompensate
        /// dequeues it. Two calls queue two separate requests even with identical arguments, and
        /// targetInput is None when omitted. For example, (Nominal12, Input12) followed by
        /// (Nominal48, None) are run by the first and second later DoAutoCompensate calls.
        /// </summary>
        public void SetAutoCompensateVoltage(CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage voltageMode, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput targetInput = CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.None)
        {
            _compensationActions.Enqueue(new Tuple<CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput>(voltageMode, targetInput));
        }

        /// <summary>
        /// Handles at most one queued request per call. With an empty queue it returns at once;
        /// otherwise it removes the oldest request and passes connectionParameters and the
        /// request's target input to the calibration matching its nominal voltage. A nominal
        /// voltage other than Nominal12 or Nominal48 is dequeued and dropped with no action. To
        /// drain N queued requests the caller has to call this N times.
        /// </summary>
        public void DoAutoCompensate(Dictionary<string, string> connectionParameters)
        {
            Tuple<CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput> currentaction;
            if (_compensationActions.TryDequeue(out currentaction))
            {
                // Item1 picks which calibration object runs and Item2 is forwarded to it as the
                // target input.
                switch (currentaction.Item1)
                {
                    case CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal12:
                        Calibration12.DoCompensate(connectionParameters, currentaction.Item2);
                        break;
                    case CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal48:
                        Calibration48.DoCompensate(connectionParameters, currentaction.Item2);
                        break;
                }
            }
        }

		/// <summary>
		/// Builds a fresh list on each call, replacing any earlier one, so IsInstalled flags set on
		/// the old entries would be lost by a second call. RefreshFEAT and SetFeat use only
		/// OptionIndex and IsInstalled, never the names given here.
		/// </summary>
		void InitFeat()
		{
			// An entry's OptionIndex is the bit it owns in the FEAT value. Indices run from 0 to
			// 31 with no repeats.
			_featoptions = new List<FactoryOptItem>();
			_featoptions.Add(new FactoryOptItem("Dry Contact", 0));
			_featoptions.Add(new FactoryOptItem("Reserved(always 0)", 1));
			_featoptions.Add(new FactoryOptItem("Fan", 2));
            _featoptions.Add(new FactoryOptItem("Ext. Alarm", 3));
			_featoptions.Add(new FactoryOptItem("GSM modem", 4));
			_featoptions.Add(new FactoryOptItem("Digit KF", 5));
			_featoptions.Add(new FactoryOptItem("Tamper", 6));
			_featoptions.Add(new FactoryOptItem("Dry contact(extended)", 7));
			_featoptions.Add(new FactoryOptItem("Turbo attenuator", 8));
			_featoptions.Add(new FactoryOptItem("Adaptive gain", 9));
			_featoptions.Add(new FactoryOptItem("Mute", 10));
			_featoptions.Add(new FactoryOptItem("Ethernet interface", 11));
			_featoptions.Add(new FactoryOptItem("Serial interface", 12));
            _featoptions.Add(new FactoryOptItem("Factory mode (obsolote)", 13));
			_featoptions.Add(new FactoryOptItem("Error log", 14));
			_featoptions.Add(new FactoryOptItem("Real-time clock", 15));
			_featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
			_featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
			_featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));
			_featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
			_featoptions.Add(new FactoryOptItem("Power Manager", 20));
			_featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
			_featoptions.Add(new FactoryOptItem("Redundant Power Supply", 22));
			_featoptions.Add(new FactoryOptItem("Delayed Mute", 23));
			_featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
			_featoptions.Add(new FactoryOptItem("Auto SHDN", 25));
			_featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
			_featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
			_featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
			// Bits 29 to 31 have placeholder names but take part in RefreshFEAT and SetFeat like
			// every other entry. Bit 31 is the sign bit of an int, so an installed Bit31 makes the
			// packed value negative.
			_featoptions.Add(new FactoryOptItem("Bit29", 29));
			_featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
		}

		#region ABSTRACTS
		/// <summary>
		/// Builds every field of this block in one pass and is called from the constructor. Each
		/// single value follows the same four steps: a CommandField with display name and unit, an
		/// OID from GenerateOid using the pre tag and both indices, an SNMPField with the shared
		/// settings, and an SNMPCommandField wrapping both that is then appended to _fieldlist. A
		/// new _fieldlist is created at the start, so a second call would replace the earlier field
		/// objects rather than add to them. Each volt field is assigned before the table that takes
		/// it, because the table receives it through its property.
		/// </summary>
		protected override void InitFields(Dictionary<string, string> actparameters)
		{
			_fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

			// ADD PRE TAG OID TO ALL SNMP FIELDS
			SNMPConfig settings = null;
			CommandField _displayfield = null;
			SNMPChannel.SNMPField _snmpfield = null;
			string _oid = string.Empty;
			// One SNMPConfig from the connection parameters is shared by every SNMPField built
			// below; the tables and calibrations receive actparameters directly instead.
			settings = SNMPConfig.GetConfig(actparameters);

			_displayfield = new CommandField("FEAT", "", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.2.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 2, settings, _displayfield.DisplayName);
			_feat = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			// Adds through the property, which returns the field assigned on the line above; every
			// later Add of a single field follows this same pattern.
			_fieldlist.Add(FEAT);

			_displayfield = new CommandField("Manual Fan", "", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.115.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 2, settings, _displayfield.DisplayName);
			_manualFan = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(ManualFan);

            _displayfield = new CommandField("Fan Current", "A", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.7.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 2, settings, _displayfield.DisplayName);
			_fanCurrent = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(FanCurrent);

			_displayfield = new CommandField("SHDN Pam Only", "", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.100.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 2, settings, _displayfield.DisplayName);
			_SHDNMode = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
            _fieldlist.Add(SHDNMode);

			_displayfield = new CommandField("Slave Address", "", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.95.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 2, settings, _displayfield.DisplayName);
			_slaveAddress = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(SlaveAddress);

			_displayfield = new CommandField("Serial Number", "", "", "", _deviceparameters, "---");
			// Uses a literal OID without GenerateOid, so this field ignores the pre tag and both
			// indices; the next two fields do the same.
			_snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, settings, _displayfield.DisplayName);
			_factoryserial = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(FactorySerial);

			_displayfield = new CommandField("Man. Date", "", "", "", _deviceparameters, "---");
			_snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, settings, _displayfield.DisplayName);
			_factorymandate = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(FactoryManDate);

			_displayfield = new CommandField("Freq. Code", "", "", "", _deviceparameters, "---");
			_snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.60.0", 4, settings, _displayfield.DisplayName);
			_factoryfreq = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(FactoryFreq);

            // The service attenuation fields pass SERATT as the third CommandField argument; the
            // ALC fields pass FACALC, the mute fields FACMUTE and the sensor fields SENSOROFFSET
            // or SENSORSENS, while the remaining fields pass an empty string there.
            _displayfield = new CommandField("Up Service Att 1", "", "SERATT", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.7.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _upServiceAtten = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpServiceAtten);

            _displayfield = new CommandField("Down Service Att 1", "", "SERATT", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.8.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _downServiceAtten = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownServiceAtten);

            _displayfield = new CommandField("Up Service Att 2", "", "SERATT", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.92.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_upServiceAtten2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpServiceAtten2);

            _displayfield = new CommandField("Down Service Att 2", "", "SERATT", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.93.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_downServiceAtten2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownServiceAtten2);

            // The four forward volt fields must exist before the forward tables further down,
            // which are handed these fields through their properties.
            _displayfield = new CommandField("Up FWPM Volt 1", "V", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.11.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _upforwardvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpForwardVolt);

            _displayfield = new CommandField("Up FWPM Volt 2", "V", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.6.11.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_upforwardvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpForwardVolt2);

            _displayfield = new CommandField("Down FWPM Volt 1", "V", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.15.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _downforwardvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownForwardVolt);

            _displayfield = new CommandField("Down FWPM Volt 2", "V", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.15.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_downforwardvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownForwardVolt2);

            // Table OIDs are built from a template without the trailing .0 that the single fields
            // carry, and the table receives UpForwardVolt, the same instance already appended to
            // _fieldlist.
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.10", _oidPreTag, _rfIndex, _slaveIndex);
            _uplinkforwardtable = new SnmpFactoryTable(actparameters, _oid, UpForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			// ChangeTableName runs after construction; the set 1 and set 2 tables of one kind get
			// the same name, Uplink FWPM here, so the name alone does not tell them apart.
			_uplinkforwardtable.ChangeTableName("Uplink FWPM");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.11", _oidPreTag, _rfIndex, _slaveIndex);
			_uplinkforwardtable2 = new SnmpFactoryTable(actparameters, _oid, UpForwardVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			// Appends this table's fields to _fieldlist next to the single fields built above.
			_fieldlist.AddRange(_uplinkforwardtable2.GetFields());
			_uplinkforwardtable2.ChangeTableName("Uplink FWPM");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.20", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkforwardtable = new SnmpFactoryTable(actparameters, _oid, DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_downlinkforwardtable.ChangeTableName("Downlink FWPM");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.21", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkforwardtable2 = new SnmpFactoryTable(actparameters, _oid, DownForwardVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_fieldlist.AddRange(_downlinkforwardtable2.GetFields());
			_downlinkforwardtable2.ChangeTableName("Downlink FWPM");

            // The ALC volt fields are created before the ALC tables for the same reason as the
            // forward volt fields.
            _displayfield = new CommandField("Up ALC Volt 1", "V", "FACALC", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _upalcvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpALCVolt);

            _displayfield = new CommandField("Up ALC Volt 2", "V", "FACALC", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.97.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_upalcvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpALCVolt2);

            _displayfield = new CommandField("Down ALC Volt 1", "V", "FACALC", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.6.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _downalcvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownALCVolt);

            _displayfield = new CommandField("Down ALC Volt 2", "V", "FACALC", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.98.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_downalcvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownALCVolt2);

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.60", _oidPreTag, _rfIndex, _slaveIndex);
            // The last constructor argument is true for the ALC and mute tables and false for the
            // forward, overdrive and reflected tables.
            _uplinkalctable = new SnmpFactoryTable(actparameters, _oid, UpALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_uplinkalctable.ChangeTableName("Uplink ALC");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.61", _oidPreTag, _rfIndex, _slaveIndex);
			_uplinkalctable2 = new SnmpFactoryTable(actparameters, _oid, UpALCVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_fieldlist.AddRange(_uplinkalctable2.GetFields());
			_uplinkalctable2.ChangeTableName("Uplink ALC");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.70", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkalctable = new SnmpFactoryTable(actparameters, _oid, DownALCVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_downlinkalctable.ChangeTableName("Downlink ALC");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.71", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkalctable2 = new SnmpFactoryTable(actparameters, _oid, DownALCVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_fieldlist.AddRange(_downlinkalctable2.GetFields());
			_downlinkalctable2.ChangeTableName("Downlink ALC");

            // The overdrive volt fields follow the same order as the forward ones: set 1 and set 2
            // for each link first, then the four tables.
            _displayfield = new CommandField("Up Overd Volt", "V", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.4.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _upoverdvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpOverdVolt);

            _displayfield = new CommandField("Up Overd Volt 2", "V", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.6.5.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_upoverdvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpOverdVolt2);

            _displayfield = new CommandField("Down Overd Volt", "V", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.8.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _downoverdvolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownOverdVolt);

            _displayfield = new CommandField("Down Overd Volt 2", "V", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.8.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_downoverdvolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownOverdVolt2);

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.85", _oidPreTag, _rfIndex, _slaveIndex);
			_uplinkoverdtable = new SnmpFactoryTable(actparameters, _oid, UpOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			// Both uplink overdrive tables are named UPLINK Overdrive, written in capitals unlike
			// the other table names.
			_uplinkoverdtable.ChangeTableName("UPLINK Overdrive");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.86", _oidPreTag, _rfIndex, _slaveIndex);
			_uplinkoverdtable2 = new SnmpFactoryTable(actparameters, _oid, UpOverdVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_fieldlist.AddRange(_uplinkoverdtable2.GetFields());
			_uplinkoverdtable2.ChangeTableName("UPLINK Overdrive");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.90", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkoverdtable = new SnmpFactoryTable(actparameters, _oid, DownOverdVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_downlinkoverdtable.ChangeTableName("Downlink Overdrive");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.91", _oidPreTag, _rfIndex, _slaveIndex);
			_downlinkoverdtable2 = new SnmpFactoryTable(actparameters, _oid, DownOverdVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_fieldlist.AddRange(_downlinkoverdtable2.GetFields());
			_downlinkoverdtable2.ChangeTableName("Downlink Overdrive");

            _displayfield = new CommandField("Up Mute Volt", "V", "FACMUTE", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _upmutevolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpMuteVolt);

            _displayfield = new CommandField("Up Mute Volt 2", "V", "FACMUTE", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.99.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_upmutevolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(UpMuteVolt2);

            // Both mute tables have their fields appended to _fieldlist; here ChangeTableName is
            // called before GetFields, while most other tables call it after.
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.80", _oidPreTag, _rfIndex, _slaveIndex);
            _uplinkmutetable = new SnmpFactoryTable(actparameters, _oid, UpMuteVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_uplinkmutetable.ChangeTableName("Uplink Mute");
			_fieldlist.AddRange(_uplinkmutetable.GetFields());

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.81", _oidPreTag, _rfIndex, _slaveIndex);
			_uplinkmutetable2 = new SnmpFactoryTable(actparameters, _oid, UpMuteVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", true);
			_uplinkmutetable2.ChangeTableName("Uplink Mute");
			_fieldlist.AddRange(_uplinkmutetable2.GetFields());

            _displayfield = new CommandField("Down Refl. Volt 1", "V", "", "", _deviceparameters, "---");
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.21.0", _oidPreTag, _rfIndex, _slaveIndex);
            _snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
            _downReflectedVolt = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownReflectedVolt);

            _displayfield = new CommandField("Down Refl. Volt 2", "V", "", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.21.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_downReflectedVolt2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(DownReflectedVolt2);

            // Both reflected tables also append their fields; these are the last tables built
            // before the sensor fields.
            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.30", _oidPreTag, _rfIndex, _slaveIndex);
			_downReflectedTable = new SnmpFactoryTable(actparameters, _oid, DownReflectedVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_fieldlist.AddRange(_downReflectedTable.GetFields());
			_downReflectedTable.ChangeTableName("Downlink Reflected Power");

            _oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.31", _oidPreTag, _rfIndex, _slaveIndex);
			_downReflectedTable2 = new SnmpFactoryTable(actparameters, _oid, DownReflectedVolt2, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
			_fieldlist.AddRange(_downReflectedTable2.GetFields());
			_downReflectedTable2.ChangeTableName("Downlink Reflected Power");

			// The sensor fields are in volts for the offset and V/A for the sensitivity, as the
			// unit strings passed to CommandField show.
			_displayfield = new CommandField("Sensor Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.125.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_sensorZeroCurrentOffset = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(SensorZeroCurrentOffset);

			_displayfield = new CommandField("Sensor Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.126.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_sensorSensitivity = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(SensorSensitivity);

			_displayfield = new CommandField("Sensor 2 Zero Current Offset", "V", "SENSOROFFSET", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.130.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_sensorZeroCurrentOffset2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(SensorZeroCurrentOffset2);

			_displayfield = new CommandField("Sensor 2 Sensitivity", "V/A", "SENSORSENS", "", _deviceparameters, "---");
			_oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.100.131.0", _oidPreTag, _rfIndex, _slaveIndex);
			_snmpfield = new SNMPChannel.SNMPField(_oid, 4, settings, _displayfield.DisplayName);
			_sensorSensitivity2 = new CommonDeviceModules.SNMPCommandField(_displayfield, _snmpfield, null, null);
			_fieldlist.Add(SensorSensitivity2);

            // One map holds the five OIDs the VoltageCalibration objects need, keyed by
            // CalibrationFieldId. Dictionary.Add throws on a repeated key, so each id can be added
            // only once.
            Dictionary<CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId, string> calibrationOids = new Dictionary<CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId, string>();
            _oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.2.4.3.100.109.0", _oidPreTag,
                                     _rfIndex, _slaveIndex);
            calibrationOids.Add(CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId.NominalVoltage, _oid);
            _oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.2.4.3.100.110.0", _oidPreTag,
                                     _rfIndex, _slaveIndex);
            calibrationOids.Add(CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId.CorrectionA, _oid);
            _oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.2.4.3.100.111.0", _oidPreTag,
                                     _rfIndex, _slaveIndex);
            calibrationOids.Add(CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId.CorrectionB, _oid);
            _oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.2.4.3.5.0", _oidPreTag,
                                     _rfIndex, _slaveIndex);
            calibrationOids.Add(CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId.CompensationCommand, _oid);
            _oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.2.4.3.6.0", _oidPreTag,
                                     _rfIndex, _slaveIndex);
            calibrationOids.Add(CommonDeviceModules.Calibration.VoltageCalibration.CalibrationFieldId.DacValue, _oid);

            // Both calibrations get the same OID map and the Factory mode and differ only in
            // nominal voltage. Their field lists are appended last, after every other field of
            // this block.
            _calibration12 = new CommonDeviceModules.Calibration.VoltageCalibration(calibrationOids, CommonDeviceModules.Calibration.VoltageCalibration.CalibrationMode.Factory, CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal12, actparameters);
            _calibration48 = new CommonDeviceModules.Calibration.VoltageCalibration(calibrationOids, CommonDeviceModules.Calibration.VoltageCalibration.CalibrationMode.Factory, CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal48, actparameters);
            _fieldlist.AddRange(_calibration12.FieldList);
            _fieldlist.AddRange(_calibration48.FieldList);
        }

		/// <summary>
		/// Returns FieldList with no filtering, unlike GetFieldConfig, whose result depends on the
		/// superuser flag.
		/// </summary>
		public override List<CommonDeviceModules.SNMPCommandField> GetFields()
		{
			return FieldList;
		}

		/// <summary>
		/// Flattens FieldList into raw SNMP objects in field order. Each field contributes its
		/// SNMPObject first, then SNMPObjectIni and SNMPObjectFac only when they are not null. A
		/// field with both extras yields three entries and one with neither yields one, so the
		/// result holds one to three entries per field.
		/// </summary>
		public override List<object> GetSNMPFields()
		{
			List<object> lst = new List<object>();
			foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
			{
				lst.Add(field.SNMPObject);
				if (field.SNMPObjectIni != null) lst.Add(field.SNMPObjectIni);
				if (field.SNMPObjectFac != null) lst.Add(field.SNMPObjectFac);
			}

			return lst;
		}

		/// <summary>
		/// Calls SyncValues on each field in FieldList order, passing both flags through unchanged.
		/// The method returns true after the loop and does not look at any per-field result; an
		/// exception from SyncValues stops the loop and reaches the caller.
		/// </summary>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
		{
			foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
			{
				field.SyncValues(autorefresh, forcerefresh);
			}

			return true;
		}

        /// <summary>
		/// Refresh from Mom to Feat Options
		/// </summary>
		public void RefreshFEAT()
		{
			// Starts at 0, and int.TryParse also sets its out value to 0 when parsing fails.
			// MomText is parsed as a signed 32-bit number, so text that is empty, not numeric or
			// above 2147483647 leaves featVal at 0, and every option is then evaluated against 0.
			int featVal = 0;
			int.TryParse(_feat.FieldObject.MomText, out featVal);

			// The list and each entry are checked for null before use; a null entry is skipped.
			if (_featoptions != null)
			{
				// Each entry takes its IsInstalled value from HelperClass.BitFromInt32 applied to
				// featVal and its OptionIndex, so entries are updated independently of one another
				// and the list order does not matter.
				foreach (FactoryOptItem item in _featoptions)
				{
					if (item != null)
						item.IsInstalled = HelperClass.BitFromInt32(featVal, item.OptionIndex);
				}
			}
		}

		/// <summary>
		/// Refresh from FEat options to Feat Fac
		/// </summary>
		public void SetFeat()
		{
			// Starts from 0, so the result holds only the bits of entries marked installed and
			// every other bit is 0. For example, Dry Contact (bit 0) and Fan (bit 2) installed
			// give 1 | 4 = 5, sent as the text 5.
			int featActVal = 0;

			foreach (FactoryOptItem item in _featoptions)
			{
				// 1 << 31 is int.MinValue, so an installed Bit31 entry makes featActVal negative;
				// with only that entry installed the text sent is -2147483648.
				if(item.IsInstalled)
					featActVal |= 1 << item.OptionIndex;
			}

			// The packed value goes to the FEAT field's command value as decimal text, while
			// RefreshFEAT reads MomText, so the two directions work on different values of the
			// same field.
			FEAT.FieldObject.SetCommandValue(featActVal.ToString());
		}

        /// <summary>
        /// For a superuser, returns each field's SNMPObject in FieldList order, without the Ini and
        /// Fac objects that GetSNMPFields adds; for anyone else the list is empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> configlist = new List<object>();

            if (superuser)
            {
                foreach (CommonDeviceModules.SNMPCommandField field in FieldList)
                {
                    configlist.Add(field.SNMPObject);
                }
            }

            return configlist;
        }
        #endregion
    }
}
