/*
 * Models one device's central alarm block as 32-bit SNMP integers: a live alarm word, a trap mask,
 * a dry-contact mask and a dry polarity. The constructor stores the indexes, then InitFields
 * builds the four SNMP fields, then FillAlarmMask builds the alarm list. Each alarm item carries a
 * bit position in those integers. SetAlarmMask packs the items' enable flags into mask values for
 * writing. RefreshAlarmMask and GetAlarmStateList unpack the fields' MomText back into the items.
 * IsBlockError and IsParameterMismatch then read the item state those calls left behind.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Lextm.SharpSnmpLib;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRVF12
{
    public class CenterAlarms : DevParamBlock
    {

        /// <summary>
        /// Bit positions in the 32-bit alarm, trap-mask and dry-mask integers. Each value is used
        /// both as a shift count (1 &lt;&lt; index) and as the bit index passed to
        /// HelperClass.BitFromInt32.
        /// </summary>
        public const int V12V = 9;
        public const int TAMPER = 11;
        public const int EXT1 = 12;
        public const int EXT2 = 13;
        public const int EXT3 = 14;
        public const int EXT4 = 15;

        public const int LDLEVELA = 16;
        public const int LDALARMA = 17;
        public const int PDLEVELA = 18;
        public const int PDALARMA = 19;
        public const int LDLEVELB = 21;
        public const int LDALARMB = 22;
        public const int PDLEVELB = 23;
        public const int PDALARMB = 24;
        public const int PAMSTATE2 = 29;
        public const int PAMSTATE = 30;
        public const int V12V_B = 31;

        /// <summary>
        /// Passed with _oidPreTag to HelperClass.GenerateOid for every field OID, so they must be
        /// set before InitFields runs.
        /// </summary>
        protected int _rfIndex;
        protected int _slaveIndex;
        /// <summary>
        /// Editable alarm list that the mask and state methods read and write in place; it is
        /// rebuilt only by FillAlarmMask.
        /// </summary>
        protected List<AlarmMask.AlarmItem> _alarmmask;

        protected SNMPCommandField _centeralarmmom;
        protected SNMPCommandField _centeralarmtrapmask;
        protected SNMPCommandField _centeralarmdrymask;
        protected SNMPCommandField _centeralarmdrypolarity;

        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4.0";
        public CommandField SelectAlarmSettingsIndexTab { get; set; } = new CommandField("", "", "", "");

        public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            // The indexes are assigned before InitFields because the OIDs built there depend on
            // them. FillAlarmMask runs last so the list exists before any other method reads it.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
            FillAlarmMask();
        }

        public List<AlarmMask.AlarmItem> AlarmMask { get { return _alarmmask; } }

        public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }
        public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask; } }
        public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }
        public SNMPCommandField CenterAlarmDryPolarity { get { return _centeralarmdrypolarity; } }

        /// <summary>
        /// The B-path LD/PD items get IsSupported = false, so IsBlockError and IsParameterMismatch
        /// skip them. They still stay in the list and still take part in mask packing.
        /// </summary>
        protected virtual void FillAlarmMask()
        {
            _alarmmask = new List<AlarmMask.AlarmItem>();
            _alarmmask.Add(new AlarmMask.AlarmItem("Supply Voltage", V12V));

            _alarmmask.Add(new AlarmMask.AlarmItem("LD Level", LDLEVELA));
            _alarmmask.Add(new AlarmMask.AlarmItem("LD Alarm", LDALARMA));
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Level", PDLEVELA));
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Alarm", PDALARMA));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmMask.AlarmItem("LD Level B", LDLEVELB) { IsSupported = false });
            _alarmmask.Add(new AlarmMask.AlarmItem("LD Alarm B", LDALARMB) { IsSupported = false });
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Level B", PDLEVELB) { IsSupported = false });
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Alarm B", PDALARMB) { IsSupported = false });
            _alarmmask.Add(new AlarmMask.AlarmItem("AMP Connected", PAMSTATE));
            _alarmmask.Add(new AlarmMask.AlarmItem("Supply Voltage B", V12V_B));
        }

        /// <summary>
        /// Can only turn flags on. With checktrap false, supported items keep their current
        /// TrapEnable, and the same holds for checkdry. Unsupported items are always forced to
        /// false.
        /// </summary>
        public virtual void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {
            _alarmmask.Where(x => x.TrapSupported == true).ToList().ForEach(y => y.TrapEnable = checktrap ? checktrap : y.TrapEnable);
            _alarmmask.Where(x => x.TrapSupported == false).ToList().ForEach(y => y.TrapEnable = false);
            _alarmmask.Where(x => x.DrySupported == true).ToList().ForEach(y => y.DryEnable = checkdry ? checkdry : y.DryEnable);
            _alarmmask.Where(x => x.DrySupported == false).ToList().ForEach(y => y.DryEnable = false);
        }
        /// <summary>
        /// The mirror of CheckAllAlarms: a true argument clears that flag on every item, and a
        /// false argument leaves it unchanged. Support flags are not checked.
        /// </summary>
        public virtual void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {
            foreach (AlarmMask.AlarmItem a in _alarmmask)
            {
                a.TrapEnable = cleartrap ? !cleartrap : a.TrapEnable;
                a.DryEnable = cleardry ? !cleardry : a.DryEnable;
            }
        }
        /// <summary>
        /// Packs the enabled and supported items into decimal strings. For example, trap enabled
        /// only on V12V (bit 9) and EXT1 (bit 12) gives 512 + 4096 = 4608, which is sent as "4608".
        /// Bit 31 (V12V_B) sets the Int32 sign bit, so the string is then negative.
        /// </summary>
        public virtual void SetAlarmMask()
        {
            int trapmask = 0;
            int drymask = 0;
            foreach (AlarmMask.AlarmItem a in _alarmmask)
            {
                if (a.TrapEnable == true && a.TrapSupported == true)
                    trapmask = trapmask | (1 << a.AlarmIndex);
                if (a.DryEnable == true && a.DrySupported == true)
                    drymask = drymask | (1 << a.AlarmIndex);
            }
            // This only sets the fields' command values. Sending them to the device depends on the
            // fields' own sync path.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmask.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drymask.ToString());
        }

        /// <summary>
        /// Rebuilds each item's Mom flags from the mask fields' MomText. With syncMom true, it also
        /// overwrites the editable flags, which discards the user's pending edits so that
        /// IsParameterMismatch reports no difference.
        /// </summary>
        public virtual void RefreshAlarmMask(bool syncMom = false)
        {
            string mom = _centeralarmtrapmask.FieldObject.MomText;
            string mom2 = _centeralarmdrymask.FieldObject.MomText;
            int trap = 0;
            int drymom = 0;
            // TryParse leaves the value at 0 on empty or non-numeric text, so every bit reads as
            // false.
            Int32.TryParse(mom, out trap);
            Int32.TryParse(mom2, out drymom);
            foreach (AlarmMask.AlarmItem a in _alarmmask)
            {
                if (syncMom == true)
                {
                    // Unsupported paths are pinned to false whatever the bit says.
                    a.TrapEnable = a.TrapSupported ? HelperClass.BitFromInt32(trap, a.AlarmIndex) : false;
                    a.DryEnable = a.DrySupported ? HelperClass.BitFromInt32(drymom, a.AlarmIndex) : false;
                }
                a.TrapEnableMom = a.TrapSupported ? HelperClass.BitFromInt32(trap, a.AlarmIndex) : false;
                a.DryEnableMom = a.DrySupported ? HelperClass.BitFromInt32(drymom, a.AlarmIndex) : false;
            }
        }



        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Appends to an existing list instead of replacing it. Fields added earlier, by the
            // base class or by a second call, stay in the list.
            _fieldlist = _fieldlist == null ? new List<SNMPCommandField>() : _fieldlist;
            SNMPConfig config = null;
            CommandField temp = null;
            SNMPChannel.SNMPField snmpobj = null;
            string valueString = string.Empty;
            string oidstring = string.Empty;

            config = SNMPConfig.GetConfig(actparameters);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
            // The first field holds the live alarm word that GetAlarmStateList decodes.
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.1.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _centeralarmmom = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(CenterAlarmMom);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.3.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _centeralarmtrapmask = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(CenterAlarmTrapMask);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"));
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.4.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _centeralarmdrymask = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(CenterAlarmDryMask);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Polarity").SetID("TRAPMASK"));
            snmpobj = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.5.0", _oidPreTag, _rfIndex, _slaveIndex), (byte)SnmpType.Integer32, config, temp.DisplayName, -1, 2, 1500);
            _centeralarmdrypolarity = new SNMPCommandField(temp, snmpobj, null);
            _fieldlist.Add(CenterAlarmDryPolarity);
        }
        /// <summary>
        /// Decodes the live alarm word into 32 flags, where position i is bit i. For example,
        /// MomText "4096" sets only position 12 (EXT1). As a side effect, it sets each item's
        /// AlarmState to 2 when its bit is set and 0 otherwise.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string mom = _centeralarmmom.FieldObject.MomText;

            List<bool> toret = new List<bool>();
            int act = 0;
            Int32.TryParse(mom, out act);
            // The list always has 32 entries, which covers every index that callers such as
            // ExternalAlarms.RefreshAlarms read, up to 15.
            for (int i = 0; i < 32; i++)
            {
                toret.Add(HelperClass.BitFromInt32(act, i));
            }
            foreach (AlarmMask.AlarmItem a in _alarmmask)
            {
                a.AlarmState = HelperClass.BitFromInt32(act, a.AlarmIndex) ? 2 : 0;
            }
            return toret;
        }
        /// <summary>
        /// Reads AlarmState as last written by GetAlarmStateList, so it returns stale results until
        /// that method has run after a sync.
        /// </summary>
        public override bool IsBlockError()
        {
            bool toret = false;
            foreach (AlarmMask.AlarmItem a in this._alarmmask)
            {
                if (a.IsSupported == true)
                    toret |= a.AlarmState == 2;
            }
            return toret;
        }

        /// <summary>
        /// Compares the edited flags with the Mom flags from RefreshAlarmMask. Only supported items
        /// on supported paths count, and one difference is enough to return true.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool toret = false;
            foreach (AlarmMask.AlarmItem a in this._alarmmask)
            {
                if (a.IsSupported == true)
                {
                    if(a.TrapSupported == true)
                            toret|= (a.TrapEnable!=a.TrapEnableMom);   
                    if(a.DrySupported==true)
                            toret |= (a.DryEnable != a.DryEnableMom);
                }
            }
            return toret;
        }

        public override System.Collections.Generic.List<CommonDeviceModules.SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Each field contributes its main SNMP object, followed by its Ini and Fac objects when
        /// they exist, in that order. Four fields therefore give between 4 and 12 entries.
        /// </summary>
        public override System.Collections.Generic.List<object> GetSNMPFields()
        {
            System.Collections.Generic.List<object> toret = new System.Collections.Generic.List<object>();
            foreach (SNMPCommandField f in this.FieldList)
            {
                toret.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null)
                    toret.Add(f.SNMPObjectIni);
                if (f.SNMPObjectFac != null)
                    toret.Add(f.SNMPObjectFac);
            }
            return toret;
        }

        /// <summary>
        /// Syncs every field in list order. It returns true whatever the individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Keeps only fields whose ID is not empty. It returns their main SNMP objects, not the Ini
        /// or Fac ones, and both arguments are ignored.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> toret = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                if (f.FieldObject.ID != string.Empty)
                    toret.Add(f.SNMPObject);
            }
            return toret;
        }
    }
}
