/*
 * Builds the SNMP command fields named SAVEINI, RECALLINI, RECALLFACTORY and SAVEFACTORY for one
 * rf and slave index pair, and exposes them as properties. The constructor stores the indexes and
 * then calls InitFields. InitFields creates each Integer32 field with the device parameters and an
 * OID from GenerateOid. GetSNMPFields and SyncData work over FieldList, and GetFieldConfig offers
 * only SaveINI when configuration is asked for.
 */
using System.Collections.Generic;
using CommonDeviceModules;
using CommonHelpers;
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;


namespace DEVICE_BRSC10
{
    public class DeviceCommands : DevParamBlock
    {
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        int _rfIndex = 1;
        int _slaveIndex = 1;

        #region Fields       
        SNMPCommandField _saveini;
        SNMPCommandField _recallini;
        SNMPCommandField _recallfactory;
        SNMPCommandField _savefactory;
        #endregion

        /// <summary>
        /// The indexes must be set before InitFields, because every OID built there is generated
        /// from them.
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;

            InitFields(parameters);
        }

        #region Properties
        /// <summary>
        /// This is the only command whose SNMP object GetFieldConfig hands out.
        /// </summary>
        public SNMPCommandField SaveINI
        {
            get
            {
                return _saveini;
            }
        }


        public SNMPCommandField RecallINI
        {
            get
            {
                return _recallini;
            }
        }

        public SNMPCommandField RecallFactory
        {
            get
            {
                return _recallfactory;
            }
        }

        public SNMPCommandField SaveFactory
        {
            get
            {
                return _savefactory;
            }
        }



        #endregion

        #region OverrideMethods      


        /// <summary>
        /// Unlike the capability block, each CommandField here receives _deviceparameters. Every
        /// OID is generated from a template plus _oidPreTag and the two indexes, and every field
        /// uses the Integer32 type.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;

            CommandField medcommandfield = null;
            SNMPField snmpobjectfield = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);
            //System Dynamics Fields Start

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEINI"), _deviceparameters);
            snmpobjectfield = new SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.1.2.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _saveini = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(SaveINI);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLINI"), _deviceparameters);
            snmpobjectfield = new SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.1.3.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _recallini = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(RecallINI);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLFACTORY"), _deviceparameters);
            snmpobjectfield = new SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.1.4.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _recallfactory = new SNMPCommandField(medcommandfield, snmpobjectfield);
            _fieldlist.Add(RecallFactory);

            //**Field
            medcommandfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEFACTORY"), _deviceparameters);
            snmpobjectfield = new SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.1.5.0", _oidPreTag, _rfIndex, _slaveIndex), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, medcommandfield.DisplayName);
            _savefactory = new SNMPCommandField(medcommandfield, snmpobjectfield);

        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Uses the same flattening as the other blocks: the main SNMP object is always added, and
        /// the Ini and Fac objects only when set.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    ret.Add(field.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Syncs each field in FieldList order with the given flags and always reports true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// The superuser flag is not used. When onlyconfig is true the result is a one-item list
        /// holding SaveINI's SNMP object; when it is false the list is empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            if (onlyconfig) ret.Add(SaveINI.SNMPObject);
            return ret;
        }
        #endregion
    }
}
