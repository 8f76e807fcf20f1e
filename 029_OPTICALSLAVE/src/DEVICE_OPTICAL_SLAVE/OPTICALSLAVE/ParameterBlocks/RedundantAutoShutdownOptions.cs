/*
 * Extends the optical slave auto-shutdown block for redundant repeaters with RF-state fields and a
 * link-specific shutdown mask. The constructor lets the base build its fields first.
 * AddExtraFields then appends default RF mode, timer, reload value and affected-module fields to
 * the shared _fieldlist, and AddExtraMask can replace the base mask entries. RefreshAlarms maps
 * six positions of the device alarm list onto those mask entries before handing the list to the
 * base. GetFieldConfig exposes a fixed set of SNMP objects.
 */
using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using CommonDeviceModules.Views;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks
{
    public class RedundantAutoShutdownOptions : OPTICAL_SLAVE.AutoShutdownOptions
    {
        /// <summary>
        /// Uplink and downlink states are only stored from constructor arguments; the other four
        /// fields are built in AddExtraFields.
        /// </summary>
        private SNMPCommandField _uplinkRFState;
        private SNMPCommandField _downlinkRFState;
        private SNMPCommandField _defaultRFState;
        private SNMPCommandField _rfStateTimer;
        private SNMPCommandField _reloadTimer;
        private SNMPCommandField _modulesToShutDown;

        #region Redundant Repeater Masks
        /// <summary>
        /// These values are the MaskIndex numbers that AddExtraMask gives the link entries and that
        /// RefreshAlarms looks up, so changing one means changing both places.
        /// </summary>
        public static readonly int PDMonitorLinkAIndex = 0;     //PD Monitor Link A
        public static readonly int PDMonitorLinkBIndex = 1;     //PD Monitor Link B
        public static readonly int PDAlarmLinkAIndex = 2;       //PD Alarm Link A
        public static readonly int PDAlarmLinkBIndex = 3;       //PD Alarm Link B
        public static readonly int RSSILinkAIndex = 4;          //RSSI Link A
        public static readonly int RSSILinkBIndex = 5;          //RSSI Link B
        #endregion

        /// <summary>
        /// The base constructor runs first, so _oidPreTag, _rfIndex, _slaveIndex, _deviceparameters
        /// and _fieldlist read in AddExtraFields hold whatever it left. With isredundantRepeater
        /// false, the base mask list is kept as is.
        /// </summary>
        public RedundantAutoShutdownOptions(Dictionary<string, string> parameters, IParam deviceparameters = null, SNMPCommandField autoSHDNEnable = null, SNMPCommandField uplinkRF = null, SNMPCommandField downlinkRF = null, bool isredundantRepeater = true, int rfIndex = 1, int slaveIndex = 1, bool isSubdevice = false) : base(parameters, deviceparameters, autoSHDNEnable, rfIndex, slaveIndex, isSubdevice)
        {
            AddExtraFields(parameters);
            if (isredundantRepeater)
            {
                AddExtraMask();
            }

            // Both fields are renamed after the base has built them, so any display name the base
            // gave them is overwritten here.
            AutoSHDNState.FieldObject.DisplayName = "Auto RF State";
            AutoSHDN.FieldObject.DisplayName = "Auto RF State";

            // uplinkRF and downlinkRF default to null, in which case UplinkRFState and
            // DownlinkRFState return null.
            _uplinkRFState = uplinkRF;
            _downlinkRFState = downlinkRF;

            // A fixed list of three choices, each a numeric value with a label; for example, 2 is
            // shown as "Uplink". It is built once per instance and not changed in this class.
            Modules = new ObservableCollection<SmallUCLibrary.ParamComboBoxWTabControlWCollection.ICustomItem>()
            {
                new ComboBoxItems(0, "Uplink and Downlink"),
                new ComboBoxItems(1, "Downlink"),
                new ComboBoxItems(2, "Uplink"),
            };
        }

        public ObservableCollection<SmallUCLibrary.ParamComboBoxWTabControlWCollection.ICustomItem> Modules { get; protected set; }

        #region Commandfields
        public SNMPCommandField UplinkRFState
        {
            get
            {
                return _uplinkRFState;
            }
        }

        public SNMPCommandField DownlinkRFState
        {
            get
            {
                return _downlinkRFState;
            }
        }

        public SNMPCommandField DefaultRFState
        {
            get
            {
                return _defaultRFState;
            }
        }

        public SNMPCommandField RFStateTimer
        {
            get
            {
                return _rfStateTimer;
            }
        }

        public SNMPCommandField ReloadTimer
        {
            get
            {
                return _reloadTimer;
            }
        }

        public SNMPCommandField ModulesToShutDown
        {
            get
            {
                return _modulesToShutDown;
            }
        }
        #endregion

        #region Base overrides
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // Sets AlarmState on every AutoMask entry whose MaskIndex equals maskIndex: Alarm when
            // alarmlist[alarmindex] is true, None otherwise. If no entry has that index, nothing
            // changes.
            void DecodeAlarm(int maskIndex, int alarmindex)
            {
                int alarmState = alarmlist[alarmindex] ? (int)AlarmMask.AlarmClass.Alarm : (int)AlarmMask.AlarmClass.None;
                AutoMask.Where(x => x.MaskIndex == maskIndex).ToList().ForEach(x => x.AlarmState = alarmState);
            }

            // alarmlist must hold at least 26 entries, since index 25 is read; a shorter list
            // makes the List indexer throw ArgumentOutOfRangeException. For example, alarmlist[18]
            // true and alarmlist[23] false mark PD Monitor Link A as Alarm and PD Monitor Link B
            // as None.
            DecodeAlarm(RedundantAutoShutdownOptions.PDMonitorLinkAIndex, 18);       //PD Monitor Link A
            DecodeAlarm(RedundantAutoShutdownOptions.PDMonitorLinkBIndex, 23);       //PD Monitor Link B
            DecodeAlarm(RedundantAutoShutdownOptions.PDAlarmLinkAIndex, 19);         //PD Alarm Link A
            DecodeAlarm(RedundantAutoShutdownOptions.PDAlarmLinkBIndex, 24);         //PD Alarm Link B
            DecodeAlarm(RedundantAutoShutdownOptions.RSSILinkAIndex, 20);            //RSSI Link A
            DecodeAlarm(RedundantAutoShutdownOptions.RSSILinkBIndex, 25);            //RSSI Link B

            // The base call comes last, so whatever the base does with alarmlist runs after these
            // link entries have been set.
            base.RefreshAlarms(alarmlist);
        }

        #endregion

        /// <summary>
        /// Each field's OIDs come from HelperClass.GenerateOid, using the block's prefix tag and
        /// its RF and slave indices. Mode, reload value and modules each get three OIDs (value,
        /// provisioned, current), while the remaining-time field gets one. All four are appended to
        /// _fieldlist in the order mode, timer, reload value, modules.
        /// </summary>
        protected void AddExtraFields(Dictionary<string, string> actparameters)
        {
            SNMPConfig snmpConfig = null;
            CommandField commandField = null;
            SNMPChannel.SNMPField defaultRFValueSNMPField = null;
            SNMPChannel.SNMPField defaultRFProvisionedSNMPField = null;
            SNMPChannel.SNMPField defaultRFCurrentSNMPField = null;

            snmpConfig = SNMPConfig.GetConfig(actparameters);
            // One CommandField is shared by the three Integer32 SNMPFields, so all of them are
            // labelled with the same display name.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Default RF Mode").SetID("RFMODE"), _deviceparameters, "---");
            defaultRFValueSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.12.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            defaultRFProvisionedSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.13.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            defaultRFCurrentSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.14.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            _defaultRFState = new SNMPCommandField(commandField, defaultRFValueSNMPField, defaultRFProvisionedSNMPField, defaultRFCurrentSNMPField);
            _fieldlist.Add(DefaultRFState);

            // The remaining-time field has only a value OID, so it uses the two-argument
            // SNMPCommandField constructor.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Time Remaining").SetID("RFTIME").SetUnit("sec."), _deviceparameters, "---");
            defaultRFValueSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.16.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            _rfStateTimer = new SNMPCommandField(commandField, defaultRFValueSNMPField);
            _fieldlist.Add(RFStateTimer);

            // Both timer fields use Gauge32 and the unit "sec.", while mode and modules use
            // Integer32.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("RF Timer Reload Value").SetID("RFRELOADTIME").SetUnit("sec."), _deviceparameters, "---");
            defaultRFValueSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.17.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            defaultRFProvisionedSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.18.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            defaultRFCurrentSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.19.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            _reloadTimer = new SNMPCommandField(commandField, defaultRFValueSNMPField, defaultRFProvisionedSNMPField, defaultRFCurrentSNMPField);
            _fieldlist.Add(ReloadTimer);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Affected Modules").SetID("MODULESTOSHDN"), _deviceparameters, "---");
            defaultRFValueSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.20.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            defaultRFProvisionedSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.21.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            defaultRFCurrentSNMPField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.22.1", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            _modulesToShutDown = new SNMPCommandField(commandField, defaultRFValueSNMPField, defaultRFProvisionedSNMPField, defaultRFCurrentSNMPField);
            _fieldlist.Add(ModulesToShutDown);
        }

        /// <summary>
        /// Replaces the base mask entries rather than adding to them. It adds six link entries with
        /// MaskIndex 0–5, matching the constants above, then four external alarms at 8–11; no entry
        /// gets 6 or 7.
        /// </summary>
        protected void AddExtraMask()
        {
            AutoMask.Clear();

            AutoMask.Add(new AutoShutDownItem("PD Monitor Link A", 0));
            AutoMask.Add(new AutoShutDownItem("PD Monitor Link B", 1));
            AutoMask.Add(new AutoShutDownItem("PD Alarm Link A", 2));
            AutoMask.Add(new AutoShutDownItem("PD Alarm Link B", 3));
            AutoMask.Add(new AutoShutDownItem("RSSI Link A", 4));
            AutoMask.Add(new AutoShutDownItem("RSSI Link B", 5));
            AutoMask.Add(new AutoShutDownItem("Ext. Alarm 1", 8));
            AutoMask.Add(new AutoShutDownItem("Ext. Alarm 2", 9));
            AutoMask.Add(new AutoShutDownItem("Ext. Alarm 3", 10));
            AutoMask.Add(new AutoShutDownItem("Ext. Alarm 4", 11));
        }

        /// <summary>
        /// Ignores superuser and onlyconfig and always returns the same eight SNMP objects: four
        /// from inherited fields and the four built in AddExtraFields. UplinkRFState and
        /// DownlinkRFState are not included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>()
            {
                LogicalCondition.SNMPObject,
                PDCompLevel.SNMPObject,
                MuteMask.SNMPObject,
                AutoSHDN.SNMPObject,
                ModulesToShutDown.SNMPObject,
                DefaultRFState.SNMPObject,
                RFStateTimer.SNMPObject,
                ReloadTimer.SNMPObject,
            };
        }

        /// <summary>
        /// Defers entirely to the base comparison.
        /// </summary>
        public override bool IsParameterMismatch(CommonDeviceModules.ParameterBlock.DevParamBlock.CheckMode checkMode)
        {
            return base.IsParameterMismatch(checkMode);
        }
    }
}
