/*
 * Models a device's center-node alarms over SNMP: it creates command fields for a center alarm
 * word, its trap mask, dry mask and dry polarity, plus an amplifier alarm word, and keeps two
 * lists of named alarm items, each tied to a bit position in one of those words. The constructor
 * stores the RF and slave indices, then builds the fields and the item lists. RefreshAlarmMask
 * copies bits from the fields' MomText into the items' flags, CheckAllAlarms and ClearAllAlarms
 * edit those flags, and SetAlarmMask sums the enabled bits back into the mask fields' command
 * values. GetAlarmStateList decodes an alarm word into 32 booleans and sets item states, while
 * SyncData pushes SyncValues through every field.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonHelpers;
using CommonDeviceModules;
using MelveTro;
using EllaNix;


namespace DEVICE_BRSD10
{
    /// <summary>
    /// This class is repsonsible for CenterAlarm status
    /// </summary>
    public class CenterAlarms : DevParamBlock
    {
        /// <summary>
        /// Center alarm bit indices, used to configure the alarm outputs on the key alarm signals
        /// </summary>
        public const int V12V=9;
        /// <summary>
        /// TAMPER and V12V_B get no item in FillAlarmMask, so SetAlarmMask never sets their bits
        /// and RefreshAlarmMask never reads them.
        /// </summary>
        public const int TAMPER=11;
        public const int EXT1=12;
        public const int EXT2=13;
        public const int EXT3=14;
        public const int EXT4=15;
        public const int LDLEVELA = 16;
        public const int LDALARMA = 17;
        public const int PDLEVELA = 18;
        public const int PDALARMA = 19;
        public const int AMPCONN=21;
        public const int PAMSTATE2 = 29;
        public const int PAMSTATE=30;
        public const int V12V_B = 31;




        //Amplifier Alarms 
        public const int VSWR=0;
        /// <summary>
        /// These indices count bits in the separate amplifier alarm word, so CPUTEMP sharing the
        /// value 9 with V12V causes no clash.
        /// </summary>
        public const int HIGHFORWARDPWR=1;
        public const int EXPPWRNOTMET=2;
        public const int INPUTV=3;
        public const int V5V=4;
        public const int V33V=5;
        public const int PAMCURRENT=6;
        public const int PWRRATIO=7;
        public const int TEMP=8;
        public const int CPUTEMP=9;
        public const int ADAPGAIN = 10;



        /// <summary>
        /// Both indices are passed to HelperClass.GenerateOid for the four center fields; the
        /// amplifier field's OID does not use them.
        /// </summary>
        int _rfIndex;
        int _slaveIndex;


        /// <summary>
        /// used to stored all alarm mask components
        /// </summary>
        List<AlarmMask.AlarmItem> _alarmmask;

        /// <summary>
        /// used to store alarm mom field and trap,dry,dry polarity, amplifier alarm mom field
        /// </summary>
        SNMPCommandField _centeralarmmom,
            _centeralarmtrapmask,
            _centeralarmdrymask,
            _centeralarmdrypolarity,
            _amplifieralarmmom;


        //used to store list of amplifier alarm items
        List<AlarmMask.AlarmItem> _amplifiermask;

        /// <summary>
        /// OID Prefix string
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// <summary>
        /// CenterAlarms object constructor
        /// </summary>
        public CenterAlarms(Dictionary<string,string> parameters,IParam deviceparameters=null,int rfIndex=1,int slaveIndex=1):base(parameters,deviceparameters)
        {
            //get the index
            _rfIndex = rfIndex;
            // The indices are stored before InitFields because it reads them to build the OIDs.
            _slaveIndex = slaveIndex;
            // InitFields creates the SNMP fields and FillAlarmMask creates the item lists; every
            // mask and state method below dereferences both, so they rely on this constructor
            // having finished.
            InitFields(parameters);
            FillAlarmMask();
        }

        /// <summary>
        /// All alarm items 
        /// </summary>
        public List<AlarmMask.AlarmItem> AlarmMask { get { return _alarmmask; } }

        /// <summary>
        /// Alarm Mom field in general category center node
        /// </summary>
        public SNMPCommandField CenterAlarmMom { get { return _centeralarmmom; } }

        /// <summary>
        /// trap mask field in general category center node
        /// </summary>
        public SNMPCommandField CenterAlarmTrapMask { get { return _centeralarmtrapmask;} }

        /// <summary>
        /// dry alarm mask field in general category center node
        /// </summary>
        public SNMPCommandField CenterAlarmDryMask { get { return _centeralarmdrymask; } }

        /// <summary>
        /// dry polarity mask field in general category center node
        /// </summary>
        public SNMPCommandField CenterAlarmDryPolarity { get { return _centeralarmdrypolarity; } }

        /// <summary>
        /// all alarm items 
        /// </summary>
        public List<AlarmMask.AlarmItem> AmplifierMask { get { return _amplifiermask; } }

        /// <summary>
        /// Alarm Mom field in general category amplifier node
        /// </summary>
        public SNMPCommandField AmplifierAlarmMom { get { return _amplifieralarmmom; } }


        /// <summary>
        /// This function is used to fill the alarm mask items.
        /// </summary>
         void FillAlarmMask()
        {
            //create the alarm mask object
            _alarmmask = new List<AlarmMask.AlarmItem>();
            //fill it up
            _alarmmask.Add(new AlarmMask.AlarmItem("Supply Voltage A", V12V));
            // List order does not affect mask values, because each item contributes only the bit
            // at its own index.
            _alarmmask.Add(new AlarmMask.AlarmItem("LD Level", LDLEVELA));
            _alarmmask.Add(new AlarmMask.AlarmItem("LD Alarm", LDALARMA));
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Level", PDLEVELA));
            _alarmmask.Add(new AlarmMask.AlarmItem("PD Alarm", PDALARMA));
            _alarmmask.Add(new AlarmMask.AlarmItem("DAB PAM Alarm", PAMSTATE2));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 1", EXT1));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 2", EXT2));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 3", EXT3));
            _alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 4", EXT4));
            _alarmmask.Add(new AlarmMask.AlarmItem("Amplifier Connection Lost", AMPCONN));
            _alarmmask.Add(new AlarmMask.AlarmItem("Error log full", PAMSTATE));

            //amplifier alarms
            _amplifiermask = new List<AlarmMask.AlarmItem>();
            // Only GetAlarmStateList uses these amplifier items; the check, clear, set and refresh
            // methods work on the center list alone.
            _amplifiermask.Add(new AlarmMask.AlarmItem("VSWR",VSWR));
            _amplifiermask.Add(new AlarmMask.AlarmItem("High Forward Power",HIGHFORWARDPWR));
            _amplifiermask.Add(new AlarmMask.AlarmItem("Expected Power Not Met",EXPPWRNOTMET));
            _amplifiermask.Add(new AlarmMask.AlarmItem("Input Voltage",INPUTV));
            _amplifiermask.Add(new AlarmMask.AlarmItem("5V Supply",V5V));
            _amplifiermask.Add(new AlarmMask.AlarmItem("3.3V Supply",V33V));
            _amplifiermask.Add(new AlarmMask.AlarmItem("PAM Current",PAMCURRENT));
            _amplifiermask.Add(new AlarmMask.AlarmItem("Power Ratio",PWRRATIO));
            _amplifiermask.Add(new AlarmMask.AlarmItem("Temperature",TEMP));
            _amplifiermask.Add(new AlarmMask.AlarmItem("CPU Temperature",CPUTEMP));
            _amplifiermask.Add(new AlarmMask.AlarmItem("Adaptive Gain", ADAPGAIN));

        }

        /// <summary>
        /// trap and dry
        /// </summary>
        public void CheckAllAlarms(bool checktrap=true,bool checkdry=false)
        {
            // This is an OR: checktrap true enables every supported item, and false leaves
            // existing flags alone rather than clearing them. ToList is needed only to reach
            // List.ForEach on the filtered sequence.
            _alarmmask.Where(x => x.TrapSupported).ToList().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
            // Unsupported items are forced off, so after this call no flag is set on a bit the
            // item cannot carry.
            _alarmmask.Where(x => !x.TrapSupported).ToList().ForEach(y => y.TrapEnable = false);
            _alarmmask.Where(x => x.DrySupported).ToList().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
            _alarmmask.Where(x => !x.DrySupported).ToList().ForEach(y => y.DryEnable =false );
        }

        /// <summary>
        /// clear trap and dry alarms
        /// </summary>
        public void ClearAllAlarms(bool cleartrap=true,bool cleardry=true)
        {
            //clear all alarms
            _alarmmask.ForEach(x => { x.TrapEnable = !cleartrap && x.TrapEnable; x.DryEnable = !cleardry && x.DryEnable; });
        }

        /// <summary>
        /// Write the alarm mask items to the Alarm Mask filed
        /// </summary>
        public void SetAlarmMask()
        {
            // Both masks start at 0, so an empty list or no enabled items writes "0" to each
            // field.
            int trapmaskvalue =0;
            int drymaskvalue=0;
            foreach (AlarmMask.AlarmItem item in _alarmmask)
            {
                //trap
                if (item.TrapEnable && item.TrapSupported)
                {
                    // Adds 2 to the power of the index, which sets that bit because each index
                    // appears once in the list. Example: enabling "Supply Voltage A" (9) and
                    // "External Alarm 1" (12) gives 512 + 4096 = 4608. The highest index in the
                    // list is 30, so the total fits in an int.
                    trapmaskvalue += (int)Math.Pow(2, item.AlarmIndex);
                }
                //dry
                if (item.DryEnable && item.DrySupported)
                {
                    drymaskvalue += (int)Math.Pow(2, item.AlarmIndex);
                }
            }
            // Only the trap and dry mask fields receive new command values, as decimal strings;
            // the dry polarity field is left unchanged.
            CenterAlarmTrapMask.FieldObject.SetCommandValue(trapmaskvalue.ToString());
            CenterAlarmDryMask.FieldObject.SetCommandValue(drymaskvalue.ToString());
        }

        /// <summary>
        /// refresh alarm mask, no Sync with FieldObject
        /// </summary>
        public void RefreshAlarmMask(bool syncMom=false)
        {
            // The masks are read from MomText. If either text fails to parse, TryParse leaves 0,
            // so every flag read from it comes out false.
            string trapmaskmom=_centeralarmtrapmask.FieldObject.MomText;
            string drymaskmom=_centeralarmdrymask.FieldObject.MomText;
            int trapmask=0;
            int drymask = 0;
            int.TryParse(trapmaskmom, out trapmask);
            int.TryParse(drymaskmom, out drymask);
            foreach (AlarmMask.AlarmItem item in _alarmmask)
            {
                //first sync FieldOject trap and dry Enable
                if (syncMom)
                {
                    // With syncMom set, the editable flags are overwritten from the current
                    // MomText bits, which discards edits made through CheckAllAlarms or
                    // ClearAllAlarms that SetAlarmMask has not yet written.
                    item.TrapEnable = item.TrapSupported ? HelperClass.BitFromInt32(trapmask, item.AlarmIndex) : false;
                    item.DryEnable = item.DrySupported ? HelperClass.BitFromInt32(drymask, item.AlarmIndex) : false;
                }
                //mom TrapEnable
                item.TrapEnableMom = item.TrapSupported ? HelperClass.BitFromInt32(trapmask, item.AlarmIndex) : false;
                //mom DryEnable
                item.DryEnableMom = item.DrySupported ? HelperClass.BitFromInt32(drymask, item.AlarmIndex) : false;
                
            }
        }

        /// <summary>
        /// Init fields for alarms
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
                // A fresh list is created on each call. The order of the Add calls below is the
                // order that GetFields, GetSNMPFields and SyncData walk through.
                _fieldlist = new List<SNMPCommandField>();
                SNMPConfig snmpconfig = null;
                CommandField cmdfieldconfig = null;
                SNMPChannel.SNMPField snmpconfigfield = null;
                string prestringSNMP = string.Empty, prestringBtAN = string.Empty;
                // One SNMPConfig built from the constructor parameters is shared by all five
                // fields.
                snmpconfig = SNMPConfig.GetConfig(actparameters);
                //CenterAlarm General			
                cmdfieldconfig = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
                // Each center field passes its literal OID, _oidPreTag and the RF and slave
                // indices to HelperClass.GenerateOid, so these four fields follow the indices
                // given to the constructor.
                snmpconfigfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.1.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32,
                    snmpconfig, cmdfieldconfig.DisplayName, -1);
                _centeralarmmom = new SNMPCommandField(cmdfieldconfig, snmpconfigfield);
                _fieldlist.Add(CenterAlarmMom);
                //add dry and trap mask
                cmdfieldconfig = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
                snmpconfigfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.3.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32,
                    snmpconfig, cmdfieldconfig.DisplayName, -1);
                _centeralarmtrapmask = new SNMPCommandField(cmdfieldconfig, snmpconfigfield);
                _fieldlist.Add(CenterAlarmTrapMask);
                cmdfieldconfig = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"));
                snmpconfigfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.4.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32,
                    snmpconfig, cmdfieldconfig.DisplayName, -1);
                _centeralarmdrymask = new SNMPCommandField(cmdfieldconfig, snmpconfigfield);
                _fieldlist.Add(CenterAlarmDryMask);
                cmdfieldconfig = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Polarity").SetID("TRAPMASK"));
                snmpconfigfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.5.0", _oidPreTag, _rfIndex, _slaveIndex), SnmpType.Integer32,
                    snmpconfig, cmdfieldconfig.DisplayName, -1);
                _centeralarmdrypolarity = new SNMPCommandField(cmdfieldconfig, snmpconfigfield);
                _fieldlist.Add(CenterAlarmDryPolarity);

                //Amplifier Alarm, special OID
                cmdfieldconfig = new CommandField(new CommandFieldConfig().SetDisplayName("Amplifier Alarms"));
                // The amplifier OID is passed as a literal without GenerateOid, so it is the same
                // for every RF and slave index.
                snmpconfigfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.65.0", SnmpType.Integer32,
                    snmpconfig, cmdfieldconfig.DisplayName, -1);
                _amplifieralarmmom = new SNMPCommandField(cmdfieldconfig, snmpconfigfield);
                _fieldlist.Add(AmplifierAlarmMom);
            
        }


        /// <summary>
        /// Get Alarm state according to mom values
        /// </summary>
        public List<bool> GetAlarmStateList(bool amplifier = false)
        {   
            // The result always holds 32 entries, with entry i being bit i of the chosen alarm
            // word.
            List<bool> result = new List<bool>();
            int momvalue = 0;
            string prestringSNMP = "";
            //amplifier alarms
            if (amplifier)
            {
                // A MomText that fails to parse leaves momvalue at 0, giving 32 false entries and
                // state 0 for every item.
                int.TryParse(_amplifieralarmmom.FieldObject.MomText,out momvalue);
                for (int i = 0; i < 32; i++)
                {
                    result.Add(HelperClass.BitFromInt32(momvalue, i));
                }
                //CenterAlarms tag colors
                foreach (AlarmMask.AlarmItem item in _amplifiermask)
                {
                    // AlarmState is set to 2 when the item's bit is set and 0 otherwise. Only
                    // amplifier items change in this branch, so center items keep their last
                    // state.
                    item.AlarmState = HelperClass.BitFromInt32(momvalue, item.AlarmIndex) ? 2 : 0;
                }
            }

     // center alarms
            else
            {
                // Example: a MomText of "131072" is 2 to the 17th, so entry 17 is true and the "LD
                // Alarm" item (LDALARMA) gets state 2.
                int.TryParse(_centeralarmmom.FieldObject.MomText, out momvalue);
                for (int i = 0; i < 32; i++)
                {
                    result.Add(HelperClass.BitFromInt32(momvalue, i));
                }
                //CenterAlarms
                foreach (AlarmMask.AlarmItem item in _alarmmask)
                {
                    item.AlarmState = HelperClass.BitFromInt32(momvalue, item.AlarmIndex) ? 2 : 0;
                }
            }
            return result;

        }

        public override List<SNMPCommandField> GetFields()
        {
            // Returns the base class's FieldList.
            return this.FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            // Flattens every field into the raw SNMP objects: each field adds its SNMPObject, then
            // its SNMPObjectIni and SNMPObjectFac when they are not null.
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                //ini
                if (item.SNMPObjectIni != null)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                //fac
                if (item.SNMPObjectFac != null)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            return snmpfields;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // SyncValues runs on each field in list order with both flags passed through
            // unchanged. The method returns true whatever the individual syncs do.
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh,forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Only the main SNMPObject of each field that passes the ID check is returned; the Ini
            // and Fac objects that GetSNMPFields includes are left out here.
            List<object> configfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                //only field can be config will be added
                if (item.FieldObject.ID != string.Empty)
                {
                    configfields.Add(item.SNMPObject);
                }
            }
            return configfields;
        }
    }
}
