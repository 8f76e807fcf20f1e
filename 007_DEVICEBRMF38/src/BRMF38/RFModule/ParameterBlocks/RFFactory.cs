/*
 * Holds the factory calibration data for one RF module. InitFields, called from the constructor,
 * builds three parts in order: a downlink forward-power voltage reading, a SnmpFactoryTable tied
 * to that reading whose own fields are appended to _fieldlist, and a save-factory command.
 * InitNotSaveSnmpFields must run after InitFields because it stores the voltage field object
 * created there. GetFieldConfig uses that list to keep the voltage out of the superuser
 * configuration list.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFFactory : DevParamBlock
    {
        #region Data

        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        //Fields
        private int _rfIndex;
        /// <summary>
        /// Fields that GetFieldConfig leaves out; InitNotSaveSnmpFields fills it with
        /// DownForwardVolt only.
        /// </summary>
        private List<SNMPCommandField> _notSaveList;
        private SNMPCommandField _downforwardvolt;
        private SNMPCommandField _saveFactory;
        private SnmpFactoryTable _downlinkforwardtable;

        #endregion //Data

        #region Constructor

        public RFFactory(Dictionary<string, string> parameters, int rfIndex, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
            // Must follow InitFields: run earlier, DownForwardVolt would still be null and the
            // exclusion list would hold null instead of the voltage field.
            InitNotSaveSnmpFields();
        }
        #endregion //Constructor

        #region Properties
        public SNMPCommandField DownForwardVolt
        {
            get { return _downforwardvolt; }
        }

        public SNMPCommandField SaveFactory
        {
            get { return _saveFactory; }
        }


        public SnmpFactoryTable DownlinkForwardTable
        {
            get { return _downlinkforwardtable; }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Factory data is never reported as mismatched, whatever the check mode.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);
            CommandField cf = null;
            SNMPField sf = null;
            string oid_mom = string.Empty;


            ///////////////DOWNLINK

            cf = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            // The voltage is read as an OctetString and has only a current-value object.
            oid_mom = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.10.0", _oidPreTag, _rfIndex);
            sf = new SNMPField(oid_mom, SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);
            _downforwardvolt = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(DownForwardVolt);

            oid_mom = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.100.10", _oidPreTag, _rfIndex);
            // The table is linked to the voltage field and given the unit labels V and dBm. Adding
            // its fields here makes _fieldlist run: voltage, table fields, save factory.
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, oid_mom, DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _fieldlist.AddRange(_downlinkforwardtable.FieldList);

            ///////////////MISC

            cf = new CommandField("Save Factory", "", "", "", _deviceparameters, "---", System.Windows.Visibility.Visible);
            // The save-factory command is an Integer32 object with no ini or factory counterpart.
            oid_mom = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.1.5.0", _oidPreTag, _rfIndex);
            sf = new SNMPField(oid_mom, SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            _saveFactory = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(SaveFactory);

        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> snmplist = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmplist.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { snmplist.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { snmplist.Add(scf.SNMPObjectFac); }
            }
            return snmplist;
        }

        /// <summary>
        /// The caller's arguments are ignored: every field, table entries included, is synced with
        /// autorefresh true and forcerefresh false. The method always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in this.FieldList)
            {
                // Factory values should only refresh once and then not be updated
                f.SyncValues(autorefresh: true, forcerefresh: false);
            }
            return true;
        }

        /// <summary>
        /// Non-superusers get an empty list, and onlyconfig is ignored. A superuser gets the
        /// current object of every field except the voltage, including the table fields and save
        /// factory.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> lo = new List<object>();

            if (superuser)
            {
                foreach (SNMPCommandField sf in this.FieldList)
                {
                    if (!_notSaveList.Contains(sf))
                    { lo.Add(sf.SNMPObject); }
                }
            }
            return lo;
        }

        /// <summary>
        /// Called only from the constructor, after InitFields.
        /// </summary>
        private void InitNotSaveSnmpFields()
        {
            _notSaveList = new List<SNMPCommandField>();
            _notSaveList.Add(DownForwardVolt);
        }
        #endregion //Methods


    }
}
