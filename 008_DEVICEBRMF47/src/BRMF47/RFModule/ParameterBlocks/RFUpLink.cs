/*
 * Describes one RF module's uplink settings as a parameter block holding two fields, Gain and
 * Optical Modem, each built from a display CommandField and three SNMPFields. The constructor
 * stores the RF index and then calls InitFields, which builds both fields and the list that
 * GetFields, GetSNMPFields, SyncData and ChangeDisplayIndex walk. SyncData only refreshes the two
 * fields, and GetFieldConfig returns their main SNMP objects.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using DEVICE_BRVF12;
using System.Collections.Generic;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFUplink : DevParamBlock
    {
        #region Data member

        /// <summary>
        /// RF module index used both in every OID and in the Gain field's ID, so it must be set
        /// before InitFields runs.
        /// </summary>
        protected int _rfIndex;
        
        private SNMPCommandField _gain;
        private SNMPCommandField _opticalModem;

        #endregion

        #region Constructors
        /// <summary>
        /// Prefix passed to GenerateOid with every template; its initializer runs before the base
        /// constructor, so it is ready when InitFields is called.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        /// <summary>
        /// _rfIndex is assigned before InitFields because InitFields reads it.
        /// </summary>
        public RFUplink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        #endregion

        #region Properties

        public SNMPCommandField Gain
        {
            get {
                return _gain;
            }
        }

        public SNMPCommandField OpticalModem
        {
            get { return _opticalModem; }
        }


        #endregion

        #region Methods

        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
                int count = alarmlist.Count;
            }

            
        }
        /// <summary>
        /// Gives both listed fields the same display index; the null check covers a call made
        /// before InitFields has built the list.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }

        }

        /// <summary>
        /// Builds Gain and then Optical Modem the same way. Each gets a CommandField plus three
        /// SNMPFields whose OID templates differ in a single component, all labelled with the
        /// field's DisplayName and wrapped together in one SNMPCommandField. Append order sets the
        /// order of the other methods' results.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;

            CommandField field = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfieldnull1 = null;
            MelveTro.SNMPChannel.SNMPField snmpfieldnull2 = null;
            CommandFieldConfig config = null;

            string settingdisplayname = string.Empty;
            string settingunit = string.Empty;


            // One SNMPConfig derived from the constructor parameters is shared by all six
            // SNMPFields.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // The ID carries the RF index, so for example rfIndex 2 gives "GAINUP2" and gain
            // fields of different modules get distinct IDs.
            config = new CommandFieldConfig().SetDisplayName("Gain").SetUnit("").SetID("GAINUP" + _rfIndex.ToString());
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.4.1.2.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            snmpfieldnull1 = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.4.1.3.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            snmpfieldnull2 = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.4.1.4.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            _gain = new SNMPCommandField(field, snmpfield, snmpfieldnull1, snmpfieldnull2, null, null, null);
            _fieldlist.Add(Gain);


            config = new CommandFieldConfig().SetDisplayName("Optical Modem").SetUnit("");
            field = new CommandField(config, _deviceparameters, "---");
            snmpfield = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.8.1.2.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            // The same local variables are reassigned here after their first objects were handed
            // to _gain, so the two fields do not share SNMPField instances.
            snmpfieldnull1 = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.8.1.3.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            snmpfieldnull2 = new MelveTro.SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.8.1.4.1", _oidPreTag, _rfIndex), 0x02, snmpconfig, field.DisplayName);
            _opticalModem = new SNMPCommandField(field, snmpfield, snmpfieldnull1, snmpfieldnull2, null, null, null);
            _fieldlist.Add(OpticalModem);





        }

        /// <summary>
        /// Never reports a mismatch; the block has no checks of its own.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        /// <summary>
        /// Never reports a block error.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens the fields into one list: each main SNMP object, then its Ini and Fac objects
        /// only when they are not null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> element = new List<object>();

            foreach (var item in FieldList)
            {
                element.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    element.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    element.Add(item.SNMPObjectFac);
            }

            return element;
        }

        /// <summary>
        /// Only refreshes the two listed fields; unlike the general block, nothing is derived
        /// afterwards. Always returns true.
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
        /// Both branches add Gain and then OpticalModem, so the result is the same for either
        /// onlyconfig value; superuser is not consulted.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> objectlist = new List<object>();

            if (onlyconfig)
            {
                objectlist.Add(this.Gain.SNMPObject);
                objectlist.Add(this.OpticalModem.SNMPObject);
            }
            else
            {
                objectlist.Add(this.Gain.SNMPObject);
                objectlist.Add(this.OpticalModem.SNMPObject);
            }

            return objectlist;
        }


        #endregion

    }
}
