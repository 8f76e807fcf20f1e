/*
 * Models a device's alarm registers both as SNMP fields and as lists of named alarm items: one set
 * for the center alarms and one set each for the uplink and downlink DKF alarms. InitFields builds
 * ten SNMPCommandFields, which are a state, trap mask and dry mask field for each set plus a
 * center dry polarity field. FillAlarmMask builds the three AlarmItem lists, where each item's
 * AlarmIndex is its bit position in those registers. RefreshAlarmMask turns the mask text into
 * each item's TrapEnable and DryEnable flags, the Check and Clear methods edit those flags in
 * bulk, and SetAlarmMask packs them back into integers and stages them as command values.
 * GetAlarmStateList decodes a state register into each item's AlarmState and into a 32-entry bool
 * list.
 */
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DEVICE_DDAS.DDAS;
using MelveTro.SNMPChannel;
using MelveTro;
using static CommonDeviceModules.AlarmMask;
using System.Windows.Documents;

namespace DEVICE_DDAS
{
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions in the center alarm state and mask registers. An item built with one of
        /// these reads or sets the bit worth 2 to that power, so TAMPER (4) stands for the value
        /// 16.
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

        /// <summary>
        /// Bit positions for the DKF alarm registers. The uplink and downlink lists reuse the same
        /// numbers because each list is packed into its own pair of registers.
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

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="parameters"></param>
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Fields are built before the item lists. Both must exist before SetAlarmMask,
            // RefreshAlarmMask or GetAlarmStateList run, because those methods read the lists and
            // the fields together.
            InitFields(parameters);
            FillAlarmMask();
        }

        /// <summary>
        /// Items for the center registers. Their order in the list is only display order, since
        /// each item carries its own bit position.
        /// </summary>
        List<AlarmItem> _alarmmask;
        /// <summary>
        /// Field whose read text holds the center alarm state bits that GetAlarmStateList decodes
        /// for LinkID.CENTER.
        /// </summary>
        SNMPCommandField _centeralarmmom;
        SNMPCommandField _centeralarmtrapmask;
        SNMPCommandField _centeralarmdrymask;
        SNMPCommandField _centeralarmdrypolarity;

        /// <summary>
        /// Items for the uplink DKF registers. Their bits are packed independently of the center
        /// and downlink lists.
        /// </summary>
        List<AlarmItem> _dkfupmask;
        SNMPCommandField _dkfupalarmmom;
        SNMPCommandField _dkfuptrapmask;
        SNMPCommandField _dkfupdrymask;

        /// <summary>
        /// Items for the downlink DKF registers. Besides the four module alarms, this list also
        /// carries the per-channel and band low-power bits.
        /// </summary>
        List<AlarmItem> _dkfdownmask;
        SNMPCommandField _dkfdownalarmmom;
        SNMPCommandField _dkfdowntrapmask;
        SNMPCommandField _dkfdowndrymask;

        /// <summary>
        /// Read-only accessors that return the same list and field instances every time, so callers
        /// change the items' flags in place.
        /// </summary>
        public List<AlarmItem> AlarmMask { get { return _alarmmask; } }
        public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }
        public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask; } }
        public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }
        public SNMPCommandField CenterAlarmDryPolarity { get { return _centeralarmdrypolarity; } }

        public List<AlarmItem> DKFUpMask { get { return _dkfupmask; } }
        public SNMPCommandField DKFUpAlarmMom { get { return _dkfupalarmmom; } }
        public SNMPCommandField DKFUpTrapMask { get { return _dkfuptrapmask; } }
        public SNMPCommandField DKFUpDryMask { get { return _dkfupdrymask; } }

        public List<AlarmItem> DKFDownMask { get { return _dkfdownmask; } }
        public SNMPCommandField DKFDownAlarmMom { get { return _dkfdownalarmmom; } }
        public SNMPCommandField DKFDownTrapMask { get { return _dkfdowntrapmask; } }
        public SNMPCommandField DKFDownDryMask { get { return _dkfdowndrymask; } }

        private void FillAlarmMask()
        {
            // Builds each list from a fresh instance. Flags set on items from an earlier list are
            // therefore not carried over, and new items start from AlarmItem's own defaults.
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("External Alarm 1",EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2",EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3",EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4",EXT4));
            _alarmmask.Add(new AlarmItem("Tamper",TAMPER));
            _alarmmask.Add(new AlarmItem("Supply Voltage",SUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Supply Current",SUPPLYCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Low Power",HLOWPOWER));
            _alarmmask.Add(new AlarmItem("Uplink Supply Voltage",LSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Downlink Supply Voltage",HSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Uplink SAW Current",LSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink SAW Current",HSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Module PAM Current", LPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Module PAM Current", HPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Overdrive (over 30 min)",LOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive (over 30 min",HOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overpower",HOVERPOWER));
            _alarmmask.Add(new AlarmItem("Downlink VSWR",HVSWR));
            _alarmmask.Add(new AlarmItem("Uplink Temperature",LTEMP));
            _alarmmask.Add(new AlarmItem("Downlink Temperature",HTEMP));
            _alarmmask.Add(new AlarmItem("Uplink Synthesizer",LSYNT));
            _alarmmask.Add(new AlarmItem("Downlink Synthesizer",HSYNT));
            _alarmmask.Add(new AlarmItem("Low Battery Voltage",LOWBATTERY));
            _alarmmask.Add(new AlarmItem("Low Main Supply Voltage",LOWMAINSUPPLY));

            _dkfupmask = new List<AlarmItem>();
            // The uplink DKF list holds only the four module alarms; the channel and band
            // low-power bits appear only in the downlink list.
            _dkfupmask.Add(new AlarmItem("Uplink SDR Current", DKFCURRENT));
            _dkfupmask.Add(new AlarmItem("Uplink SDR Temperature", DKFTEMPERATURE));
            _dkfupmask.Add(new AlarmItem("Uplink SDR Overdrive", DKFOVERDRIVE));
            _dkfupmask.Add(new AlarmItem("Uplink SDR FPGA Error", DKFFPGAERROR));

            _dkfdownmask = new List<AlarmItem>();
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Current", DKFCURRENT));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Temperature", DKFTEMPERATURE));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR Overdrive", DKFOVERDRIVE));
            _dkfdownmask.Add(new AlarmItem("Downlink SDR FPGA Error", DKFFPGAERROR));
            _dkfdownmask.Add(new AlarmItem("Channel1 Low Power", DKFCHLOWPOWER1));
            _dkfdownmask.Add(new AlarmItem("Channel2 Low Power", DKFCHLOWPOWER2));
            _dkfdownmask.Add(new AlarmItem("Channel3 Low Power", DKFCHLOWPOWER3));
            _dkfdownmask.Add(new AlarmItem("Channel4 Low Power", DKFCHLOWPOWER4));
            _dkfdownmask.Add(new AlarmItem("Channel5 Low Power", DKFCHLOWPOWER5));
            _dkfdownmask.Add(new AlarmItem("Channel6 Low Power", DKFCHLOWPOWER6));
            _dkfdownmask.Add(new AlarmItem("Channel7 Low Power", DKFCHLOWPOWER7));
            _dkfdownmask.Add(new AlarmItem("Channel8 Low Power", DKFCHLOWPOWER8));
            _dkfdownmask.Add(new AlarmItem("Band Low Power", DKFBANDLOWPOWER));
        }

        /// <summary>
        /// Only ever turns flags on. Passing false for one kind leaves that kind's current flags
        /// untouched instead of clearing them. With the defaults, every trap flag becomes true and
        /// the dry flags keep their values. The changes stay in the items until SetAlarmMask stages
        /// them.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }

            foreach (AlarmItem item in _dkfupmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }

            foreach (AlarmItem item in _dkfdownmask)
            {
                item.TrapEnable = checktrap || item.TrapEnable;
                item.DryEnable = checkdry || item.DryEnable;
            }
        }

        /// <summary>
        /// Counterpart of CheckAllAlarms that only ever turns flags off. Passing false for one kind
        /// keeps that kind's flags as they are, and the defaults clear both trap and dry flags in
        /// all three lists.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
            }

            foreach (AlarmItem item in _dkfupmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
            }

            foreach (AlarmItem item in _dkfdownmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
            }
        }

        /// <summary>
        /// Packs each list's flags into integers by adding 2 to the power of each enabled item's
        /// AlarmIndex, then stages the decimal text on the matching mask field. For example, with
        /// only Tamper (4) and Supply Current (6) trap-enabled, the sum is 16 + 64 = 80 and the
        /// field receives "80". Each index occurs once per list, so the sum equals a bitwise OR of
        /// the bits. The polarity field is not touched here.
        /// </summary>
        public void SetAlarmMask()
        {
            int trapmask = 0;
            int drymask = 0;
            foreach (AlarmItem item in _alarmmask)
            {
                if (item.TrapEnable)
                {
                    trapmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable)
                {
                    drymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }

            // Values are only handed to SetCommandValue here; this method makes no SyncData call
            // of its own.
            CenterAlarmTrapMask.FieldObject.SetCommandValue((trapmask).ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue((drymask).ToString());

            // The same packing is repeated for the uplink DKF pair and then for the downlink pair.
            // Each list writes only to its own trap and dry fields.
            int dkfuptrapmask = 0;
            int dkfupdrymask = 0;
            foreach (AlarmItem item in _dkfupmask)
            {
                if (item.TrapEnable)
                {
                    dkfuptrapmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable)
                {
                    dkfupdrymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }

            DKFUpTrapMask.FieldObject.SetCommandValue((dkfuptrapmask).ToString());
            DKFUpDryMask.FieldObject.SetCommandValue((dkfupdrymask).ToString());

            int dkfdowntrapmask = 0;
            int dkfdowndrymask = 0;
            foreach (AlarmItem item in _dkfdownmask)
            {
                if (item.TrapEnable)
                {
                    dkfdowntrapmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable)
                {
                    dkfdowndrymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }

            DKFDownTrapMask.FieldObject.SetCommandValue((dkfdowntrapmask).ToString());
            DKFDownDryMask.FieldObject.SetCommandValue((dkfdowndrymask).ToString());
        }

        /// <summary>
        /// Reverse of SetAlarmMask. It parses each mask field's MomText as a decimal integer and
        /// sets every item's TrapEnable and DryEnable from BitFromInt32 at the item's AlarmIndex.
        /// If the text does not parse, TryParse leaves the value at 0, so every flag of that kind
        /// becomes false instead of keeping its previous value. The result depends entirely on what
        /// MomText holds at the time of the call.
        /// </summary>
        public void RefreshAlarmMask()
        {
            string trapmask = _centeralarmtrapmask.FieldObject.MomText;
            string drymask = _centeralarmdrymask.FieldObject.MomText;
            int traparray = 0;
            int dryarray = 0;
            int.TryParse(trapmask, out traparray);
            int.TryParse(drymask, out dryarray);
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(traparray, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(dryarray, item.AlarmIndex);
            }

            traparray = 0;
            // The uplink DKF items are decoded from the uplink trap and dry fields only, and the
            // downlink block below does the same with its own pair.
            trapmask = _dkfuptrapmask.FieldObject.MomText;
            int.TryParse(trapmask, out traparray);
            dryarray = 0;
            int.TryParse(_dkfupdrymask.FieldObject.MomText, out dryarray);
            foreach (AlarmItem item in _dkfupmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(traparray, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(dryarray, item.AlarmIndex);
            }

            traparray = 0;
            trapmask = _dkfdowntrapmask.FieldObject.MomText;
            int.TryParse(trapmask, out traparray);
            dryarray = 0;
            int.TryParse(_dkfdowndrymask.FieldObject.MomText, out dryarray);
            foreach (AlarmItem item in _dkfdownmask)
            {
                item.TrapEnable = HelperClass.BitFromInt32(traparray, item.AlarmIndex);
                item.DryEnable = HelperClass.BitFromInt32(dryarray, item.AlarmIndex);
            }
            
        }

        /// <summary>
        /// Certain params are published with exact full oid (.1.3.6.1.4.1.38142.5.1.1.1.100.2.1.1)
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Starts a new field list on every call. The order of the Add calls below sets the
            // order in which SyncData, GetSNMPFields and GetFieldConfig visit the fields.
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cmd = null;
            SNMPField snmpfield = null;

            // One SNMP configuration taken from the parameters is shared by every field built
            // below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // cmd and snmpfield are reused as scratch variables. Each pair is wrapped into its own
            // SNMPCommandField and stored before being overwritten by the next pair.
            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"), null, "---");

            snmpfield = new SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0",
                2,
                snmpconfig,
                cmd.DisplayName, -1, 2, 1500);
            this._centeralarmmom = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(CenterAlarmMom);

            // The ID set through SetID is what GetFieldConfig checks. The three state fields are
            // created without a SetID call.
            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._centeralarmtrapmask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(CenterAlarmTrapMask);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFUpAlarms"), null, "---");

            // Uplink DKF registers sit under their own OID branch, with the state, trap mask and
            // dry mask at sub-ids 1, 10 and 15.
            snmpfield = new SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.1.0",
                2,
                snmpconfig,
                cmd.DisplayName, -1, 2, 1500);
            this._dkfupalarmmom = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFUpAlarmMom);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFUpTrapMask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.10.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._dkfuptrapmask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFUpTrapMask);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFUpDryMask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.15.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._dkfupdrymask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFUpDryMask);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFDownAlarms"), null, "---");

            // Downlink DKF registers follow the uplink layout under a parallel branch, using the
            // same sub-ids 1, 10 and 15.
            snmpfield = new SNMPField(
                ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.1.0",
                2,
                snmpconfig,
                cmd.DisplayName, -1, 2, 1500);
            this._dkfdownalarmmom = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFDownAlarmMom);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFDownTrapMask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.10.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._dkfdowntrapmask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFDownTrapMask);

            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("DKFDownDryMask").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.15.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._dkfdowndrymask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(DKFDownDryMask);

            // The center dry mask is added after the DKF fields, so SyncData reaches it later than
            // the center trap mask even though RefreshAlarmMask reads the two together.
            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms DRY Mask").SetID("DRYMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._centeralarmdrymask = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(CenterAlarmDryMask);

            // Dry contact polarity has no item list of its own. Callers read or set it directly
            // through CenterAlarmDryPolarity.
            cmd = new CommonHelpers.CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"), null, "---");
            snmpfield = new SNMPField(
                 ".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0",
                 2,
                 snmpconfig, cmd.DisplayName, -1, 2, 1500);
            this._centeralarmdrypolarity = new SNMPCommandField(cmd, snmpfield, null, null, null, null, null);
            this._fieldlist.Add(CenterAlarmDryPolarity);
        }

        /// <summary>
        /// Picks the state field and item list for the given link, parses MomText as an integer,
        /// and sets each item's AlarmState to 2 when BitFromInt32 reports its bit and to 0
        /// otherwise. For example, center text "17" (1 + 16) gives state 2 to External Alarm 1 (bit
        /// 0) and Tamper (bit 4). The returned list is null when the text does not parse or the
        /// link is not one of the three handled. When parsing fails, alarms stays 0, so every item
        /// in that list is still set to state 0.
        /// </summary>
        public List<bool> GetAlarmStateList(LinkID linkID = LinkID.CENTER)
        {
            List<bool> list = null;
            int alarms = 0;
            switch (linkID)
            {
                case LinkID.CENTER:
                    if (int.TryParse(_centeralarmmom.FieldObject.MomText, out alarms))
                    {
                        list = GenerateList(alarms);
                    }
                    foreach (var item in _alarmmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? 2 : 0;
                    }
                    break;
                case LinkID.DOWNLINK:
                    if (int.TryParse(_dkfdownalarmmom.FieldObject.MomText, out alarms))
                    {
                        list = GenerateList(alarms);
                    }
                    foreach (var item in _dkfdownmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? 2 : 0;
                    }
                    break;
                case LinkID.UPLINK:
                    if (int.TryParse(_dkfupalarmmom.FieldObject.MomText, out alarms))
                    {
                        list = GenerateList(alarms);
                    }
                    foreach (var item in _dkfupmask)
                    {
                        item.AlarmState = HelperClass.BitFromInt32(alarms, item.AlarmIndex) ? 2 : 0;
                    }
                    break;
            }

            return list;
        }

        private List<bool> GenerateList(int alarms)
        {
            List<bool> list = new List<bool>();
            // Always returns 32 entries, one per bit of an Int32 starting at bit 0, no matter how
            // many items the list holds. Entry i matches AlarmIndex i.
            for (int i = 0; i < 32; i++)
            {
                list.Add(HelperClass.BitFromInt32(alarms, i));
            }
            return list;
        }

        #region IParameterBlock Members
                
        /// <summary>
        /// Returns FieldList unchanged; the other overrides below walk the same list.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Collects each field's SNMP objects in list order and adds the Ini and Fac objects only
        /// when they are non-null, so one field can contribute up to three entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> objectlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                objectlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) { objectlist.Add(item.SNMPObjectIni); }
                if (item.SNMPObjectFac != null) { objectlist.Add(item.SNMPObjectFac); }
            }
            return objectlist;
        }

        /// <summary>
        /// Syncs every field in list order with the same two flags. The method always returns true,
        /// whatever the individual SyncValues calls do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns only the SNMP objects of fields whose FieldObject.ID is not empty. In
        /// InitFields, the mask and polarity fields get an ID through SetID, and the three state
        /// fields are built without one.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> objectlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                {
                    objectlist.Add(item.SNMPObject);
                }
            }
            return objectlist;
        }

        #endregion
    }
}
