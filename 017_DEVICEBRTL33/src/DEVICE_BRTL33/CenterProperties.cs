/*
 * Builds a fixed set of SNMP-backed command fields for the device's center, RF and adaptive-gain
 * values, and serves them to polling, syncing, alarm display and configuration views. The
 * constructor calls InitFields, which reads the SNMP configuration from the connection parameters,
 * pairs each CommandField with its SNMP objects and adds most pairs to the inherited _fieldlist.
 * ChangeDisplayIndex, SyncData and both GetSNMPFields overloads walk that list, while
 * GetFieldConfig, RefreshAlarms and IsParameterMismatch reach named fields directly through the
 * properties. Every property returns null until InitFields has run, so it must complete before any
 * other member is used.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// Contains the device properties and information from Center feature
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// Each backing field is assigned exactly once per InitFields call and is otherwise only
        /// read through its matching read-only property.
        /// </summary>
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
        private SNMPCommandField _adapspeed;
        private SNMPCommandField _tamper;
        private SNMPCommandField _powermanagerstate;

        /// <summary>
        /// Constructor
        /// </summary>
        public CenterProperties(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Runs after the base constructor has finished, so anything InitFields reads from
            // inherited state, such as _deviceparameters, is already set by then.
            InitFields(parameters);
        }

        /// <summary>
        /// Center Voltage
        /// </summary>
        public SNMPCommandField CenterVoltage
        {
            get
            {
                return _centervoltage;
            }
        }

        /// <summary>
        /// Center Current
        /// </summary>
        public SNMPCommandField CenterCurrent
        {
            get
            {
                return _centercurrent;
            }
        }

        /// <summary>
        /// L module Voltage
        /// </summary>
        public SNMPCommandField LModuleVoltage
        {
            get
            {
                return _lmodulevoltage;
            }
        }

        /// <summary>
        /// H module Voltage
        /// </summary>
        public SNMPCommandField HModuleVoltage
        {
            get
            {
                return _hmodulevoltage;
            }
        }

        /// <summary>
        /// Fan Current
        /// </summary>
        public SNMPCommandField FanCurrent
        {
            get
            {
                return _fancurrent;
            }
        }

        /// <summary>
        /// Fan State
        /// </summary>
        public SNMPCommandField FanState
        {
            get
            {
                return _fanstate;
            }
        }

        /// <summary>
        /// RF State from Information feature
        /// </summary>
        public SNMPCommandField RFState
        {
            get
            {
                return _rfstate;
            }
        }

        /// <summary>
        /// RF On Off from Configuration feature
        /// </summary>
        public SNMPCommandField RFOnOff
        {
            get
            {
                return _rfonoff;
            }
        }

        /// <summary>
        /// Adapativ Gain enable from Configuration feature
        /// </summary>
        public SNMPCommandField AdapEn
        {
            get
            {
                return _adapen;
            }
        }

        /// <summary>
        /// Adaptiv Gain Level from Configuration feature
        /// </summary>
        public SNMPCommandField AdapLevel
        {
            get
            {
                return _adaplevel;
            }
        }

        /// <summary>
        /// Adaptiv Gain Speed from Configuration feature
        /// </summary>
        public SNMPCommandField AdapSpeed
        {
            get
            {
                return _adapspeed;
            }
        }

        /// <summary>
        /// Tamper from Information feature
        /// </summary>
        public SNMPCommandField Tamper
        {
            get
            {
                return _tamper;
            }
        }

        /// <summary>
        /// Power manager state from information feature
        /// </summary>
        public SNMPCommandField PowerManagerState
        {
            get
            {
                return _powermanagerstate;
            }
        }

        /// <summary>
        /// Right side display index changer
        /// </summary>
        /// <param name="newindex">The new index</param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // The list is null only if InitFields has not run. PowerManagerState is never added to
            // the list, so its display index is left unchanged here.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField snmpf in _fieldlist)
                    snmpf.FieldObject.DisplayIndex = newindex;
            }
        }

        /// <summary>
        /// Initialize the SNMP field related to this params block
        /// </summary>
        /// <param name="actparameters">The dictonary to collect the fields from</param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list is created on every call, so calling InitFields again replaces both the
            // list and every field object rather than adding duplicates.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpcfg = null;

            CommandField cf = null;
            SNMPChannel.SNMPField snmpMomValue = null;
            SNMPChannel.SNMPField snmpSetValue = null;
            SNMPChannel.SNMPField snmpFactoryValue = null;

            //Get the SNMP config from the connection parameters
            snmpcfg = SNMPConfig.GetConfig(actparameters);

            //Live info - Center - Center Voltage
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetNameID("CenterVoltage"), _deviceparameters);
            // Live-info fields get only a momentary-value SNMP object, labelled with the field's
            // display name, and are read-only in the UI.
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.1.0", 4, snmpcfg, cf.DisplayName);
            _centervoltage = new SNMPCommandField(cf, snmpMomValue);
            // The field is added through its property, which returns the backing field assigned
            // one line earlier. The order of these adds sets the order that SyncData,
            // GetSNMPFields and ChangeDisplayIndex follow.
            _fieldlist.Add(CenterVoltage);

            //Live info - Center - Center Current
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Center Current").SetUnit("A").SetNameID("CenterCurrent"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.2.0", 4, snmpcfg, cf.DisplayName);
            _centercurrent = new SNMPCommandField(cf, snmpMomValue);
            _fieldlist.Add(CenterCurrent);

            //Live info - Center - L Module Voltage
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("L Module Voltage").SetUnit("V").SetNameID("LModuleVoltage"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.3.0", 4, snmpcfg, cf.DisplayName);
            _lmodulevoltage = new SNMPCommandField(cf, snmpMomValue);
            _fieldlist.Add(LModuleVoltage);

            //Live info - Center - H Module Voltage
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("H Module Voltage").SetUnit("V").SetNameID("HModuleVoltage"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.4.0", 4, snmpcfg, cf.DisplayName);
            _hmodulevoltage = new SNMPCommandField(cf, snmpMomValue);
            _fieldlist.Add(HModuleVoltage);

            //Live info - Center - Fan Current
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Current").SetUnit("A").SetNameID("FanCurrent"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.5.0", 4, snmpcfg, cf.DisplayName);
            _fancurrent = new SNMPCommandField(cf, snmpMomValue);
            _fieldlist.Add(FanCurrent);

            //Live info - Center - Fan State
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Fan State").SetNameID("FanState"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.6.0", 4, snmpcfg, cf.DisplayName);
            // Unlike the config fields below, FanState passes its converter to the
            // SNMPCommandField itself rather than through CommandFieldConfig. The raw state value
            // is turned into on/off/error text by the converter.
            _fanstate = new SNMPCommandField(cf, snmpMomValue, fieldconverter: new FieldValueConverter(BRTL33Parameters.InOnOffErrorConverter));
            _fieldlist.Add(FanState);

            //Live info - RF - RF State
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("RF State").SetNameID("RFState"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.9.0", 4, snmpcfg, cf.DisplayName);
            _rfstate = new SNMPCommandField(cf, snmpMomValue, fieldconverter: new FieldValueConverter(BRTL33Parameters.InOnOffErrorConverter));
            _fieldlist.Add(RFState);

            //Live info - Product information - Tamper
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Tamper").SetNameID("Tamper"), _deviceparameters);
            // Tamper is given no SNMP objects at all; its value and alarm level are set only by
            // RefreshAlarms from the alarm list. Resetting all three locals also matters because
            // they are reused for every later field.
            snmpMomValue = null;
            snmpSetValue = null;
            snmpFactoryValue = null;
            _tamper = new SNMPCommandField(cf, snmpMomValue, snmpSetValue, snmpFactoryValue);
            _fieldlist.Add(Tamper);

            //Live info - Devices - Power Manager
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Power Manager").SetNameID("PowerManagerState").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InConnectedConverter)).SetControlVisible(Visibility.Collapsed), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.10.5.20.0", 2, snmpcfg, cf.DisplayName);
            _powermanagerstate = new SNMPCommandField(cf, snmpMomValue);

            //Config - RF - RF On Off
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("RF State").SetNameID("RFOnOff").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InOnOffErrorConverter)).SetSendValueConverter(new SendValueConverter(BRTL33Parameters.InOnOffErrorConverter)).SetID("RFPOWEN"), _deviceparameters);
            // Writable config fields get three SNMP objects: a momentary value, a set value and a
            // factory value. All three are passed to the SNMPCommandField constructor.
            snmpMomValue = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.2.1", 2, snmpcfg, cf.DisplayName);
            snmpSetValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.3.1", 2, snmpcfg, cf.DisplayName);
            snmpFactoryValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.8.1.4.1", 2, snmpcfg, cf.DisplayName);
            _rfonoff = new SNMPCommandField(cf, snmpMomValue, snmpSetValue, snmpFactoryValue);
            _fieldlist.Add(RFOnOff);

            //Config - RF - Adapt. Gain Enable
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain ").SetNameID("AdapEn").SetFieldValueConverter(new FieldValueConverter(BRTL33Parameters.InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTL33Parameters.InEnabledDisabledConverter)).SetID("ADAPGAINEN"), _deviceparameters);
            snmpMomValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.2.1", 2, snmpcfg, cf.DisplayName);
            snmpSetValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.3.1", 2, snmpcfg, cf.DisplayName);
            snmpFactoryValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.4.1", 2, snmpcfg, cf.DisplayName);
            _adapen = new SNMPCommandField(cf, snmpMomValue, snmpSetValue, snmpFactoryValue);
            _fieldlist.Add(AdapEn);

            //Config - RF - Adapt. Gain Level
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain Lvl").SetNameID("AdapLevel").SetID("ADAPGAINLEVEL").SetUnit("dBm"), _deviceparameters);
            // Adaptive gain level has no converter, so its values are shown as received, with dBm
            // as the unit.
            snmpMomValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.5.1", 4, snmpcfg, cf.DisplayName);
            snmpSetValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.6.1", 4, snmpcfg, cf.DisplayName);
            snmpFactoryValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.7.1", 4, snmpcfg, cf.DisplayName);
            _adaplevel = new SNMPCommandField(cf, snmpMomValue, snmpSetValue, snmpFactoryValue);
            _fieldlist.Add(AdapLevel);

            //Config - RF - Adapt. Gain Speed
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain Speed").SetNameID("AdapSpeed").SetID("ADAPGAINSPEED").SetUnit("dB/s"), _deviceparameters);
            // Adaptive gain speed is built like the other config fields. However, it is not part
            // of IsParameterMismatch or GetFieldConfig; it is reached only through the field list.
            snmpMomValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.8.1", 2, snmpcfg, cf.DisplayName);
            snmpSetValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.9.1", 2, snmpcfg, cf.DisplayName);
            snmpFactoryValue = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.15.1.10.1", 2, snmpcfg, cf.DisplayName);
            _adapspeed = new SNMPCommandField(cf, snmpMomValue, snmpSetValue, snmpFactoryValue);
            _fieldlist.Add(AdapSpeed);
        }

        /// <summary>
        /// Refresh alarms from alarm list
        /// </summary>
        /// <param name="alarmlist">The alarm list</param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            try
            {
                if (alarmlist != null)
                {
                    // Each flag is read by its CenterAlarms index and gives alarm level 2 when
                    // true and 0 when false. If the list is too short, the IndexOutOfRange
                    // exception goes to the empty catch, so fields after the failing index keep
                    // their previous levels. FanCurrent is never given an alarm level here.
                    CenterVoltage.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.SUPPLYVOLTAGE] == true?  2 : 0);
                    CenterCurrent.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.SUPPLYCURRENT] == true ? 2 : 0);
                    LModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LSUPPLYVOLTAGE] == true ? 2 : 0);
                    HModuleVoltage.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.HSUPPLYVOLTAGE] == true ? 2 : 0);
                    FanState.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.FANERROR] == true ? 2 : 0);
                    // RF alarm level comes from the displayed text, not from the alarm list. For
                    // example, a MomText of "Off" upper-cases to "OFF" and gives level 2. A null
                    // MomText throws, and the catch then skips the Tamper updates below.
                    RFState.FieldObject.SetAlarmLevel(RFState.FieldObject.MomText.ToUpper().Contains("OFF") ? 2 : 0);
                    Tamper.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.TAMPER] == true ? 2 : 0);
                    // Tamper text is chosen by the current UI language: the Hungarian words in
                    // Hungarian mode and OPEN/CLOSED in all other languages. Both are driven by
                    // the same TAMPER flag that set the alarm level above.
                    if (CoreBRTL33.CurrentLanguage == Language.Hungarian)
                        Tamper.FieldObject.SetMomValue(alarmlist[CenterAlarms.TAMPER] == true ? "NYITVA" : "ZÁRVA", false, false, true);
                    else
                        Tamper.FieldObject.SetMomValue(alarmlist[CenterAlarms.TAMPER] == true ? "OPEN" : "CLOSED", false, false, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Check if there are any SNMP field mismatch
        /// </summary>
        /// <returns>True if there are any mismatch between local device and instrument device data</returns>
        public override bool IsParameterMismatch()
        {
            // A mismatch means the text shown for the field differs from the text last received,
            // for example after a local edit that has not yet been written. Only RFOnOff, AdapEn
            // and AdapLevel are checked, and the first mismatch found returns true.
            if (RFOnOff.FieldObject.MomDisplayText != RFOnOff.FieldObject.MomText)
                return true;
            if (AdapEn.FieldObject.MomDisplayText != AdapEn.FieldObject.MomText)
                return true;
            if (AdapLevel.FieldObject.MomDisplayText != AdapLevel.FieldObject.MomText)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the fields
        /// </summary>
        /// <returns>The fields</returns>
        public override List<SNMPCommandField> GetFields()
        {
            // Returns the inherited FieldList itself, not a copy, so callers see the same list
            // that InitFields filled.
            return FieldList;
        }

        /// <summary>
        /// Returns the SNMP fields
        /// </summary>
        /// <returns>The List of the SNMP fields</returns>
        public override List<object> GetSNMPFields()
        {
            // Collects every non-null SNMP object, up to three per field, in field-list order.
            // Live fields add one object and config fields can add three. Tamper adds none because
            // all its SNMP objects were null, and PowerManagerState is absent because it is not in
            // the list.
            List<object> snmpfl = new List<object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                if (scf.SNMPObject != null)
                    snmpfl.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    snmpfl.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    snmpfl.Add(scf.SNMPObjectFac);
            }
            return snmpfl;
        }

        /// <summary>
        /// Returns the SNMP fields by level
        /// </summary>
        /// <param name="isFactory">Factory level?</param>
        /// <param name="isIni">Installer level?</param>
        /// <returns>The List of the SNMP fields by level</returns>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            // Momentary objects are always included; the installer and factory objects are added
            // only when their flags allow. For example, isIni true and isFactory false gives
            // RFOnOff two entries and each live field one.
            List<object> snmpfl = new List<object>();
            foreach (SNMPCommandField scf in FieldList)
            {
                if (scf.SNMPObject != null)
                    snmpfl.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null && isIni)
                    snmpfl.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null && isFactory)
                    snmpfl.Add(scf.SNMPObjectFac);
            }
            return snmpfl;
        }

        /// <summary>
        /// Change fieldvalues with the SNMP channel direct value if no active write operations are in progress
        /// </summary>
        /// <param name="autorefresh">Only sync if not in progress</param>
        /// <param name="forcerefresh">Forced refresh</param>
        /// <returns>Synced or not synced</returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field decides for itself whether to sync, based on the two flags. This method
            // always returns true, whatever the individual fields did.
            foreach (SNMPCommandField actsf in FieldList)
            {
                actsf.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Returns a display field list acceptable by a GenericProperties
        /// For GenericProperties
        /// </summary>
        /// <param name="superuser">Superuser permission</param>
        /// <param name="onlyconfig">Installer + user permission</param>
        /// <returns>List of objects</returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            // Only each field's momentary SNMP object is returned. With onlyconfig true the list
            // holds the RFOnOff, AdapEn and AdapLevel objects. Otherwise it holds twelve entries:
            // every live field, including PowerManagerState, followed by those same three config
            // fields. AdapSpeed is not included in either list.
            List<object> fl = new List<object>();
            if (onlyconfig)
            {
                fl.Add(RFOnOff.SNMPObject);
                fl.Add(AdapEn.SNMPObject);
                fl.Add(AdapLevel.SNMPObject);
            }
            else
            {
                fl.Add(CenterVoltage.SNMPObject);
                fl.Add(CenterCurrent.SNMPObject);
                fl.Add(LModuleVoltage.SNMPObject);
                fl.Add(HModuleVoltage.SNMPObject);
                fl.Add(FanCurrent.SNMPObject);
                fl.Add(FanState.SNMPObject);
                fl.Add(RFState.SNMPObject);
                fl.Add(Tamper.SNMPObject);
                fl.Add(PowerManagerState.SNMPObject);
                fl.Add(RFOnOff.SNMPObject);
                fl.Add(AdapEn.SNMPObject);
                fl.Add(AdapLevel.SNMPObject);
            }
            return fl;
        }

        /// <summary>
        /// Return the Adapt. Gain state
        /// </summary>
        /// <returns>True if its enabled, false otherwise</returns>
        public bool GetAdapGainState()
        {
            // Matches only the exact upper-case English or Hungarian enabled text that the
            // converter produces. Any other text, including lower-case variants or null, gives
            // false.
            if (AdapEn.FieldObject.MomText == "ENABLED" || AdapEn.FieldObject.MomText == "ENGEDÉLYEZVE")
                return true;
            else
                return false;
        }
    }
}
