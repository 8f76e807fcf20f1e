/*
 * Builds and manages the SNMP-backed fields for one center module: LD and PD monitors with hidden
 * alarm-only twins, center and supply voltages, fan state, an auto-shutdown enable and state, a
 * tamper indicator and two RF band switches. The constructor stores the rf and slave indices, then
 * InitFields turns each template OID into a device-specific one with HelperClass.GenerateOid. It
 * pairs a display CommandField with one to three SNMPField objects in an SNMPCommandField held in
 * _fieldlist. The overrides walk that list to sync values, gather SNMP objects, set display
 * indices and decide block error, while RefreshAlarms applies an external list of boolean alarm
 * flags.
 */
using CommonDeviceModules;
using CommonHelpers;
using MelveTro;
using System;
using System.Collections.Generic;

namespace DEVICE_BRDF38
{
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// Passed, with _slaveIndex, into every GenerateOid call in InitFields, so both must be set
        /// before InitFields runs; both default to 1 in the constructor.
        /// </summary>
        private int _rfIndex;
        private int _slaveIndex;

        #region Alarms
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.1.0 -- LD Monitor
        private SNMPCommandField _ldMonitor = null;
        /// <summary>
        /// A plain CommandField with no SNMP binding and never added to _fieldlist, so it is
        /// skipped by sync, display-index changes, SNMP collection and IsBlockError; only
        /// RefreshAlarms changes it.
        /// </summary>
        private CommandField _ldAlarm = null;

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.2.0 -- Power Detector Monitor
        private SNMPCommandField _pdMonitor = null;

        /// <summary>
        /// Same arrangement as _ldAlarm: hidden, outside _fieldlist, and set only from alarm flag
        /// 30 in RefreshAlarms.
        /// </summary>
        private CommandField _pdAlarm = null;

        #endregion

        #region ADAPT Gain
        /// <summary>
        /// Holds three SNMP objects whose OIDs differ only in the column before the final .1 (.2
        /// live, .3 Ini, .4 Fac), and carries a send converter, so it can be written as well as
        /// read.
        /// </summary>
        private SNMPCommandField _autoShen = null; //Different config and actual OIDs
        /// <summary>
        /// Read-only companion of _autoShen, bound to column .5 with an alarm converter; it shares
        /// the display name "Auto Shutdown" with _autoShen.
        /// </summary>
        private SNMPCommandField _autoShState = null;
        #endregion

        #region Supply Voltage
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.65.0
        private SNMPCommandField _centervoltage = null;

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.5.0
        private SNMPCommandField _supplyVoltageA = null;

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.6.0
        private SNMPCommandField _supplyVoltageB = null;
        #endregion

        #region Fan

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.9.0 -- FAN_FAULT
        private SNMPCommandField _fanState = null;

        #endregion

        #region RF Switch
        /// <summary>
        /// Band 1 and band 2 use the same three-column layout as _autoShen, under different OID
        /// branches (.5.4.1 and .7.4.1).
        /// </summary>
        private SNMPCommandField _band1rfonoff;
        private SNMPCommandField _band2rfonoff;
        #endregion

        #region Tamper Switch
        /// <summary>
        /// Has no OIDs at all; its value and alarm level are written only by RefreshAlarms from
        /// flag 24, as "OPEN" or "CLOSED".
        /// </summary>
        SNMPCommandField _tamper;
        #endregion

        /// <summary>
        /// A field initializer, so it already holds its value when the constructor calls
        /// InitFields; it is the prefix argument of every GenerateOid call.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        #region Constructor
        /// <summary>
        /// The base constructor runs first; the indices are stored before InitFields because every
        /// generated OID depends on them.
        /// </summary>
        public CenterProperties(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }
        #endregion

        #region Properties
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.1.0 -- LD Monitor
        public SNMPCommandField LDMonitor { get { return _ldMonitor; } }
        public CommandField LDAlarm { get { return _ldAlarm; } }

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.2.0 -- Power Detector Monitor
        public SNMPCommandField PDMonitor { get { return _pdMonitor; } }
        public CommandField PDAlarm { get { return _pdAlarm; } }

        #region Power Shutdown
        public SNMPCommandField AutoShEn { get { return _autoShen; } }
        public SNMPCommandField AutoShState { get { return _autoShState; } }
        #endregion

        #region Center Supply
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.65.0
        public SNMPCommandField CenterVoltage { get { return _centervoltage; } }
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.5.0
        public SNMPCommandField SupplyVoltageA { get { return _supplyVoltageA; } }
        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.6.0
        public SNMPCommandField SupplyVoltageB { get { return _supplyVoltageB; } }
        #endregion

        #region Fan

        //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.9.0 -- FAN_FAULT
        public SNMPCommandField FanState { get { return _fanState; } }

        #endregion

        #region RF Switch
        public SNMPCommandField Band1RFOnOff { get { return _band1rfonoff; } }
        public SNMPCommandField Band2RFOnOff { get { return _band2rfonoff; } }
        #endregion

        #region Tamper Switch
        public SNMPCommandField Tamper { get { return _tamper; } }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Sets the same index on the field object of every entry in _fieldlist; the hidden LDAlarm
        /// and PDAlarm are not in the list and keep their own index. Does nothing when _fieldlist
        /// is null.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Replaces _fieldlist with a new list on each call, and the order of the Add calls fixes
        /// the order seen by GetFields, GetSNMPFields and SyncData. The locals field, fieldconfig,
        /// srcoid and the snmponfield variables are reused for each entry, so every entry must
        /// assign all of them it passes on.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            //Init Fields
            _fieldlist = new List<SNMPCommandField>();

            //Init Fields
            SNMPConfig snmpconfig = null;
            // Each SNMPField below gets the display name of the CommandField built just before it,
            // which is why field is created before its SNMP objects.
            CommandField field = null;
            MelveTro.SNMPChannel.SNMPField snmponfield = null;
            MelveTro.SNMPChannel.SNMPField snmponfieldini = null;
            MelveTro.SNMPChannel.SNMPField snmponfieldfac= null;
            CommandFieldConfig fieldconfig = null;
            string oidAacquStart = string.Empty;
            string groupTag = string.Empty;
            // One configuration derived from the constructor parameters is shared by every
            // SNMPField built below.
            snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            string srcoid = string.Empty;

            fieldconfig = new CommandFieldConfig().SetDisplayName("LD Alarm");
            _ldAlarm = new CommandField(fieldconfig, _deviceparameters, string.Empty);
            // Hidden right after creation, so even with an alarm level set these fields would not
            // count in IsBlockError, which checks only visible fields in _fieldlist.
            _ldAlarm.ControlVisible = System.Windows.Visibility.Hidden;

            fieldconfig = new CommandFieldConfig().SetDisplayName("PD Alarm");
            _pdAlarm = new CommandField(fieldconfig, _deviceparameters, string.Empty);
            _pdAlarm.ControlVisible = System.Windows.Visibility.Hidden;

            //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.1.0 -- LD Monitor
            srcoid = CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.1.0", _oidPreTag, _rfIndex, _slaveIndex);
            // The FieldValueConverter formats raw readings for display; the same
            // LimitDecPlacesConverter is used for every voltage-style reading in this method.
            fieldconfig = new CommandFieldConfig().SetDisplayName("LD Monitor.").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            // Built with a single live SNMPField and no Ini or Fac objects, so this field is
            // read-only through SNMP.
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer
            srcoid = null;
            _ldMonitor = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(LDMonitor);

            //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.2.0 -- Power Detector Monitor
            srcoid = CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.13.8.2.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("PD Monitor.").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer
            srcoid = null;
            _pdMonitor = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(PDMonitor);

            //1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.4.0 -- Temperature
            srcoid = CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.4.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer
            srcoid = null;

            // Unlike the monitors, this config also sets a SendValueConverter using the same
            // enabled/disabled converter, so values go to the device in the form they are read
            // back.
            fieldconfig = new CommandFieldConfig().SetDisplayName("Auto Shutdown").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InEnabledDisabledConverter)).SetID("ADAPGAINEN");
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0
            snmponfieldini = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0
            snmponfieldfac = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0                                   
            // Passing three objects gives GetSNMPFields three entries for this one field, in the
            // order live, Ini, Fac.
            _autoShen = new SNMPCommandField(field, snmponfield, snmponfieldini, snmponfieldfac);
            _fieldlist.Add(AutoShEn);

            srcoid = CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.65.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer 1 or 0
            // The same one-object pattern as the monitors; the two supply voltages that follow
            // differ only in the OID column (.5 and .6) and display name.
            _centervoltage = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(CenterVoltage);

            srcoid = CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer 1 or 0
            _supplyVoltageA = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(SupplyVoltageA);

            srcoid = CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.6.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.LimitDecPlacesConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer 1 or 0
            _supplyVoltageB = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(SupplyVoltageB);

            srcoid = CommonHelpers.HelperClass.GenerateOid(@".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.9.0", _oidPreTag, _rfIndex, _slaveIndex);
            fieldconfig = new CommandFieldConfig().SetDisplayName("Fan");
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(srcoid, 4, snmpconfig, field.DisplayName); //Integer 1 or 0
            // The converter is handed to the SNMPCommandField constructor with explicit null Ini
            // and Fac objects, not set in fieldconfig as for the other fields.
            _fanState = new SNMPCommandField(field, snmponfield, null, null, new FieldValueConverter(BRDFBaseParameters.InOnOffErrorConverter));
            _fieldlist.Add(FanState);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Tamper").SetID("ADAPGAINLEVEL");
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = null; //No Live OID
            snmponfieldini = null; //No Config OID
            snmponfieldfac = null; //No Factory OID
            // All three SNMP objects are null, so the field is never fed from the device and its
            // value comes only from RefreshAlarms.
            _tamper = new SNMPCommandField(field, snmponfield, snmponfieldini, snmponfieldfac);
            _fieldlist.Add(Tamper);

            #region Power Shutdown -- Just Read State

            // Adds a FieldAlarmConverter, so the read-back state itself can raise this field's
            // alarm level independent of RefreshAlarms.
            fieldconfig = new CommandFieldConfig().SetDisplayName("Auto Shutdown").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InActiveConverter)).SetFieldAlarmConverter(new FieldAlarmConverter(BRDFBaseParameters.ActiveAlarmConverter));
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.30.1.5.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer
            _autoShState = new SNMPCommandField(field, snmponfield);
            _fieldlist.Add(AutoShState);

            //RF State -- Band 1
            fieldconfig = new CommandFieldConfig().SetDisplayName("RF State Band 1").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InOnOffErrorConverter)).SetID("RFPOWEN");
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0
            snmponfieldini = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0                                   
            snmponfieldfac = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0                                   
            _band1rfonoff = new SNMPCommandField(field, snmponfield, snmponfieldini, snmponfieldfac);
            _fieldlist.Add(Band1RFOnOff);

            //RF State -- Band 2
            fieldconfig = new CommandFieldConfig().SetDisplayName("RF State Band 2").SetFieldValueConverter(new FieldValueConverter(BRDFBaseParameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(BRDFBaseParameters.InOnOffErrorConverter)).SetID("RFPOWEN");
            field = new CommandField(fieldconfig, _deviceparameters, "---");
            snmponfield = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0
            snmponfieldini = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0                                   
            snmponfieldfac = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(@"1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.7.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 2, snmpconfig, field.DisplayName); //Integer 1 or 0                                   
            _band2rfonoff = new SNMPCommandField(field, snmponfield, snmponfieldini, snmponfieldfac);
            _fieldlist.Add(Band2RFOnOff);
            #endregion
        }

        /// <summary>
        /// Refresh the alarm indicators of the fields.
        /// </summary>
        /// <param name="alarmlist"></param>

        public void RefreshAlarms(List<bool> alarmlist)
        {
            // Only null and empty lists are rejected; the highest index read is 30, so a list with
            // fewer than 31 entries throws from the indexer.
            if (alarmlist != null && alarmlist.Count > 0)
            {
                // Each flag maps to level 2 when true and 0 when false: 23 fan, 22 center voltage,
                // 24 tamper, 29 the LD pair, 30 the PD pair, 9 and 20 the two supply voltages.
                FanState.FieldObject.SetAlarmLevel(alarmlist[23] ? 2 : 0);
                CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[22] ? 2 : 0);
                Tamper.FieldObject.SetAlarmLevel(alarmlist[24] ? 2 : 0);
                // Tamper has no SNMP source, so this call is what gives it a value: flag 24 true
                // shows "OPEN", false shows "CLOSED".
                Tamper.FieldObject.SetMomValue(alarmlist[24] ? "OPEN" : "CLOSED", false, false, true);

                LDAlarm.SetAlarmLevel(alarmlist[29] ? 2 : 0);
                // One flag drives both the hidden LDAlarm and the visible LDMonitor, so only the
                // monitor's alarm can affect IsBlockError.
                LDMonitor.FieldObject.SetAlarmLevel(alarmlist[29] ? 2 : 0);
                PDAlarm.SetAlarmLevel(alarmlist[30] ? 2 : 0);
                PDMonitor.FieldObject.SetAlarmLevel(alarmlist[30] ? 2 : 0);

                SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[9] ? 2 : 0);
                SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[20] ? 2 : 0);
            }
        }

        /// <summary>
        /// Creates a new empty list on every call and returns the ValidatParameters result as-is.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            List<SNMPCommandField> mismatchList = new List<SNMPCommandField>();
            return ValidatParameters(mismatchList, checkMode);
        }

        /// <summary>
        /// Returns true if any field in _fieldlist has a nonzero IsAlarm and is Visible; the loop
        /// does not stop early, and a null or empty list gives false.
        /// </summary>
        public override bool IsBlockError()
        {
            bool isblockerror = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField icf in _fieldlist)
                {
                    if (icf.FieldObject.IsAlarm != 0 && icf.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        isblockerror = true;
                    }
                }
            }
            return isblockerror;
        }

        /// <summary>
        /// Returns the FieldList property, so it reflects whatever InitFields last built.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// Flattens every field into its SNMP objects in list order: the live object is always
        /// added, Ini and Fac only when non-null. For example, AutoShEn contributes three entries
        /// and CenterVoltage one.
        /// </summary>
        public override List<Object> GetSNMPFields()
        {
            List<Object> ret = new List<Object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                ret.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    ret.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    ret.Add(scf.SNMPObjectFac);
            }

            return ret;
        }

        /// <summary>
        /// Passes both flags unchanged to every field's SyncValues and returns true whatever the
        /// fields do.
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
        /// With onlyconfig set, returns the live objects of the two RF band switches; otherwise the
        /// live objects of CenterVoltage and Tamper, two entries in both cases.
        /// </summary>
        public override List<Object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<Object> ret = new List<Object>();

            // The live SNMPObject is added here, not the Ini or Fac objects, even in the
            // onlyconfig branch.
            if (onlyconfig)
            {
                ret.Add(Band1RFOnOff.SNMPObject);
                ret.Add(Band2RFOnOff.SNMPObject);
            }
            else
            {
                ret.Add(CenterVoltage.SNMPObject);
                ret.Add(Tamper.SNMPObject);
            }

            return ret;
        }
        #endregion
    }
}
