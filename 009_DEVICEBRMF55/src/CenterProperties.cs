/*
 * Builds a block of device values read over SNMP: center voltage, supply voltages A and B, current
 * and a config state, plus two command fields marked "SKIP". InitFields runs from the constructor
 * and builds each entry the same way: a CommandFieldConfig becomes a CommandField, which is paired
 * with an SNMPField on one OID into an SNMPCommandFieldLocal, kept in a private field and appended
 * to _fieldlist. Every later member works on those entries, so InitFields must have run first.
 * GetSNMPFields and GetFieldConfig hand out SNMP objects, SyncData refreshes values, and
 * RefreshAlarms and IsBlockError set and read alarm levels.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System.Collections.Generic;
using System.Windows;


namespace DEVICE_BRMF55
{
    public class CenterProperties : DevParamBlock
    {
        /// <summary>
        /// Each backing field is assigned once in InitFields and stays null until then.
        /// </summary>
        private SNMPCommandFieldLocal _supplyVoltageA;
        private SNMPCommandFieldLocal _supplyVoltageB;
        private SNMPCommandFieldLocal _centervoltage;
        private SNMPCommandFieldLocal _centercurrent;
        private SNMPCommandFieldLocal _configState;
        private SNMPCommandFieldLocal _updateConfig;
        private SNMPCommandFieldLocal _saveConfig;

        /// <summary>
        /// InitFields runs inside the constructor, so the properties below are non-null once
        /// construction finishes.
        /// </summary>
        public CenterProperties(Dictionary<string,string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters, null)
        {
            InitFields(parameters);
        }

        public SNMPCommandFieldLocal SupplyVoltageA { get { return _supplyVoltageA; } }

        public SNMPCommandFieldLocal SupplyVoltageB { get { return _supplyVoltageB; } }

        public SNMPCommandFieldLocal CenterVoltage { get { return _centervoltage; } }

        public SNMPCommandFieldLocal CenterCurrent { get { return _centercurrent; } }

        public SNMPCommandFieldLocal ConfigState { get { return _configState; } }

        public SNMPCommandFieldLocal UpdateConfig { get { return _updateConfig; } }

        public SNMPCommandFieldLocal SaveConfig { get { return _saveConfig; } }

        /// <summary>
        /// The cast to SNMPCommandFieldLocal holds because InitFields adds only that type; nothing
        /// happens while _fieldlist is null.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandFieldLocal c in _fieldlist)
                {
                    c.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list on every call, so a second call drops the fields built earlier.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig cfgsnmp = null;
            SNMPChannel.SNMPField fsnmp = null;
            SNMPChannel.SNMPField fsnmpini = null;
            SNMPChannel.SNMPField fsnmpfac = null;

            CommandField cf = null;
            CommandFieldConfig cfc = null;

            // One SNMPConfig, taken from the given parameters, is shared by every SNMP field in
            // this block.
            cfgsnmp = SNMPConfig.GetConfig(actparameters);

            cfc = new CommandFieldConfig()
                .SetDisplayName("Center Voltage")
                .SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.LimitDecPlacesConverter))
                .SetUnit("V");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.25.0",
                4, cfgsnmp, cf.DisplayName, -1, 2, 1500);

            _centervoltage = new SNMPCommandFieldLocal(cf, fsnmp);

            // The order of these Add calls is the order that GetSNMPFields, SyncData and
            // IsBlockError walk: center voltage, supply A, supply B, current, config state,
            // update, save.
            _fieldlist.Add(CenterVoltage);

            #region Operation Parameters

            cfc = new CommandFieldConfig()
                .SetDisplayName("Supply Voltage A")
                .SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.LimitDecPlacesConverter))
                .SetUnit("V");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.1.0",
                4, cfgsnmp, cf.DisplayName, -1, 2, 1500);

            _supplyVoltageA = new SNMPCommandFieldLocal(cf, fsnmp);
            _fieldlist.Add(SupplyVoltageA);


            cfc = new CommandFieldConfig()
                .SetDisplayName("Supply Voltage B")
                .SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.LimitDecPlacesConverter))
                .SetUnit("V");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.20.0",
                4, cfgsnmp, cf.DisplayName, -1, 2, 1500);

            _supplyVoltageB = new SNMPCommandFieldLocal(cf, fsnmp);
            _fieldlist.Add(SupplyVoltageB);


            // The display name says "Master Current", but the field is stored in _centercurrent
            // and exposed as CenterCurrent, which RefreshAlarms and GetFieldConfig use.
            cfc = new CommandFieldConfig()
               .SetDisplayName("Master Current")
               .SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.LimitDecPlacesConverter))
               .SetUnit("A");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.2.0",
                4, cfgsnmp, cf.DisplayName, -1, 2, 1500);

            _centercurrent = new SNMPCommandFieldLocal(cf, fsnmp);
            _fieldlist.Add(CenterCurrent);


            // This field uses InConfigStateConverter instead of the decimal-place limiter and has
            // an empty unit.
            cfc = new CommandFieldConfig()
                .SetDisplayName("System Config State")
                .SetUnit("")
                .SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.InConfigStateConverter));

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.10.2.3.0",
                4, cfgsnmp, cf.DisplayName, -1, 2, 1500);


            _configState = new SNMPCommandFieldLocal(cf, fsnmp);
            _fieldlist.Add(ConfigState);



            // The "SKIP" ID keeps this field out of GetSNMPFields. It stays in _fieldlist, so
            // SyncData, ChangeDisplayIndex and IsBlockError still reach it. No converter or unit
            // is set.
            cfc = new CommandFieldConfig()
                .SetDisplayName("Update Config")
                .SetID("SKIP");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.6.0",
                2, cfgsnmp, cf.DisplayName, -1, 2, 1500);
            // Both extra SNMP objects are passed as null through the four-argument constructor.
            fsnmpini = null;
            fsnmpfac = null;

            _updateConfig = new SNMPCommandFieldLocal(cf, fsnmp, fsnmpini, fsnmpfac);
            _fieldlist.Add(UpdateConfig);


            // Built the same way as Update Config, also tagged "SKIP".
            cfc = new CommandFieldConfig()
                .SetDisplayName("Save Config")
                .SetID("SKIP");

            cf = new CommandField(cfc, _deviceparameters, "---");

            fsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.10.2.7.0",
                2, cfgsnmp, cf.DisplayName, -1, 2, 1500);
            fsnmpini = null;
            fsnmpfac = null;

            _saveConfig = new SNMPCommandFieldLocal(cf, fsnmp, fsnmpini, fsnmpfac);
            _fieldlist.Add(SaveConfig);

            #endregion
        }

        /// <summary>
        /// Only null and empty lists are rejected, yet indexes 5, 6, 7 and 10 are read, so the list
        /// needs at least 11 entries. Example: only alarmlist[5] true gives SupplyVoltageA level 2
        /// and 0 for the rest.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null && alarmlist.Count > 0)
            {
                // Center voltage has no flag in the list and is always reset to 0.
                CenterVoltage.FieldObject.SetAlarmLevel(0);
                SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[5] ? 2 : 0);
                SupplyVoltageB.FieldObject.SetAlarmLevel(alarmlist[10] ? 2 : 0);
                CenterCurrent.FieldObject.SetAlarmLevel(alarmlist[6] ? 2 : 0);
                ConfigState.FieldObject.SetAlarmLevel(alarmlist[7] ? 2 : 0);
            }
        }
        /// <summary>
        /// Always reports no mismatch, whatever the check mode.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// True if any field has a nonzero IsAlarm while its control is Visible. Alarmed fields
        /// that are hidden do not count, and the loop checks every field rather than stopping at
        /// the first hit.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField c in _fieldlist)
                {
                    if (c.FieldObject.IsAlarm != 0)
                    {
                        if (c.FieldObject.ControlVisible == Visibility.Visible)
                            result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when SaveConfig's MomText equals "ENABLED" exactly, since string ==
        /// compares case-sensitively.
        /// </summary>
        public bool GetAdapGainState()
        {
            if (SaveConfig.FieldObject.MomText == "ENABLED")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks FieldList in order. Each non-SKIP field adds its main SNMP object, then its ini
        /// and fac objects when they are non-null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();

            foreach (SNMPCommandFieldLocal c in FieldList)
            {
                if (c.FieldObject.ID != "SKIP")
                {
                    result.Add(c.SNMPObject);
                    if (c.SNMPObjectIni != null) result.Add(c.SNMPObjectIni);
                    if (c.SNMPObjectFac != null) result.Add(c.SNMPObjectFac);
                }
            }

            return result;
        }

        /// <summary>
        /// Passes the same two flags to every field and returns true regardless of how the
        /// individual syncs went.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal c in FieldList)
            {
                c.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }


        /// <summary>
        /// superuser is ignored. With onlyconfig true the list comes back empty; otherwise it holds
        /// the CenterVoltage and CenterCurrent SNMP objects, in that order.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();


            if (!onlyconfig)
            {
                result.Add(CenterVoltage.SNMPObject);
                result.Add(CenterCurrent.SNMPObject);
            }

            return result;
        }
    }
}
