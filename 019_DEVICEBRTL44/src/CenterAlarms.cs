/*
 * Keeps a device's alarm settings as three groups of named alarm rows: center, uplink SDR and
 * downlink SDR. In each group, every row owns one bit of that group's SNMP integer fields.
 * InitFields builds the SNMP fields and FillAlarmMask builds the row lists. RefreshAlarmMask
 * copies the trap and dry bits from the field text into the rows, callers change rows directly or
 * through CheckAllAlarms and ClearAllAlarms, and SetAlarmMask packs the rows back into integers
 * for the fields. GetAlarmStateList decodes one group's live alarm integer into row states and a
 * 32-entry bool list. The sync and field-listing overrides share one field list, so its order is
 * the order in which they hand fields out.
 */
using System;
using System.Collections.Generic;
using CommonHelpers;
using MelveTro;
using EllaNix;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using System.Windows;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// A DevParamBlock whose field list is filled by InitFields and whose alarm rows live in
    /// AlarmMask, DKFUpMask and DKFDownMask. A row's AlarmIndex is its bit position in the mask and
    /// alarm integers of its own group.
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first, then InitFields creates the SNMP fields and
        /// FillAlarmMask the row lists. Both must have run before any public alarm method is
        /// called, because those methods use the fields and lists without null checks.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
            FillAlarmMask();
        }

        #endregion

        #region Field Initialization

        /// <summary>
        /// Display-only field whose ControlVisible is switched by SetSupportOptions. It is created
        /// Visible, so dry options show until that method is called with false.
        /// </summary>
        private CommandField _isDrySupported = null;
        public CommandField IsDrySupported { get { return _isDrySupported; } }

        #endregion

        #region Alarm defines

        /// <summary>
        /// Center alarm rows. The list is null until FillAlarmMask builds it.
        /// </summary>
        List<AlarmItem> _alarmmask = null;
        public List<AlarmItem> AlarmMask { get { return _alarmmask; } }

        #region Center indices
        /// <summary>
        /// Bit positions inside the center alarm, trap mask and dry mask integers. All lie between
        /// 0 and 30, so 1 &lt;&lt; index never reaches the sign bit and a packed center mask stays
        /// a non-negative int.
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
        public const int LOVERPOWER = 18;
        public const int HOVERPOWER = 19;
        public const int LVSWR = 20;
        public const int HVSWR = 21;
        public const int LTEMP = 22;
        public const int HTEMP = 23;
        public const int LSYNT = 24;
        public const int HSYNT = 25;
        public const int LOVERDRIVE = 26;
        public const int HOVERDRIVE = 27;
        public const int LOWBATTERY = 28;
        public const int LOWMAINSUPPLY = 29;
        public const int ERRORLOGFULL = 30;
        #endregion

        /// <summary>
        /// The alarm rows the Core sets support for, by the center indices above. The rows of
        /// other models (NO4RF_ALARM and on) are not in this block's lists: they lie past the 32
        /// alarm bits, so they match no row.
        /// </summary>
        public enum AlarmType
        {
            EXT_ALARM1 = EXT1,
            EXT_ALARM2 = EXT2,
            EXT_ALARM3 = EXT3,
            EXT_ALARM4 = EXT4,
            TAMPER_ALARM = TAMPER,
            FAN_ERROR = FANERROR,
            MODEM_ERROR = MODEM,
            POWER_BATTERY_LOW_ALARM = LOWBATTERY,
            POWER_MAIN_LOW_ALARM = LOWMAINSUPPLY,
            ACTIVE_ALARM = ERRORLOGFULL,
            NO4RF_ALARM = 32,
            NO3RF_ALARM,
            LDSC_DL_ERROR,
            LDSC_DL_CURR_ERROR,
            ALC_UP_OV_ERROR,
            ALC_DL_OV_ERROR,
            ATPC_ERROR,
            OSC_ERROR,
            OPT_DL_LOW_ERROR
        }

        #region DKF indices
        /// <summary>
        /// Bit positions shared by both SDR groups. DKFBANDLOWPOWER sits at 12, between channel 8
        /// and channel 9, so channels 9 to 16 use bits 13 to 20 rather than 12 to 19. The uplink
        /// list uses only bits 0 to 3.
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
        public const int DKFCHLOWPOWER11 = 15;
        public const int DKFCHLOWPOWER12 = 16;
        public const int DKFCHLOWPOWER13 = 17;
        public const int DKFCHLOWPOWER14 = 18;
        public const int DKFCHLOWPOWER15 = 19;
        public const int DKFCHLOWPOWER16 = 20;
        #endregion

        /// <summary>
        /// Downlink SDR rows of other models; this block's DKF lists hold none of them (past the
        /// 32 alarm bits).
        /// </summary>
        public enum DKFDownAlarmType
        {
            NO4RF_ALARM = 32,
            NO3RF_ALARM,
            LDSC_UL_ERROR,
            ALC_DL_ACTIVE
        }

        /// <summary>
        /// Uplink SDR rows, packed into and read from the DKFUp fields; the downlink list below
        /// does the same with the DKFDown fields.
        /// </summary>
        private List<AlarmItem> _dkfupmask = null;
        public List<AlarmItem> DKFUpMask { get { return _dkfupmask; } }
        private List<AlarmItem> _dkfdownmask = null;
        public List<AlarmItem> DKFDownMask { get { return _dkfdownmask; } }

        /// <summary>
        /// Builds all three row lists anew on each call, so flags set on earlier rows are lost and
        /// RefreshAlarmMask must run again to reload them. Rows are in display order; the bit a row
        /// controls is its index constant, not its position in the list.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("External Alarm 1", CenterAlarms.EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2", CenterAlarms.EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3", CenterAlarms.EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4", CenterAlarms.EXT4));
            _alarmmask.Add(new AlarmItem("Tamper", CenterAlarms.TAMPER));
            _alarmmask.Add(new AlarmItem("Center Supply Voltage", CenterAlarms.SUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Center Supply Current", CenterAlarms.SUPPLYCURRENT));
            _alarmmask.Add(new AlarmItem("Fan Error", CenterAlarms.FANERROR));
            _alarmmask.Add(new AlarmItem("Modem", CenterAlarms.MODEM));
            _alarmmask.Add(new AlarmItem("Composite Low Power", CenterAlarms.HLOWPOWER));
            _alarmmask.Add(new AlarmItem("Uplink Supply Voltage", CenterAlarms.LSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Downlink Supply Voltage", CenterAlarms.HSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Uplink SAW Current", CenterAlarms.LSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink SAW Current", CenterAlarms.HSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Module PAM Current", CenterAlarms.LPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Module PAM Current", CenterAlarms.HPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Overdrive (over 30 min)", CenterAlarms.LOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive (over 30 min", CenterAlarms.HOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Uplink Overpower", CenterAlarms.LOVERPOWER));
            _alarmmask.Add(new AlarmItem("Downlink Overpower", CenterAlarms.HOVERPOWER));
            _alarmmask.Add(new AlarmItem("Uplink VSWR", CenterAlarms.LVSWR));
            _alarmmask.Add(new AlarmItem("Downlink VSWR", CenterAlarms.HVSWR));
            _alarmmask.Add(new AlarmItem("Uplink Temperature", CenterAlarms.LTEMP));
            _alarmmask.Add(new AlarmItem("Downlink Temperature", CenterAlarms.HTEMP));
            _alarmmask.Add(new AlarmItem("Uplink Synthesizer", CenterAlarms.LSYNT));
            _alarmmask.Add(new AlarmItem("Downlink Synthesizer", CenterAlarms.HSYNT));
            _alarmmask.Add(new AlarmItem("Uplink RF Stage Overdrive", CenterAlarms.LOVERDRIVE));
            _alarmmask.Add(new AlarmItem("Downlink RF Stage Overdrive", CenterAlarms.HOVERDRIVE));
            _alarmmask.Add(new AlarmItem("Low Battery Voltage", CenterAlarms.LOWBATTERY));
            _alarmmask.Add(new AlarmItem("Low Main Supply Voltage", CenterAlarms.LOWMAINSUPPLY));
            _alarmmask.Add(new AlarmItem("Low Main Supply Voltage", CenterAlarms.LOWMAINSUPPLY));
            _alarmmask.Add(new AlarmItem("Error log full", CenterAlarms.ERRORLOGFULL));

            // Both SDR lists reuse bits 0 to 3 for current, temperature, overdrive and FPGA error.
            // They don't collide because each list is packed into, and read from, its own SNMP
            // fields.
            _dkfupmask = new List<AlarmItem>();
            _dkfupmask.Add(new AlarmItem("Uplink SDR Current", CenterAlarms.DKFCURRENT));
            _dkfupmask.Add(new AlarmItem("Uplink SDR Temperature", CenterAlarms.DKFTEMPERATURE));
            _dkfupmask.Add(new AlarmItem("Uplink SDR Overdrive", CenterAlarms.DKFOVERDRIVE));
            _dkfupmask.Add(new AlarmItem("Uplink SDR FPGA Error", CenterAlarms.DKFFPGAERROR));

            _dkfdownmask = new List<AlarmItem>();
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Current", CenterAlarms.DKFCURRENT));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Temperature", CenterAlarms.DKFTEMPERATURE));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Overdrive", CenterAlarms.DKFOVERDRIVE));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR FPGA Error", CenterAlarms.DKFFPGAERROR));
            _dkfdownmask.Add(new AlarmItem("Channel1 Low Power", CenterAlarms.DKFCHLOWPOWER1));
            _dkfdownmask.Add(new AlarmItem("Channel2 Low Power", CenterAlarms.DKFCHLOWPOWER2));
            _dkfdownmask.Add(new AlarmItem("Channel3 Low Power", CenterAlarms.DKFCHLOWPOWER3));
            _dkfdownmask.Add(new AlarmItem("Channel4 Low Power", CenterAlarms.DKFCHLOWPOWER4));
            _dkfdownmask.Add(new AlarmItem("Channel5 Low Power", CenterAlarms.DKFCHLOWPOWER5));
            _dkfdownmask.Add(new AlarmItem("Channel6 Low Power", CenterAlarms.DKFCHLOWPOWER6));
            _dkfdownmask.Add(new AlarmItem("Channel7 Low Power", CenterAlarms.DKFCHLOWPOWER7));
            _dkfdownmask.Add(new AlarmItem("Channel8 Low Power", CenterAlarms.DKFCHLOWPOWER8));
            _dkfdownmask.Add(new AlarmItem("Channel9 Low Power", CenterAlarms.DKFCHLOWPOWER9));
            _dkfdownmask.Add(new AlarmItem("Channel10 Low Power", CenterAlarms.DKFCHLOWPOWER10));
            _dkfdownmask.Add(new AlarmItem("Channel11 Low Power", CenterAlarms.DKFCHLOWPOWER11));
            _dkfdownmask.Add(new AlarmItem("Channel12 Low Power", CenterAlarms.DKFCHLOWPOWER12));
            _dkfdownmask.Add(new AlarmItem("Channel13 Low Power", CenterAlarms.DKFCHLOWPOWER13));
            _dkfdownmask.Add(new AlarmItem("Channel14 Low Power", CenterAlarms.DKFCHLOWPOWER14));
            _dkfdownmask.Add(new AlarmItem("Channel15 Low Power", CenterAlarms.DKFCHLOWPOWER15));
            _dkfdownmask.Add(new AlarmItem("Channel16 Low Power", CenterAlarms.DKFCHLOWPOWER16));
            // Band Low Power is added last for display but still maps to bit 12, so its place in
            // the list does not change which mask bit it sets or reads.
            _dkfdownmask.Add(new AlarmItem("Band Low Power", CenterAlarms.DKFBANDLOWPOWER));
        }

        #endregion

        #region Fields

        /// <summary>
        /// For each group there is a live alarm integer (the Mom fields), a trap mask and a dry
        /// mask; the center group also has a dry polarity field. All of them are created in
        /// InitFields and read through the properties below.
        /// </summary>
        private SNMPCommandField _centeralarmmom = null;
        private SNMPCommandField _centeralarmtrapmask = null;
        private SNMPCommandField _centeralarmdrymask = null;
        private SNMPCommandField _centeralarmdrypolarity = null;

        private SNMPCommandField _dkfupalarmmom = null;
        private SNMPCommandField _dkfuptrapmask = null;
        private SNMPCommandField _dkfupdrymask = null;

        private SNMPCommandField _dkfdownalarmmom = null;
        private SNMPCommandField _dkfdowntrapmask = null;
        private SNMPCommandField _dkfdowndrymask = null;

        #endregion

        #region Fields Properties

        public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }
        public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask; } }
        public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }
        public SNMPCommandField CenterAlarmDryPolarity {get {return _centeralarmdrypolarity;}}

        public SNMPCommandField DKFUpAlarmMom { get { return _dkfupalarmmom; } }
        public SNMPCommandField DKFUpTrapMask { get { return _dkfuptrapmask; } }
        public SNMPCommandField DKFUpDryMask { get { return _dkfupdrymask; } }

        public SNMPCommandField DKFDownAlarmMom { get { return _dkfdownalarmmom; } }
        public SNMPCommandField DKFDownTrapMask { get { return _dkfdowntrapmask; } }
        public SNMPCommandField DKFDownDryMask { get { return _dkfdowndrymask; } }

        #endregion

        #region Methods

        #region Interface

        /// <summary>
        /// Reports a mismatch when the dry polarity field's MomText differs from its
        /// MomDisplayText. That field is the only one checked, so differences in the mask or alarm
        /// fields never make this return true.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool flag = false;

            var list = new List<SNMPCommandField>()
            {
                CenterAlarmDryPolarity
            };

            if (list != null)
            {
                foreach (var item in list)
                {
                    if (item.FieldObject.MomText != item.FieldObject.MomDisplayText) { flag = true; }
                }
            }

            return flag;
        }

        /// <summary>
        /// Only ever sets flags, never clears them. Passing true enables that kind of flag on every
        /// row of all three lists; passing false keeps each row's current value. For example,
        /// checktrap false with a row's TrapEnable true leaves it true. Changes stay in the rows
        /// until SetAlarmMask packs them.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (AlarmItem item in this._alarmmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }

            foreach (AlarmItem item in this._dkfupmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }

            foreach (AlarmItem item in this._dkfdownmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }
        }

        /// <summary>
        /// The mirror of CheckAllAlarms. Passing true disables that kind of flag on every row of
        /// all three lists, and passing false keeps each current value. By default both trap and
        /// dry flags are cleared, and nothing reaches the fields until SetAlarmMask runs.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in this._alarmmask)
            {
                item.TrapEnable = (!cleartrap) && item.TrapEnable;
                item.DryEnable = (!cleardry) && item.DryEnable;
            }

            foreach (AlarmItem item in this._dkfupmask)
            {
                item.TrapEnable = (!cleartrap) && item.TrapEnable;
                item.DryEnable = (!cleardry) && item.DryEnable;
            }

            foreach (AlarmItem item in this._dkfdownmask)
            {
                item.TrapEnable = (!cleartrap) && item.TrapEnable;
                item.DryEnable = (!cleardry) && item.DryEnable;
            }
        }

        /// <summary>
        /// Packs each list's row flags into one integer per mask, setting bit AlarmIndex when the
        /// flag is on. Each integer goes as decimal text to the matching field's SetCommandValue.
        /// Example: trap enabled only on External Alarm 1 (bit 0) and Tamper (bit 4) gives 1 + 16 =
        /// 17, written as "17". A row with a flag off leaves its bit at 0.
        /// </summary>
        public void SetAlarmMask()
        {
            int trapmask = 0;
            int dry = 0;

            foreach (AlarmItem item in this._alarmmask)
            {
                // Bits are combined with OR here, so an index that appears more than once in the
                // center list still sets its bit only once.
                if (item.TrapEnable) { trapmask |= 1 << item.AlarmIndex; }
                if (item.DryEnable) { dry |= 1 << item.AlarmIndex; }
            }
            this.CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmask.ToString());
            this.CenterAlarmDryMask.FieldObject.SetCommandValue(dry.ToString());

            int trapmaskup = 0;
            int dryup = 0;

            foreach (AlarmItem item in this._dkfupmask)
            {
                // Adding powers of two gives the same result as OR only while no bit index repeats
                // within an SDR list. A repeated index would carry into the next bit up.
                if (item.TrapEnable) { trapmaskup += (int)Math.Pow(2,item.AlarmIndex); }
                if (item.DryEnable) { dryup += (int)Math.Pow(2, item.AlarmIndex); }
            }
            this.DKFUpTrapMask.FieldObject.SetCommandValue(trapmaskup.ToString());
            this.DKFUpDryMask.FieldObject.SetCommandValue(dryup.ToString());

            int trapmaskdown = 0;
            int drydown = 0;

            foreach (AlarmItem item in this._dkfdownmask)
            {
                if (item.TrapEnable) { trapmaskdown += (int)Math.Pow(2, item.AlarmIndex); }
                if (item.DryEnable) { drydown += (int)Math.Pow(2, item.AlarmIndex); }
            }
            this.DKFDownTrapMask.FieldObject.SetCommandValue(trapmaskdown.ToString());
            this.DKFDownDryMask.FieldObject.SetCommandValue(drydown.ToString());
        }

        /// <summary>
        /// The inverse of SetAlarmMask. It parses each group's trap and dry mask text from MomText
        /// and sets every row's TrapEnable and DryEnable from the bit at its AlarmIndex,
        /// overwriting any row changes not yet packed. When the text does not parse as an int,
        /// TryParse yields 0 and every flag of that group is switched off.
        /// </summary>
        public void RefreshAlarmMask()
        {
            string sisuppresmask = this._centeralarmtrapmask.FieldObject.MomText;
            string sisuppresdry = this._centeralarmdrymask.FieldObject.MomText;
            int isuppresmask = 0;
            int isuppresdry = 0;
            int.TryParse(sisuppresmask, out isuppresmask);
            int.TryParse(sisuppresdry, out isuppresdry);

            foreach (AlarmItem item in this._alarmmask)
            {
                // A row whose bit is 0 in the parsed integer is switched off, not left as it was,
                // so the rows always mirror the field text exactly.
                item.TrapEnable = HelperClass.BitFromInt32(isuppresmask,item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(isuppresdry, item.AlarmIndex);
            }

            isuppresmask = 0;
            sisuppresmask = this._dkfuptrapmask.FieldObject.MomText;
            int.TryParse(sisuppresmask, out isuppresmask);
            isuppresdry = 0;
            int.TryParse(this._dkfupdrymask.FieldObject.MomText, out isuppresdry);

            foreach (AlarmItem item in this._dkfupmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(isuppresmask, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(isuppresdry, item.AlarmIndex);
            }

            isuppresmask = 0;
            sisuppresmask = this._dkfdowntrapmask.FieldObject.MomText;
            int.TryParse(sisuppresmask, out isuppresmask);
            isuppresdry = 0;
            int.TryParse(this._dkfdowndrymask.FieldObject.MomText, out isuppresdry);

            foreach (AlarmItem item in this._dkfdownmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(isuppresmask, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(isuppresdry, item.AlarmIndex);
            }
        }

        /// <summary>
        /// Creates every SNMP field of the block as Integer32, all sharing one SNMPConfig taken
        /// from the given parameters. Each field is appended to _fieldlist right after it is
        /// created, and that order is the order GetFields, GetSNMPFields and SyncData use.
        /// Assigning a new list drops any fields from an earlier call.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Plain display field with no SNMP object; it is not added to _fieldlist, so sync and
            // field listing never see it.
            _isDrySupported = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            
            this._fieldlist = new List<SNMPCommandField>();

            //SNMP
            SNMPConfig config = null;
            CommandField cf = null;
            SNMPChannel.SNMPField f = null;

            // One config serves every field below, so the parameters passed to the constructor
            // decide how all of them are reached.
            config = SNMPConfig.GetConfig(actparameters);
            // The live alarm fields get no SetID, unlike the mask and polarity fields;
            // GetFieldConfig selects fields by their ID.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"), null, "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            // The property read on the next line returns this backing field, so the assignment has
            // to come before the Add. The same holds for every field below.
            _centeralarmmom = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.CenterAlarmMom);

            // The DKF dry masks and the polarity field are also given the TRAPMASK ID. Only the
            // center dry mask uses DRYMASK.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _centeralarmtrapmask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.CenterAlarmTrapMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpAlarms"), null, "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.1.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfupalarmmom = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFUpAlarmMom);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpTrapMask").SetID("TRAPMASK"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.10.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfuptrapmask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFUpTrapMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpDryMask").SetID("TRAPMASK"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.15.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfupdrymask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFUpDryMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownAlarms"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.1.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfdownalarmmom = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFDownAlarmMom);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownTrapMask").SetID("TRAPMASK"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.10.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfdowntrapmask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFDownTrapMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownDryMask").SetID("TRAPMASK"),
                                  null,
                                  "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.15.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _dkfdowndrymask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.DKFDownDryMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms DRY Mask").SetID("DRYMASK"), null, "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _centeralarmdrymask = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.CenterAlarmDryMask);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null, "---");
            f = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0",
                                          Lextm.SharpSnmpLib.SnmpType.Integer32,
                                          config,
                                          cf.DisplayName,
                                          -1,
                                          2,
                                          1500);
            _centeralarmdrypolarity = new SNMPCommandField(cf, f);
            this._fieldlist.Add(this.CenterAlarmDryPolarity);
        }

        /// <summary>
        /// Sets DrySupported on every row of all three lists and shows or collapses the
        /// IsDrySupported field to match. It needs the lists built by the constructor.
        /// </summary>
        public void SetSupportOptions(bool isDrySupported, bool isTrapSupported)
        {
            this.AlarmMask.ForEach(x => x.DrySupported = isDrySupported);
            this.DKFDownMask.ForEach(x => x.DrySupported = isDrySupported);
            this.DKFUpMask.ForEach(x => x.DrySupported = isDrySupported);
            _isDrySupported.ControlVisible = isDrySupported ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Returns the 32 bits of one group's live alarm integer as bools, entry i being bit i as
        /// read by HelperClass.BitFromInt32. As a side effect it sets each row of that group to
        /// ALARM_LEVEL_MAJOR when its bit is set, else to ALARM_LEVEL_CLEARED. Example: center
        /// MomText "129" (bits 0 and 7) marks External Alarm 1 and Fan Error major and clears the
        /// rest. A LinkID with no case returns 32 false entries and touches no rows.
        /// </summary>
        public List<bool> GetAlarmStateList(LinkID linkID = LinkID.CENTER)
        {
            List<bool> stateList = new List<bool>();

            // This default is what is returned when the value does not parse or the LinkID has no
            // case: 32 false entries.
            for (int i = 0; i < 32; i++)
            {
                stateList.Add(false);
            }

            int alarms = 0;

            switch (linkID)
            {
                case LinkID.CENTER:
                    // On a parse failure TryParse leaves alarms at 0, so every row below is set to
                    // cleared while the returned list stays the all-false default.
                    if (int.TryParse(this._centeralarmmom.FieldObject.MomText,out alarms))
                    {
                        stateList = GenerateList(alarms);
                    }

                    foreach (AlarmItem item in this._alarmmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? AlarmValues.ALARM_LEVEL_MAJOR : AlarmValues.ALARM_LEVEL_CLEARED;
                    }
                    break;
                case LinkID.DOWNLINK:
                    if (int.TryParse(this._dkfdownalarmmom.FieldObject.MomText, out alarms))
                    {
                        stateList = GenerateList(alarms);
                    }

                    foreach (AlarmItem item in this._dkfdownmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? AlarmValues.ALARM_LEVEL_MAJOR : AlarmValues.ALARM_LEVEL_CLEARED;
                    }
                    break;
                case LinkID.UPLINK:
                    if (int.TryParse(this._dkfupalarmmom.FieldObject.MomText, out alarms))
                    {
                        stateList = GenerateList(alarms);
                    }

                    foreach (AlarmItem item in this._dkfupmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? AlarmValues.ALARM_LEVEL_MAJOR : AlarmValues.ALARM_LEVEL_CLEARED;
                    }
                    break;
            }

            return stateList;
        }

        /// <summary>
        /// Expands an integer into exactly 32 bools, entry i taken from bit i via
        /// HelperClass.BitFromInt32, so callers can index every bit from 0 to 31.
        /// </summary>
        private List<bool> GenerateList(int alarms)
        {
            List<bool> val = new List<bool>();

            for (int i = 0; i < 32; i++)
            {
                val.Add(HelperClass.BitFromInt32(alarms, i));
            }

            return val;
        }

        /// <summary>
        /// Returns the list InitFields filled, in creation order.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens the fields into SNMP objects: each field's SNMPObject, followed by its Ini and
        /// factory objects when those are not null. It gives the same result as the overload below
        /// with both flags true.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add((object)item.SNMPObject);
                if (item.SNMPObjectIni != null) { snmpfields.Add((object)item.SNMPObjectIni); }
                if (item.SNMPObjectFac != null) { snmpfields.Add((object)item.SNMPObjectFac); }
            }

            return snmpfields;
        }

        /// <summary>
        /// Asks each field in list order to sync with the given flags. The result is always true,
        /// whatever the fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns the main SNMPObject of each field whose ID is not empty. Ini and factory objects
        /// are never included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> configItems = new List<object>();
            foreach (var field in this.FieldList)
            {
                if (field.FieldObject.ID != string.Empty)
                {
                    configItems.Add(field.SNMPObject);
                }
            }
            return configItems;
        }

        /// <summary>
        /// Works like the parameterless overload, but adds Ini and factory objects only when IsIni
        /// or IsFactory is true. Every field's main SNMPObject is always included.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> objects = new List<object>();

            foreach (SNMPCommandField item in this.FieldList)
            {
                objects.Add((object)item.SNMPObject);
                if ((item.SNMPObjectIni != null) & IsIni) { objects.Add((object)item.SNMPObjectIni); }
                if ((item.SNMPObjectFac != null) & IsFactory) { objects.Add((object)item.SNMPObjectFac); }
            }

            return objects;
        }
        #endregion
        #endregion
    }
}
