/*
 * Builds the SNMP-backed fields for the BRPL38 center block and keeps their alarm state. The
 * fields cover measured voltages and currents, fan and RF state, tamper, power manager, and four
 * settable options. The constructor calls InitFields, which pairs each CommandField (display name,
 * unit, converters) with an SNMPField OID and adds the pair to the block's field list. SyncData,
 * GetSNMPFields, ChangeDisplayIndex and IsBlockError all walk that list. RefreshAlarms turns an
 * alarm list, indexed by CenterAlarms constants, into per-field alarm levels; IsBlockError and
 * IsParameterMismatch then read the resulting field state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonHelpers;
using CommonDeviceModules;
using MelveTro.SNMPChannel;
using EllaNix;
using MelveTro;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// Class CenterProperties. Implements the main parameters of the BRPL38 (Center RF)
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        #region Attributes
        /// <summary>
        /// Each field pairs a displayed CommandField with its SNMP object or objects. InitFields
        /// assigns all sixteen, so they are set once the constructor returns.
        /// </summary>
        private SNMPCommandField _supplyVoltageA;
        private SNMPCommandField _supplyVoltageB;
        private SNMPCommandField _centervoltage;
        private SNMPCommandField _centercurrent;
        private SNMPCommandField _lmodulevoltage;
        private SNMPCommandField _hmodulevoltage;
        private SNMPCommandField _fancurrent;
        private SNMPCommandField _fanstate;
        private SNMPCommandField _rfstate;
        private SNMPCommandField _rfonoff;
        private SNMPCommandField _adapen;
        private SNMPCommandField _adaplevel;
        private SNMPCommandField _tamper;
        private SNMPCommandField _powermanagerstate;
        private SNMPCommandField _autoSHDN;
        private SNMPCommandField _autoSHDNState;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Constructor of the CenterProperties
        /// </summary>
        /// <param name="parameters">Initial parameters</param>
        /// <param name="deviceparameters">Device parameters</param>
        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // InitFields reads _deviceparameters, so it has to run after the base constructor has
            // taken the device parameters.
            InitFields(parameters);
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// These getters return the pairs built by InitFields; the methods below use them instead
        /// of the backing fields.
        /// </summary>
        public SNMPCommandField SupplyVoltageA
        {
            get { return _supplyVoltageA; }
        }
        public SNMPCommandField SupplyVoltageB
        {
            get { return _supplyVoltageB; }
        }

        public SNMPCommandField CenterVoltage
        {
            get { return _centervoltage; }
        }

        public SNMPCommandField CenterCurrent
        {
            get { return _centercurrent; }
        }

        public SNMPCommandField LModuleVoltage
        {
            get { return _lmodulevoltage; }
        }
        public SNMPCommandField HModuleVoltage
        {
            get { return _hmodulevoltage; }
        }

        public SNMPCommandField FanCurrent
        {
            get { return _fancurrent; }
        }

        public SNMPCommandField FanState
        {
            get { return _fanstate; }
        }

        public SNMPCommandField RFState
        {
            get { return _rfstate; }
        }

        public SNMPCommandField RFOnOff
        {
            get { return _rfonoff; }
        }

        public SNMPCommandField AdapEn
        {
            get { return _adapen; }
        }

        public SNMPCommandField AdapLevel
        {
            get { return _adaplevel; }
        }

        public SNMPCommandField Tamper
        {
            get { return _tamper; }
        }

        public SNMPCommandField PowerManagerState
        {
            get { return _powermanagerstate; }
        }

        public SNMPCommandField AutoSHDN
        {
            get { return _autoSHDN; }
        }
        public SNMPCommandField AutoSHDNState
        {
            get { return _autoSHDNState; }
        }
        #endregion Properties

        /// <summary>
        /// Gives every field in the block the same display index. Nothing happens if the field list
        /// has not been created yet.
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
        /// Parameters initialitzation
        /// </summary>
        protected override void InitFields(Dictionary<String, String> actparameters)
        {
            // A new list is made on each call, so calling InitFields again replaces the fields
            // instead of adding duplicates. The order of the Add calls below is the order that
            // SyncData and GetSNMPFields follow.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpConfig = null;
            CommandField field = null;
            SNMPField snmpfield = null;
            SNMPField snmpfieldini = null;
            SNMPField snmpfieldfac = null;

            // One SNMP configuration is built from the constructor parameters and shared by every
            // SNMPField in this block.
            snmpConfig = SNMPConfig.GetConfig(actparameters);
            //Center
            
            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Center Voltage").SetUnit("V"), _deviceparameters, "---");
            // Read-only measurements such as this one pass 4 as the second SNMPField argument and
            // get only a current-value object, with no ini or fac OIDs.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.1.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _centervoltage = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(CenterVoltage);

            // Both supply voltages set LimitDecPlacesConverter on the CommandFieldConfig, so their
            // values pass through it before display.
            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Supply Voltage A").SetUnit("V")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.LimitDecPlacesConverter)), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.35.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _supplyVoltageA = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(SupplyVoltageA);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Supply Voltage B").SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.LimitDecPlacesConverter))
                .SetUnit("V"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.36.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _supplyVoltageB = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(SupplyVoltageB);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Center Current").SetUnit("A"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.2.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _centercurrent = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(CenterCurrent);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("L Module Voltage").SetUnit("V"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.3.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _lmodulevoltage = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(LModuleVoltage);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("H Module Voltage").SetUnit("V"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.4.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _hmodulevoltage = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(HModuleVoltage);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Fan Current").SetUnit("A"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _fancurrent = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(FanCurrent);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Fan State"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            // Fan State and RF State hand InOnOffErrorConverter to the SNMPCommandField
            // constructor as its fifth argument, not through the CommandFieldConfig.
            _fanstate = new SNMPCommandField(field, snmpfield, null, null, new FieldValueConverter(BRPL38Parameters.InOnOffErrorConverter));
            _fieldlist.Add(FanState);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("RF State"), _deviceparameters, "---");
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.9.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _rfstate = new SNMPCommandField(field, snmpfield, null, null, new FieldValueConverter(BRPL38Parameters.InOnOffErrorConverter));
            _fieldlist.Add(RFState);
            
            // Tamper gets no SNMP field. Its shown text ("OPEN" or "CLOSED") and alarm level are
            // set by RefreshAlarms from the alarm list.
            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Tamper"), _deviceparameters, "---");
            _tamper = new SNMPCommandField(field, null, null, null);
            _fieldlist.Add(Tamper);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Power Manager").SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InConnectedConverter)), _deviceparameters, "---");
            // Power Manager uses 2 as the second SNMPField argument, unlike the other read-only
            // fields. Its text is compared with "CONNECTED" in RefreshAlarms.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _powermanagerstate = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(PowerManagerState);

            // Auto SHDN State is the only field here that sets an alarm converter,
            // ActiveAlarmConverter, in its configuration. RefreshAlarms never sets its alarm level
            // directly.
            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Auto SHDN State").SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InActiveConverter)).
                SetFieldAlarmConverter(new FieldAlarmConverter(BRPL38Parameters.ActiveAlarmConverter)), _deviceparameters, "---");

            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.41.0", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _autoSHDNState = new SNMPCommandField(field, snmpfield);
            _fieldlist.Add(AutoSHDNState);

            // This settable field has the same display name, "RF State", as the read-only field
            // above. The ID "RFPOWEN" tells them apart. The same converter is used for reading and
            // sending values.
            field = new CommandField((new CommandFieldConfig()).SetDisplayName("RF State")
                .SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(BRPL38Parameters.InOnOffErrorConverter)).SetID("RFPOWEN"), _deviceparameters, "---");
            // Each settable field takes three OIDs from one table row. Column .2 is the current
            // value, .3 goes to SNMPObjectIni and .4 to SNMPObjectFac, so ...100.2.8.1.2.1 is
            // paired with ...8.1.3.1 and ...8.1.4.1.
            snmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.2.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.3.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldfac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.4.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _rfonoff = new SNMPCommandField(field, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(RFOnOff);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Adap. Gain ").SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InEnabledDisabledConverter))
                .SetSendValueConverter(new SendValueConverter(BRPL38Parameters.InEnabledDisabledConverter))
                      .SetID("ADAPGAINEN"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.2.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.3.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldfac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.4.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _adapen = new SNMPCommandField(field, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(AdapEn);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Adap. Gain Lvl").SetID("ADAPGAINLEVEL").SetUnit("dBm"), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.5.1", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.6.1", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldfac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.7.1", 4, snmpConfig, field.DisplayName, -1, 2, 1500);
            _adaplevel = new SNMPCommandField(field, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(AdapLevel);

            field = new CommandField((new CommandFieldConfig()).SetDisplayName("Auto SHDN").SetFieldValueConverter(new FieldValueConverter(BRPL38Parameters.InOnOffErrorConverter))
                .SetSendValueConverter(new SendValueConverter(BRPL38Parameters.InOnOffErrorConverter)), _deviceparameters, "---");
            snmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.2.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldini = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.3.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            snmpfieldfac = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.40.1.4.1", 2, snmpConfig, field.DisplayName, -1, 2, 1500);
            _autoSHDN = new SNMPCommandField(field, snmpfield, snmpfieldini, snmpfieldfac);
            _fieldlist.Add(AutoSHDN);
        }

        /// <summary>
        /// Sets alarm levels from a boolean list indexed by CenterAlarms constants. A null list
        /// changes nothing. A list shorter than the largest index used makes the indexer throw.
        /// </summary>
        public void RefreshAlarms(List<Boolean> alarmlist)
        {
            if (alarmlist != null)
            {
                // Center Voltage is always reset to Normal; no entry in the alarm list drives it.
                CenterVoltage.FieldObject.SetAlarmLevel(Alarmlevel.Normal);
                SupplyVoltageA.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.SUPPLYVOLTAGE] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                SupplyVoltageB.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.SUPPLYVOLTAGE_B] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                CenterCurrent.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.SUPPLYCURRENT] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                LModuleVoltage.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LSUPPLYVOLTAGE] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                HModuleVoltage.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.HSUPPLYVOLTAGE] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                FanState.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.FANERROR] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                // RF State is not read from the list. It is Critical whenever its current text
                // contains "OFF" in any letter case, using whatever text the field holds when this
                // runs. This test needs MomText to be non-null.
                RFState.FieldObject.SetAlarmLevel((RFState.FieldObject.MomText.ToUpper().Contains("OFF") == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                Tamper.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.TAMPER] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                // Tamper has no SNMP source, so the same list entry sets both its alarm level and
                // its displayed text.
                Tamper.FieldObject.SetMomValue((alarmlist[CenterAlarms.TAMPER] == true) ? "OPEN" : "CLOSED", false, false, true);
                //power manager alarm
                if (PowerManagerState.FieldObject.MomText.ToUpper() == "CONNECTED")
                    PowerManagerState.FieldObject.SetAlarmLevel((alarmlist[CenterAlarms.LOWBATTERY] == true) || (alarmlist[CenterAlarms.LOWMAINSUPPLY] == true) ? Alarmlevel.Critical : Alarmlevel.Normal);
                else
                    PowerManagerState.FieldObject.SetAlarmLevel(Alarmlevel.Critical);
            }
        }

        /// <summary>
        /// Check if a block has a paremeter mismatch with the SNMP device
        /// </summary>
        /// <returns>True if there is a mismatch between the device and the current values</returns>
        public override Boolean IsParameterMismatch()
        {
            // Reports a mismatch when any of the three settable fields shows text different from
            // its current value. For example, "ENABLED" shown against "DISABLED" read for AdapEn
            // gives true. Auto SHDN is not part of this check.
            return (RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText) ||
                (AdapEn.FieldObject.MomDisplayText != AdapEn.FieldObject.MomText) ||
                (AdapLevel.FieldObject.MomDisplayText != AdapLevel.FieldObject.MomText);
        }

        /// <summary>
        /// Check if a block has an active error
        /// </summary>
        /// <returns>True if there is an active error</returns>
        public override Boolean IsBlockError()
        {
            // Starts as false, so a null or empty field list reports no error. The loop does not
            // stop at the first hit, but the result is the same.
            Boolean ret = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    // A field counts as an error only when it is alarmed and its control is
                    // visible. Alarmed fields whose control is hidden do not set the result.
                    if (field.FieldObject.IsAlarm != Alarmlevel.Normal && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets the adapgain state
        /// </summary>
        public Boolean GetAdapGainState()
        {
            // The comparison is exact and case-sensitive. Any other text, such as "enabled",
            // "DISABLED" or an empty string, gives false.
            if (AdapEn.FieldObject.MomText == "ENABLED")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the fields of this block
        /// </summary>
        /// <returns>Fields of the block, shown on block layout</returns>
        public override List<SNMPCommandField> GetFields()
        {
            // Returns whatever the base FieldList property holds, which InitFields filled in
            // display order.
            return (this.FieldList);
        }

        /// <summary>
        /// Gets the SNMP fields
        /// </summary>
        /// <returns>List of objects with the SNMP fields (all the fields)</returns>
        public override List<Object> GetSNMPFields()
        {
            // For each field, the current-value object is added first, then the ini and fac
            // objects when present. With the sixteen fields from InitFields, four of them
            // settable, the list holds 16 + 4×2 = 24 entries.
            List<Object> retlist = new List<Object>();
            foreach (SNMPCommandField field in this.FieldList)
            {
                // This is added without a null check, unlike the ini and fac objects below. For
                // Tamper, which was built without an SNMP field, it adds whatever SNMPObject
                // holds.
                retlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    retlist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    retlist.Add(field.SNMPObjectFac);
                }
            }
            return (retlist);
        }

        /// <summary>
        /// Syncdata. Sync current SNMP values with the variables of this class
        /// </summary>
        /// <returns>True if good.False otherwise</returns>
        public override Boolean SyncData(Boolean autorefresh = true, Boolean forcerefresh = false)
        {
            // Each field syncs itself in list order using the same flags. The method returns true
            // in every case, so a failed field is not reported through this result.
            foreach (SNMPCommandField field in this.FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        /// <summary>
        /// Gets the list of fields that can be configurable
        /// </summary>
        /// <param name="superuser">Access level</param>
        /// <param name="onlyconfig">True if only the fields configurable</param>
        /// <returns>List of objects of the block.</returns>
        public override List<Object> GetFieldConfig(Boolean superuser, Boolean onlyconfig)
        {
            // The superuser flag is not read here; only onlyconfig picks the list.
            List<Object> retlist = new List<Object>();
            if (onlyconfig == true)
            {
                // The configurable list holds only the current-value objects of the four settable
                // fields, not their ini or fac objects.
                retlist.Add(RFOnOff.SNMPObject);
                retlist.Add(AdapEn.SNMPObject);
                retlist.Add(AdapLevel.SNMPObject);
                retlist.Add(AutoSHDN.SNMPObject);
            }
            else
            {
                // The full list covers the measurements, states and settable fields. It does not
                // include Supply Voltage A, Supply Voltage B or Auto SHDN State.
                retlist.Add(CenterVoltage.SNMPObject);
                retlist.Add(CenterCurrent.SNMPObject);
                retlist.Add(LModuleVoltage.SNMPObject);
                retlist.Add(HModuleVoltage.SNMPObject);
                retlist.Add(FanCurrent.SNMPObject);
                retlist.Add(FanState.SNMPObject);
                retlist.Add(RFState.SNMPObject);
                retlist.Add(Tamper.SNMPObject);
                retlist.Add(PowerManagerState.SNMPObject);
                retlist.Add(RFOnOff.SNMPObject);
                retlist.Add(AdapEn.SNMPObject);
                retlist.Add(AdapLevel.SNMPObject);
                retlist.Add(AutoSHDN.SNMPObject);
            }
            return (retlist);
        }
    }
}
