/*
 * Holds the auto-shutdown settings of one RF/slave position as a parameter block read and written
 * over SNMP. InitFields builds SNMP-backed command fields whose OIDs are derived from the rf and
 * slave indexes. The constructor then builds a list of six mask items, each tied to one bit of the
 * mute mask. SetAutoMask packs the items' edit flags into an integer and sends it through the mute
 * mask field. RefreshAutoMask unpacks the device's current, initial and factory mask values back
 * into per-item flags. RefreshAlarms maps positions in an alarm list onto the items and the PD
 * monitor field.
 */
using BHE = EllaNix;
using CommonHelpers;
using CommonDeviceModules;
using System.Collections.Generic;
using CommonDeviceModules.ParameterBlock;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MelveTro;
using System.Globalization;
using MelveTro.SNMPChannel;
namespace OPTICAL_SLAVE
{
    public class AutoShutdownOptions : DevParamBlock
    {

        #region static
        /// <summary>
        /// Bit positions inside the mute mask integer, used as each item's MaskIndex: bits 0 and 2
        /// for the PD sources and bits 8 to 11 for the external alarms.
        /// </summary>
        public static readonly int PDMonitorIndex = 0x00;
        public static readonly int PDAlarmIndex = 0x02;
        public static readonly int Ext1Index = 0x08;
        public static readonly int Ext2Index = 0x09;
        public static readonly int Ext3Index = 0x0A;
        public static readonly int Ext4Index = 0x0B;
        #endregion
        #region construcion

        /// <summary>
        /// Passed with the OID prefix to HelperClass.GenerateOid for every field, so each instance
        /// addresses its own position.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;

        List<AutoShutDownItem> _autoMask;
        SNMPCommandField _muteMask;
        SNMPCommandField _pdMonitor;
        SNMPCommandField _pdCompLevel;
        SNMPCommandField _logicalCondition;
        SNMPCommandField _autoSHDN;
        SNMPCommandField _autoSHDNState;

        
        protected bool _isSubdevice;

        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        public AutoShutdownOptions(Dictionary<string, string> parameters, BHE.IParam deviceparameters = null, SNMPCommandField autoSHDNEnable = null, int rfIndex = 1, int slaveIndex = 1, bool isSubdevice = false)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _isSubdevice = isSubdevice;

            // The enable field comes from the caller rather than InitFields and is not added to
            // the field list, so sync and GetSNMPFields skip it; only GetFieldConfig uses it.
            _autoSHDN = autoSHDNEnable;
            // The indexes must be assigned first, because InitFields generates every OID from
            // them.
            InitFields(parameters);

            FillAutoMask();
        }


        public List<AutoShutDownItem> AutoMask { get { return _autoMask; } }

        public SNMPCommandField MuteMask { get { return _muteMask; } }
        public SNMPCommandField PDMonitor { get { return _pdMonitor; } }
        public SNMPCommandField PDCompLevel { get { return _pdCompLevel; } }
        public SNMPCommandField LogicalCondition { get { return _logicalCondition; } }
        public SNMPCommandField AutoSHDN { get { return _autoSHDN; } }
        public SNMPCommandField AutoSHDNState { get { return _autoSHDNState; } }

        #endregion construcion

        #region automask handling

        /// <summary>
        /// The indexes written as literals here match the static constants above; RefreshAlarms
        /// finds items by those constants.
        /// </summary>
        private void FillAutoMask()
        {
            _autoMask = new List<AutoShutDownItem>();
            _autoMask.Add(new AutoShutDownItem("PD Monitor", PDMonitorIndex));
            _autoMask.Add(new AutoShutDownItem("PD Alarm", 0x02));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 1", 8));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 2", 9));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 3", 10));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 4", 11));
        }

        /// <summary>
        /// Sums 2^MaskIndex over the enabled items, e.g. PD Monitor plus Ext. Alarm 1 gives 1 + 256
        /// = 257, sent as "257"; the powers are small enough that the double-to-int cast is exact.
        /// </summary>
        public virtual void SetAutoMask()
        {
            int tmask = 0;
            foreach (var item in _autoMask)
            {
                if (item.MaskEnabled)
                    tmask += (int)Math.Pow(2, item.MaskIndex);
            }
            MuteMask.FieldObject.SetCommandValue(tmask.ToString());

        }

        /// <summary>
        /// Makes the first refresh that gets past the default-value check overwrite the edit flags
        /// with the device's values.
        /// </summary>
        protected bool _firstread = true;

        public virtual void RefreshAutoMask(bool syncMom = false)
        {
            // While the current text still equals the field's default, nothing is decoded and
            // _firstread stays set.
            if (_muteMask.FieldObject.DefaultValue == _muteMask.FieldObject.MomText)
                 return;

            // Without syncMom only the reference flags change, so pending user edits in
            // MaskEnabled survive a refresh.
            if(_firstread) {syncMom = true; _firstread = false;}

            string t1 = _muteMask.FieldObject.MomText;
            string t2 = _muteMask.FieldObject.INITEXT;
            string t3 = _muteMask.FieldObject.FactoryText;
            
            int tm = 0;
            int ti = 0;
            int tf = 0;

            // A failed parse leaves 0, which clears every bit for that source; e.g. tm = 4 sets
            // only PD Alarm (bit 2).
            int.TryParse(t1, out tm);
            int.TryParse(t2, out ti);
            int.TryParse(t3, out tf);
            foreach (var ad in _autoMask)
            {
                if (syncMom)
                {
                    ad.MaskEnabled = HelperClass.BitFromInt32(tm, ad.MaskIndex);
                }
                ad.MaskEnabledMom = HelperClass.BitFromInt32(tm, ad.MaskIndex);
                ad.MaskEnabledIni = HelperClass.BitFromInt32(ti, ad.MaskIndex);
                ad.MaskEnabledFactory = HelperClass.BitFromInt32(tf, ad.MaskIndex);
            }

        }
        /// <summary>
        /// CheckAll and ClearAll change only the edit flags; nothing reaches the device until
        /// SetAutoMask runs.
        /// </summary>
        public virtual void CheckAll()
        { foreach (var ad in _autoMask) { ad.MaskEnabled = true; } }
        public virtual void ClearAll() { foreach (var ad in _autoMask) { ad.MaskEnabled = false; } }
        #endregion automask handling

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            string preTag = _oidPreTag;

            SNMPConfig sc = SNMPConfig.GetConfig(actparameters);

            CommandField cf;
            SNMPField mf;
            SNMPField iniF,factF;

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("AutoShutdownMask").SetID("AUTOMASK"), null, "---");
            // The three OIDs differ only in the column before the final .1 and are passed in the
            // order current, initial, factory; RefreshAutoMask reads them as MomText, INITEXT and
            // FactoryText.
            mf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.6.1", preTag, _rfIndex, _slaveIndex), (byte)65, sc, cf.DisplayName, -1);
            iniF = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.7.1", preTag, _rfIndex, _slaveIndex), (byte)65, sc, cf.DisplayName, -1);
            factF = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.8.1", preTag, _rfIndex, _slaveIndex), (byte)65, sc, cf.DisplayName, -1);

            _muteMask = new SNMPCommandField( cf, mf, iniF, factF);
            _fieldlist.Add(MuteMask);


            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Logical Condition").SetID("LOGICALCOND"), null, "---");
            mf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.9.1", preTag, _rfIndex, _slaveIndex), (byte)2, sc, cf.DisplayName, -1);
            iniF = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.10.1", preTag, _rfIndex, _slaveIndex), (byte)2, sc, cf.DisplayName, -1);
            factF = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.11.1", preTag, _rfIndex, _slaveIndex), (byte)2, sc, cf.DisplayName, -1);

            _logicalCondition = new SNMPCommandField(cf, mf, iniF, factF);
            _fieldlist.Add(LogicalCondition);

            // Both converters act only for subdevices when the text parses as an invariant
            // decimal; AllowDecimalPoint rejects signs, so such input passes through unchanged.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PD Comp. Level").SetFieldValueConverter(
                    (object o, object[] parameters) =>
                    {
                        decimal tmp;
                        if (_isSubdevice && decimal.TryParse(o.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tmp))
                        {
                            double tmp1;
                            tmp1 = Math.Round((double)tmp, 2, MidpointRounding.AwayFromZero);
                            // ToString("0.00") follows the current culture, so a comma separator
                            // is replaced with a dot.
                            return tmp1.ToString("0.00").Replace(",", ".");
                        }
                        return o.ToString();
                    }).SetSendValueConverter((object o, object[] parameters) =>
                    {
                        decimal tmp;
                        if (_isSubdevice && decimal.TryParse(o.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tmp))
                        {
                            // Snaps the value to the nearest whole multiple of the step size, then
                            // rounds to two places, e.g. 1.00 / 0.025882 = 38.64, rounded to 39,
                            // and 39 * 0.025882 = 1.0094, sent as "1.01".
                            return Math.Round(Math.Round((double)(tmp / 0.0258823529411765M), 0) * 0.02588235294117647, 2, MidpointRounding.AwayFromZero).ToString("0.00").Replace(",", ".");
                        }
                        return o.ToString();
                    }).SetUnit("V").SetID("PDCOMPLEVEL"), _deviceparameters);
            
            mf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.5.1.2.1", preTag, _rfIndex, _slaveIndex), (byte)4, sc, cf.DisplayName, -1);
            iniF = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.5.1.3.1", preTag, _rfIndex, _slaveIndex), (byte)4, sc, cf.DisplayName, -1);
            factF = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.5.1.4.1", preTag, _rfIndex, _slaveIndex), (byte)4, sc, cf.DisplayName, -1);

            _pdCompLevel = new SNMPCommandField(cf, mf, iniF, factF);
            _fieldlist.Add(PDCompLevel);

            //autoSHDN monitoring
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Auto Shutdown").SetFieldValueConverter(SlaveBaseParameters.InActiveConverter).SetFieldAlarmConverter(SlaveBaseParameters.ActiveAlarmConverter), _deviceparameters);
            // The state field has only a current OID; GetSNMPFields skips its missing initial and
            // factory objects.
            mf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.30.1.5.1", preTag, _rfIndex, _slaveIndex), (byte)2, sc, cf.DisplayName, -1);
            _autoSHDNState = new SNMPCommandField(cf, mf);
            _fieldlist.Add(AutoSHDNState);


            cf = new CommandField(new CommandFieldConfig().SetDisplayName("PD Monitor.").SetUnit("V").SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter), _deviceparameters);
            mf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.3.13.8.2.0", preTag, _rfIndex, _slaveIndex), (byte)4, sc, cf.DisplayName, -1);
            // A read-only monitored value; its alarm level is set in RefreshAlarms rather than by
            // a converter.
            _pdMonitor = new SNMPCommandField(cf, mf);
            _fieldlist.Add(PDMonitor);
        }

        /// <summary>
        /// Recomputes the mask the same way SetAutoMask does, so unsent edits count as a mismatch
        /// before the base check runs, e.g. edits worth 257 against a device value of "1" return
        /// true.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            int tmask = 0;
            foreach (var item in _autoMask)
            {
                if (item.MaskEnabled)
                    tmask += (int)Math.Pow(2, item.MaskIndex);
            }
            if (tmask.ToString() != MuteMask.FieldObject.MomText)
                return true;
            return base.IsParameterMismatch(checkMode);
        }



        /// <summary>
        /// Applies the index to both the SNMP fields and the mask items so they stay in the same
        /// display group.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
            foreach (var ad in _autoMask)
            {
                ad.DisplayIndex = newindex;
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its current object, followed by its initial and factory objects
        /// when they exist.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> rlist = new List<object>();
            foreach (var item in FieldList)
            {
                rlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    rlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    rlist.Add(item.SNMPObjectFac);
            }
            return rlist;
        }

        /// <summary>
        /// Returns true whatever the individual field syncs report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// The list must hold at least 20 entries, since positions 12 to 15, 18 and 19 are read.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            void DecodeAlarm(int maskIndex, int alarmindex)
            {
                int tmpsev = alarmlist[alarmindex] ? (int)AlarmMask.AlarmClass.Alarm : (int)AlarmMask.AlarmClass.None;

                // Every item with a matching index is updated, so a duplicated index would get the
                // same state.
                _autoMask.Where(x => x.MaskIndex == maskIndex).ToList().ForEach(x => x.AlarmState = tmpsev);
            }

            // Alarm positions 18 and 19 drive the PD bits 0 and 2, and positions 12 to 15 drive
            // the external bits 8 to 11.
            DecodeAlarm(PDMonitorIndex, 18);
            DecodeAlarm(PDAlarmIndex, 19);
            DecodeAlarm(Ext1Index, 12);
            DecodeAlarm(Ext2Index, 13);
            DecodeAlarm(Ext3Index, 14);
            DecodeAlarm(Ext4Index, 15);
            // Position 18 feeds both the PD Monitor item and the monitor field, as level 2 or 0.
            PDMonitor.FieldObject.SetAlarmLevel(alarmlist[18] ? 2 : 0);


        }

        /// <summary>
        /// Ignores both flags and returns only the current objects of the four configurable
        /// settings, including the enable field supplied by the caller.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>{
                LogicalCondition.SNMPObject,
                PDCompLevel.SNMPObject,
                MuteMask.SNMPObject,
                AutoSHDN.SNMPObject,
                };
        }

        /// <summary>
        /// Checks if Parameter on Device is different from Values off
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch()
        {
            // Unlike the overload above, this compares only visible fields' values with their
            // display text and ignores the mask items; later fields cannot clear a mismatch
            // already found.
            bool ismismatch = false;
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    if (item.FieldObject.MomText != item.FieldObject.MomDisplayText && item.FieldObject.ControlVisible == Visibility.Visible)
                        ismismatch = true;
                }
            }
            return ismismatch;
        }

        public override bool IsBlockError()
        {
            // This block never reports a block error.
            return false;
        }

    }
}
