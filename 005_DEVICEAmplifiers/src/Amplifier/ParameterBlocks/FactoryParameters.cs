using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows.Controls;
using EllaNix;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    /// <summary>
    /// This parameter block contains all gain and power settings as well as some internals for calibration
    /// </summary>
    public class FactoryParameters : DevParamBlock
    {

        /// This is the index of the parameter block inside the device. Needful to generate oid's with this part inside    
        protected int _rfIndex;
        protected int _slaveIndex;
        protected int _ampIndex;

        /// Internal storage of the SNMPCommandField
        private SNMPCommandField _forwardPowerOffset;
        private SNMPCommandField _reflectedPowerOffset;
        private SNMPCommandField _frequencyCodeSet;
        private SNMPCommandField _setMaxGain;        

        /// <summary>
        /// This is the base-string for all SNMP Calls in the parameter block
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        /// <summary>
        /// create the param block with all necessary parameters declared in this way
        /// </summary>
        public FactoryParameters(Dictionary<string, string> parameters, int rfIndex = 1, int slaveIndex = 1, int ampIndex = 1, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The indexes must be set before InitFields, which builds every OID from them.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            _ampIndex = ampIndex;
            this.InitFields(parameters);
        }

        #region Getter
        public SNMPCommandField ForwardPowerOffset { get => _forwardPowerOffset; }
        public SNMPCommandField ReflectedPowerOffset { get => _reflectedPowerOffset; }
        public SNMPCommandField FrequencyCodeSet { get => _frequencyCodeSet; }
        public SNMPCommandField SetMaxGain { get => _setMaxGain; }
        #endregion

        #region Methoden
        /// <summary>
        /// Builds a new _fieldlist, so each call replaces the four fields. The order of adding is
        /// the order in which GetFields and GetSNMPFields return them.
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

            // One SNMPConfig, read from actparameters, is shared by all four fields.
            cfg = SNMPConfig.GetConfig(actparameters);

           
            // The two offsets and the maximum gain each carry an ID and round through
            // LimitDecPlacesConverter.
            fieldParameters =
                new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("FWPM Offset").
                    SetID("FACTORY_FWPM_OFFSET").SetFieldValueConverter(new FieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter)).
                    SetUnit(""),
                this._deviceparameters);
            
            instanceOID = "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.100.20.0";
            commonOID = string.Empty;
            fieldSNMP = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(instanceOID, this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._forwardPowerOffset = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.ForwardPowerOffset);


            fieldParameters =
                new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("REFL. Power Offset").
                    SetID("FACTORY_REFLECTED_POWER_OFFSET").SetFieldValueConverter(new FieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter)).
                    SetUnit(""),
                this._deviceparameters);
            
            instanceOID = "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.100.25.0";

            fieldSNMP = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(instanceOID, this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._reflectedPowerOffset = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.ReflectedPowerOffset);


            // The frequency code is the only field with no ID and no converter. It also passes 4
            // instead of 2 to SNMPField, so copying this pattern from another field changes both.
            fieldParameters =
                new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Freq. Code"),
                this._deviceparameters);
            
            instanceOID = "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.100.75.0";

            fieldSNMP = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(instanceOID, this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 4, cfg, fieldParameters.DisplayName);
            this._frequencyCodeSet = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.FrequencyCodeSet);

            fieldParameters =
            new CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Max. Gain").
            SetID("FACTORY_MAX_GAIN").SetFieldValueConverter(new FieldValueConverter(AmplifierBaseParameters.LimitDecPlacesConverter)).
            SetUnit(""),
            this._deviceparameters);

            instanceOID = "1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.1.100.80.0";
            fieldSNMP = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(instanceOID, this._oidPreTag, this._rfIndex, this._slaveIndex, this._ampIndex), 2, cfg, fieldParameters.DisplayName);
            this._setMaxGain = new SNMPCommandField(fieldParameters, fieldSNMP);
            this._fieldlist.Add(this.SetMaxGain);
        } 

         // <summary>
         // Change the device index of the parameter block after creation. If a slot moves in the device manager to a different position
         // you need to update the index inside the parameter block to generate correct oid's
         // </summary>
         // <param name="newindex"></param>

        public override void ChangeDisplayIndex(int newindex)
        {
            // Only DisplayIndex changes here. _rfIndex, _slaveIndex, _ampIndex and the OIDs
            // already built in InitFields keep their values. A null list is skipped.
            if (this._fieldlist != null)
            {
                foreach (var field in this._fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        // <summary>
        // Maybe if you need some customized families to output
        // </summary>
        // <returns></returns>

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }


        // <summary>
        // if you need to modify something before sending it to the link you can do this here
        // </summary>
        // <returns></returns>

        public override List<object> GetSNMPFields()
        {
            // For each field, the main SNMP object comes first, then its Ini and Fac objects when
            // they are not null.
            List<object> tmp = new List<object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                tmp.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) tmp.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) tmp.Add(field.SNMPObjectFac);
            }
            return tmp;
        }

       
        // <summary>
        // Update You fields with your values given externally
        // </summary>
        // <returns></returns>

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {            
            // Every field gets the same flags, and the method returns true in every case.
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns a new, empty list whatever superuser and onlyconfig are.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
        #endregion
    }
}
