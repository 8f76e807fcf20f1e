using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using System.Linq;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// A class representing the center properties of a BRTF22 device.
    /// Derives from DevParamBlock.
    /// </summary>
    public class CenterProperties : DevParamBlock
    {
        #region local members
        private SNMPCommandField _centervoltage;
        private SNMPCommandField _temp;
        private SNMPCommandField _tamper;
        private SNMPCommandField _ldmonitor;
        private SNMPCommandField _pdmonitor;
        private SNMPCommandField _adapen;
        private SNMPCommandField _adaplevel;
        #endregion

        #region public members
        /// <summary>
        /// Initializes a new instance of the CenterProperties class.
        /// </summary>
        /// <param name="parameters">A dictionary of parameters for initializing the fields.</param>
        /// <param name="deviceparameters">The device parameters.</param>
        public CenterProperties(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        #endregion

        #region getter / setter
        /// <summary>
        /// SNMPCommandField bject representing the center voltage.
        /// </summary>
        public SNMPCommandField CenterVoltage
        {
            get { return _centervoltage; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the temperature.
        /// </summary>
        public SNMPCommandField Temp
        {
            get { return _temp; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the tamper.
        /// </summary>
        public SNMPCommandField Tamper
        {
            get { return _tamper; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the laser diode monitor.
        /// </summary>
        public SNMPCommandField LDMonitor
        {
            get { return _ldmonitor; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the photo diode monitor.
        /// </summary>
        public SNMPCommandField PDMonitor
        {
            get { return _pdmonitor; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the adaptive gain setting.
        /// </summary>
        public SNMPCommandField AdapEn
        {
            get { return _adapen; }
        }
        /// <summary>
        /// SNMPCommandField bject representing the adaptive gain level.
        /// </summary>
        public SNMPCommandField AdapLevel
        {
            get { return _adaplevel; }
        }
        #endregion

        #region public functions
        /// <summary>
        /// Changes the display index of all fields in the fieldlist.
        /// </summary>
        /// <param name="newindex">The new display index.</param>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    // Every field gets the same index, so the block is placed as one group. A null
                    // field list changes nothing.
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        #endregion 

        #region protected functions
        /// <summary>
        /// Initializes the fields of the CenterProperties object.
        /// </summary>
        /// <param name="actparameters">A dictionary of parameters for initializing the fields.</param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The order of the Add calls fixes the order used by SyncData and GetSNMPFields.
            // Tamper sits between voltage and temperature.
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig _snmpcfg = null;
            CommandField _cf;
            SNMPChannel.SNMPField _newsnmp = null,_newsnmp2 = null, _newsnmp3 = null;

            _snmpcfg = SNMPConfig.GetConfig(actparameters);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.5.0", 4, _snmpcfg, _cf.DisplayName);
            _centervoltage = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(CenterVoltage);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Tamper"), _deviceparameters);
            _newsnmp = null;
            _newsnmp2 = null;
            // Tamper has no SNMP object of its own. All three arguments are null here, because
            // _newsnmp3 is not assigned until the adaptive gain block. Its value and alarm level
            // come only from the TAMPER bit in RefreshAlarms.
            _tamper = new SNMPCommandField(_cf, _newsnmp,_newsnmp2,_newsnmp3);
            _fieldlist.Add(Tamper);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.4.0", 4, _snmpcfg, _cf.DisplayName);
            _temp = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Temp);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Laser Diode Monitor").SetUnit("V"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.40.0", 4, _snmpcfg, _cf.DisplayName);
            _ldmonitor = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(LDMonitor);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Photo Diode Monitor").SetUnit("V"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.41.0", 4, _snmpcfg, _cf.DisplayName);
            _pdmonitor = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(PDMonitor);

            // One converter is applied both to the value read and to the value sent. The field is
            // built from three SNMP fields.
            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain ").SetFieldValueConverter((BRTF22Parameters.InEnabledDisabledConverter)).SetSendValueConverter(BRTF22Parameters.InEnabledDisabledConverter).SetID("ADAPGAINEN"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.2.1", 2, _snmpcfg, _cf.DisplayName);
            _newsnmp2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.3.1", 2, _snmpcfg, _cf.DisplayName);
            _newsnmp3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.4.1", 2, _snmpcfg, _cf.DisplayName);
            _adapen = new SNMPCommandField(_cf, _newsnmp, _newsnmp2, _newsnmp3);
            _fieldlist.Add(AdapEn);

            // Like the gain setting, the level is built from three SNMP fields.
            // IsParameterMismatch, GetAdapGainState and GetFieldConfig all read AdapEn and
            // AdapLevel directly.
            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Adap. Gain Lvl").SetID("ADAPGAINLEVEL").SetUnit("dBm"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.5.1", 4, _snmpcfg, _cf.DisplayName);
            _newsnmp2 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.6.1", 4, _snmpcfg, _cf.DisplayName);
            _newsnmp3 = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.35.1.7.1", 4, _snmpcfg, _cf.DisplayName);
            _adaplevel = new SNMPCommandField(_cf, _newsnmp,_newsnmp2,_newsnmp3);
            _fieldlist.Add(AdapLevel);

        }

        /// <summary>
        /// Refresh the alarms based on the given list of alarm states.
        /// </summary>
        /// <param name="alarmlist">The list of alarm states.</param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // A null list leaves every alarm level and the tamper text unchanged. A list that is
            // too short reads the missing bits as false, which resets those levels to none. The
            // positions are the CenterAlarms bit constants.
            if (alarmlist != null)
            {
                CenterVoltage.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(CenterAlarms.SUPPLYVOLTAGE) ? 2 : 0);
                Tamper.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(CenterAlarms.TAMPER) ? 2 : 0);

                // A set TAMPER bit shows OPEN. A clear or missing bit shows CLOSED.
                Tamper.FieldObject.SetMomValue(alarmlist.ElementAtOrDefault(CenterAlarms.TAMPER) ? "OPEN" : "CLOSED", false, false, true);
                Temp.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(CenterAlarms.MODULETEMPERATURE) ? 2 : 0);
                LDMonitor.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(CenterAlarms.LDALARM) ? 2 : 0);
                PDMonitor.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(CenterAlarms.PDALARM) ? 2 : 0);
            }
        }
        #endregion

        #region implemented functions
        /// <summary>
        /// Checks if there is a parameter mismatch between the device and the plugin.
        /// </summary>
        /// <returns>Returns true if there is a parameter mismatch, otherwise returns false.</returns>
        public override bool IsParameterMismatch()
        {
            // Only the two adaptive gain fields count. A difference in voltage, temperature,
            // tamper or monitor text never reports a mismatch.
            return (this.AdapEn.FieldObject.MomDisplayText != this.AdapEn.FieldObject.MomText) ||
                (this.AdapLevel.FieldObject.MomDisplayText != this.AdapLevel.FieldObject.MomText);
        }

        public bool GetAdapGainState()
        {
            // This is an exact, case-sensitive match on the text. Any other value, including empty
            // text, reads as disabled.
            if (this.AdapEn.FieldObject.MomText == "ENABLED") return true;
            else return false;
        }
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// Retrieves a list of SNMP fields.
        /// </summary>
        /// <returns>A list of objects representing SNMP fields.</returns>
        public override List<object> GetSNMPFields()
        {
            // For each field the main object comes first, then Ini and Fac when they are not null.
            List<object> _returnlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                _returnlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) _returnlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null) _returnlist.Add(item.SNMPObjectFac);
            }
            return _returnlist;
        }
        /// <summary>
        /// Synchronizes the data of the fields.
        /// </summary>
        /// <param name="autorefresh">Indicates whether to automatically refresh the SNMP values before synchronizing the fields.</param>
        /// <returns>Always returns true.</returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields are synced in list order, and the result is true whatever the fields report.
            foreach (SNMPCommandField item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> _returnlist = new List<object>();
            // With onlyconfig, only the two adaptive gain fields are returned. Otherwise voltage
            // and tamper come first. Temperature and the diode monitors are never included.
            if (onlyconfig)
            {
                _returnlist.Add(this.AdapEn.SNMPObject);
                _returnlist.Add(this.AdapLevel.SNMPObject);
            }
            else
            {
                _returnlist.Add(this.CenterVoltage.SNMPObject);
                _returnlist.Add(this.Tamper.SNMPObject);
                _returnlist.Add(this.AdapEn.SNMPObject);
                _returnlist.Add(this.AdapLevel.SNMPObject);
            }
            return _returnlist;
        }
        #endregion
    }
}
