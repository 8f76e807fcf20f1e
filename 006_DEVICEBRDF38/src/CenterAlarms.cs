/*
 * Models one device's central alarm block over SNMP through four fields: the current alarm bits, a
 * trap mask, a dry-contact mask and a dry-contact polarity. A list of AlarmItem entries, one per
 * alarm bit index, holds per-alarm trap and dry enable flags for callers to edit. SetAlarmMask
 * packs those flags into integer masks and stores them as command values. RefreshAlarmMask and
 * GetAlarmStateList unpack the integer text the fields currently hold back into the items.
 * Construction builds the fields first, then the item list, and later calls use both.
 */
using CommonDeviceModules;
using static CommonDeviceModules.AlarmMask;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DEVICE_BRDF38
{
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Bit positions inside the 32-bit alarm words. VSWR1 and VSWR2 share positions 7 and 18
        /// with RETURNLOSS1 and RETURNLOSS2, so each pair names the same bit. Only the RETURNLOSS
        /// names get an AlarmItem.
        /// </summary>
        public const int UPOVERDMOM1    = 0,
           UPOVERDOVER1  = 1,
           UPCURRENT1    = 2,
           DOWNOVERDMOM1 = 3,
           DOWNOVERDOVER1 = 4,
           DOWNOVERPOWER1 = 5,
           DOWNLOWPOWER1  = 6,
           RETURNLOSS1    = 7,
           VSWR1          = 7,
           PAMERROR1      = 8,
           SUPPLY_A       = 9,
           TEMPERATURE1   = 10,
           UPOVERDMOM2    = 11,
           UPOVERDOVER2   = 12,
           UPCURRENT2     = 13,
           DOWNOVERDMOM2  = 14,
           DOWNOVERDOVER2 = 15,
           DOWNOVERPOWER2 = 16,
           DOWNLOWPOWER2  = 17,
           RETURNLOSS2    = 18,
           VSWR2          = 18,
           PAMERROR2      = 19,
           SUPPLY_B       = 20,
           TEMPERATURE2   = 21,
           CENTERSUPPLY   = 22,
           FANERROR       = 23,
           TAMPER         = 24,
           EXT1           = 25,
           EXT2           = 26,
           EXT3           = 27,
           EXT4 = 28,
           LDALARM = 29,
            PDALARM = 30,
            ERRORLOGFULL = 31;

        /// <summary>
        /// Index values passed with _oidPreTag to HelperClass.GenerateOid for every field OID. The
        /// constructor overwrites both before InitFields runs.
        /// </summary>
        private int _rfIndex = 0;
        private int _slaveIndex = 0;
        #region OID Fields
        /// <summary>
        /// Base OID text. It is used both inside each field's OID template and as a separate
        /// argument to GenerateOid.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        /// <summary>
        /// One entry per alarm bit, in bit order. SetAlarmMask, RefreshAlarmMask and
        /// GetAlarmStateList all walk this list, so a bit with no entry is never packed into a mask
        /// or unpacked into an item.
        /// </summary>
        private List<AlarmMask.AlarmItem> _alarmmask;

        private SNMPCommandField _centeralarmmom;
        private SNMPCommandField _centeralarmtrapmask;
        private SNMPCommandField _centeralarmdrymask;
        private SNMPCommandField _centeralarmdrypolarity;
        #endregion

        /// <summary>
        /// The indices are stored before InitFields because the OIDs it builds depend on them.
        /// FillAlarmMask runs last and only adds entries that refer to the constants.
        /// </summary>
        public CenterAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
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
        /// Builds 32 items, one for each bit from 0 to 31. The four momentary-overdrive alarms
        /// (bits 0, 3, 11 and 14) are flagged as unsupported for trap and dry. The mask methods
        /// therefore always treat those bits as off.
        /// </summary>
        private void FillAlarmMask()
        {

            _alarmmask = new List<AlarmItem>();

            _alarmmask.Add(new AlarmItem("Band 1 Uplink Momentary Overdrive", UPOVERDMOM1) { TrapSupported = false, DrySupported = false });
            _alarmmask.Add(new AlarmItem("Band 1 Uplink Overdrive(over 30 min)", UPOVERDOVER1));
            _alarmmask.Add(new AlarmItem("Band 1 Uplink Module Current", UPCURRENT1));
            _alarmmask.Add(new AlarmItem("Band 1 Downlink Momentary Overdrive", DOWNOVERDMOM1) { TrapSupported = false, DrySupported = false });
            _alarmmask.Add(new AlarmItem("Band 1 Downlink Overdrive(over 30 min)", DOWNOVERDOVER1));
            _alarmmask.Add(new AlarmItem("Band 1 Downlink Overpower", DOWNOVERPOWER1));
            _alarmmask.Add(new AlarmItem("Band 1 Downlink Low Power", DOWNLOWPOWER1));
            _alarmmask.Add(new AlarmItem("Band 1 Return Loss", RETURNLOSS1));
            _alarmmask.Add(new AlarmItem("Band 1 PAM Error", PAMERROR1));
            _alarmmask.Add(new AlarmItem("Supply Voltage(A)", SUPPLY_A));
            _alarmmask.Add(new AlarmItem("Band 1 Module Temperature", TEMPERATURE1));
            _alarmmask.Add(new AlarmItem("Band 2 Uplink Momentary Overdrive", UPOVERDMOM2) { TrapSupported = false, DrySupported = false });
            _alarmmask.Add(new AlarmItem("Band 2 Uplink Overdrive(over 30 min)", UPOVERDOVER2));
            _alarmmask.Add(new AlarmItem("Band 2 Uplink Module Current", UPCURRENT2));
            _alarmmask.Add(new AlarmItem("Band 2 Downlink Momentary Overdrive", DOWNOVERDMOM2) { TrapSupported = false, DrySupported = false });
            _alarmmask.Add(new AlarmItem("Band 2 Downlink Overdrive(over 30 min)", DOWNOVERDOVER2));
            _alarmmask.Add(new AlarmItem("Band 2 Downlink Overpower", DOWNOVERPOWER2));
            _alarmmask.Add(new AlarmItem("Band 2 Downlink Low Power", DOWNLOWPOWER2));
            _alarmmask.Add(new AlarmItem("Band 2 Return Loss", RETURNLOSS2));
            _alarmmask.Add(new AlarmItem("Band 2 PAM Error", PAMERROR2));

            _alarmmask.Add(new AlarmItem("Supply Voltage(B)", SUPPLY_B));
            _alarmmask.Add(new AlarmItem("Band 2 Module Temperature", TEMPERATURE2));
            _alarmmask.Add(new AlarmItem("Center Voltage", CENTERSUPPLY));
            _alarmmask.Add(new AlarmItem("Fan error", FANERROR));
            _alarmmask.Add(new AlarmItem("Tamper", TAMPER));
            _alarmmask.Add(new AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmItem("LD Alarm", LDALARM));
            _alarmmask.Add(new AlarmItem("PD Alarm", PDALARM));
            _alarmmask.Add(new AlarmItem("Error Log Full", ERRORLOGFULL));

        }

        /// <summary>
        /// Can only turn flags on: with checktrap false, `checktrap || y.TrapEnable` keeps each
        /// current value. Unsupported items are forced to false whatever the arguments. Example:
        /// CheckAllAlarms(true, false) enables trap on every supported item and leaves dry flags as
        /// they were.
        /// </summary>
        public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
        {

            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);
            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable = false);

        }

        /// <summary>
        /// Mirror of CheckAllAlarms that can only turn flags off. With cleartrap true, `!cleartrap
        /// &amp;&amp; y.TrapEnable` is false. With cleartrap false, the current value is kept.
        /// Unlike CheckAllAlarms, it clears regardless of the Supported flags.
        /// </summary>
        public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
        {

            _alarmmask.ForEach(y =>
            {
                y.TrapEnable = !cleartrap && y.TrapEnable;
                y.DryEnable = !cleardry && y.DryEnable;
            });

        }

        /// <summary>
        /// Adds 2^AlarmIndex for each item that is both enabled and supported. Example: trap
        /// enabled on UPOVERDOVER1 (bit 1) and UPCURRENT1 (bit 2) gives 2 + 4 = 6, stored as "6".
        /// An item enabled but unsupported adds nothing.
        /// </summary>
        public void SetAlarmMask()
        {
            int trap = 0;
            int dry = 0;
            foreach (AlarmMask.AlarmItem a in _alarmmask)
            {
                if (a.TrapEnable && a.TrapSupported)
                {
                    trap = trap + (int)Math.Pow(2, a.AlarmIndex);
                }

                if (a.DryEnable && a.DrySupported)
                {
                    dry = dry + (int)Math.Pow(2, a.AlarmIndex);
                }

            }
            // Stores the packed values as the fields' command values. Nothing is sent here; the
            // SNMP exchange happens through the field objects elsewhere.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trap.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(dry.ToString());
        }

        /// <summary>
        /// Unpacks the trap and dry masks from the fields' MomText into the items' Mom flags. With
        /// syncMom true, it also overwrites the editable TrapEnable and DryEnable flags, discarding
        /// unsaved edits. If the text does not parse as an int, TryParse leaves 0 and every flag
        /// becomes false.
        /// </summary>
        public void RefreshAlarmMask(bool syncMom = false)
        {

            string mask = _centeralarmtrapmask.FieldObject.MomText;
            string dmask = _centeralarmdrymask.FieldObject.MomText;
            int imask = 0;
            int idmask = 0;
            int.TryParse(mask, out imask);
            int.TryParse(dmask, out idmask);
            foreach (AlarmMask.AlarmItem a1 in _alarmmask)
            {

                if (syncMom)
                {
                    // Unsupported items are forced to false even when their bit is set. For
                    // example, a mask of 1 leaves UPOVERDMOM1 false.
                    a1.TrapEnable = (a1.TrapSupported) ? HelperClass.BitFromInt32(imask, a1.AlarmIndex) : false;
                    a1.DryEnable = a1.DrySupported ? HelperClass.BitFromInt32(idmask, a1.AlarmIndex) : false;

                }

                a1.TrapEnableMom = (a1.TrapSupported) ? HelperClass.BitFromInt32(imask, a1.AlarmIndex) : false;
                a1.DryEnableMom = a1.DrySupported ? HelperClass.BitFromInt32(idmask, a1.AlarmIndex) : false;


            }
        }

        /// <summary>
        /// Rebuilds _fieldlist from scratch with the four fields in a fixed order: current alarms,
        /// trap mask, dry mask, polarity. GetFields, GetSNMPFields, SyncData and GetFieldConfig all
        /// iterate this list. The SNMP configuration is read once from the parameters and shared by
        /// all four fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {

            #region Fields

            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig act = null;
            CommandField temp = null;

            MelveTro.SNMPChannel.SNMPField snmpTemp = null;


            // Each block creates a CommandField for display and ID, then an SNMPField whose name
            // is taken from that CommandField's DisplayName. The pair is then wrapped, stored in
            // its backing field and registered.
            act = MelveTro.SNMPConfig.GetConfig(actparameters);
                    temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
        snmpTemp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid($"{_oidPreTag}.1.4.3.11.1.0", _oidPreTag, _rfIndex, _slaveIndex), 2, act, temp.DisplayName, -1, 2, 1500);

             _centeralarmmom = new SNMPCommandField(temp, snmpTemp);
                    _fieldlist.Add(CenterAlarmMom);

           temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
snmpTemp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid($".{_oidPreTag}.1.4.3.11.3.0", _oidPreTag, _rfIndex, _slaveIndex), 2, act, temp.DisplayName, -1, 2, 1500);

                    _centeralarmtrapmask = new SNMPCommandField(temp, snmpTemp);
                    _fieldlist.Add(CenterAlarmTrapMask);

           temp = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"));
        snmpTemp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid($".{_oidPreTag}.1.4.3.11.4.0", _oidPreTag, _rfIndex, _slaveIndex), 2, act, temp.DisplayName, -1, 2, 1500);

                    _centeralarmdrymask = new SNMPCommandField(temp, snmpTemp);
                    _fieldlist.Add(CenterAlarmDryMask);

            temp = new CommandField(new CommandFieldConfig().SetDisplayName("Dry Contact Polarity").SetID("TRAPMASK"));
        snmpTemp = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid($".{_oidPreTag}.1.4.3.11.5.0", _oidPreTag, _rfIndex, _slaveIndex), 2, act, temp.DisplayName, -1, 2, 1500);

            _centeralarmdrypolarity = new SNMPCommandField(temp, snmpTemp);
                    _fieldlist.Add(CenterAlarmDryPolarity);
            #endregion
        }

        #region Functions
        /// <summary>
        /// Returns the current alarm word as 32 bools, where index i holds bit i. It also sets each
        /// item's AlarmState to 2 when its bit is set and 0 otherwise. Unparseable text yields all
        /// false and all states 0.
        /// </summary>
        public List<bool> GetAlarmStateList()
        {
            string mask = _centeralarmmom.FieldObject.MomText;
            List<bool> list = new List<bool>();


            int imask = 0;
            int.TryParse(mask, out imask);
            for (int i = 0; i < 32; i++)
            {
                list.Add(HelperClass.BitFromInt32(imask, i));
            }

            foreach (AlarmMask.AlarmItem a1 in _alarmmask)
            {
                a1.AlarmState = HelperClass.BitFromInt32(imask, a1.AlarmIndex) ? 2 : 0;
            }
            return list;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into SNMP objects in list order. Each field contributes its main
        /// object, followed by its Ini and Fac objects only when those are non-null, so the count
        /// can exceed the field count.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField s1 in FieldList)
            {
                list.Add(s1.SNMPObject);
                if (s1.SNMPObjectIni != null)
                {
                    list.Add(s1.SNMPObjectIni);
                }
                if (s1.SNMPObjectFac != null)
                {
                    list.Add(s1.SNMPObjectFac);
                }
            }
            return list;
        }

        /// <summary>
        /// Syncs each field in order with the same flags. It returns true unconditionally, so the
        /// result carries no failure information.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField s1 in FieldList)
            {
                s1.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Collects only the main SNMP object of fields whose ID is not empty. The superuser and
        /// onlyconfig arguments are not used.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();

            foreach (SNMPCommandField s1 in FieldList)
            {
                if (s1.FieldObject.ID != string.Empty)
                {
                    list.Add(s1.SNMPObject);
                }
            }


            return list;
        }
        #endregion
    }
}
