/*
 * Models the auto-shutdown settings for one RF/slave position of the device as a DevParamBlock.
 * The constructor builds three SNMP-backed settings: a mute mask, a logical condition and a PD
 * compensation level, each with live, ini and factory objects. It also builds a read-only shutdown
 * state, then fills six AutoShutDownItem entries, one per bit of the mute mask. The mask value and
 * the items stay in step only through explicit calls: RefreshAutoMask splits the read mask into
 * item flags, and SetAutoMask packs the edited flags back into the mute-mask field. RefreshAlarms
 * marks the items from a shared alarm list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EllaNix;
using CommonDeviceModules; 
using MelveTro;
using System.Globalization;
using CommonHelpers;
namespace DEVICE_BRDF38
{
    /// <summary>
    /// AutoShutdown params
    /// </summary>
    public class AutoShutdownOptions : DevParamBlock

    {
        #region -- Constructor ----------------------------------------------------------

        /// <summary>
        /// Constructor AutoShutdownOptions
        /// </summary>
        public AutoShutdownOptions(Dictionary<string, string> parameters, IParam deviceparameters = null, SNMPCommandField autoSHDNEnable = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            // The indices must be stored before InitFields runs, because every OID is generated
            // from them.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // The enable field is supplied by the caller, not built here, and is not added to
            // _fieldlist, so SyncData, GetSNMPFields and IsParameterMismatch never reach it.
            _autoSHDN = autoSHDNEnable;
            //Init SNMPFields
            InitFields(parameters);
           
            // Runs after InitFields; ChangeDisplayIndex and the mask methods read _autoMask
            // without a null check, so they rely on this list being filled here.
            FillAutoMask();
        }

        #endregion

        #region --- Private Members -----------------------------------------

        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// One item per mute-mask bit; each item keeps its edited flag plus the flags read from the
        /// live, ini and factory values.
        /// </summary>
        private List<AutoShutDownItem> _autoMask;
        private SNMPCommandField _muteMask;
        private SNMPCommandField _pdCompLevel;
        private SNMPCommandField _logicalCondition;
        private SNMPCommandField _autoSHDN;
        private SNMPCommandField _autoSHDNState;

        /// <summary>
        /// Passed with _rfIndex and _slaveIndex to HelperClass.GenerateOid for every field's OID.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        /// <summary>
        /// These are bit positions in the mute-mask value, not list positions: PDMonitorIndex 0
        /// weighs 1, PDAlarmIndex 2 weighs 4, and Ext1Index to Ext4Index (8 to 11) weigh 256, 512,
        /// 1024 and 2048.
        /// </summary>
        public static readonly int PDMonitorIndex = 0;
        public static readonly int PDAlarmIndex = 2;
        public static readonly int Ext1Index = 8;
        public static readonly int Ext2Index = 9;
        public static readonly int Ext3Index = 10;
        public static readonly int Ext4Index = 11;

        #endregion

        #region --- Public Properties ---------------------------------------

        public List<AutoShutDownItem> AutoMask
        {
            get { return _autoMask; }
        }

        public SNMPCommandField MuteMask
        {
            get { return _muteMask; }
        }

        public SNMPCommandField PDCompLevel
        {
            get { return _pdCompLevel; }
        }

        public SNMPCommandField LogicalCondition
        {
            get { return _logicalCondition; }
        }

        public SNMPCommandField AutoSHDN
        {
            get { return _autoSHDN; }
        }

        public SNMPCommandField AutoSHDNState
        {
            get { return _autoSHDNState; }
        }

        #endregion

        #region --- Private methods ------------------------------------------
        /// <summary>
        /// The order here sets the order of AutoMask for display; each item's MaskIndex ties it to
        /// its bit, so the order does not change the packed value.
        /// </summary>
        private void FillAutoMask()
        {
            _autoMask = new List<AutoShutDownItem>();
            _autoMask.Add(new AutoShutDownItem("PD Monitor", PDMonitorIndex));
            _autoMask.Add(new AutoShutDownItem("PD Alarm", PDAlarmIndex));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 1", Ext1Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 2", Ext2Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 3", Ext3Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 4", Ext4Index));
                                 
        }
        #endregion

        #region --- Public methods ------------------------------------------
        /// <summary>
        /// Packs the edited flags into one integer and writes it as text to the mute-mask field.
        /// For example, PD Monitor and Ext. Alarm 1 enabled give 1 + 256 = 257. Only MaskEnabled is
        /// read, so changes from CheckAll or ClearAll reach the field only through this call.
        /// </summary>
        public void SetAutoMask()
        {
            int value = 0;

            foreach (var info in _autoMask)
            {
                if (info.MaskEnabled)
                    value += (int)Math.Pow(2, info.MaskIndex);

            }

            // The write goes through the property, so InitFields must already have built
            // _muteMask.
            MuteMask.FieldObject.SetCommandValue(value.ToString());
        }

        /// <summary>
        /// Splits the mute mask's live, ini and factory texts into per-item bits. A text that fails
        /// to parse leaves its value at 0, so every flag from that source reads false.
        /// </summary>
        public void RefreshAutoMask(bool syncMom = false)
        {
            string elemid = _muteMask.FieldObject.MomText;
            string inivalue = _muteMask.FieldObject.INITEXT;
            string factValue = _muteMask.FieldObject.FactoryText;
            int tempvalue = 0;
            int tempinivalue = 0;
            int tempfactvalue = 0;

            int.TryParse(elemid, out tempvalue);
            int.TryParse(inivalue, out tempinivalue);
            int.TryParse(factValue, out tempfactvalue);


            foreach (var info in _autoMask)
            {
                // Only with syncMom does the edited flag follow the read value. Otherwise, unsent
                // edits in MaskEnabled are kept while the Mom, Ini and Factory flags are still
                // refreshed.
                if (syncMom)
                    info.MaskEnabled = HelperClass.BitFromInt32(tempvalue, info.MaskIndex);
                info.MaskEnabledMom = HelperClass.BitFromInt32(tempvalue, info.MaskIndex);
                info.MaskEnabledIni = HelperClass.BitFromInt32(tempinivalue, info.MaskIndex);
                info.MaskEnabledFactory = HelperClass.BitFromInt32(tempfactvalue, info.MaskIndex);
            }
        }

        /// <summary>
        /// Changes only the edited flags; call SetAutoMask to push the result to the field.
        /// </summary>
        public void CheckAll()
        {
            foreach(var info in _autoMask)
            {
                info.MaskEnabled = true;
            }
        }

        public void ClearAll()
        {
            foreach (var info in _autoMask)
            {
                info.MaskEnabled = false;
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Send-value converter for the PD compensation level. It adds 0.0010 to the entered
            // number, truncates it to a whole multiple of the step 0.0392156862745098, adds 0.0005
            // and rounds to three decimals. Example: "1.0" gives 1.001 / step = 25.52, truncated
            // to 25; 25 × step = 0.98039, plus 0.0005 is 0.98089, which rounds to "0.981".
            object SendPdLevel(object value, object[] parameters)
            {
                decimal dec;
                // AllowDecimalPoint with the invariant culture accepts only unsigned text with a
                // dot, so a minus sign, a comma or surrounding spaces make parsing fail and the
                // value is returned as given.
                if(decimal.TryParse(value.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dec))
                {
                    // ToString("0.000") follows the current culture, so Replace turns a decimal
                    // comma back into a dot.
                    return (Math.Round(((int)((dec + 0.0010m) / 0.0392156862745098m)) * 0.0392156862745098 + 0.0005, 3, MidpointRounding.AwayFromZero)).ToString("0.000").Replace(",", ".");
                }

                //Nem hibajelzés
                return value.ToString();
            }

            //AutoShutDDownMask _muteMask
            //LogicalShutDownCondition _logicalCondition
            //PDCompLevel _pdCompLevel

            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig cfgSNMP = null;
            CommandField deviceinfo = null;
            SNMPChannel.SNMPField SNMPField = null;
            SNMPChannel.SNMPField SNMPObjectIni = null;
            SNMPChannel.SNMPField SNMPObjectFac = null;
            string ioid = string.Empty;
            string rfinst = string.Empty;

            // One SNMP configuration, built from the incoming parameters, is shared by every SNMP
            // object in this block.
            cfgSNMP = SNMPConfig.GetConfig(actparameters);


            // The mask and logical condition fields pass null where the PD level and state fields
            // pass _deviceparameters.
            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("AutoShutdownMask")
               .SetID("AUTOMASK")
               , null, "---")
            {
            };

            // The mute mask gets a live, an ini and a factory object, all with the same second
            // argument; RefreshAutoMask later reads their texts through the field object.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.6.1", _oidPreTag, _rfIndex, _slaveIndex),
            65,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );


            SNMPObjectIni = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.7.1", _oidPreTag, _rfIndex, _slaveIndex),
            65,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            SNMPObjectFac = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.8.1", _oidPreTag, _rfIndex, _slaveIndex),
            65,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );



            // Each finished field is added to _fieldlist, which ChangeDisplayIndex and
            // IsParameterMismatch walk.
            _muteMask = new SNMPCommandField(deviceinfo, SNMPField, SNMPObjectIni, SNMPObjectFac);
            _fieldlist.Add(MuteMask);


            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("Logical Shutdown Condition")
               .SetID("LOGICALCOND")
               , null, "---")
            {
            };

            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.9.1", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );


            SNMPObjectIni = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.10.1", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            SNMPObjectFac = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.11.1", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );



            _logicalCondition = new SNMPCommandField(deviceinfo, SNMPField, SNMPObjectIni, SNMPObjectFac);
            _fieldlist.Add(LogicalCondition);


            //--------------------

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("PD Comp. Level")
               .SetSendValueConverter(SendPdLevel)
               .SetUnit("V")
               .SetID("PDCOMPLEVEL")
               , _deviceparameters, "---")
            {
            };

            // Values sent for this field pass through SendPdLevel first, and the field shows the
            // unit V.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.5.1.2.1", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );


            SNMPObjectIni = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.5.1.3.1", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            SNMPObjectFac = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.5.1.4.1", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );



            _pdCompLevel = new SNMPCommandField(deviceinfo, SNMPField, SNMPObjectIni, SNMPObjectFac);
            _fieldlist.Add(PDCompLevel);


            //------------------

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("Auto Shutdown")
               .SetFieldValueConverter(BRDFBaseParameters.InActiveConverter)
               .SetFieldAlarmConverter(BRDFBaseParameters.ActiveAlarmConverter)
               , _deviceparameters, "---")
            {
            };

            // The shutdown state has only a live object. Its displayed value and alarm come from
            // the two BRDFBaseParameters converters set above.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.5.1", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _autoSHDNState = new SNMPCommandField(deviceinfo, SNMPField);
            _fieldlist.Add(AutoSHDNState);



        }




        /// <summary>
        /// Applies one display index to every field and every mask item so they show together; only
        /// _fieldlist is null-checked.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if(_fieldlist != null)
            {
                foreach(var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }

            foreach(var autofield in _autoMask)
            {
                autofield.DisplayIndex = newindex;
            }
            
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its live object, followed by its ini and factory objects where
        /// they exist.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (var item in FieldList)
            {
                list.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    list.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    list.Add(item.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Sync fields with Device(RF)
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {

            // Each field syncs on its own with the caller's flags, and true is returned without
            // checking them.
            foreach (var parameter in FieldList)
            {
                parameter.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Sets each mask item's AlarmState from the shared alarm list: PD Monitor and PD Alarm
        /// both follow entry 30, and Ext. Alarm 1 to 4 follow entries 25 to 28. The list must hold
        /// at least 31 entries, or indexing throws.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            void DecodeAlarm(int maskIndex, int alarmindex)
            {
                int alarmState = alarmlist[alarmindex] == true ? (int) AlarmState.alarm : (int) AlarmState.inactive;
                // Every item with the matching MaskIndex is updated, so an index with no item
                // changes nothing.
                _autoMask.Where(x => x.MaskIndex == maskIndex).ToList().ForEach(x => x.AlarmState = alarmState);
            }

            DecodeAlarm(PDMonitorIndex, 30);
            DecodeAlarm(PDAlarmIndex, 30);
            DecodeAlarm(Ext1Index, 25);
            DecodeAlarm(Ext2Index, 26);
            DecodeAlarm(Ext3Index, 27);
            DecodeAlarm(Ext4Index, 28);
        }

        /// <summary>
        /// Both arguments are ignored; only the live objects of the logical condition, PD level and
        /// mute mask are returned, leaving out the shutdown state.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>()
            {
                LogicalCondition.SNMPObject,
                PDCompLevel.SNMPObject,
                MuteMask.SNMPObject              
            };
        }

        /// <summary>
        /// True if any visible field's MomText differs from its MomDisplayText. The loop checks
        /// every field rather than stopping at the first hit, with the same result.
        /// </summary>
        public bool IsParameterMismatch()
        {
            bool result = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This block always reports no block error, whatever its field states.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }


        #endregion



    }
}
