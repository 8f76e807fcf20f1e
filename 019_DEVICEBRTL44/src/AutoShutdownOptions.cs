using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro.SNMPChannel;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Auto Shutdown 設定用List
    /// 個別の情報はAutoShutDownItemクラスに格納する
    /// </summary>
    public class AutoShutdownOptions : DevParamBlock
    {
        /// <summary>
        /// Bit positions in the mute mask value; each item uses its index as the bit number, so
        /// Ext1 is bit 0 (value 1) and Ext4 is bit 3 (value 8).
        /// </summary>
        public static readonly int Ext1Index=0;
        public static readonly int Ext2Index=1;
        public static readonly int Ext3Index=2;
        public static readonly int Ext4Index=3;

        private List<AutoShutDownItem> _autoMask = null;
        private SNMPCommandField _muteMask = null;
        private SNMPCommandField _logicalCondition = null;
        private SNMPCommandField _autoSHDN = null;
        private SNMPCommandField _autoSHDNState = null;
        private SNMPCommandField _moduleSHDN = null;

        /// <summary>
        /// AutoShutdownOptionsクラスのコンストラクタ
        /// </summary>
        /// <param name="parameters">パラメータディクショナリ</param>
        /// <param name="deviceparameters">デバイスパラメータ</param>
        /// <param name="autoSHDNEnable">Auto SHDN Enableフィールド</param>
        public AutoShutdownOptions(Dictionary<string, string> parameters, IParam deviceparameters=null, SNMPCommandField autoSHDNEnable=null)
            : base(parameters, deviceparameters)
        {
            // InitFields creates _muteMask, which SetAutoMask and RefreshAutoMask dereference.
            InitFields(parameters);
            FillAutoMask();
            // AutoSHDN comes from the caller and may be null; it is not in _fieldlist, so
            // SyncData, GetSNMPFields and GetFieldConfig never cover it.
            _autoSHDN = autoSHDNEnable;
        }

        public List<AutoShutDownItem> AutoMask { get => _autoMask; }
        public SNMPCommandField MuteMask { get => _muteMask; }
        public SNMPCommandField LogicalCondition { get => _logicalCondition; }
        public SNMPCommandField AutoSHDN { get => _autoSHDN; }
        public SNMPCommandField AutoSHDNState { get => _autoSHDNState; }
        public SNMPCommandField ModuleSHDN { get => _moduleSHDN; }

        /// <summary>
        /// The item order here is the display order, and each name is tied to its fixed bit index.
        /// </summary>
        private void FillAutoMask()
        {
            _autoMask = new List<AutoShutDownItem>();
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 1", Ext1Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 2", Ext2Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 3", Ext3Index));
            _autoMask.Add(new AutoShutDownItem("Ext. Alarm 4", Ext4Index));
        }

        /// <summary>
        /// Builds the mask from the item flags, adding 2^MaskIndex for each enabled item. For
        /// example, alarms 1 and 3 enabled give 1 + 4 = 5. Math.Pow returns a double, but the cast
        /// is exact for indices 0 to 3.
        /// </summary>
        public void SetAutoMask()
        {
            int muteMaskValueInt = 0;
            foreach (AutoShutDownItem item in _autoMask)
            {
                if (item.MaskEnabled)
                {
                    muteMaskValueInt += (int)Math.Pow(2,item.MaskIndex);
                }
            }

            _muteMask.FieldObject.SetCommandValue(muteMaskValueInt.ToString());
            return ;
        }

        /// <summary>
        /// Splits the current, initial and factory mask values into per-item flags. With syncMom
        /// false, MaskEnabled keeps the user's edits and only the reference flags change; with
        /// true, it is overwritten by the current value.
        /// </summary>
        public void RefreshAutoMask(bool syncMom=false)
        {
            string muteMaskValue = _muteMask.FieldObject.MomText;
            string muteMaskInitial = _muteMask.FieldObject.INITEXT;
            string muteMaskFactory = _muteMask.FieldObject.FactoryText;

            int muteIntMomValue = 0;
            int muteIntInitialValue = 0;
            int muteIntFactoryValue = 0;

            // Text that does not parse, such as the "---" placeholder, leaves 0, so every bit
            // reads as cleared.
            int.TryParse(muteMaskValue, out muteIntMomValue);
            int.TryParse(muteMaskInitial, out muteIntInitialValue);
            int.TryParse(muteMaskFactory, out muteIntFactoryValue);

            foreach (AutoShutDownItem item in _autoMask)
            {
                if (syncMom)
                {
                    item.MaskEnabled = HelperClass.BitFromInt32(muteIntMomValue, item.MaskIndex);
                }

                item.MaskEnabledMom = HelperClass.BitFromInt32(muteIntMomValue, item.MaskIndex);
                item.MaskEnabledIni = HelperClass.BitFromInt32(muteIntInitialValue, item.MaskIndex);
                item.MaskEnabledFactory = HelperClass.BitFromInt32(muteIntFactoryValue, item.MaskIndex);
            }
            return ;
        }

        /// <summary>
        /// Only changes the item flags; SetAutoMask must run to put them into the mute mask.
        /// </summary>
        public void CheckAll()
        {
            foreach (AutoShutDownItem item in _autoMask)
            {
                item.MaskEnabled = true;
            }
            return ;
        }

        public void ClearAll()
        {
            foreach (AutoShutDownItem item in _autoMask)
            {
                item.MaskEnabled = false;
            }
            return ;
        }

        /// <summary>
        /// Each setting has three OIDs, for the current, initial and factory value: .5/.6/.7 for
        /// the mask and .8/.9/.10 for the logical condition.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig configsnmp = null;

            CommandField commandfield = null;
            SNMPChannel.SNMPField fieldsnmp = null;
            SNMPChannel.SNMPField fieldsnmpini = null;
            SNMPChannel.SNMPField fieldsnmpfactory = null;
            string muteMaskValue = String.Empty;
            string logicalCondValue = String.Empty;

            // SNMP Configの生成
            configsnmp = SNMPConfig.GetConfig(actparameters);

            // フィールドの生成
            // Mute Mask
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("AutoShutdownMask")
                .SetID("AUTOMASK"),
                null,
                "---");
            
            // The ID set above is what GetFieldConfig checks to decide whether a field goes into a
            // saved config.
            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.5.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);
            fieldsnmpini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.6.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);
            fieldsnmpfactory = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.7.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);

            _muteMask = new CommonDeviceModules.SNMPCommandField(commandfield, fieldsnmp, fieldsnmpini, fieldsnmpfactory);
            
            _fieldlist.Add(MuteMask);

            // Logical Condition
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Logical Shutdown Condition")
                .SetID("LOGICALCOND"),
                null,
                "---");

            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.8.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);
            fieldsnmpini = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.9.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);
            fieldsnmpfactory = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.10.1", Lextm.SharpSnmpLib.SnmpType.Integer32, configsnmp, commandfield.DisplayName);

            _logicalCondition = new SNMPCommandField(commandfield, fieldsnmp, fieldsnmpini, fieldsnmpfactory);
            _fieldlist.Add(LogicalCondition);

            // Current AutoSHDN Enable State
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Auto SHDN State")
                .SetFieldAlarmConverter(TetraDigitOffAirParameterBase.ActiveAlarmConverter)
                .SetFieldValueConverter(TetraDigitOffAirParameterBase.InActiveConverter),
                _deviceparameters,
                "---");

            // A single-OID status field with no initial or factory object, and no ID set.
            fieldsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.41.0", Lextm.SharpSnmpLib.SnmpType.OctetString, configsnmp, commandfield.DisplayName);

            _autoSHDNState = new SNMPCommandField(commandfield, fieldsnmp);
            _fieldlist.Add(AutoSHDNState);

            // Module SHDN (shown in factory mode by CoreBRTL44, as 018's copy): the device object
            // it reads is not in the repository, so it has no SNMP object, stays out of the field
            // list and keeps its "---" text.
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Module SHDN"),
                _deviceparameters,
                "---");
            _moduleSHDN = new SNMPCommandField(commandfield, null);

            return;
        }

        /// <summary>
        /// The alarm items are not SNMP fields, so they get the index separately.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var f in _fieldlist)
                {
                    f.FieldObject.DisplayIndex = newindex;
                }
            }
            foreach (var f in _autoMask)
            {
                f.DisplayIndex = newindex;
            }
            return;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Lists each field's current object, then its initial and factory objects where present.
        /// For this block that is 3 + 3 + 1 = 7 objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldslist = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                fieldslist.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null)
                {
                    fieldslist.Add(f.SNMPObjectIni);
                }
                if (f.SNMPObjectFac != null)
                {
                    fieldslist.Add(f.SNMPObjectFac);
                }
            }
            return fieldslist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues(autorefresh,forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// alarmlist needs at least four entries, and entries 0 to 3 map to Ext1 to Ext4. An active
        /// alarm gives AlarmState 2 and an inactive one 0. A shorter list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            void DecodeAlarm(int maskIndex,int alarmindex)
            {
                int alarmState = alarmlist[alarmindex]?2:0;

                _autoMask.Where(x=>x.MaskIndex==maskIndex)
                    .ToList()
                    .ForEach(x => x.AlarmState = alarmState);                
            }

            DecodeAlarm(Ext1Index, 0);
            DecodeAlarm(Ext2Index, 1);
            DecodeAlarm(Ext3Index, 2);
            DecodeAlarm(Ext4Index, 3);
        }

        /// <summary>
        /// Only the current-value object of a field with a non-empty ID is included; the initial
        /// and factory objects and both parameters are not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> configfieldlist = new List<object>();
            foreach (SNMPCommandField f in this.FieldList)
            {
                if (f.FieldObject.ID != string.Empty)
                {
                    configfieldlist.Add(f.SNMPObject);
                }
            }
            return configfieldlist;
        }
    }
}
