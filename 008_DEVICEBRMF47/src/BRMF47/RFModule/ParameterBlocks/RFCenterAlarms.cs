/*
 * Exposes one RF module's center alarm status and its trap and dry masks as three SNMP fields, and
 * keeps a list of four alarm items that the WPF view binds to. The constructor builds the fields
 * under an OID prefix for the given rf index and then fills the item list. Edits flow from the
 * items to the device: CheckAllAlarms and ClearAllAlarms change item flags, and SetAlarmMask packs
 * them into bitmasks and writes them as command values. Reads flow back: RefreshAlarmMask and
 * GetAlarmStateList decode each field's MomText into per-item bits, gated by the support flags
 * that SetSupportOptions sets.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;
using MelveTro.SNMPChannel;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFCenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Each constant is a bit position in the masks and the status word, so TEMPERATURE maps to
        /// bit value 1 and FWPM (3) maps to 8.
        /// </summary>
        public const int TEMPERATURE = 0;
        public const int LDALARM = 1;
        public const int PDALARM = 2;
        public const int FWPM = 3;
        protected int _rfIndex;
        private CommandField _isTrapSupported;
        private CommandField _isDrySupported;
        private List<AlarmItem> _alarmmask;
        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        /// <summary>
        /// Default subtree that InitFields passes to GenerateOid for every field; the constructor
        /// replaces it when a prefix is given.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFCenterAlarms(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null, string oidPreTag = null)
              : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            // Another device's module subtree (009) where its caller names one.
            _oidPreTag = oidPreTag ?? _oidPreTag;
            // _rfIndex and _oidPreTag must be assigned before this call, because InitFields builds
            // every OID from them.
            InitFields(parameters);
            FillAlarmMask();
        }

        #region "Wpf Bindings"

        public CommandField IsTrapSupported
        {
            get { return _isTrapSupported; }
        }
        public CommandField IsDrySupported
        {
            get { return _isDrySupported; }
        }
        public List<AlarmItem> AlarmMask
        {
            get { return _alarmmask; }
        }
        public SNMPCommandField CenterAlarmMom
        {
            get { return _centeralarmmom; }
        }
        public SNMPCommandField CenterAlarmTrapMask
        {
            get { return _centeralarmtrapmask; }
        }
        public SNMPCommandField CenterAlarmDryMask
        {
            get { return _centeralarmdrymask; }
        }
        #endregion
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("Temperature", TEMPERATURE));
            _alarmmask.Add(new AlarmItem("LD Alarm", LDALARM));
            _alarmmask.Add(new AlarmItem("PD Alarm", PDALARM));
            _alarmmask.Add(new AlarmItem("Forward Power", FWPM));
        }

        /// <summary>
        /// A flag is ORed in, so false leaves each item's current setting alone rather than
        /// clearing it; only item flags change, and nothing reaches the device until SetAlarmMask.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = (checktrap || item.TrapEnable);
                item.DryEnable = (checkdry || item.DryEnable);
            }
        }
        /// <summary>
        /// A true argument forces that flag off on every item, and a false argument keeps the
        /// item's current value.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = (!cleartrap && item.TrapEnable);
                item.DryEnable = (!cleardry && item.DryEnable);
            }
        }
        /// <summary>
        /// Sums 2^AlarmIndex for each enabled item, e.g. trap enabled on Temperature and PD Alarm
        /// gives 1 + 4 = 5. Summing works as a bitwise OR only because FillAlarmMask gives each
        /// item a distinct index.
        /// </summary>
        public void SetAlarmMask()
        {
            int tempTrapMask = 0;
            int tempDryMask = 0;
            foreach (AlarmItem item in _alarmmask)
            {
                if (item.TrapEnable)
                    tempTrapMask += (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable)
                    tempDryMask+= (int)Math.Pow(2, item.AlarmIndex);
            }
            // Both masks are written as decimal strings, even when all flags are off, which writes
            // "0".
            this.CenterAlarmTrapMask.FieldObject.SetCommandValue(tempTrapMask.ToString());
            this.CenterAlarmDryMask.FieldObject.SetCommandValue(tempDryMask.ToString());
        }
        /// <summary>
        /// Without syncMom only the Mom copies are updated, so unsent edits in TrapEnable/DryEnable
        /// survive a refresh; with it, the edit flags are reset to the device values too.
        /// </summary>
        public void RefreshAlarmMask(bool syncMom = false)
        {
            string trapMom = _centeralarmtrapmask.FieldObject.MomText;
            string dryMom = _centeralarmdrymask.FieldObject.MomText;
            int mask = 0;
            int dry = 0;
            // If MomText is not a number, TryParse leaves 0, so every bit reads as false.
            int.TryParse(trapMom, out mask);
            int.TryParse(dryMom, out dry);
            foreach (AlarmItem item in _alarmmask)
            {
                if (syncMom)
                {
                    // Items whose trap or dry support is off always read false here, whatever the
                    // device bit says, so SetSupportOptions should run before this refresh.
                    item.TrapEnable = (item.TrapSupported) ? HelperClass.BitFromInt32(mask, item.AlarmIndex) : false;

                    item.DryEnable = (item.DrySupported) ? HelperClass.BitFromInt32(dry, item.AlarmIndex) : false;
                }

                item.TrapEnableMom = (item.TrapSupported) ? HelperClass.BitFromInt32(mask, item.AlarmIndex) : false;
                item.DryEnableMom = (item.DrySupported) ? HelperClass.BitFromInt32(dry, item.AlarmIndex) : false;
            }
        }

        /// <summary>
        /// The returned list holds all 32 bits of the status value, not just the four item bits.
        /// Each item's AlarmState becomes 2 when its bit is set and 0 otherwise, e.g. a MomText of
        /// "2" sets LD Alarm to 2.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string centerMom = _centeralarmmom.FieldObject.MomText;
            List<bool> centerlist = new List<bool>();
            int centerInt = 0;
            int.TryParse(centerMom, out centerInt);
            for (int i = 0; i < 32; i++)
                centerlist.Add(HelperClass.BitFromInt32(centerInt, i));

            foreach (AlarmItem item in _alarmmask)
            {
                item.AlarmState = (HelperClass.BitFromInt32(centerInt, item.AlarmIndex)) ? 2 : 0;
            }
            return (centerlist);
        }

        /// <summary>
        /// Fields are added to _fieldlist in the order status, trap mask, dry mask;
        /// ChangeDisplayIndex and the other list-based methods use it.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField controlconfigdef = null;
            SNMPField SNMPObjdef = null;
            config = SNMPConfig.GetConfig(actparameters);
            //--------------------------------
            // CenterAlarmMom
            //--------------------------------
            controlconfigdef = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Mom").SetUnit("°C"), _deviceparameters);
            // Each OID is the prefix plus a fixed suffix, handed to GenerateOid together with the
            // prefix and the rf index.
            SNMPObjdef = new SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.3.20.1.0", _oidPreTag, _rfIndex), 2, config, controlconfigdef.DisplayName);
            _centeralarmmom = new SNMPCommandField(controlconfigdef, SNMPObjdef, null, null, null, null);
            _fieldlist.Add(this.CenterAlarmMom);

            //--------------------------------
            // CenterAlarmTrapMask
            //--------------------------------
            controlconfigdef = new CommandField(new CommandFieldConfig().SetDisplayName("Trap Mask").SetUnit(""), _deviceparameters);
            SNMPObjdef = new SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.3.20.3.0", _oidPreTag, _rfIndex), 2, config, controlconfigdef.DisplayName);
            _centeralarmtrapmask = new SNMPCommandField(controlconfigdef, SNMPObjdef, null, null, null, null);
            _fieldlist.Add(this.CenterAlarmTrapMask);

            //--------------------------------
            // CenterAlarmDryMask
            //--------------------------------
            controlconfigdef = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Mask").SetUnit(""), _deviceparameters);
            SNMPObjdef = new SNMPField(HelperClass.GenerateOid("." + _oidPreTag + ".1.3.20.4.0", _oidPreTag, _rfIndex), 2, config, controlconfigdef.DisplayName);
            _centeralarmdrymask = new SNMPCommandField(controlconfigdef, SNMPObjdef, null, null, null, null);
            _fieldlist.Add(this.CenterAlarmDryMask);

            // Visibilities which controls if trap or dry are visible
            _isDrySupported = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            // Both visibility fields start visible and only collapse when SetSupportOptions turns
            // that kind of alarm off.
            _isTrapSupported = new CommandField("", "", "", "", null, "---", Visibility.Visible);
        }

        /// <summary>
        /// Applies the same support flags to every item; existing TrapEnable/DryEnable values are
        /// not cleared here.
        /// </summary>
        public void SetSupportOptions(bool isDrySupported, bool isTrapSupported)
        {
            AlarmMask.ForEach(x => x.DrySupported = isDrySupported);
            AlarmMask.ForEach(x => x.TrapSupported = isTrapSupported);
            _isDrySupported.ControlVisible = isDrySupported ? Visibility.Visible : Visibility.Collapsed;
            _isTrapSupported.ControlVisible = isTrapSupported ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// All three fields receive the same display index; the null check skips the work if the
        /// field list was never built.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// This block never reports a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// This block never reports a block error.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Every primary SNMP object is added, followed by its Ini and Fac objects only when they
        /// are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                list.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    list.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    list.Add(field.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Returns true whatever the individual field syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// With onlyconfig the status field is left out and only the two masks are returned;
        /// superuser is not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();
            if (onlyconfig)
            {
                list.Add(CenterAlarmTrapMask.SNMPObject);
                list.Add(CenterAlarmDryMask.SNMPObject);
            }
            else
            {
                list.Add(CenterAlarmMom.SNMPObject);
                list.Add(CenterAlarmTrapMask.SNMPObject);
                list.Add(CenterAlarmDryMask.SNMPObject);
            }
            return list;
        }
    }
}
