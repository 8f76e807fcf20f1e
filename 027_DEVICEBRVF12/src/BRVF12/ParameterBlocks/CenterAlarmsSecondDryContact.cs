/*
 * Extends CenterAlarms with a third alarm mask for a second dry contact, kept beside the trap and
 * dry masks. FillAlarmMask fills the shared alarm list with AlarmItemExtended entries, and
 * InitFields adds SNMP fields for the second dry mask and polarity before running the base field
 * setup. SetAlarmMask packs the enabled, supported alarms into three integer bit masks keyed by
 * AlarmIndex and stages them on the mask fields. RefreshAlarmMask reads the masks back from each
 * field's MomText and unpacks them per alarm. The casts to AlarmItemExtended throughout rely on
 * the entries FillAlarmMask adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;

namespace DEVICE_BRVF12.BRVF12.ParameterBlocks
{
    public class CenterAlarmsSecondDryContact : CenterAlarms
    {
        public CenterAlarmsSecondDryContact(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters, rfIndex, slaveIndex)
        {
            // Runs after the base constructor, so it replaces whatever MomText the base left on
            // this field.
            SelectAlarmSettingsIndexTab.MomText = "1";
        }

        #region Public Properties

        /// <summary>
        /// SetAlarmMask writes this field and RefreshAlarmMask parses its MomText into the
        /// SecondDryEnable flags.
        /// </summary>
        public SNMPCommandField CenterAlarmSecondDryMask { get; protected set; }

        /// <summary>
        /// Built in InitFields and added to the field list, but none of the mask methods here read
        /// or write it.
        /// </summary>
        public SNMPCommandField CenterAlarmSecondDryPolarity { get; protected set; }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// The four B-side LD and PD alarms are listed with IsSupported = false, while Supply
        /// Voltage B stays supported.
        /// </summary>
        protected override void FillAlarmMask()
        {
            _alarmmask = new List<AlarmItem>();
            _alarmmask.Add(new AlarmItemExtended("Supply Voltage", V12V));
            _alarmmask.Add(new AlarmItemExtended("LD Level", LDLEVELA));
            _alarmmask.Add(new AlarmItemExtended("LD Alarm", LDALARMA));
            _alarmmask.Add(new AlarmItemExtended("PD Level", PDLEVELA));
            _alarmmask.Add(new AlarmItemExtended("PD Alarm", PDALARMA));
            _alarmmask.Add(new AlarmItemExtended("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItemExtended("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItemExtended("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItemExtended("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmItemExtended("LD Level B", LDLEVELB) { IsSupported = false });
            _alarmmask.Add(new AlarmItemExtended("LD Alarm B", LDALARMB) { IsSupported = false });
            _alarmmask.Add(new AlarmItemExtended("PD Level B", PDLEVELB) { IsSupported = false });
            _alarmmask.Add(new AlarmItemExtended("PD Alarm B", PDALARMB) { IsSupported = false });
            _alarmmask.Add(new AlarmItemExtended("AMP Connected", PAMSTATE));
            _alarmmask.Add(new AlarmItemExtended("Supply Voltage B", V12V_B));
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The two second-dry-contact fields go into this new list before base.InitFields runs
            // at the end.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField field = null;

            string oidposttag_GET = string.Empty;
            string oidpostag_SET = string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            #region Second Dry Mask

            // Both fields in this method reuse the ID TRAPMASK and differ only in display name and
            // OID.
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask 2").SetID("TRAPMASK"), null, "---");
            // The OID comes from the fixed template combined with _oidPreTag, _rfIndex and
            // _slaveIndex; the field uses type code 2, two retries and a timeout of 1500.
            field = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.15.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, commandfield.DisplayName, retries: 2, timeout: 1500);
            CenterAlarmSecondDryMask = new SNMPCommandField(commandfield, field, null);
            _fieldlist.Add(CenterAlarmSecondDryMask);

            #endregion Second Dry Mask

            #region Second Dry Polarity

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Polarity 2").SetID("TRAPMASK"), null, "---");
            field = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.16.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)2, snmpconfig, commandfield.DisplayName, retries: 2, timeout: 1500);
            CenterAlarmSecondDryPolarity = new SNMPCommandField(commandfield, field, null);
            _fieldlist.Add(CenterAlarmSecondDryPolarity);

            #endregion Second Dry Polarity

            base.InitFields(actparameters);
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// A true flag turns on every supported alarm for that mask, and a false flag keeps current
        /// states. Unsupported trap and dry entries are forced off, but unsupported second-dry
        /// entries keep their value. For example, with checkdry false, a DryEnable that is already
        /// true stays true.
        /// </summary>
        public void CheckAllAlarmsExtended(bool checktrap = true, bool checkdry = false, bool checkdry2 = false)
        {
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);

            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);

            _alarmmask.Where(x => (x as AlarmItemExtended).SecondDrySupported).ToList().ForEach(y => (y as AlarmItemExtended).SecondDryEnable = checkdry2 || (y as AlarmItemExtended).SecondDryEnable);
        }

        /// <summary>
        /// Each true flag clears that enable on every alarm, and a false flag keeps it. For
        /// example, cleartrap = false gives !false &amp;&amp; true = true for an enabled trap. The
        /// third flag, named checkdry2, clears SecondDryEnable in the same way.
        /// </summary>
        public void ClearAllAlarmsExtended(bool cleartrap = true, bool cleardry = true, bool checkdry2 = true)
        {
            foreach (var item in _alarmmask)
            {
                var t_local = item as AlarmItemExtended;

                t_local.TrapEnable = !cleartrap && t_local.TrapEnable;
                t_local.DryEnable = !cleardry && t_local.DryEnable;
                t_local.SecondDryEnable = !checkdry2 && t_local.SecondDryEnable;
            }
        }

        /// <summary>
        /// Builds each mask by setting bit AlarmIndex for the alarms that are both enabled and
        /// supported. For example, Supply Voltage (bit 9) and LD Level (bit 16) give 512 + 65536 =
        /// 66048. With nothing selected, each mask is written as "0".
        /// </summary>
        public override void SetAlarmMask()
        {
            int trapmask = 0;
            int drymask = 0;
            int drymask2 = 0;

            foreach (var item in _alarmmask)
            {
                var t_local = item as AlarmItemExtended;

                if (t_local.TrapEnable && t_local.TrapSupported)
                {
                    // C# masks an int shift count to its low five bits, so AlarmIndex 31 sets the
                    // sign bit and 32 would set bit 0.
                    trapmask |= 1 << t_local.AlarmIndex;
                }

                if (t_local.DryEnable && t_local.DrySupported)
                {
                    drymask |= 1 << t_local.AlarmIndex;
                }

                if (t_local.SecondDryEnable && t_local.SecondDrySupported)
                {
                    drymask2 |= 1 << t_local.AlarmIndex;
                }
            }

            // Each mask is sent as a decimal string, such as "66048", and is only staged on the
            // field here.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drymask.ToString());
            CenterAlarmSecondDryMask.FieldObject.SetCommandValue(drymask2.ToString());
        }

        /// <summary>
        /// If a MomText fails int.TryParse, its mask stays 0 and every matching Mom flag reads
        /// false. With syncMom set, the editable Enable flags are also overwritten with the device
        /// bits, which discards unsent local changes.
        /// </summary>
        public override void RefreshAlarmMask(bool syncMom = false)
        {
            string trapmask = _centeralarmtrapmask.FieldObject.MomText;
            string drymask = _centeralarmdrymask.FieldObject.MomText;
            string drymask2 = CenterAlarmSecondDryMask.FieldObject.MomText;
            int tmpTrapMask = 0;
            int tmpDryMask = 0;
            int tmpDryMask2 = 0;
            int.TryParse(trapmask, out tmpTrapMask);
            int.TryParse(drymask, out tmpDryMask);
            int.TryParse(drymask2, out tmpDryMask2);

            foreach (var item in _alarmmask)
            {
                var t_local = item as AlarmItemExtended;

                if (syncMom)
                {
                    // Unsupported alarms read false whatever the mask holds. For example, mask
                    // 66048 with AlarmIndex 9 has bit 9 set, so a supported alarm reads true.
                    t_local.TrapEnable = t_local.TrapSupported ? HelperClass.BitFromInt32(tmpTrapMask, t_local.AlarmIndex) : false;
                    t_local.DryEnable = t_local.DrySupported ? HelperClass.BitFromInt32(tmpDryMask, t_local.AlarmIndex) : false;
                    t_local.SecondDryEnable = t_local.SecondDrySupported ? HelperClass.BitFromInt32(tmpDryMask2, t_local.AlarmIndex) : false;
                }

                // The Mom flags are refreshed whether or not syncMom is set, so they always mirror
                // the last read masks.
                t_local.TrapEnableMom = t_local.TrapSupported ? HelperClass.BitFromInt32(tmpTrapMask, t_local.AlarmIndex) : false;
                t_local.DryEnableMom = t_local.DrySupported ? HelperClass.BitFromInt32(tmpDryMask, t_local.AlarmIndex) : false;
                t_local.SecondDryEnableMom = t_local.SecondDrySupported ? HelperClass.BitFromInt32(tmpDryMask2, t_local.AlarmIndex) : false;
            }
        }

        #endregion Public Methods
    }
}
