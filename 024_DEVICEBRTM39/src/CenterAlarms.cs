/*
 * Keeps the alarm settings and alarm status of three alarm groups in step with a device over SNMP:
 * the center unit, the uplink SDR block and the downlink SDR block. Each group has an Integer32
 * status word, a trap mask and a dry mask, and the center group also has a dry contact polarity
 * field; InitFields creates all of them and registers them in _fieldlist. FillAlarmMask builds
 * AlarmItem lists that link display names to bit positions in those words. SetAlarmMask packs the
 * items' TrapEnable and DryEnable flags into mask values and stages them, and RefreshAlarmMask
 * unpacks the read-back mask values into the same flags. GetAlarmStateList decodes a status word
 * into the items' AlarmState and into a 32-entry bool list.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using MelveTro;
using CommonDeviceModules;
using CommonDeviceModules.SDR;
using CommonHelpers;
using CommonDeviceModules.ParameterBlock;
using System.Windows;

namespace DEVICE_BRTM39
{
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions in the center status, trap mask and dry mask words. Only the constants
        /// added in FillAlarmMask get an AlarmItem, so only those bits are ever set by SetAlarmMask
        /// or shown per item. No constant is defined for positions 0x12 and 0x14.
        /// </summary>
        public const Int32 EXT1 = 0x00;
        public const Int32 EXT2 = 0x01;
        public const Int32 EXT3 = 0x02;
        public const Int32 EXT4 = 0x03;
        public const Int32 TAMPER = 0x04;
        public const Int32 SUPPLYVOLTAGE = 0x05;
        public const Int32 SUPPLYCURRENT = 0x06;
        public const Int32 FANERROR = 0x07;
        public const Int32 MODEM = 0x08;
        public const Int32 HLOWPOWER = 0x09;
        public const Int32 LSUPPLYVOLTAGE = 0x0A;
        public const Int32 HSUPPLYVOLTAGE = 0x0B;
        public const Int32 LSAWCURRENT = 0x0C;
        public const Int32 HSAWCURRENT = 0x0D;
        public const Int32 LPAMCURRENT = 0x0E;
        public const Int32 HPAMCURRENT = 0x0F;
        public const Int32 LOVERDRIVEOVER30 = 0x10;
        public const Int32 HOVERDRIVEOVER30 = 0x11;
        public const Int32 HOVERPOWER = 0x13;
        public const Int32 HVSWR = 0x15;
        public const Int32 LTEMP = 0x16;
        public const Int32 HTEMP = 0x17;
        public const Int32 LSYNT = 0x18;
        public const Int32 HSYNT = 0x19;
        public const Int32 LOVERDRIVE = 0x1A;
        public const Int32 HOVERDRIVE = 0x1B;
        public const Int32 LOWBATTERY = 0x1C;
        public const Int32 LOWMAINSUPPLY = 0x1D;
        public const Int32 ERRORLOGFULL = 0x1E;

        /// <summary>
        /// Bit positions for the SDR words, numbered from 0 again. The same constants serve both
        /// the uplink and the downlink lists. DKFBANDLOWPOWER sits at 0x0C, between channel 8
        /// (0x0B) and channel 9 (0x0D), so channel numbers do not map to positions by a fixed
        /// offset.
        /// </summary>
        public const Int32 DKFCURRENT = 0x00;
        public const Int32 DKFTEMPERATURE = 0x01;
        public const Int32 DKFOVERDRIVE = 0x02;
        public const Int32 DKFFPGAERROR = 0x03;
        public const Int32 DKFCHLOWPOWER1 = 0x04;
        public const Int32 DKFCHLOWPOWER2 = 0x05;
        public const Int32 DKFCHLOWPOWER3 = 0x06;
        public const Int32 DKFCHLOWPOWER4 = 0x07;
        public const Int32 DKFCHLOWPOWER5 = 0x08;
        public const Int32 DKFCHLOWPOWER6 = 0x09;
        public const Int32 DKFCHLOWPOWER7 = 0x0A;
        public const Int32 DKFCHLOWPOWER8 = 0x0B;
        public const Int32 DKFBANDLOWPOWER = 0x0C;
        public const Int32 DKFCHLOWPOWER9 = 0x0D;
        public const Int32 DKFCHLOWPOWER10 = 0x0E;

        /// <summary>
        /// A plain CommandField that is not added to _fieldlist; SetSupportOptions uses only its
        /// ControlVisible.
        /// </summary>
        private CommandField _isDrySupported;
        /// <summary>
        /// Center alarm items. FillAlarmMask replaces this list, and the other two lists, with new
        /// items, dropping any flags set earlier.
        /// </summary>
        private List<AlarmItem> _alarmmask;
        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        private SNMPCommandField _centeralarmdrypolarity;

        private List<AlarmItem> _dkfupmask;
        private SNMPCommandField _dkfupalarmmom;
        private SNMPCommandField _dkfuptrapmask;
        private SNMPCommandField _dkfupdrymask;

        private List<AlarmItem> _dkfdownmask;
        private SNMPCommandField _dkfdownalarmmom;
        private SNMPCommandField _dkfdowntrapmask;
        private SNMPCommandField _dkfdowndrymask;

        /// <summary>
        /// The constructor calls InitFields before FillAlarmMask. The item lists exist only after
        /// FillAlarmMask, and CheckAllAlarms, ClearAllAlarms, SetAlarmMask and RefreshAlarmMask all
        /// loop over them.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null)
            :base(parameters, deviceparameters) 
        {
            InitFields(parameters);
            FillAlarmMask();
        }

        public CommandField IsDrySupported
        {
            get
            {
                return _isDrySupported;
            }
        }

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
        /// List order is only display order and does not follow bit order. For example, channels 9
        /// and 10 (0x0D, 0x0E) come before Band Low Power (0x0C). Each position appears at most
        /// once per list, and SetAlarmMask depends on that.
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
            _alarmmask.Add(new AlarmItem("Downlink Low Power", CenterAlarms.HLOWPOWER));
            _alarmmask.Add(new AlarmItem("Uplink Supply Voltage", CenterAlarms.LSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Downlink Supply Voltage", CenterAlarms.HSUPPLYVOLTAGE));
            _alarmmask.Add(new AlarmItem("Uplink SAW Current", CenterAlarms.LSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink SAW Current", CenterAlarms.HSAWCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Module PAM Current", CenterAlarms.LPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Downlink Module PAM Current", CenterAlarms.HPAMCURRENT));
            _alarmmask.Add(new AlarmItem("Uplink Overdrive (over 30 min)", CenterAlarms.LOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overdrive (over 30 min)", CenterAlarms.HOVERDRIVEOVER30));
            _alarmmask.Add(new AlarmItem("Downlink Overpower", CenterAlarms.HOVERPOWER));
            _alarmmask.Add(new AlarmItem("Downlink VSWR", CenterAlarms.HVSWR));
            _alarmmask.Add(new AlarmItem("Uplink Temperature", CenterAlarms.LTEMP));
            _alarmmask.Add(new AlarmItem("Downlink Temperature", CenterAlarms.HTEMP));
            _alarmmask.Add(new AlarmItem("Uplink Synthesizer", CenterAlarms.LSYNT));
            _alarmmask.Add(new AlarmItem("Downlink Synthesizer", CenterAlarms.HSYNT));
            _alarmmask.Add(new AlarmItem("Low Battery Voltage", CenterAlarms.LOWBATTERY));
            _alarmmask.Add(new AlarmItem("Low Main Supply Voltage", CenterAlarms.LOWMAINSUPPLY));
            _alarmmask.Add(new AlarmItem("Error log full", CenterAlarms.ERRORLOGFULL));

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
            _dkfdownmask.Add(new AlarmItem("Band Low Power", CenterAlarms.DKFBANDLOWPOWER));
        }

        /// <summary>
        /// Only the dry contact polarity field is checked, by comparing its MomText with its
        /// MomDisplayText. A difference in the mask or status fields never makes this return true.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            var mismatch = false;

            foreach (var item in new List<SNMPCommandField> { CenterAlarmDryPolarity })
            {
                if (item.FieldObject.MomText != item.FieldObject.MomDisplayText)
                {
                    mismatch = true;
                }
            }

            return mismatch;
        }

        /// <summary>
        /// Uses OR, so a true argument sets the flag on every item in all three lists and a false
        /// argument leaves each flag as it is rather than clearing it. With the defaults (true,
        /// false), every TrapEnable becomes true and every DryEnable is unchanged. Only the items
        /// change; SetAlarmMask has to run before the new state reaches the mask fields.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            foreach (var alarm in _alarmmask)
            {
                alarm.TrapEnable = checktrap || alarm.TrapEnable;
                alarm.DryEnable = checkdry || alarm.DryEnable;
            }

            foreach (var alarm in _dkfupmask)
            {
                alarm.TrapEnable = checktrap || alarm.TrapEnable;
                alarm.DryEnable = checkdry || alarm.DryEnable;
            }

            foreach (var alarm in _dkfdownmask)
            {
                alarm.TrapEnable = checktrap || alarm.TrapEnable;
                alarm.DryEnable = checkdry || alarm.DryEnable;
            }
        }

        /// <summary>
        /// Uses AND NOT, so a true argument clears the flag on every item and a false argument
        /// keeps it. With the defaults, both flags end up false everywhere. As with CheckAllAlarms,
        /// only the in-memory items change.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (var alarm in _alarmmask)
            {
                alarm.TrapEnable = !cleartrap && alarm.TrapEnable;
                alarm.DryEnable = !cleardry && alarm.DryEnable;
            }

            foreach (var alarm in _dkfupmask)
            {
                alarm.TrapEnable = !cleartrap && alarm.TrapEnable;
                alarm.DryEnable = !cleardry && alarm.DryEnable;
            }

            foreach (var alarm in _dkfdownmask)
            {
                alarm.TrapEnable = !cleartrap && alarm.TrapEnable;
                alarm.DryEnable = !cleardry && alarm.DryEnable;
            }
        }

        /// <summary>
        /// Builds each mask by adding 2^AlarmIndex for every enabled item. For example,
        /// trap-enabled External Alarm 1 (0) and Tamper (4) give 1 + 16 = 17, staged as the string
        /// "17". Adding works like a bitwise OR only because no index repeats within a list. The
        /// highest center index is 0x1E, so even with all items enabled the sum stays at or below
        /// 2^31 - 1 and fits in Int32. Math.Pow returns a double, so each term is cast back to
        /// Int32.
        /// </summary>
        public void SetAlarmMask()
        {
            Int32 tmparmmsk = 0x0;
            Int32 tmpdrymsk = 0x0;
            foreach (var alarm in _alarmmask)
            {
                if (alarm.TrapEnable == true)
                {
                    tmparmmsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
                if (alarm.DryEnable == true)
                {
                    tmpdrymsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
            }

            // The masks are passed on as decimal strings through SetCommandValue; the trap mask
            // and the dry mask of a group are always staged together.
            this.CenterAlarmTrapMask.FieldObject.SetCommandValue(tmparmmsk.ToString());
            this.CenterAlarmDryMask.FieldObject.SetCommandValue(tmpdrymsk.ToString());

            // Resets the sums so that the bits of the previous group do not carry over into the
            // uplink SDR masks.
            tmparmmsk = 0x0;
            tmpdrymsk = 0x0;
            // DKFUpMask returns _dkfupmask, so this loop reads the same items that FillAlarmMask
            // filled.
            foreach (var alarm in DKFUpMask)
            {
                if (alarm.TrapEnable == true)
                {
                    tmparmmsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
                if (alarm.DryEnable == true)
                {
                    tmpdrymsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
            }

            this.DKFUpTrapMask.FieldObject.SetCommandValue(tmparmmsk.ToString());
            this.DKFUpDryMask.FieldObject.SetCommandValue(tmpdrymsk.ToString());

            // Resets the sums again before the downlink SDR masks are built.
            tmparmmsk = 0x0;
            tmpdrymsk = 0x0;
            foreach (var alarm in _dkfdownmask)
            {
                if (alarm.TrapEnable == true)
                {
                    tmparmmsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
                if (alarm.DryEnable == true)
                {
                    tmpdrymsk += (Int32)Math.Pow(2, alarm.AlarmIndex);
                }
            }

            this.DKFDownTrapMask.FieldObject.SetCommandValue(tmparmmsk.ToString());
            this.DKFDownDryMask.FieldObject.SetCommandValue(tmpdrymsk.ToString());
        }

        /// <summary>
        /// Does the reverse of SetAlarmMask. It parses each group's read-back mask text and sets
        /// every item's flags from its bit. Text that does not parse counts as 0, so all flags of
        /// that group become false.
        /// </summary>
        public void RefreshAlarmMask()
        {
            var trapstring = _centeralarmtrapmask.FieldObject.MomText;
            var drystring = _centeralarmdrymask.FieldObject.MomText;
            int traps, drys;

            // For example, a trap mask text of "17" turns TrapEnable on for External Alarm 1 and
            // Tamper and off for every other center item.
            if (!Int32.TryParse(trapstring, out traps))
            {
                traps = 0;
            }

            if (!Int32.TryParse(drystring, out drys))
            {
                drys = 0;
            }

            foreach (var alarm in _alarmmask)
            {
                alarm.TrapEnable = traps.BitFromInt32(alarm.AlarmIndex);
                alarm.DryEnable = drys.BitFromInt32(alarm.AlarmIndex);
            }

            // Int32.TryParse sets its out value to 0 when parsing fails, so the SDR trap mask
            // parses without an explicit fallback and still end up with 0 when the text cannot be
            // read.
            traps = 0;

            trapstring = _dkfuptrapmask.FieldObject.MomText;
            Int32.TryParse(trapstring, out traps);

            // The dry mask is parsed directly from MomText, with the same fallback to 0 that the
            // center group uses.
            if (!Int32.TryParse(_dkfupdrymask.FieldObject.MomText, out drys))
            {
                drys = 0;
            }

            foreach (var alarm in _dkfupmask)
            {
                alarm.TrapEnable = traps.BitFromInt32(alarm.AlarmIndex);
                alarm.DryEnable = drys.BitFromInt32(alarm.AlarmIndex);
            }

            // Same steps for the downlink group, this time using its own trap and dry mask fields.
            traps = 0;

            trapstring = _dkfdowntrapmask.FieldObject.MomText;
            Int32.TryParse(trapstring, out traps);

            if (!Int32.TryParse(_dkfdowndrymask.FieldObject.MomText, out drys))
            {
                drys = 0;
            }

            foreach (var alarm in _dkfdownmask)
            {
                alarm.TrapEnable = traps.BitFromInt32(alarm.AlarmIndex);
                alarm.DryEnable = drys.BitFromInt32(alarm.AlarmIndex);
            }

        }

        /// <summary>
        /// Creates _isDrySupported, a new _fieldlist and ten SNMPCommandFields, all sharing one
        /// SNMPConfig built from the parameters. The order in _fieldlist is the order of the Add
        /// calls, so the center dry mask and polarity come after the SDR fields. The status fields
        /// get no SetID, while the mask and polarity fields get "TRAPMASK" or "DRYMASK".
        /// GetFieldConfig filters on that ID.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _isDrySupported = new CommandField();
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            config = SNMPConfig.GetConfig(actparameters);
            
            CommandField crvo = null;
            SNMPChannel.SNMPField toadd = null;

            // Each block wraps a CommandField whose display name is also passed to the SNMPField,
            // so the name given to SNMP matches the one shown.
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.1.0", SnmpType.Integer32, config, crvo.DisplayName);
            _centeralarmmom = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(CenterAlarmMom);

            // The center trap mask. SetAlarmMask writes it and RefreshAlarmMask reads it.
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.3.0", SnmpType.Integer32, config, crvo.DisplayName);
            _centeralarmtrapmask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(CenterAlarmTrapMask);

            // Uplink SDR status word. GetAlarmStateList reads it for LinkID.UPLINK.
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpAlarms"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.1.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfupalarmmom = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFUpAlarmMom);

            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpTrapMask").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.10.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfuptrapmask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFUpTrapMask);

            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFUpDryMask").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.70.15.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfupdrymask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFUpDryMask);

            // Downlink SDR status word. GetAlarmStateList reads it for LinkID.DOWNLINK.
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownAlarms"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.1.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfdownalarmmom = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFDownAlarmMom);

            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownTrapMask").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.10.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfdowntrapmask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFDownTrapMask);

            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("DKFDownDryMask").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.70.15.0", SnmpType.Integer32, config, crvo.DisplayName);
            _dkfdowndrymask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(DKFDownDryMask);

            // The center dry mask is the only field here given the ID "DRYMASK".
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms DRY Mask").SetID("DRYMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.4.0", SnmpType.Integer32, config, crvo.DisplayName);
            _centeralarmdrymask = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(CenterAlarmDryMask);

            // IsParameterMismatch checks only this polarity field.
            crvo = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"));
            toadd = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.25.5.0", SnmpType.Integer32, config, crvo.DisplayName);
            _centeralarmdrypolarity = new SNMPCommandField(crvo, toadd);
            _fieldlist.Add(CenterAlarmDryPolarity);
        }

        /// <summary>
        /// Sets DrySupported on every item in all three lists, so it must run after FillAlarmMask.
        /// It shows the dry control when dry contacts are supported and collapses it otherwise.
        /// </summary>
        public void SetSupportOptions(Boolean isDrySupported, Boolean isTrapSupported)
        {
            this.AlarmMask.ForEach(x => { x.DrySupported = isDrySupported; });
            this.DKFDownMask.ForEach(x => { x.DrySupported = isDrySupported; });
            this.DKFUpMask.ForEach(x => { x.DrySupported = isDrySupported; });
            
            _isDrySupported.ControlVisible = isDrySupported == true ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Chooses the status word by link and sets each item's AlarmState to 2 when its bit is set
        /// and to 0 when it is clear. For example, a center status text of "17" gives state 2 for
        /// External Alarm 1 and Tamper, and a list in which entries 0 and 4 are true. If the text
        /// does not parse, alarms stays 0: all states are cleared and the result is null. For a
        /// LinkID value outside the three cases, nothing changes and null is returned.
        /// </summary>
        public List<bool> GetAlarmStateList(LinkID linkID = LinkID.CENTER)
        {
            List<bool> result = null;
            Int32 alarms = 0;

            switch (linkID)
            {
                case LinkID.CENTER:
                    {
                        if (Int32.TryParse(_centeralarmmom.FieldObject.MomText, out alarms))
                        {
                            result = GenerateList(alarms);
                        }

                        foreach (var alarm in _alarmmask)
                        {
                            alarm.AlarmState = alarms.BitFromInt32(alarm.AlarmIndex) ? 2 : 0;
                        }

                    }
                    break;
                case LinkID.DOWNLINK:
                    {
                        if (Int32.TryParse(_dkfdownalarmmom.FieldObject.MomText, out alarms))
                        {
                            result = GenerateList(alarms);
                        }

                        foreach (var alarm in _dkfdownmask)
                        {
                            alarm.AlarmState = alarms.BitFromInt32(alarm.AlarmIndex) ? 2 : 0;
                        }

                    }
                    break;
                case LinkID.UPLINK:
                    {
                        if (Int32.TryParse(_dkfupalarmmom.FieldObject.MomText, out alarms))
                        {
                            result = GenerateList(alarms);
                        }

                        foreach (var alarm in _dkfupmask)
                        {
                            alarm.AlarmState = alarms.BitFromInt32(alarm.AlarmIndex) ? 2 : 0;
                        }

                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns exactly 32 entries, bit 0 first, each taken from BitFromInt32. Positions that
        /// have no AlarmItem are included too, so entry i lines up with bit i and not with an
        /// item's place in a list.
        /// </summary>
        private List<bool> GenerateList(Int32 alarms)
        {
            var result = new List<bool>();
            for (int i = 0; i < 32; i++)
            {
                result.Add(alarms.BitFromInt32(i));
            }

            return result;
        }

        /// <summary>
        /// Returns the field list itself, so callers see and share the same instances that
        /// InitFields created.
        /// </summary>
        public override System.Collections.Generic.List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens the fields into their SNMP objects. SNMPObject is added for every field, and
        /// SNMPObjectIni and SNMPObjectFac only when they are not null, so the result can hold up
        /// to three entries per field.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> resultlist = new List<object>();

            foreach (var item in FieldList)
            {
                resultlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    resultlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    resultlist.Add(item.SNMPObjectFac);
            }
            return resultlist;
        }

        /// <summary>
        /// Passes both flags on to every field's SyncValues in list order and returns true in all
        /// cases, whatever the individual fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var item in FieldList) item.SyncValues(autorefresh, forcerefresh);

            return true;
        }

        /// <summary>
        /// Keeps the SNMPObject of each field whose ID is not empty, in list order. Whether the
        /// status fields, which were given no ID, are included depends on the default ID that
        /// CommandFieldConfig assigns.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fieldconfig = new List<object>();

            foreach (var item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                {
                    fieldconfig.Add(item.SNMPObject);
                }
            }
            return fieldconfig;
        }

    }
}
