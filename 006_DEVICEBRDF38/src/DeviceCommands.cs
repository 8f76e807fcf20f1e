/*
 * Builds the SNMP command entries for one BRDF38 unit and hands them to the device framework.
 * InitFields runs once from the constructor. It pairs each display-named CommandField with an SNMP
 * field at a fixed or generated OID, stores the pair in a private field behind a read-only
 * property, and appends most pairs to FieldList. GetSNMPFields, SyncData and GetFieldConfig work
 * only on what FieldList holds, so a pair that is built but not listed can be reached only through
 * its property. Three pairs are listed only when the configured SNMP user matches the factory-mode
 * login.
 */
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using CommonDeviceModules;

namespace DEVICE_BRDF38
{
    public class DeviceCommands : DevParamBlock
    {
        #region Private fields
        /// <summary>
        /// Passed with _oidPreTag to HelperClass.GenerateOid for the SAVEINI, RECALLINI,
        /// RECALLFACTORY and SAVEFACTORY OIDs, while the other commands use fixed OID strings.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;
        private SNMPCommandField _cnvm;
        private SNMPCommandField _setbootmode;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        private SNMPCommandField _setdebug;
        private SNMPCommandField _indepfreq;
        private SNMPCommandField _restartDevice;
        /// <summary>
        /// A field initializer runs before the constructor body, so this prefix is already set when
        /// InitFields generates OIDs from it.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        #endregion
        public DeviceCommands(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // Both indexes must be stored before InitFields is called, because it reads them to
            // build the generated OIDs. Each defaults to 1 when the caller omits it.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }

        #region Public members
        public SNMPCommandField CNVM { get { return _cnvm; } }
        public SNMPCommandField SetBootMode { get { return _setbootmode; } }

        public SNMPCommandField SaveINI { get { return _saveini; } }
        public SNMPCommandField RecallINI { get { return _recallini; } }
        public SNMPCommandField RecallFactory { get { return _recallfactory; } }
        public SNMPCommandField SaveFactory { get { return _savefactory; } }
        public SNMPCommandField SetDebug { get { return _setdebug; } }
        public SNMPCommandField IndepFreq { get { return _indepfreq; } }
        public SNMPCommandField RestartDevice { get => _restartDevice; }
        #endregion

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list is made on each call, so any entries from an earlier call are dropped
            // rather than duplicated.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpcfg = null;
            CommandField cmdfield = null;
            SNMPChannel.SNMPField snmpField = null;

            // One SNMPConfig, built from the parameter dictionary, is shared by every field in
            // this block. Its user name also decides whether the gated entries are listed.
            snmpcfg = SNMPConfig.GetConfig(actparameters);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("SAVEINI"), _deviceparameters);
            // The OID comes from GenerateOid using the template, the prefix and both indexes, so
            // different rf/slave indexes can address different instances of the same command.
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.1.2.0", _oidPreTag, _rfIndex, _slaveIndex),
                BRDFBaseParameters.STATUS_TYPE, snmpcfg, cmdfield.DisplayName);
            _saveini = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(SaveINI);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("CNVM"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _cnvm = new SNMPCommandField(cmdfield, snmpField);
            // The login check is an exact, case-sensitive match with the factory-mode user of
            // CoreBRDF38.CheckFactoryMode. Any other user gets no CNVM entry in the list, though
            // the CNVM property still returns the field. SaveFactory and SetDebug follow it.
            if (snmpcfg.GetUserName() == "bhe")
                FieldList.Add(CNVM);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("RECALLINI"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.1.3.0", _oidPreTag, _rfIndex, _slaveIndex),
                BRDFBaseParameters.STATUS_TYPE, snmpcfg, cmdfield.DisplayName);
            _recallini = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(RecallINI);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("RECALLFACTORY"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.1.4.0", _oidPreTag, _rfIndex, _slaveIndex), BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _recallfactory = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(RecallFactory);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("SAVEFACTORY"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.1.5.0", _oidPreTag, _rfIndex, _slaveIndex), BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _savefactory = new SNMPCommandField(cmdfield, snmpField);
            // Same user gate as CNVM. _savefactory is built either way, so the SaveFactory
            // property is non-null even when the entry is not listed.
            if (snmpcfg.GetUserName() == "bhe")
                FieldList.Add(SaveFactory);

            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("SETDEBUG"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", 4,
                snmpcfg, cmdfield.DisplayName);
            _setdebug = new SNMPCommandField(cmdfield, snmpField);
            // Third entry behind the factory-mode user check. For any other user FieldList ends
            // with five entries: SAVEINI, RECALLINI, RECALLFACTORY, SETBOOTMODE and RESTARTDEVICE.
            if (snmpcfg.GetUserName() == "bhe")
                FieldList.Add(SetDebug);



            cmdfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("INDEPFREQ"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.1030.2.22.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            // Never added to FieldList, so this entry is left out of GetSNMPFields and SyncData
            // and is reachable only through the IndepFreq property.
            _indepfreq = new SNMPCommandField(cmdfield, snmpField);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("SETBOOTMODE"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.1.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _setbootmode = new SNMPCommandField(cmdfield, snmpField);
            // SETBOOTMODE and RESTARTDEVICE are listed for every user, after any gated entries, so
            // they are the last two in FieldList.
            FieldList.Add(SetBootMode);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("RESTARTDEVICE"), _deviceparameters);
            snmpField = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.2.0", BRDFBaseParameters.STATUS_TYPE,
                snmpcfg, cmdfield.DisplayName);
            _restartDevice = new SNMPCommandField(cmdfield, snmpField);
            FieldList.Add(RestartDevice);

        }

        public override List<object> GetSNMPFields()
        {
            var retlist = new List<object>();
            // Each entry contributes its SNMPObject, then its Ini and Fac objects when they are
            // non-null. Five listed entries give between 5 and 15 objects, grouped per entry in
            // list order.
            foreach (var item in FieldList)
            {
                retlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    retlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    retlist.Add(item.SNMPObjectFac);
            }
            return retlist;
        }

        /// <summary>
        /// Forwards both flags to each listed entry in order and returns true without checking what
        /// SyncValues did. Unlisted fields such as IndepFreq are not synced here.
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
        /// When onlyconfig is true the result is just SaveINI's SNMPObject; when it is false the
        /// list is empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var retlist = new List<object>();
            if (onlyconfig)
            {
                retlist.Add(SaveINI.SNMPObject);
            }
            return retlist;
        }
    }
}
