/*
 * Holds a device's alarm configuration as three groups of alarm items (a center group and two DKF
 * groups, up and down) and converts between those items and integer SNMP fields. InitFields builds
 * ten Integer32 fields: for each group a status (Mom) field, a trap mask and a dry mask, plus a
 * dry contact polarity field for the center group. These go into _fieldlist, which SyncData,
 * GetSNMPFields and GetFieldConfig walk in insertion order. RefreshAlarmMask and GetAlarmStateList
 * parse the fields' MomText and spread its bits over the items by AlarmIndex. SetAlarmMask folds
 * the items' TrapEnable and DryEnable flags back into integers and hands them to SetCommandValue.
 * The constructor runs InitFields and then FillAlarmMask, and every other method expects both the
 * lists and the fields to exist.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using MelveTro;
using Lextm.SharpSnmpLib;
using CommonHelpers;
using EllaNix;
using static CommonDeviceModules.AlarmMask;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// Overrides DevParamBlock's field-list, sync, mismatch and translation hooks. The item lists
    /// are built once per instance and then changed in place by the enable, refresh and state
    /// methods.
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions in the center group's integers. Each item's AlarmIndex is the exponent
        /// SetAlarmMask uses (2^index) and the bit that RefreshAlarmMask and GetAlarmStateList
        /// test. The values run from 0 to 30 with gaps, so the largest contribution, 2^30 for
        /// HISTORYFULL, still fits a positive int.
        /// </summary>
        public const int EXT1 = 0;
        public const int EXT2 = 1;
        public const int EXT3 = 2;
        public const int EXT4 = 3;
        public const int TAMPER = 4;
        public const int SUPPLYVOLTAGE = 5;
        public const int SUPPLYCURRENT = 6;
        public const int FANERROR = 7;
        public const int MODEM = 8;
        public const int HLOWPOWER = 9;
        public const int LSUPPLYVOLTAGE = 10;
        public const int HSUPPLYVOLTAGE = 11;
        public const int LSAWCURRENT = 12;
        public const int HSAWCURRENT = 13;
        public const int LPAMCURRENT = 14;
        public const int HPAMCURRENT = 15;
        public const int LOVERDRIVEOVER30 = 16;
        public const int HOVERDRIVEOVER30 = 17;
        public const int HOVERPOWER = 19;
        public const int HVSWR = 21;
        public const int LTEMP = 22;
        public const int HTEMP = 23;
        public const int LSYNT = 24;
        public const int HSYNT = 25;
        public const int LOVERDRIVE = 26;
        public const int HOVERDRIVE = 27;
        public const int LOWBATTERY = 28;
        public const int LOWMAINSUPPLY = 29;
        public const int HISTORYFULL = 30;

        /// <summary>
        /// Bit positions shared by the DKF up and down groups. Both lists reuse the same numbers,
        /// but each list is encoded into and decoded from its own mask fields, so the shared
        /// numbers never meet in one integer. DKFBANDLOWPOWER sits at 12, between channel 8 and
        /// channel 9.
        /// </summary>
        public const int DKFCURRENT = 0;
        public const int DKFTEMPERATURE = 1;
        public const int DKFOVERDRIVE = 2;
        public const int DKFFPGAERROR = 3;
        public const int DKFCHLOWPOWER1 = 4;
        public const int DKFCHLOWPOWER2 = 5;
        public const int DKFCHLOWPOWER3 = 6;
        public const int DKFCHLOWPOWER4 = 7;
        public const int DKFCHLOWPOWER5 = 8;
        public const int DKFCHLOWPOWER6 = 9;
        public const int DKFCHLOWPOWER7 = 10;
        public const int DKFCHLOWPOWER8 = 11;
        public const int DKFBANDLOWPOWER = 12;
        public const int DKFCHLOWPOWER9 = 13;
        public const int DKFCHLOWPOWER10 = 14;

        /// <summary>
        /// SetSupportOptions sets this field's ControlVisible to Collapsed when dry contacts are
        /// not supported and to Visible when they are.
        /// </summary>
        private CommonHelpers.CommandField _isDrySupported;

        /// <summary>
        /// Center group: the item list plus its status, trap mask, dry mask and polarity fields.
        /// All of them stay null until the constructor's InitFields and FillAlarmMask calls assign
        /// them.
        /// </summary>
        private List<AlarmItem> _alarmmask = null;
        private SNMPCommandField _centeralarmmom = null;
        private SNMPCommandField _centeralarmtrapmask = null;
        private SNMPCommandField _centeralarmdrymask = null;
        private SNMPCommandField _centeralarmdrypolarity = null;

        /// <summary>
        /// DKF up group; unlike the center group it has no polarity field.
        /// </summary>
        private List<AlarmItem> _dkfupmask = null;
        private SNMPCommandField _dkfupalarmmom = null;
        private SNMPCommandField _dkfuptrapmask = null;
        private SNMPCommandField _dkfupdrymask = null;

        /// <summary>
        /// DKF down group, laid out like the up group but with a longer item list that adds
        /// per-channel and band low power alarms.
        /// </summary>
        private List<AlarmItem> _dkfdownmask = null;
        private SNMPCommandField _dkfdownalarmmom = null;
        private SNMPCommandField _dkfdowntrapmask = null;
        private SNMPCommandField _dkfdowndrymask = null;
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The base constructor has already run with the same arguments; InitFields then
            // creates the SNMP fields, and FillAlarmMask creates the item lists.
            InitFields(parameters);
            FillAlarmMask();

        }


        public CommonHelpers.CommandField IsDrySupported
        {
            get
            {
                return _isDrySupported;
            }
        }

        /// <summary>
        /// These getters hand out the live lists and fields themselves. A caller that flips
        /// TrapEnable or DryEnable on an item from these lists therefore changes what the next
        /// SetAlarmMask writes.
        /// </summary>
        public List<AlarmItem> AlarmMask
        {
            get
            {
                return _alarmmask;
            }
        }
        public SNMPCommandField CenterAlarmMom
        {
            get
            {
                return _centeralarmmom;
            }
        }
        public SNMPCommandField CenterAlarmTrapMask
        {
            get
            {
                return _centeralarmtrapmask;
            }
        }
        public SNMPCommandField CenterAlarmDryMask
        {
            get
            {
                return _centeralarmdrymask;
            }
        }

        public SNMPCommandField CenterAlarmDryPolarity
        {
            get
            {
                return _centeralarmdrypolarity;
            }
        }

        public List<AlarmItem> DKFUpMask
        {
            get
            {
                return _dkfupmask;
            }
        }
        public SNMPCommandField DKFUpAlarmMom
        {
            get
            {
                return _dkfupalarmmom;
            }
        }
        public SNMPCommandField DKFUpTrapMask
        {
            get
            {
                return _dkfuptrapmask;
            }
        }
        public SNMPCommandField DKFUpDryMask
        {
            get
            {
                return _dkfupdrymask;
            }
        }

        public List<AlarmItem> DKFDownMask
        {
            get
            {
                return _dkfdownmask;
            }
        }
        public SNMPCommandField DKFDownAlarmMom
        {
            get
            {
                return _dkfdownalarmmom;
            }
        }
        public SNMPCommandField DKFDownTrapMask
        {
            get
            {
                return _dkfdowntrapmask;
            }
        }
        public SNMPCommandField DKFDownDryMask
        {
            get
            {
                return _dkfdowndrymask;
            }
        }

        /// <summary>
        /// Builds the three item lists from fixed data. Each AlarmItem gets a display name, its bit
        /// index from the constants above, and further strings that serve as its names and
        /// translation keys, which TranslateFields later reads through NameID, TrapID and DryID.
        /// The order of entries does not affect encoding, which goes by AlarmIndex alone.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem(@"External Alarm 1", EXT1, @"ExtAlarm1", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"External Alarm 2", EXT2, @"ExtAlarm2", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"External Alarm 3", EXT3, @"ExtAlarm3", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"External Alarm 4", EXT4, @"ExtAlarm4", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Tamper", TAMPER, @"Tamper", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Supply Voltage", SUPPLYVOLTAGE, @"SupplyVoltageAI", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Supply Current", SUPPLYCURRENT, @"SupplyCurernt", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Fan Error", FANERROR, @"FanError", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Low Power", HLOWPOWER, @"DownlinkLowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink Supply Voltage", LSUPPLYVOLTAGE, @"UplinkSupplyVoltage", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Supply Voltage", HSUPPLYVOLTAGE, @"DownlinkSupplyVoltage", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink SAW Current", LSAWCURRENT, @"UplinkSAWCurent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink SAW Current", HSAWCURRENT, @"DownlinkSAWCurent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink Module PAM Current", LPAMCURRENT, @"UplinkPAMCurent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Module PAM Current", HPAMCURRENT, @"DownlinkPAMCurent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink Overdrive (over 30 min)", LOVERDRIVEOVER30, @"UplinkOverdrive", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Overdrive (over 30 min)", HOVERDRIVEOVER30, @"DownlinkOverdrive", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Overpower", HOVERPOWER, @"DownlinkOverpower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink VSWR", HVSWR, @"DownlinkVSWR", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink Temperature", LTEMP, @"UplinkTemperature", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Temperature", HTEMP, @"DownlinkTemperature", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Uplink Synthesizer", LSYNT, @"UplinkSynthesizer", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Downlink Synthesizer", HSYNT, @"DownlinkSynthesizer", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Low Battery Voltage", LOWBATTERY, @"LowBatteryVoltage", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"Low Main Supply Voltage", LOWMAINSUPPLY, @"LowMainSupplyVoltage", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _alarmmask.Add(new AlarmItem(@"History Full", HISTORYFULL, @"HistoryFull", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));

            // The up group defines only bits 0 to 3, so masks built from it never set a higher
            // bit.
            _dkfupmask = new List<AlarmItem>();
            _dkfupmask.Add(new AlarmItem(@"Uplink SDR Current", DKFCURRENT, @"ULSDRCurrent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfupmask.Add(new AlarmItem(@"Uplink SDR Temperature", DKFTEMPERATURE, @"ULSDRTemperature", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfupmask.Add(new AlarmItem(@"Uplink SDR Overdrive", DKFOVERDRIVE, @"ULSDROverdrive", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfupmask.Add(new AlarmItem(@"Uplink SDR FPGA Error", DKFFPGAERROR, @"ULSDRFPGAError", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));

            // Channel entries are listed 1 to 10 with band low power last, while the band bit (12)
            // lies between channels 8 and 9. The bit, not the position in the list, decides
            // encoding.
            _dkfdownmask = new List<AlarmItem>();
            _dkfdownmask.Add(new AlarmItem(@"Downlink SDR Current", DKFCURRENT, @"DLSDRCurrent", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Downlink SDR Temperature", DKFTEMPERATURE, @"DLSDRTemperature", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Downlink SDR Overdrive", DKFOVERDRIVE, @"DLSDROverdrive", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Downlink SDR FPGA Error", DKFFPGAERROR, @"DLSDRFPGAError", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel1 Low Power", DKFCHLOWPOWER1, @"Channel1LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel2 Low Power", DKFCHLOWPOWER2, @"Channel2LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel3 Low Power", DKFCHLOWPOWER3, @"Channel3LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel4 Low Power", DKFCHLOWPOWER4, @"Channel4LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel5 Low Power", DKFCHLOWPOWER5, @"Channel5LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel6 Low Power", DKFCHLOWPOWER6, @"Channel6LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel7 Low Power", DKFCHLOWPOWER7, @"Channel7LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel8 Low Power", DKFCHLOWPOWER8, @"Channel8LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel9 Low Power", DKFCHLOWPOWER9, @"Channel9LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Channel10 Low Power", DKFCHLOWPOWER10, @"Channel10LowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));
            _dkfdownmask.Add(new AlarmItem(@"Band Low Power", DKFBANDLOWPOWER, @"BandLowPower", @"Trap", @"Dry Contact", @"Trap", @"DryContact"));

        }

        /// <summary>
        /// Reports a mismatch only for the dry contact polarity field: it returns true when that
        /// field's MomText differs from its MomDisplayText. No other field, including the masks, is
        /// compared.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool retVal = false;

            List<SNMPCommandField> polaritylist = new List<SNMPCommandField>() { CenterAlarmDryPolarity };

            if (polaritylist != null)
            {
                foreach (SNMPCommandField field in polaritylist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Only turns flags on. A flag becomes true when the matching argument is true and
        /// otherwise keeps its current value, so a false argument never clears anything. With the
        /// defaults, every TrapEnable in all three lists becomes true and DryEnable is left as it
        /// was. Changes stay in memory until SetAlarmMask encodes them.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (AlarmItem val in _alarmmask)
            {
                val.TrapEnable = checktrap || val.TrapEnable;
                val.DryEnable = checkdry || val.DryEnable;
            }

            foreach (AlarmItem val in _dkfupmask)
            {
                val.TrapEnable = checktrap || val.TrapEnable;
                val.DryEnable = checkdry || val.DryEnable;
            }

            foreach (AlarmItem val in _dkfdownmask)
            {
                val.TrapEnable = checktrap || val.TrapEnable;
                val.DryEnable = checkdry || val.DryEnable;
            }

        }

        /// <summary>
        /// Counterpart of CheckAllAlarms that only turns flags off. With the defaults, both flags
        /// are cleared on every item in all three lists; passing false leaves that flag untouched.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem val in _alarmmask)
            {
                val.TrapEnable = cleartrap ? false : val.TrapEnable;
                val.DryEnable = cleardry ? false : val.DryEnable;
            }
            foreach (AlarmItem val in _dkfupmask)
            {
                val.TrapEnable = cleartrap ? false : val.TrapEnable;
                val.DryEnable = cleardry ? false : val.DryEnable;
            }
            foreach (AlarmItem val in _dkfdownmask)
            {
                val.TrapEnable = cleartrap ? false : val.TrapEnable;
                val.DryEnable = cleardry ? false : val.DryEnable;
            }
        }

        /// <summary>
        /// Encodes each group's flags into two integers and passes their decimal text to that
        /// group's trap and dry mask fields; the polarity field is not touched. Each enabled item
        /// adds 2^AlarmIndex, and since no index repeats within a list, the sum equals a bitwise
        /// OR. Example: with only External Alarm 1 (index 0) and Tamper (index 4) trap-enabled,
        /// trapval is 1 + 16 = 17, and "17" goes to the center trap mask.
        /// </summary>
        public void SetAlarmMask()
        {
            int trapval = 0;
            int dryval = 0;
            foreach (AlarmItem item in _alarmmask)
            {
                // Math.Pow returns a double; the cast back to int is exact for every index used
                // here, the highest being 30.
                if (item.TrapEnable)
                    trapval += (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable)
                    dryval += (int)Math.Pow(2, item.AlarmIndex);
            }
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapval.ToString());

            CenterAlarmDryMask.FieldObject.SetCommandValue(dryval.ToString());
                        
            // Both totals are reset before each group so that one group's bits never carry into
            // the next group's masks.
            trapval = 0;
            dryval = 0;
            foreach (AlarmItem item in _dkfupmask)
            {
                if (item.TrapEnable)
                    trapval += (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable)
                    dryval += (int)Math.Pow(2, item.AlarmIndex);
            }
            DKFUpTrapMask.FieldObject.SetCommandValue(trapval.ToString());

            DKFUpDryMask.FieldObject.SetCommandValue(dryval.ToString());

            trapval = 0;
            dryval = 0;
            foreach (AlarmItem item in _dkfdownmask)
            {
                if (item.TrapEnable)
                    trapval += (int)Math.Pow(2, item.AlarmIndex);
                if (item.DryEnable)
                    dryval += (int)Math.Pow(2, item.AlarmIndex);
            }
            DKFDownTrapMask.FieldObject.SetCommandValue(trapval.ToString());

            DKFDownDryMask.FieldObject.SetCommandValue(dryval.ToString());
        }

        /// <summary>
        /// Reverses SetAlarmMask. It parses each group's trap and dry mask MomText and sets every
        /// item's TrapEnable and DryEnable from BitFromInt32 at its AlarmIndex. Every flag is
        /// overwritten, so flag edits not yet passed on by SetAlarmMask are replaced.
        /// </summary>
        public void RefreshAlarmMask()
        {
            string trapval = _centeralarmtrapmask.FieldObject.MomText;
            string dryval = _centeralarmdrymask.FieldObject.MomText;
            int itrapval = 0;
            int idryval = 0;
            // TryParse yields 0 when the text is null, empty or not an integer, so an unreadable
            // mask clears every flag of that group instead of throwing. The return value is not
            // checked.
            int.TryParse(trapval, out itrapval);
            int.TryParse(dryval, out idryval);
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = CommonHelpers.HelperClass.BitFromInt32(itrapval, item.AlarmIndex);
                item.DryEnable = CommonHelpers.HelperClass.BitFromInt32(idryval, item.AlarmIndex);
            }
            // Each group reads its own pair of mask fields; the up and down groups share bit
            // numbers but not fields.
            itrapval = 0;
            trapval = _dkfuptrapmask.FieldObject.MomText;
            int.TryParse(trapval, out itrapval);
            idryval = 0;
            int.TryParse(_dkfupdrymask.FieldObject.MomText, out idryval);
            foreach (AlarmItem item in _dkfupmask)
            {
                item.TrapEnable = CommonHelpers.HelperClass.BitFromInt32(itrapval, item.AlarmIndex);
                item.DryEnable = CommonHelpers.HelperClass.BitFromInt32(idryval, item.AlarmIndex);
            }

            itrapval = 0;
            trapval = _dkfdowntrapmask.FieldObject.MomText;
            int.TryParse(trapval, out itrapval);
            idryval = 0;
            int.TryParse(_dkfdowndrymask.FieldObject.MomText, out idryval);
            foreach (AlarmItem item in _dkfdownmask)
            {
                item.TrapEnable = CommonHelpers.HelperClass.BitFromInt32(itrapval, item.AlarmIndex);
                item.DryEnable = CommonHelpers.HelperClass.BitFromInt32(idryval, item.AlarmIndex);
            }

        }

        /// <summary>
        /// Creates the ten SNMP fields and records them in _fieldlist in the order that SyncData,
        /// GetSNMPFields and GetFieldConfig later follow. Each field pairs a CommandField (a
        /// display name and, for some, an ID) with an Integer32 SNMPField on its own OID. All of
        /// them share the SNMPConfig taken from actparameters. Only the mask and polarity fields
        /// are given an ID through SetID, which GetFieldConfig uses to select fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // An otherwise empty command field whose only use in this class is the ControlVisible
            // flag set by SetSupportOptions.
            _isDrySupported = new CommonHelpers.CommandField("", "", "", "", null, @"---", System.Windows.Visibility.Visible);
            // A new list is created on each call, so fields from an earlier call are not carried
            // over.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommonHelpers.CommandField cf = null;
            SNMPChannel.SNMPField snmpf = null;
            config = SNMPConfig.GetConfig(actparameters);


            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"CenterAlarms"), null, @"---");
            // Apart from the OID and display name, every field here is built with the same type
            // and numeric arguments.
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _centeralarmmom = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmMom);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"CenterAlarms Trap Mask").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _centeralarmtrapmask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmTrapMask);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFUpAlarms"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.1.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfupalarmmom = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFUpAlarmMom);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFUpTrapMask").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.10.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfuptrapmask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFUpTrapMask);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFUpDryMask").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.15.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfupdrymask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFUpDryMask);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFDownAlarms"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.1.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfdownalarmmom = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFDownAlarmMom);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFDownTrapMask").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.10.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfdowntrapmask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFDownTrapMask);

            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"DKFDownDryMask").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.15.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _dkfdowndrymask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(DKFDownDryMask);

            // The center dry mask is added after the DKF fields, so it comes after them in
            // _fieldlist and in every walk over it.
            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"CenterAlarms DRY Mask").SetID(@"DRYMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _centeralarmdrymask = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmDryMask);

            // This polarity field is the one IsParameterMismatch inspects. It is also the only
            // SNMP field whose DisplayName TranslateFields translates, looked up by the NameID set
            // here.
            cf = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName(@"Dry Contact Polarity").SetNameID("DryContactPolarity").SetID(@"TRAPMASK"), null, @"---");
            snmpf = new SNMPChannel.SNMPField(@".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0", SnmpType.Integer32, config, cf.DisplayName, -1, 2, 1500);
            _centeralarmdrypolarity = new SNMPCommandField(cf, snmpf, null, null, null, null, null);
            _fieldlist.Add(CenterAlarmDryPolarity);
        }

        /// <summary>
        /// Sets DrySupported on every item of all three lists, and shows or collapses the
        /// _isDrySupported holder to match.
        /// </summary>
        public void SetSupportOptions(bool isDrySupported, bool isTrapSupported = true)
        {
            AlarmMask.ForEach(x => x.DrySupported = isDrySupported);
            DKFDownMask.ForEach(x => x.DrySupported = isDrySupported);
            DKFUpMask.ForEach(x => x.DrySupported = isDrySupported);
            _isDrySupported.ControlVisible = isDrySupported ? Visibility.Visible : Visibility.Collapsed;


        }

        /// <summary>
        /// Parses the status field of the chosen group, sets each item's AlarmState to Alarm or
        /// None from its bit, and returns all 32 bits as a list. When the text does not parse, the
        /// method returns null but still runs the loop with 0, so every item of that group becomes
        /// None. A LinkID value outside the three cases returns null and changes nothing.
        /// </summary>
        public List<bool> GetAlarmStateList(LinkID linkID = LinkID.CENTER)
        {
            List<bool> retvals = null;
            int temp = 0;
            switch (linkID)
            {
                case LinkID.CENTER:
                    if (int.TryParse(_centeralarmmom.FieldObject.MomText, out temp))
                    {
                        retvals = GenerateList(temp);
                    }
                    foreach (AlarmItem item in _alarmmask)
                    {
                        item.AlarmState = (HelperClass.BitFromInt32(temp, item.AlarmIndex)) ? (int)AlarmClass.Alarm : (int)AlarmClass.None;
                    }
                break;
                case LinkID.DOWNLINK:
                    if (int.TryParse(_dkfdownalarmmom.FieldObject.MomText, out temp))
                    {
                        retvals = GenerateList(temp);
                    }
                    foreach (AlarmItem item in _dkfdownmask)
                    {
                        item.AlarmState = (HelperClass.BitFromInt32(temp, item.AlarmIndex)) ? (int)AlarmClass.Alarm : (int)AlarmClass.None;
                    }
                    break;
                case LinkID.UPLINK:
                    if (int.TryParse(_dkfupalarmmom.FieldObject.MomText, out temp))
                    {
                        retvals = GenerateList(temp);
                    }
                    foreach (AlarmItem item in _dkfupmask)
                    {
                        item.AlarmState = (HelperClass.BitFromInt32(temp, item.AlarmIndex)) ? (int)AlarmClass.Alarm : (int)AlarmClass.None;
                    }
                    break;
                default:
                    break;
            }
            return retvals;
        }

        /// <summary>
        /// Expands an int into 32 booleans, with entry i holding BitFromInt32(alarms, i), so each
        /// list index lines up with the AlarmIndex constants. For example, entries 0 and 4 of
        /// GenerateList(17) come from bits 0 and 4 of 17.
        /// </summary>
        private List<bool> GenerateList(int alarms)
        {
            List<bool> retval = new List<bool>();
            for (int i = 0; i < 32; i++)
            {
                retval.Add(HelperClass.BitFromInt32(alarms, i));
            }
            return retval;
        }

        /// <summary>
        /// The returned list is the same FieldList that the other overrides here iterate.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Collects each field's main SNMP object and, when present, its Ini and Fac objects. Here
        /// the main object is added without a null check, unlike in the flagged overload. A call
        /// with no arguments binds to this overload, because C# prefers the candidate that needs no
        /// default values filled in.
        /// </summary>
        public override List<Object> GetSNMPFields()
        {
            List<Object> snmplist = new List<Object>();
            foreach (SNMPCommandField cmf in FieldList)
            {
                snmplist.Add(cmf.SNMPObject);
                if (cmf.SNMPObjectIni != null) snmplist.Add(cmf.SNMPObjectIni);
                if (cmf.SNMPObjectFac != null) snmplist.Add(cmf.SNMPObjectFac);
            }

            return snmplist;
        }

        public override List<Object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<Object> snmplist = new List<Object>();
            foreach (SNMPCommandField cmf in FieldList)
            {
                if (cmf.SNMPObject != null) snmplist.Add(cmf.SNMPObject);
                // A false isIni or isFactory drops that kind of object even when it exists;
                // SNMPObject is included whenever it is non-null.
                if (cmf.SNMPObjectIni != null & isIni) snmplist.Add(cmf.SNMPObjectIni);
                if (cmf.SNMPObjectFac != null & isFactory) snmplist.Add(cmf.SNMPObjectFac);
            }

            return snmplist;
        }

        /// <summary>
        /// Asks each field in list order to SyncValues with the given flags, and returns true
        /// whatever those calls do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField cf in FieldList)
            {
                cf.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns the SNMP objects of fields whose FieldObject.ID is not empty. In InitFields
        /// these are the fields given an ID with SetID, that is the mask and polarity fields, not
        /// the three status fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<Object> snmplist = new List<Object>();
            foreach (SNMPCommandField cmf in FieldList)
            {
                if (cmf.FieldObject.ID != string.Empty)
                    snmplist.Add(cmf.SNMPObject);
            }
            return snmplist;
        }

        /// <summary>
        /// Replaces each item's name and its trap and dry texts with the translation of the
        /// matching key. When translate returns null or empty, the existing text is kept, so a
        /// missing key leaves the text set in FillAlarmMask.
        /// </summary>
        public override void TranslateFields(EllaNix.TranslateText translate, EllaNix.Language language)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                string tempval = translate(item.NameID, language);
                item.AlarmName = !string.IsNullOrEmpty(tempval) ? tempval : item.AlarmName;

                tempval = translate(item.TrapID, language);
                item.TrapDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.TrapDisplay;

                tempval = translate(item.DryID, language);
                item.DryDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.DryDisplay;
            }

            foreach (AlarmItem item in _dkfupmask)
            {
                string tempval = translate(item.NameID, language);
                item.AlarmName = !string.IsNullOrEmpty(tempval) ? tempval : item.AlarmName;

                tempval = translate(item.TrapID, language);
                item.TrapDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.TrapDisplay;

                tempval = translate(item.DryID, language);
                item.DryDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.DryDisplay;
            }

            foreach (AlarmItem item in _dkfdownmask)
            {
                string tempval = translate(item.NameID, language);
                item.AlarmName = !string.IsNullOrEmpty(tempval) ? tempval : item.AlarmName;

                tempval = translate(item.TrapID, language);
                item.TrapDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.TrapDisplay;

                tempval = translate(item.DryID, language);
                item.DryDisplay = !string.IsNullOrEmpty(tempval) ? tempval : item.DryDisplay;
            }

            // The same keep-on-empty rule applies to the polarity field's DisplayName, the only
            // SNMP field translated here.
            string temp = translate(CenterAlarmDryPolarity.FieldObject.NameID, language);
            CenterAlarmDryPolarity.FieldObject.DisplayName = !string.IsNullOrEmpty(temp) ? temp : CenterAlarmDryPolarity.FieldObject.DisplayName;

        }

    }
}
