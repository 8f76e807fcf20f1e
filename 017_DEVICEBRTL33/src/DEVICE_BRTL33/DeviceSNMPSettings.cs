using System;
using System.Collections.Generic;
using MelveTro;
using Lextm.SharpSnmpLib;
using CommonHelpers;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// This block holds the network settings of the device: addresses, DHCP, discovery, MAC and an
    /// Apply action. Each setting pairs a CommandField with its SNMP object.
    /// </summary>
    public class DeviceNetworkSettings : DevParamBlock
    {
        private SNMPCommandField _defaultip;
        private SNMPCommandField _ipmask;
        private SNMPCommandField _dhcp;
        private SNMPCommandField _gateway;
        private SNMPCommandField _discoveryen;
        private SNMPCommandField _deviceMAC;
        private SNMPCommandField _apply;

        public DeviceNetworkSettings(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // The base constructor has already run here, so _deviceparameters is set before
            // InitFields hands it to each CommandField; building the fields before that would pass
            // them a null parameter set.
            InitFields(parameters);
        }

        public SNMPCommandField DefaultIP
        {
            get { return _defaultip; }
        }

        public SNMPCommandField IPMask
        {
            get { return _ipmask; }
        }

        public SNMPCommandField DHCP
        {
            get { return _dhcp; }
        }

        public SNMPCommandField Gateway
        {
            get { return _gateway; }
        }

        public SNMPCommandField DiscoveryEn
        {
            get { return _discoveryen; }
        }

        public SNMPCommandField DeviceMAC
        {
            get { return _deviceMAC; }
        }

        public SNMPCommandField Apply
        {
            get { return _apply; }
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // This replaces the list created by the base constructor. The order of the Add calls
            // below sets the order of FieldList and of every list built from it.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig cfg = null;
            CommandField cField = null;
            SNMPChannel.SNMPField SNMPObj = null;

            // One SNMPConfig is built from the block parameters and shared by every SNMP object in
            // this block.
            cfg = SNMPConfig.GetConfig(actparameters);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Default IP")
                                            .SetID("DEFIP")
                                            .SetNameID("DefaultIP"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.3.0", (byte)SnmpType.OctetString, cfg, cField.DisplayName);
            _defaultip = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(DefaultIP);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("IP Mask")
                                            .SetID("DEFIPMASK")
                                            .SetNameID("IPMask"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.4.0", (byte)SnmpType.OctetString, cfg, cField.DisplayName);
            _ipmask = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(IPMask);

            // The same Enabled/Disabled converter is used to show the device value and to turn the
            // chosen value back into the INT32 sent to the device.
            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("DHCP")
                                            .SetID("DHCPEN")
                                            .SetNameID("DHCP")
                                            .SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)
                                            .SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.5.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _dhcp = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(DHCP);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Gateway")
                                            .SetID("DEFGATE")
                                            .SetNameID("Gateway"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.7.0", (byte)SnmpType.OctetString, cfg, cField.DisplayName);
            _gateway = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(Gateway);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Discovery Enabled")
                                            .SetID("DISCOVERYEN")
                                            .SetNameID("DiscoveryEn")
                                            .SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)
                                            .SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.10.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _discoveryen = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(DiscoveryEn);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("MAC Address")
                                            .SetNameID("DeviceMac"),
                                            _deviceparameters);
            // The MAC address is read as an octet string, not a plain STRING like the IP fields,
            // and it is given no ID.
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.2.0", (byte)SnmpType.OctetString, cfg, cField.DisplayName);
            _deviceMAC = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(DeviceMAC);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetNameID("Apply")
                                            .SetDisplayName("Apply"),
                                            _deviceparameters);
            cField.MomDisplayText = "---";
            // Apply is built without an SNMP object, so it is a local action field with no device
            // value of its own. Its MomDisplayText is set to "---" just above.
            _apply = new SNMPCommandField(cField, null);
            _fieldlist.Add(_apply);
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Each field adds its primary SNMP object, then its Ini and Fac objects when present. A
        /// field with all three therefore adds three entries, in that order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                list.Add(commandField.SNMPObject);
                if (commandField.SNMPObjectIni != null)
                    list.Add(commandField.SNMPObjectIni);
                if (commandField.SNMPObjectFac != null)
                    list.Add(commandField.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// isIni and isFactory choose whether the Ini and Fac objects go into the list. On bools,
        /// &amp; evaluates both sides and gives the same result as &amp;&amp; here. Unlike the
        /// parameterless overload, a null primary object is skipped.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                if (commandField.SNMPObject != null)
                    list.Add(commandField.SNMPObject);
                if (commandField.SNMPObjectIni != null & isIni)
                    list.Add(commandField.SNMPObjectIni);
                if (commandField.SNMPObjectFac != null & isFactory)
                    list.Add(commandField.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Fields are synced one by one in FieldList order, and the result is always true whatever
        /// each field does.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField commandField in FieldList)
            {
                commandField.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                if (onlyconfig)
                {
                    // Only fields with a non-empty ID count as configuration. In this block
                    // DefaultIP, IPMask, DHCP, Gateway and DiscoveryEn get an ID through SetID,
                    // while DeviceMAC and Apply do not.
                    if (commandField.FieldObject.ID != string.Empty)
                        list.Add(commandField.SNMPObject);
                }
                else
                    list.Add(commandField.SNMPObject);
            }
            return list;
        }
    }

    /// <summary>
    /// This block holds the SNMP and trap settings, followed by the fields of five trap destination
    /// rows.
    /// </summary>
    public class DeviceSNMPSettings : DevParamBlock
    {
        private SNMPCommandField _snmpContext;
        private SNMPCommandField _globaltrapen;
        private SNMPCommandField _trapintervalfailed;
        private SNMPCommandField _trapintervalhb;
        private SNMPCommandField _hbenable;
        private SNMPCommandField _minsnmpversion;
        private SNMPCommandField _mintrapversion;


        private TrapTableRowData _row1;
        private TrapTableRowData _row2;
        private TrapTableRowData _row3;
        private TrapTableRowData _row4;
        private TrapTableRowData _row5;
        public DeviceSNMPSettings(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // The base constructor runs first, so _deviceparameters is already set when InitFields
            // passes it to each CommandField.
            InitFields(parameters);
        }

        public SNMPCommandField SNMPContext
        {
            get { return _snmpContext; }
        }

        public SNMPCommandField GlobalTrapEn
        {
            get { return _globaltrapen; }
        }

        public SNMPCommandField TrapintervalFailed
        {
            get { return _trapintervalfailed; }
        }

        public SNMPCommandField TrapintervalHB
        {
            get { return _trapintervalhb; }
        }

        public SNMPCommandField HBEnable
        {
            get { return _hbenable; }
        }
        public SNMPCommandField MinSNMPVersion
        {
            get { return _minsnmpversion; }
        }
        public SNMPCommandField MinTrapVersion
        {
            get { return _mintrapversion; }
        }

        public TrapTableRowData Row1 { get { return _row1; } }
        public TrapTableRowData Row2 { get { return _row2; } }
        public TrapTableRowData Row3 { get { return _row3; } }
        public TrapTableRowData Row4 { get { return _row4; } }
        public TrapTableRowData Row5 { get { return _row5; } }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // This replaces the list created by the base constructor. The Add and AddRange order
            // below sets the FieldList order.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig cfg = null;
            CommandField cField = null;
            SNMPChannel.SNMPField SNMPObj = null;

            // One SNMPConfig is shared by all scalar fields. The trap rows get the raw parameters
            // and build their own.
            cfg = SNMPConfig.GetConfig(actparameters);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Min. SNMP Version")
                                            .SetNameID("MinSNMPVersion")
                                            .SetID("MINSNMP")
                                            .SetSendValueConverter(BRTL33Parameters.OutSNMPVersionConverter),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            // This field converts in two places. The send converter goes through the config, and
            // the In converter goes to SNMPCommandField as its last argument, after two nulls.
            _minsnmpversion = new SNMPCommandField(cField, SNMPObj, null, null, BRTL33Parameters.InSNMPVersionConverter);
            _fieldlist.Add(MinSNMPVersion);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("SNMP Context Name")
                                            .SetNameID("SNMPContext"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.70.0", (byte)SnmpType.OctetString, cfg, cField.DisplayName);
            _snmpContext = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(SNMPContext);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Global Trap Enable")
                                            .SetNameID("GlobalTrapEn")
                                            .SetID("GLOBALTRAPEN")
                                            .SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)
                                            .SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _globaltrapen = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(GlobalTrapEn);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Heartbeat Trap Enable")
                                            .SetNameID("HBEnable")
                                            .SetID("HBEN")
                                            .SetFieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)
                                            .SetSendValueConverter(BRTL33Parameters.InEnabledDisabledConverter),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _hbenable = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(HBEnable);

            // The value is a number of seconds, as shown by SetUnit("s"). The heartbeat interval
            // below uses the same unit.
            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Alarm Trap Interval")
                                            .SetNameID("TrapintervalFailed")
                                            .SetID("TFI")
                                            .SetUnit("s"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _trapintervalfailed = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(TrapintervalFailed);

            cField = new CommandField(new CommandFieldConfig()
                                            .SetDisplayName("Heartbeat Interval")
                                            .SetNameID("TrapintervalHB")
                                            .SetID("THBI")
                                            .SetUnit("s"),
                                            _deviceparameters);
            SNMPObj = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0", (byte)SnmpType.Integer32, cfg, cField.DisplayName);
            _trapintervalhb = new SNMPCommandField(cField, SNMPObj);
            _fieldlist.Add(TrapintervalHB);

            // Each trap row is built with its 1-based index. Its fields are appended after the
            // scalar fields, in row order 1 to 5, so FieldList, SyncData and the SNMP lists all
            // see scalars first and then the rows.
            _row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
            _fieldlist.AddRange(_row1.GetFields());
            _row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
            _fieldlist.AddRange(_row2.GetFields());
            _row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
            _fieldlist.AddRange(_row3.GetFields());
            _row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
            _fieldlist.AddRange(_row4.GetFields());
            _row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
            _fieldlist.AddRange(_row5.GetFields());

        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                list.Add(commandField.SNMPObject);
                if (commandField.SNMPObjectIni != null)
                    list.Add(commandField.SNMPObjectIni);
                if (commandField.SNMPObjectFac != null)
                    list.Add(commandField.SNMPObjectFac);
            }
            return list;
        }

        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                if (commandField.SNMPObject != null)
                    list.Add(commandField.SNMPObject);
                if (commandField.SNMPObjectIni != null & isIni)
                    list.Add(commandField.SNMPObjectIni);
                if (commandField.SNMPObjectFac != null & isFactory)
                    list.Add(commandField.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Fields are synced one by one in FieldList order, with the trap rows last, and the result
        /// is always true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField commandField in FieldList)
            {
                commandField.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Unlike the network block, this one always filters by ID, whatever onlyconfig says.
        /// SNMPContext and the fields of the trap rows are included only if their ID is not empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField commandField in FieldList)
            {
                if (commandField.FieldObject.ID != string.Empty)
                    list.Add(commandField.SNMPObject);
            }
            return list;
        }

    }

#if LOCAL_COPY
    /// <summary>
    /// This is the base for the parameter blocks. It owns the device parameter set and the field
    /// list, and it provides alarm, mismatch and translation checks over that list.
    /// </summary>
    public abstract class DevParamBlock : ISNMPBlock
    {
        protected EllaNix.IParam _deviceparameters;
        private CommandField _blockenabled;
        protected List<SNMPCommandField> _fieldlist;
        public abstract List<object> GetSNMPFields(bool isFactory = true, bool isIni = true);
        public DevParamBlock(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
        {
            // If no parameter set is passed, a new BRTL33Parameters is used, so derived blocks can
            // rely on _deviceparameters being non-null.
            _deviceparameters = deviceparameters != null ? deviceparameters : new BRTL33Parameters();
            // _fieldlist has no initializer, so it is always null here and gets an empty list. The
            // derived InitFields then replaces it, which means anything added between the two is
            // lost.
            if (_fieldlist == null)
                _fieldlist = new List<SNMPCommandField>();
        }

        public CommandField BlockEnabled
        {
            get { return _blockenabled; }
        }
        public List<SNMPCommandField> FieldList
        {
            get { return _fieldlist; }
        }
        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {
            if (_fieldlist == null)
                _fieldlist = new List<SNMPCommandField>();
        }

        /// <summary>
        /// By default this does nothing, and blocks that need it override it.
        /// </summary>
        public virtual void ChangeDisplayIndex(int newindex)
        {
        }

        /// <summary>
        /// By default this ignores the alarm list, and blocks that need it override it.
        /// </summary>
        public virtual void RefreshAlarms(List<bool> alarmlist)
        {
        }

        public virtual bool IsBlockError()
        {
            bool err = false;
            if (_fieldlist != null)
                foreach (CommonHelpers.SNMPCommandField cmdField in _fieldlist)
                {
                    // Any non-zero IsAlarm value counts as an alarm. The loop does not stop early,
                    // and the result is true if at least one field is in alarm.
                    if (cmdField.FieldObject.IsAlarm != 0)
                        err = true;
                }

            return err;
        }

        public virtual bool IsParameterMismatch()
        {
            bool err = false;
            if (_fieldlist != null)
                foreach (CommonHelpers.SNMPCommandField cmdField in _fieldlist)
                {
                    // A mismatch is any field whose MomText differs from MomDisplayText under
                    // ordinal string comparison. A null and an empty string count as different.
                    // One mismatching field is enough for true.
                    if (cmdField.FieldObject.MomText != cmdField.FieldObject.MomDisplayText)
                        err = true;
                }

            return err;
        }

        public virtual void TranslateFields(EllaNix.TranslateText translate, EllaNix.Language language)
        {
            foreach (CommonHelpers.SNMPCommandField cmdField in _fieldlist)
            {
                // Labels are looked up by NameID, not by ID. If the translation comes back null or
                // empty, the current DisplayName is kept, so an untranslated key never blanks a
                // label.
                string displayname = translate(cmdField.FieldObject.NameID, language);
                cmdField.FieldObject.DisplayName = (!string.IsNullOrEmpty(displayname)) ? displayname : cmdField.FieldObject.DisplayName;
            }

        }
        /// <summary>
        /// A derived block must override this and the three members below. Calling them on a block
        /// that does not will throw.
        /// </summary>
        public virtual List<SNMPCommandField> GetFields()
        {
            throw new NotImplementedException();
        }

        public virtual List<object> GetSNMPFields()
        {
            throw new NotImplementedException();
        }

        public virtual bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            throw new NotImplementedException();
        }

        public virtual List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            throw new NotImplementedException();
        }
    }
#endif
}
