/*
 * Builds SNMP command fields for device actions. Each one pairs a CommandField that carries a
 * display name with an SNMPField bound to a fixed OID, a type byte and one server configuration
 * taken from the parameters. The constructor stores the factory user before it calls InitFields,
 * because InitFields compares the configured SNMP user name against it to decide which commands
 * enter the field list. That list drives GetFields and SyncData. GetSNMPFields and GetFieldConfig
 * return new empty lists, and IsParameterMismatch always reports false, so these commands add
 * nothing to SNMP object lists, field configuration or mismatch checks.
 */
using System.Collections.Generic;
using CommonDeviceModules;

namespace DEVICE_BRMF38
{
    public class DeviceCommands : DevParamBlock
    {
        private SNMPCommandField _cnvm;
        private SNMPCommandField _setbootmode;
        private SNMPCommandField _saveini;
        private SNMPCommandField _recallini;
        private SNMPCommandField _recallfactory;
        private SNMPCommandField _savefactory;
        private SNMPCommandField _setdebug;
        private SNMPCommandField _indepfreq;
        private SNMPCommandField _restartDevice;
        private SNMPCommandField _restartRemoteDevice;
        private SNMPCommandField _resetCommunicationStats;
        private SNMPCommandField _refreshNow;
        private string _factoryUser;

        /// <summary>
        /// factoryUser is the SNMP user of the Core's factory mode (BRMF38's by default; 009's Core
        /// names its own).
        /// </summary>
        public DeviceCommands(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, string factoryUser = "ixvefen")
            : base(parameters, deviceparameters)
        {
            // Must be set before InitFields runs, because the gates there read it. A null factory
            // user matches only a null user name, since == on strings treats two nulls as equal.
            _factoryUser = factoryUser;
            InitFields(parameters);
        }
        public SNMPCommandField CNVM { get { return _cnvm; } }
        public SNMPCommandField SetBootMode { get { return _setbootmode; } }
        public SNMPCommandField SaveINI { get { return _saveini; } }
        public SNMPCommandField RecallINI { get { return _recallini; } }
        public SNMPCommandField RecallFactory { get { return _recallfactory; } }
        public SNMPCommandField SaveFactory { get { return _savefactory; } }
        public SNMPCommandField SetDebug { get { return _setdebug; } }
        public SNMPCommandField IndepFreq { get { return _indepfreq; } }
        public SNMPCommandField RestartDevice { get { return _restartDevice; } }
        public SNMPCommandField RestartRemoteDevice { get { return _restartRemoteDevice; } }
        public SNMPCommandField ResetCommunicationStats { get { return _resetCommunicationStats; } }
        public SNMPCommandField RefreshNow { get { return _refreshNow; } }

        /// <summary>
        /// Replaces _fieldlist with a new list, so a second call drops whatever was listed before.
        /// fd and snmpfield are scratch variables reused for every command, and each
        /// SNMPCommandField keeps the objects made just before it. The order of the Add calls is
        /// the order in which GetFields returns the commands and SyncData syncs them.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            CommonHelpers.CommandField fd = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;

            // Resolved once and shared by every SNMPField below, so all commands use the same
            // configuration and user name.
            MelveTro.SNMPConfig servercfg = MelveTro.SNMPConfig.GetConfig(actparameters);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEINI"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.2.0", (byte)2, servercfg, fd.DisplayName);
            _saveini = new SNMPCommandField(fd, snmpfield, null, null);
            // Adds through the property, which returns the field assigned on the line above.
            _fieldlist.Add(SaveINI);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("CNVM"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.2.40.0", (byte)2, servercfg, fd.DisplayName);
            _cnvm = new SNMPCommandField(fd, snmpfield, null, null);
            // CNVM is always built, so the property is never null after init. It is listed only
            // when the configured user name is exactly the factory user (ordinal, case-sensitive
            // compare). Other users never get it from GetFields or SyncData.
            if (servercfg.GetUserName() == _factoryUser)
            {
                _fieldlist.Add(CNVM);
            }

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLINI"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.3.0", (byte)2, servercfg, fd.DisplayName);
            _recallini = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(RecallINI);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RECALLFACTORY"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.4.0", (byte)2, servercfg, fd.DisplayName);
            _recallfactory = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(RecallFactory);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SAVEFACTORY"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.3.5.0", (byte)2, servercfg, fd.DisplayName);
            _savefactory = new SNMPCommandField(fd, snmpfield, null, null);
            // Same factory-user gate as CNVM.
            if (servercfg.GetUserName() == _factoryUser)
            {
                _fieldlist.Add(SaveFactory);
            }

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SETDEBUG"), _deviceparameters);
            // SETDEBUG passes type byte 4, where most commands here pass 2, and it is the third
            // command behind the factory-user gate.
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.20.3.0", (byte)4, servercfg, fd.DisplayName);
            _setdebug = new SNMPCommandField(fd, snmpfield, null, null);
            // Same factory-user gate as CNVM.
            if (servercfg.GetUserName() == _factoryUser)
            {
                _fieldlist.Add(SetDebug);
            }

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("INDEPFREQ"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.22.0", (byte)2, servercfg, fd.DisplayName);
            // IndepFreq is built but never added to the list, so it is reachable only through its
            // property; GetFields does not return it and SyncData does not sync it.
            _indepfreq = new SNMPCommandField(fd, snmpfield, null, null);

            // The display name RESTART differs from the property name RestartDevice; the SNMPField
            // receives the display name.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RESTART"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.2.0", (byte)2, servercfg, fd.DisplayName);
            _restartDevice = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(RestartDevice);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RESTARTREMOTE"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.3.0", (byte)2, servercfg, fd.DisplayName);
            _restartRemoteDevice = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(RestartRemoteDevice);

            // SetBootMode is added after both restart commands even though its field is declared
            // second, so list order follows this method and not the field declarations.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("SETBOOTMODE"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.3.1.0", (byte)2, servercfg, fd.DisplayName);
            _setbootmode = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(SetBootMode);

            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("RESETCOMMSTATS"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.2.103.2.55.0", (byte)2, servercfg, fd.DisplayName);
            _resetCommunicationStats = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(ResetCommunicationStats);

            // REFRESHNOW also passes type byte 4. As the last Add, it is synced last by SyncData.
            fd = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("REFRESHNOW"), _deviceparameters);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.3.10.31.0", (byte)4, servercfg, fd.DisplayName);
            _refreshNow = new SNMPCommandField(fd, snmpfield, null, null);
            _fieldlist.Add(RefreshNow);
        }
        /// <summary>
        /// Always false, whatever checkMode is, so this block never reports a mismatch.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
        public override List<SNMPCommandField> GetFields()
        {
            // Returns the list built by InitFields. For a user other than the factory user it
            // lacks CNVM, SAVEFACTORY and SETDEBUG, and it never holds IndepFreq.
            return FieldList;
        }
        public override List<object> GetSNMPFields()
        {
            // A new empty list on each call, so this block contributes no SNMP objects.
            List<object> rtnlst = new List<object>();
            return rtnlst;
        }
        /// <summary>
        /// Passes both flags unchanged to every listed command. It does not inspect anything
        /// SyncValues returns and always reports true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fd in FieldList)
            {
                fd.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Empty whatever superuser and onlyconfig are.
            return new List<object>();
        }
    }
}
