/*
 * Extends the center alarm block with a second dry-contact mask. Its InitFields override adds that
 * mask field first and then lets the base add the status, trap and dry fields. Its FillAlarmMask
 * override fills the list with AlarmItemExtended entries only, which the casts in the extended
 * check, clear, set and refresh methods rely on. The Set and Refresh overrides encode and decode
 * three masks instead of two, with the same bit-per-AlarmIndex rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveTro;
using EllaNix;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    public class CenterAlarmsSecondDryContact : CenterAlarms
    {

        public CenterAlarmsSecondDryContact(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, IParam deviceparameters = null) : base(parameters, rfIndex, slaveIndex, ampIndex, deviceparameters)
        {
            // Runs after the base constructor has already built the fields and the alarm items
            // through this class's overrides.
            SelectAlarmSettingsIndexTab.MomText = "1";
        }

        /// <summary>
        /// Assigned inside InitFields while the base constructor runs, so it is already set when
        /// this constructor's body executes.
        /// </summary>
        public SNMPCommandField CenterAlarmSecondDryMask { get; protected set; }

        protected override void FillAlarmMask()
        {
            // Always starts a new list of AlarmItemExtended items with the same bits as the base.
            // A plain AlarmItem here would make the casts in the extended methods throw.
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItemExtended("Input Voltage", INPUTSUPPLYVOLT));
            _alarmmask.Add(new AlarmItemExtended("Supply 3.3V", VOLTAGE2));
            _alarmmask.Add(new AlarmItemExtended("Supply 5V", VOLTAGE3));
            _alarmmask.Add(new AlarmItemExtended("Supply10V", VOLTAGE4));
            _alarmmask.Add(new AlarmItemExtended("Input Current", INPUTCURRENT));
            _alarmmask.Add(new AlarmItemExtended("PAM current", PACURRENT) { IsSupported = false });
            _alarmmask.Add(new AlarmItemExtended("CPU Temperature", CPUTEMP));
            _alarmmask.Add(new AlarmItemExtended("Temperature", HEATSINKTEMP));
            _alarmmask.Add(new AlarmItemExtended("Forward power", OUTPUTPOWER));
            _alarmmask.Add(new AlarmItemExtended("Input power", INPUTPOWER));
            _alarmmask.Add(new AlarmItemExtended("Reflected power", VSWRERROR));
            _alarmmask.Add(new AlarmItemExtended("Adaptive Gain", ADAPTIVEGAIN));
            _alarmmask.Add(new AlarmItemExtended("Expected Power Not Met", EXPECTEDPOWERNOTMET));
            _alarmmask.Add(new AlarmItemExtended("VSWR", POWERRATIO));
            _alarmmask.Add(new AlarmItemExtended("PLL Unlocked", PLLUNLOCKED));
            _alarmmask.Add(new AlarmItemExtended("IF Power", IFPOWER));
        }


        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list is made here and the base InitFields keeps it through its ??, so the
            // field order is second dry mask, status, trap mask, dry mask.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig trap_snmpcfg = null;
            CommandField trap_command = null;
            SNMPChannel.SNMPField trap_snmpfield = null;
            string trap_oidsot = string.Empty;
            string trap_oidmom = string.Empty;

            trap_snmpcfg = SNMPConfig.GetConfig(actparameters);


            trap_command = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask 2").SetID("TRAPMASK"), null, "---");

            // Uses the same prefix and indexes as the base fields; only the next-to-last number,
            // 15, differs.
            trap_snmpfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.2.1.15.0", _oidPreTag, _rfIndex, _slaveIndex, _ampIndex)
                                                       , 2
                                                       , trap_snmpcfg
                                                       , trap_command.DisplayName);

            CenterAlarmSecondDryMask = new SNMPCommandField(trap_command
                                                       , trap_snmpfield);

            _fieldlist.Add(CenterAlarmSecondDryMask);

            // Must come after the list is created, since the base appends its three fields to this
            // same list.
            base.InitFields(actparameters);
        }

        /// <summary>
        /// Trap and dry flags follow the CheckAllAlarms rule. The second dry enable is set on every
        /// item that supports it when checkdry2 is true and kept otherwise. Items without second
        /// dry support keep their current value.
        /// </summary>
        public void CheckAllAlarmsExtended(bool checktrap = true, bool checkdry = false, bool checkdry2 = false)
        {
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);

            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);
            _alarmmask.Where(x => ((AlarmItemExtended)x).SecondDrySupported).ToList().ForEach(y => ((AlarmItemExtended)y).SecondDryEnable = checkdry2 || ((AlarmItemExtended)y).SecondDryEnable);
        }
        /// <summary>
        /// Each true flag clears that enable on every item, and checkdry2 controls the second dry
        /// enable.
        /// </summary>
        public void ClearAllAlarmsExtended(bool cleartrap = true, bool cleardry = true, bool checkdry2 = true)
        {
            foreach (AlarmItemExtended item in _alarmmask)
            {
                item.TrapEnable = !cleartrap && item.TrapEnable;
                item.DryEnable = !cleardry && item.DryEnable;
                item.SecondDryEnable = !checkdry2 && item.SecondDryEnable;
            }
        }
        /// <summary>
        /// Sums the bits the same way as the base SetAlarmMask, with a third mask. For example,
        /// second dry enabled only on Reflected power (14) sets that mask to 16384.
        /// </summary>
        public override void SetAlarmMask()
        {
            int trap_inttrapmask = 0;
            int trap_intdrymask = 0;
            int trap_intseconddrymask = 0;
            foreach (AlarmItemExtended item in _alarmmask)
            {
                if (item.TrapEnable && item.TrapSupported)
                {
                    trap_inttrapmask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.DryEnable && item.DrySupported)
                {
                    trap_intdrymask += (int)Math.Pow(2, item.AlarmIndex);
                }
                if (item.SecondDryEnable && item.SecondDrySupported)
                {
                    trap_intseconddrymask += (int)Math.Pow(2, item.AlarmIndex);
                }
            }
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trap_inttrapmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(trap_intdrymask.ToString());
            CenterAlarmSecondDryMask.FieldObject.SetCommandValue(trap_intseconddrymask.ToString());
        }
        /// <summary>
        /// Decodes all three mask MomTexts as the base does. An unparsable text gives 0, and
        /// syncMom also overwrites the wanted flags, including the second dry enable.
        /// </summary>
        public override void RefreshAlarmMask(bool syncMom = false)
        {
            string trap_centeralarmtrapmommaskstr = _centeralarmtrapmask.FieldObject.MomText;

            string trap_centeralarmdrymommaskstr = _centeralarmdrymask.FieldObject.MomText;

            string trap_centeralarmseconddrymommaskstr = CenterAlarmSecondDryMask.FieldObject.MomText;

            int trap_inttrapmask = 0;
            int trap_intdrymask = 0;
            int trap_intseconddrymask = 0;

            int.TryParse(trap_centeralarmtrapmommaskstr, out trap_inttrapmask);
            int.TryParse(trap_centeralarmdrymommaskstr, out trap_intdrymask);
            int.TryParse(trap_centeralarmseconddrymommaskstr, out trap_intseconddrymask);

            foreach (AlarmItemExtended item in _alarmmask)
            {
                if (syncMom)
                {
                    item.TrapEnable = item.TrapSupported ? HelperClass.BitFromInt32(trap_inttrapmask, item.AlarmIndex) : false;
                    item.DryEnable = item.DrySupported ? HelperClass.BitFromInt32(trap_intdrymask, item.AlarmIndex) : false;
                    item.SecondDryEnable = item.SecondDrySupported ? HelperClass.BitFromInt32(trap_intseconddrymask, item.AlarmIndex) : false;
                }
                item.TrapEnableMom = item.TrapSupported ? HelperClass.BitFromInt32(trap_inttrapmask, item.AlarmIndex) : false;
                item.DryEnableMom = item.DrySupported ? HelperClass.BitFromInt32(trap_intdrymask, item.AlarmIndex) : false;
                item.SecondDryEnableMom = item.SecondDrySupported ? HelperClass.BitFromInt32(trap_intseconddrymask, item.AlarmIndex) : false;
            }
        }
    }
}
