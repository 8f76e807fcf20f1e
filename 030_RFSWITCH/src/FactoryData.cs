/*
 * Builds the factory-data parameter block for the RF switch, made of three SNMP-backed fields
 * (serial number, manufacturing date, temperature offset) and a fixed table of 32 feature options
 * keyed by bit index 0 to 31. The constructor stores the indexes, then InitFields creates the
 * fields and collects them in the inherited field list, then InitFeat builds the option table.
 * GetSNMPFields, SyncData and GetFieldConfig all walk that field list, so they only see fields
 * InitFields added. EnableFeatFields rewrites the installed flag of every option from a list of
 * set bit indexes.
 */
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using OPTICAL_SLAVE.BRTS28.ParameterBlocks;

namespace RF_SWITCH
{
    public class FactoryData : DevParamBlock
    {
        private int _rfIndex;
        private int _slaveIndex;
        /// <summary>
        /// Feature options in bit order; each entry's OptionIndex is the bit it stands for, and
        /// EnableFeatFields matches on that index alone.
        /// </summary>
        private List<FactoryOptItem> _featoptions;
        private SNMPCommandField _factoryserial;
        private SNMPCommandField _factorymandate;
        private SNMPCommandField _tempOffset;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        /// <summary>
        /// rfIndex and slaveIndex are stored before InitFields runs. The temperature offset OID is
        /// the switch's own scalar and takes no index.
        /// </summary>
        public FactoryData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // InitFields runs before InitFeat, and both run here, so every field property and
            // FeatOptions is non-null once construction returns; the sync and query methods
            // dereference them without checks.
            InitFields(parameters);
            InitFeat();
        }

        public List<FactoryOptItem> FeatOptions
        {
            get { return _featoptions; }
        }
        public SNMPCommandField FactorySerial
        {
            get { return _factoryserial; }
        }
        public SNMPCommandField FactoryManDate
        {
            get { return _factorymandate; }
        }
        public SNMPCommandField TempOffset
        {
            get { return _tempOffset; }
        }

        /// <summary>
        /// Builds a new table with one entry per bit, 0 through 31, 32 entries in all; calling it
        /// again replaces the list and drops any installed flags set earlier.
        /// </summary>
        private void InitFeat()
        {
            _featoptions = new List<FactoryOptItem>();
            _featoptions.Add(new FactoryOptItem("Dry Contact",  0));
            _featoptions.Add(new FactoryOptItem("Reserved(always 0)", 1));
            _featoptions.Add(new FactoryOptItem("Fan",  2));
            _featoptions.Add(new FactoryOptItem("Ext. Alarm", 3));
            _featoptions.Add(new FactoryOptItem("GSM modem", 4));
            _featoptions.Add(new FactoryOptItem("Digit KF", 5));
            _featoptions.Add(new FactoryOptItem("Tamper", 6));
            _featoptions.Add(new FactoryOptItem("Dry contact(extended)", 7));
            _featoptions.Add(new FactoryOptItem("Turbo attenuator", 8));
            _featoptions.Add(new FactoryOptItem("Adaptive gain", 9));
            _featoptions.Add(new FactoryOptItem("Mute", 10));
            _featoptions.Add(new FactoryOptItem("Ethernet interface", 11));
            _featoptions.Add(new FactoryOptItem("Serial interface", 12));
            _featoptions.Add(new FactoryOptItem("Factory mode (obsolote)", 13));
            _featoptions.Add(new FactoryOptItem("Error log", 14));
            _featoptions.Add(new FactoryOptItem("Real-time clock", 15));
            _featoptions.Add(new FactoryOptItem("ALC in dBm", 16));
            _featoptions.Add(new FactoryOptItem("Optical multi-gain", 17));
            _featoptions.Add(new FactoryOptItem("off-air auto turbo", 18));
            _featoptions.Add(new FactoryOptItem("Adaptive gain speed", 19));
            _featoptions.Add(new FactoryOptItem("Power Manager", 20));
            _featoptions.Add(new FactoryOptItem("Noise Attenuator", 21));
            _featoptions.Add(new FactoryOptItem("Redundant Power Supply", 22));
            _featoptions.Add(new FactoryOptItem("Delayed Mute", 23));
            _featoptions.Add(new FactoryOptItem("Test Synthesizer", 24));
            _featoptions.Add(new FactoryOptItem("Auto Shutdown", 25));
            _featoptions.Add(new FactoryOptItem("Independent channel gain", 26));
            _featoptions.Add(new FactoryOptItem("Adaptive gain maximum gain", 27));
            _featoptions.Add(new FactoryOptItem("Trap synchronization", 28));
            _featoptions.Add(new FactoryOptItem("Bit29", 29));
            _featoptions.Add(new FactoryOptItem("Bit30", 30));
            _featoptions.Add(new FactoryOptItem("Bit31", 31));
        }
        /// <summary>
        /// Recreates the field list and fills it in a fixed order (serial number, manufacturing
        /// date, temperature offset), which is the order GetSNMPFields and SyncData process them
        /// in.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            Dictionary<string, string> actparam = actparameters;
            SNMPConfig config = null;
            CommandField cf;
            SNMPChannel.SNMPField oid;
            string min, max;
            min = string.Empty;
            max = string.Empty;
            // One SNMP configuration is derived from the parameters and shared by all three
            // fields.
            config = SNMPConfig.GetConfig(actparam);
            cf = new CommandField("Serial Number", "SAVE","", "", _deviceparameters);
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.1.0", 2, config, cf.DisplayName);
            _factoryserial = new SNMPCommandField(cf, oid);
            _fieldlist.Add(FactorySerial);

            cf = new CommandField("Man. Date","SAVE", "", "", _deviceparameters);
            oid = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.5.0", 4, config, cf.DisplayName);
            _factorymandate = new SNMPCommandField(cf, oid);
            _fieldlist.Add(FactoryManDate);

            // Of the three fields, only this one passes a non-empty third argument, TEMP_OFFSET,
            // to CommandField.
            cf = new CommandField("Temperature Offset", "°C", "TEMP_OFFSET", "", _deviceparameters);
            string oid_Command = ".1.3.6.1.4.1.38142.5.1.50.20.3.100.10.0";
            oid = new SNMPChannel.SNMPField(oid_Command, 4, config, cf.DisplayName);
            _tempOffset = new SNMPCommandField(cf, oid);
            _fieldlist.Add(TempOffset);
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens each field into its SNMP objects: the main object is always added, followed by
        /// its Ini and Fac objects only when they are not null. With no Ini or Fac objects the
        /// three fields yield three entries; one field carrying both adds three by itself.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var o = new List<object>();
            foreach (SNMPCommandField cf in FieldList)
            {
                o.Add(cf.SNMPObject);

                if(cf.SNMPObjectIni != null)
                {
                    o.Add(cf.SNMPObjectIni);
                }
                if(cf.SNMPObjectFac != null)
                {
                    o.Add(cf.SNMPObjectFac);
                }
            }
            return o;
        }

        /// <summary>
        /// Asks each field to sync in list order; the result is always true, whatever the
        /// individual syncs do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fl in FieldList)
            {
                fl.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public void SetFeat()
        {

        }

        /// <summary>
        /// Marks each option installed when its OptionIndex appears in bitIndexes and not installed
        /// otherwise, so the whole table is rewritten on each call. Example: {0, 2, 40} installs
        /// Dry Contact and Fan, 40 matches no option and has no effect, and the other 30 options
        /// become not installed; an empty list clears them all, and duplicate indexes change
        /// nothing.
        /// </summary>
        public void EnableFeatFields(List<int> bitIndexes)
        {
            List<FactoryOptItem> installed = _featoptions.Where(x => bitIndexes.Contains(x.OptionIndex)).ToList();
            // Options not picked above get the not-installed flag, so no stale installed flag
            // survives from an earlier call.
            List<FactoryOptItem> notinstalled = _featoptions.Except(installed).ToList();           
            installed.ForEach(x => x.IsInstalled = true);
            notinstalled.ForEach(x => x.IsInstalled = false);
        }

        /// <summary>
        /// Only superusers get anything: for them each field whose FieldObject.ID is non-empty
        /// contributes its main SNMP object. onlyconfig is not used here, and non-superusers get an
        /// empty list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ol = new List<object>();
            if (superuser)
            {
                foreach (CommonDeviceModules.SNMPCommandField scf in FieldList)
                {
                    if (!(scf.FieldObject.ID == string.Empty))
                    {
                        ol.Add(scf.SNMPObject);
                    }
                }
            }
            return ol;
        }
    }
}
