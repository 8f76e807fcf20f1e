/*
 * Builds a fixed set of SNMP command fields for one amplifier slot, identified by the rf, slave
 * and amp indices given to the constructor. InitFields pairs a display-named CommandField with an
 * SNMPField whose OID comes from HelperClass.GenerateOid, stores each pair in a named field and
 * appends it to the shared _fieldlist. GetFields, GetSNMPFields and SyncData walk that list in
 * insertion order, and the inherited alarm and mismatch checks cover exactly the fields added
 * here.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    public class DeviceCommands : DevParamBlock
    {

        /// This is the index of the parameter block inside the device. Needful to generate oid's with this part inside    
        private int _rfIndex;
        /// <summary>
        /// Together with _rfIndex these go into every OID generated in InitFields, so they must be
        /// set before it runs.
        /// </summary>
        private int _slaveIndex;
        private int _ampIndex;

        /// Internal storage of the SNMPCommandField
        private SNMPCommandField _saveAll;
        private SNMPCommandField _loadAll;
        private SNMPCommandField _recallFactory;
        private SNMPCommandField _setFirmwareUpgradeMode;
        private SNMPCommandField _restartModule;
        private SNMPCommandField _firmwareSelectionReboot;


        /// This is the base-string for all SNMP Calls in the parameter block
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// create the param block with all necessary parameters declared in this way
        public DeviceCommands(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _ampIndex = ampIndex;
            // Called here rather than in the base constructor because the OIDs need the three
            // indices assigned just above; calling it again replaces _fieldlist with new field
            // objects.
            this.InitFields(parameters);
        }

        #region Getter

        public SNMPCommandField SaveAll { get => _saveAll; }
        public SNMPCommandField LoadAll { get => _loadAll; }
        public SNMPCommandField RecallFactory { get => _recallFactory; }
        public SNMPCommandField SetFirmwareUpgradeMode { get => _setFirmwareUpgradeMode; }
        public SNMPCommandField RestartModule { get => _restartModule; }
        public SNMPCommandField FirmwareSelectionReboot { get => _firmwareSelectionReboot; }

        #endregion

        #region Methoden
        /// <summary>
        /// Builds four fields in the order Save All, Load All, Recall Factory, Restart Module; this
        /// is also the order of FieldList and of the output of GetSNMPFields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            /// Here can something happen each time a device is initialized
            this._fieldlist = new List<SNMPCommandField>();

            SNMPConfig cfg = null;
            CommandField fieldParameters = null;
            SNMPChannel.SNMPField fieldSNMP = null;
            string instanceOID = string.Empty;
            string commonOID = string.Empty;

            // One SNMPConfig derived from the constructor's parameters is shared by all fields of
            // this block.
            cfg = SNMPConfig.GetConfig(actparameters);            
            fieldParameters = new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Save All"), this._deviceparameters);
            // GenerateOid receives the full instance OID, the block prefix and the slot indices,
            // and this field's SNMPField addresses the result; the display name is passed along
            // too.
            fieldSNMP = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.3.5.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._saveAll = new SNMPCommandField(fieldParameters, fieldSNMP);
            // Added through the property, which returns the field just stored, so the named
            // accessor and the list entry are the same object.
            this._fieldlist.Add(this.SaveAll);

            fieldParameters = new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Load All"), this._deviceparameters);
            fieldSNMP = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.3.10.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._loadAll = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.LoadAll);

            fieldParameters = new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Recall Factory"), this._deviceparameters);
            fieldSNMP = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.3.15.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._recallFactory = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.RecallFactory);

            fieldParameters = new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Restart Module"), this._deviceparameters);
            fieldSNMP = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.3.25.0", this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._restartModule = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.RestartModule);
        } 

        /// Maybe if you need some customized families to output
        public override List<SNMPCommandField> GetFields()
        {
            // Returns the list itself, not a copy, so a caller that changes it also changes what
            // this block's other methods scan.
            return this.FieldList;
        }

        /// if you need to modify something before sending it to the link you can do this here
        public override List<object> GetSNMPFields()
        {
            List<object> tmp = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                // Each field adds its SNMPObject unconditionally, and its SNMPObjectIni and
                // SNMPObjectFac only when they are non-null, so four fields yield four to twelve
                // entries.
                tmp.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) tmp.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) tmp.Add(field.SNMPObjectFac);
            }
            return tmp;
        }

        /// Update You fields with your values given externally
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this.FieldList)
            {
                // Fields sync one by one in list order; an exception from SyncValues ends the loop
                // and propagates, otherwise the method returns true.
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Returns a new empty list for any superuser and onlyconfig values, so this block
            // offers no configurable entries.
            return new List<object>();
        }
        #endregion
    }
}
