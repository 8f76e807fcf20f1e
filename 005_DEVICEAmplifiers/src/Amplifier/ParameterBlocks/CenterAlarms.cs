/*
 * Models one amplifier's center alarm block over SNMP: a status word read from the device and two
 * enable masks, one for traps and one for dry contacts, in which each bit belongs to one alarm.
 * The constructor first builds the three SNMP fields from the rf, slave and amp indexes and then
 * fills a list of AlarmItem entries keyed by bit position. RefreshAlarmMask decodes the device
 * masks into each item, the Check and Clear methods edit the wanted enables, and SetAlarmMask
 * encodes them back into command values. GetAlarmStateList decodes the status word into per-item
 * states that IsBlockError then reads, and IsParameterMismatch compares the wanted enables with
 * the device enables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;


namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    /// <summary>
    /// The constants below are bit positions stored as AlarmIndex on the list items; every mask
    /// method reads or writes bit AlarmIndex of a 32-bit mask, so the indexes in the list must stay
    /// distinct for a summed mask to equal its set bits.
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// bit 0 informs that the data acquisition system paired with this amplifier has not provided its version information,
        /// bit 1 informs that the data acquisition system has been power cycled
        /// </summary>
        public const int SLOTERROR = 0;
/// <summary>
/// bit 3 informs that the input supply voltage value has gone out of range,
/// </summary>
        public const int INPUTSUPPLYVOLT = 1;
/// <summary>
/// bit 4 3.00V,
/// </summary>
        public const int VOLTAGE1 = 2;
/// <summary>
/// bit 5 is +5V,
/// </summary>
        public const int VOLTAGE2 = 3;
/// <summary>
/// bit 6 is -10V,
/// </summary>
        public const int VOLTAGE3 = 4;
/// <summary>
/// bit 7 is +10V
/// </summary>
        public const int VOLTAGE4 = 5;
/// <summary>
/// bit 8 informs that the cabinet input supply current value has gone out of range,
/// </summary>
        public const int INPUTCURRENT = 6;
/// <summary>
/// bit 9 informs that the PAM module input current value has gone out of range,
/// </summary>
        public const int PACURRENT = 7;
/// <summary>
/// bit 10 informs that the CPU temperature value has gone out of range,
/// </summary>
        public const int CPUTEMP = 8;
/// <summary>
/// bit 11 informs that the heatsink temperature value has gone out of range,
/// </summary>
        public const int HEATSINKTEMP = 9;
/// <summary>
/// bit 12 informs that the output power value has gone out of range,
/// </summary>
        public const int OUTPUTPOWER = 10;
/// <summary>
/// bit 13 informs that the input power value has gone out of range,
/// </summary>
        public const int INPUTPOWER = 11;
/// <summary>
/// bit 17 informs that a standby has been asserted because of reflected power,
/// </summary>
        public const int VSWRERROR = 14;
/// <summary>
/// bit 18 informs that a power module is being run below the maximum gain boost level specified
/// </summary>
        public const int ADAPTIVEGAIN = 15;
/// <summary>
/// Expected power not met = bit 19 informs that an power module has been turned off, because less power has been received than expected,
/// </summary>
        public const int EXPECTEDPOWERNOTMET = 16;
/// <summary>
/// bit 20 informs that a power module has been turned off, because of output power mismatch,
/// </summary>
        public const int POWERRATIO = 17;
/// <summary>
/// bit 21 informs that a power module has been turned off, because of a lack of phase-lock,
/// </summary>
        public const int PLLUNLOCKED = 18;
/// <summary>
/// bit 22 informs that a power module has been turned off, because of inadequate intermediate frequency power,
/// </summary>
        public const int IFPOWER = 19;

        /// <summary>
        /// Location indexes passed to GenerateOid; the constructor sets them before InitFields runs
        /// because every field's OID is built from them.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;
        protected int _ampIndex;

        /// <summary>
        /// Built by FillAlarmMask after the fields exist; every check, clear, mask and state method
        /// walks this list.
        /// </summary>
        protected List<AlarmItem> _alarmmask;
        /// <summary>
        /// Holds the device's alarm status word, whose MomText GetAlarmStateList decodes into
        /// per-item states.
        /// </summary>
        protected SNMPCommandField _centeralarmmom;
        /// <summary>
        /// Trap enable mask: SetAlarmMask writes its command value and RefreshAlarmMask reads its
        /// MomText.
        /// </summary>
        protected SNMPCommandField _centeralarmtrapmask;
        /// <summary>
        /// Dry-contact enable mask, written and read the same way as the trap mask.
        /// </summary>
        protected SNMPCommandField _centeralarmdrymask;

        /// <summary>
        /// Prefix handed to GenerateOid together with the three indexes when each full OID is
        /// built.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// <summary>
        /// This field is never added to _fieldlist, so SyncData, GetSNMPFields and GetFieldConfig
        /// never touch it.
        /// </summary>
        public CommandField SelectAlarmSettingsIndexTab { get; set; } = new CommandField("", "", "", "", null, "---", Visibility.Visible);

        public CenterAlarms(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _ampIndex = ampIndex;

            // Fields come before the alarm list. Both calls are virtual, so a subclass override
            // runs here, before the subclass constructor body.
            InitFields(parameters);
            FillAlarmMask();
        }

        public List<AlarmItem> AlarmMask => _alarmmask;
        public SNMPCommandField CenterAlarmMom => _centeralarmmom;
        public SNMPCommandField CenterAlarmTrapMask => _centeralarmtrapmask;
        public SNMPCommandField CenterAlarmDryMask => _centeralarmdrymask;
        /// <summary>
        /// Adds one item per listed alarm bit, and SLOTERROR and VOLTAGE1 get no entry. PAM current
        /// starts with IsSupported false, so IsBlockError and IsParameterMismatch skip it. The ??
        /// keeps any items already in the list.
        /// </summary>
        protected virtual void FillAlarmMask()
        {
            _alarmmask = _alarmmask ?? new List<AlarmItem>();
            _alarmmask.Add(new AlarmItem("Input Voltage", INPUTSUPPLYVOLT));
            _alarmmask.Add(new AlarmItem("Supply 3.3V", VOLTAGE2));
            _alarmmask.Add(new AlarmItem("Supply 5V", VOLTAGE3));
            _alarmmask.Add(new AlarmItem("Supply10V", VOLTAGE4));
            _alarmmask.Add(new AlarmItem("Input Current", INPUTCURRENT));
            _alarmmask.Add(new AlarmItem("PAM current", PACURRENT) { IsSupported = false});
            _alarmmask.Add(new AlarmItem("CPU Temperature", CPUTEMP));
            _alarmmask.Add(new AlarmItem("Temperature", HEATSINKTEMP));
            _alarmmask.Add(new AlarmItem("Forward power", OUTPUTPOWER));
            _alarmmask.Add(new AlarmItem("Input power", INPUTPOWER));
            _alarmmask.Add(new AlarmItem("Reflected power", VSWRERROR));
            _alarmmask.Add(new AlarmItem("Adaptive Gain", ADAPTIVEGAIN));
            _alarmmask.Add(new AlarmItem("Expected Power Not Met", EXPECTEDPOWERNOTMET));
            _alarmmask.Add(new AlarmItem("VSWR", POWERRATIO));
            _alarmmask.Add(new AlarmItem("PLL Unlocked", PLLUNLOCKED));
            _alarmmask.Add(new AlarmItem("IF Power", IFPOWER));
        }


        /// <summary>
        /// With checktrap true, every trap-capable item is enabled; with false, its current value
        /// is kept. Items without trap support are forced off either way, and the dry flags follow
        /// the same rule with checkdry. Only wanted values change, and the masks are rebuilt only
        /// by SetAlarmMask.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);

            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);
        }

        /// <summary>
        /// Each true flag turns that enable off on every item, and a false flag leaves it as it is;
        /// support is not checked here.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmItem item in _alarmmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
            }
        }

        /// <summary>
        /// Builds each mask by adding 2 to the power AlarmIndex for every item that is both enabled
        /// and supported, which equals setting that bit while the indexes are distinct. Example:
        /// trap enabled on Input Voltage (1) and CPU Temperature (8) gives 2 + 256 = 258, set as
        /// the string "258".
        /// </summary>
        public virtual void SetAlarmMask()
        {
            int trap_inttrapmask = 0;
            int trap_intdrymask = 0;
            foreach (AlarmItem item in _alarmmask)
            {
                if (item.TrapEnable && item.TrapSupported)
                {
                    trap_inttrapmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable && item.DrySupported)
                {
                    trap_intdrymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trap_inttrapmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(trap_intdrymask.ToString());
        }
        /// <summary>
        /// Uses the mask values last read from the device. A text that does not parse leaves its
        /// mask at 0, so every bit reads as off. The Mom flags are always updated; with syncMom the
        /// wanted flags are overwritten too, which discards local edits. Unsupported items get
        /// false in both.
        /// </summary>
        public virtual void RefreshAlarmMask(bool syncMom = false)
        {
            string trap_centeralarmtrapmommaskstr = _centeralarmtrapmask.FieldObject.MomText;

            string trap_centeralarmdrymommaskstr = _centeralarmdrymask.FieldObject.MomText;

            int trap_inttrapmask = 0;
            int trap_intdrymask = 0;

            int.TryParse(trap_centeralarmtrapmommaskstr, out trap_inttrapmask);
            int.TryParse(trap_centeralarmdrymommaskstr, out trap_intdrymask);

            foreach (AlarmItem item in _alarmmask)
            {
                if (syncMom)
                {
                    item.TrapEnable = item.TrapSupported ? HelperClass.BitFromInt32(trap_inttrapmask, item.AlarmIndex) : false;
                    item.DryEnable = item.DrySupported ? HelperClass.BitFromInt32(trap_intdrymask, item.AlarmIndex) : false;
                }
                item.TrapEnableMom = item.TrapSupported ? HelperClass.BitFromInt32(trap_inttrapmask, item.AlarmIndex) : false;
                item.DryEnableMom = item.DrySupported ? HelperClass.BitFromInt32(trap_intdrymask, item.AlarmIndex) : false;
            }
        }

        /// <summary>
        /// Sets IsSupported on each item whose AlarmIndex matches a listed value. An index with no
        /// matching item changes nothing, and a duplicate just sets the same value again.
        /// </summary>
        public void SetAlarmSupport(bool isEnable, List<int> alarmindex)
        {
            foreach (int item in alarmindex)
            {
                _alarmmask.Where(x => x.AlarmIndex == item).ToList().ForEach(y => y.IsSupported = isEnable);
            }
        }

        /// <summary>
        /// Creates the status, trap mask and dry mask fields, in that order, from one SNMP config
        /// taken from the parameters, and appends them to _fieldlist. The ?? keeps fields a
        /// subclass has already added ahead of them.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = _fieldlist ?? new List<SNMPCommandField>();

            SNMPConfig trap_snmpcfg = null;
            CommandField trap_command = null;
            SNMPChannel.SNMPField trap_snmpfield = null;
            string trap_oidsot = string.Empty;
            string trap_oidmom = string.Empty;

            trap_snmpcfg = SNMPConfig.GetConfig(actparameters);

            trap_command = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms")
                                            , null, "---");

            // GenerateOid combines this template with the prefix and the three indexes. The
            // status, trap and dry templates differ only in the next-to-last number: 1, 3 and 4.
            trap_snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.1.1.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex)
                                                       , 2
                                                       , trap_snmpcfg
                                                       , trap_command.DisplayName);

            _centeralarmmom = new SNMPCommandField(trap_command
                                                       , trap_snmpfield
                                                       , (SNMPChannel.SNMPField)null
                                                       , (SNMPChannel.SNMPField)null);

            _fieldlist.Add(CenterAlarmMom);


            // The two mask fields get IDs through SetID and the status field does not, which is
            // what GetFieldConfig filters on.
            trap_command = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK")
                                            , null, "---");

            trap_snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.1.3.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex)
                                                       , 2
                                                       , trap_snmpcfg
                                                       , trap_command.DisplayName);

            _centeralarmtrapmask = new SNMPCommandField(trap_command
                                                       , trap_snmpfield
                                                       , (SNMPChannel.SNMPField)null
                                                       , (SNMPChannel.SNMPField)null);
            _fieldlist.Add(CenterAlarmTrapMask);

            trap_command = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("DRYMASK")
                                            , null, "---");

            trap_snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.1.4.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex)
                                                       , 2
                                                       , trap_snmpcfg
                                                       , trap_command.DisplayName);

            _centeralarmdrymask = new SNMPCommandField(trap_command
                                                       , trap_snmpfield
                                                       , (SNMPChannel.SNMPField)null
                                                       , (SNMPChannel.SNMPField)null);
            _fieldlist.Add(CenterAlarmDryMask);


        }

        /// <summary>
        /// Decodes the status word into 32 flags, bit 0 first. It also sets each item's AlarmState
        /// to 2 when its bit is set and to 0 otherwise. A MomText that does not parse counts as 0
        /// and clears all states.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string trap_centeralarmmommaskstr = _centeralarmmom.FieldObject.MomText;

            List<bool> trap_alarmlist = new List<bool>();

            int trap_intmask = 0;

            int.TryParse(trap_centeralarmmommaskstr, out trap_intmask);

            for (int i = 0; i < 32; i++)
            {
                trap_alarmlist.Add(HelperClass.BitFromInt32(trap_intmask, i));
            }

            foreach (var item in _alarmmask)
            {
                item.AlarmState = HelperClass.BitFromInt32(trap_intmask, item.AlarmIndex) ? 2 : 0;
            }

            return trap_alarmlist;
        }


        /// <summary>
        /// True if any supported item has AlarmState 2. The states come from the last
        /// GetAlarmStateList call, so call that first; an empty list gives false.
        /// </summary>
        public override bool IsBlockError()
        {
            bool trap_blockerror = false;
            foreach (var item in _alarmmask)
            {
                if (item.IsSupported)
                {
                    trap_blockerror |= (item.AlarmState == 2);
                }
            }
            return trap_blockerror;
        }

        /// <summary>
        /// True when any supported item has a wanted trap or dry enable, on a channel it supports,
        /// that differs from the device value. The Mom values come from RefreshAlarmMask, so call
        /// it first.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool trap_parametersok = false;

            foreach (AlarmItem item in _alarmmask)
            {
                if (item.IsSupported)
                {
                    if (item.TrapSupported)
                    {
                        trap_parametersok |= (item.TrapEnable != item.TrapEnableMom);
                    }
                    if (item.DrySupported)
                    {
                        trap_parametersok |= (item.DryEnable != item.DryEnableMom);
                    }
                }
            }

            return trap_parametersok;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field, in list order, into its main SNMP object followed by its Ini and
        /// Fac objects when present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfieldlist = new List<object>();
            foreach (var item in FieldList)
            {
                snmpfieldlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    snmpfieldlist.Add(item.SNMPObjectIni);

                if (item.SNMPObjectFac != null)
                    snmpfieldlist.Add(item.SNMPObjectFac);

            }

            return snmpfieldlist;
        }
        /// <summary>
        /// Asks every field to sync with the given flags and always returns true, whatever each
        /// field does.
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
        /// Returns only the main SNMP object, and only for fields whose ID is not empty, such as
        /// the mask fields given IDs through SetID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfieldlist = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.FieldObject.ID != string.Empty)
                    snmpfieldlist.Add(item.SNMPObject);
            }

            return snmpfieldlist;
        }
    }
}
