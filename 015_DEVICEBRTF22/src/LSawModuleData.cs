/*
 * Defines one device parameter block for an uplink RF module with nine values, each pairing a
 * display CommandField with SNMP fields built from the connection settings in the constructor's
 * parameter dictionary. The constructor runs InitFields, which fills _fieldlist in a fixed order,
 * and every later method reads that list or the property wrappers. SyncData refreshes each field,
 * RefreshAlarms and IsBlockError turn an external alarm list and the field alarms into alarm
 * levels and a block error flag, and IsParameterMismatch checks the three settings that carry
 * current, initial and factory SNMP objects. GetSNMPFields and GetFieldConfig hand SNMP objects to
 * callers, and SetAdaptiveGain locks or unlocks those three settings together.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MelveTro.SNMPChannel;
using MessageBox = System.Windows.MessageBox;

namespace DEVICE_BRTF22
{
	/// <summary>
	/// The LSaw Module parameters.
	/// </summary>
	public class LSawModuleData : DevParamBlock
	{
        #region Private Fields

        private SNMPCommandField _pamstate;
        private SNMPCommandField _rfModuleState;
        private SNMPCommandField _alcregvolt;
        private SNMPCommandField _overdrivestate;
        private SNMPCommandField _forwardpower;
        private SNMPCommandField _current;
        private SNMPCommandField _gain;
        private SNMPCommandField _alc;
        private SNMPCommandField _overdriveprot;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LSawModuleData"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="deviceparameters">The deviceparameters.</param>
        public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
		{
            // Builds every field and fills _fieldlist; the properties below return null until this
            // has run.
            InitFields(parameters);
		}

        #endregion

        #region Public Properties

        public SNMPCommandField PAMState { get => _pamstate; }
        public SNMPCommandField RFModuleState { get => _rfModuleState; }
        public SNMPCommandField ALCRegVolt { get => _alcregvolt; }
        public SNMPCommandField OverdriveState { get => _overdrivestate; }
        public SNMPCommandField ForwardPower { get => _forwardpower; }
        public SNMPCommandField Current { get => _current; }
        public SNMPCommandField Gain { get => _gain; }
        public SNMPCommandField ALC { get => _alc; }
        public SNMPCommandField OverdriveProt { get => _overdriveprot; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Changes the index of the display.
        /// </summary>
        /// <param name="newindex">The new display index.</param>
        public override void ChangeDisplayIndex(int newindex)
        {

            // _fieldlist is null before InitFields has run; the guard still lets the call reach
            // the base method in that case.
            if (_fieldlist != null)
            {
                foreach (var fielditem in _fieldlist)
                {
                    // Each field gets the new index first, then the base method is called with the
                    // same value.
                    fielditem.FieldObject.DisplayIndex = newindex;
                }
            }
            base.ChangeDisplayIndex(newindex);
        }
        /// <summary>
        /// Initializes the fields with the parameters.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Every SNMP field label is this prefix plus the display name, so Gain is labelled
            // "Uplink Gain".
            string comprefix = "Uplink ";
            // A new list on each call; the order of the adds below is the order that GetFields,
            // GetSNMPFields, SyncData and IsBlockError walk.
            _fieldlist = new List<SNMPCommandField>();

            // COMMON OBJECTS
            SNMPConfig snmpconfig = null;
            CommandField FieldObj = null;
            SNMPField objsnmp, objinisnmp, objfacsnmp;

            // One SNMPConfig built from the parameters is passed to every SNMP field of this
            // block.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            
            FieldObj = new CommandField(new CommandFieldConfig()
                .SetDisplayName("PAM State")
                .SetFieldValueConverter(BRTF22Parameters.InPamConverter)
                .SetFieldAlarmConverter(BRTF22Parameters.PamAlarmConverter)
                , _deviceparameters);
            // PAM State has a collapsed control and, just below, no SNMP object, so it has nothing
            // of its own to poll but still takes part in the display index and alarm loops.
            FieldObj.ControlVisible = Visibility.Collapsed;
            objsnmp = null;
            _pamstate = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.PAMState);

            FieldObj = new CommandField(new CommandFieldConfig()
                .SetDisplayName("RF Module State").SetID("MCONN")
                .SetFieldValueConverter(BRTF22Parameters.InOnOffErrorConverter)
                .SetFieldAlarmConverter(BRTF22Parameters.OnOffAlarmConverter)
                , _deviceparameters);
            // Each SNMPField gets the OID, its SNMP type, the shared config, the prefixed label
            // and the same three trailing arguments used by every field in this block.
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.4.0", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _rfModuleState = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.RFModuleState);

            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V")
                , _deviceparameters);
            // Read as an OctetString, unlike the Integer32 state above; the four read-only
            // measurements from here on all use OctetString.
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.5.0", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _alcregvolt = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ALCRegVolt);

            FieldObj = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Overdrive State")
                .SetFieldValueConverter(BRTF22Parameters.InOverdriveConverter)
                .SetFieldAlarmConverter(BRTF22Parameters.OverdriveAlarmConverter), _deviceparameters);
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.6.0", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _overdrivestate = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.OverdriveState);

            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm")
                , _deviceparameters);
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.7.0", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _forwardpower = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.ForwardPower);

            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A")
                , _deviceparameters);
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.8.0", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _current = new SNMPCommandField(FieldObj, objsnmp, null, null, null, null, null);
            _fieldlist.Add(this.Current);

            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN")
                , _deviceparameters);
            // Gain is the first of three settings with a current, an initial and a factory SNMP
            // object; the three OIDs differ only in their second-to-last component, 2, 3 and 4.
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.2.1.2.1", SnmpType.Integer32, snmpconfig, comprefix+ FieldObj.DisplayName, -1, 2, 1500);
            objinisnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.2.1.3.1", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            objfacsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.2.1.4.1", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            // Passing objinisnmp and objfacsnmp here is what makes GetSNMPFields return three
            // objects for this field instead of one.
            _gain = new SNMPCommandField(FieldObj, objsnmp, objinisnmp, objfacsnmp, null, null, null);
            _fieldlist.Add(this.Gain);
            
            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCUP")
                .SetFieldValueConverter(BRTF22Parameters.TruncConverter)
                , _deviceparameters);
            // Same layout as Gain but under the neighbouring branch and typed as OctetString, with
            // TruncConverter applied to the value before display.
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.1.1.2.1", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            objinisnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.1.1.3.1", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            objfacsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.1.1.4.1", SnmpType.OctetString, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _alc = new SNMPCommandField(FieldObj, objsnmp, objinisnmp, objfacsnmp, null, null, null);
            _fieldlist.Add(this.ALC);

            // The same converter is set for incoming values and for values to send.
            FieldObj = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP")
                .SetFieldValueConverter(BRTF22Parameters.InEnabledDisabledConverter)
                .SetSendValueConverter(BRTF22Parameters.InEnabledDisabledConverter)
                , _deviceparameters);
            objsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.3.1.2.1", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            objinisnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.3.1.3.1", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            objfacsnmp = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.15.3.1.4.1", SnmpType.Integer32, snmpconfig, comprefix + FieldObj.DisplayName, -1, 2, 1500);
            _overdriveprot = new SNMPCommandField(FieldObj, objsnmp, objinisnmp, objfacsnmp, null, null, null);
            _fieldlist.Add(this.OverdriveProt);

        }

        /// <summary>
        /// Refreshes the alarms for this device block.
        /// </summary>
        /// <param name="alarmlist">The alarmlist.</param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // ElementAtOrDefault yields false when the list is shorter than the index, so a short
            // or empty list clears these alarms instead of throwing; a null list throws. Only
            // entries 27 and 2 are read, each giving level 2 when set and 0 otherwise.
            this.ALCRegVolt.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(27) ? 2 : 0);
            // Forward power is reset to level 0 on every call regardless of the list.
            this.ForwardPower.FieldObject.SetAlarmLevel(0);
            this.Current.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(2) ? 2 : 0);
        }

        /// <summary>
        /// Determines whether module is disabled.
        /// </summary>
        /// <returns></returns>
        public bool ISModuleDisabled()
        {
            bool isdisabled = false;

            return isdisabled;
        }

        /// <summary>
        /// True disables the Gain, ALC and OverdriveProt controls, false enables them again; the
        /// other six fields are not touched.
        /// </summary>
        public void SetAdaptiveGain(bool adapstate)
        {
            if (adapstate)
            {
                this.Gain.FieldObject.IsEnabled = false;
                this.ALC.FieldObject.IsEnabled = false;
                this.OverdriveProt.FieldObject.IsEnabled = false;
            }
            else
            {
                this.Gain.FieldObject.IsEnabled = true;
                this.ALC.FieldObject.IsEnabled = true;
                this.OverdriveProt.FieldObject.IsEnabled = true;
            }

        }

        /// <summary>
        /// Gets list of the classified fields.
        /// </summary>
        /// <returns>The classified fields list.</returns>
        public override List<SNMPCommandField> GetFields()
        {
            // Fields come back in the order InitFields added them.
            return this.FieldList;
        }

        /// <summary>
        /// Gets list of all the SNMPField on the parameter block.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            // Builds a flat list: for each field its main SNMP object, then the initial and
            // factory objects when present. With the fields built in InitFields that is six single
            // entries plus three triples, fifteen items.
            List<object> oidlist = new List<object>();
            foreach (var fielditem in this.FieldList)
            {
                oidlist.Add(fielditem.SNMPObject);
                if (fielditem.SNMPObjectIni != null) oidlist.Add(fielditem.SNMPObjectIni);
                if (fielditem.SNMPObjectFac != null) oidlist.Add(fielditem.SNMPObjectFac);
            }
            return oidlist;

        }

		/// <summary>
		/// Synchronizes all the OID values from the module with their themselves.
		/// </summary>
		/// <param name="autorefresh">if set to <c>true</c> [automatic refresh].</param>
		/// <param name="forcerefresh">if set to <c>true</c> [force refresh].</param>
		/// <returns>
		/// Returns true if the synchronize succeed.
		/// </returns>
		public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var fielditem in this.FieldList)
            {
                // Each field is synced in list order with the caller's flags; no per-field result
                // is checked, so true is returned in every case that does not throw.
                fielditem.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Determines whether are some error at the module
        /// </summary>
        /// <returns>
        ///   <c>true</c> if module has blocking error.
        /// </returns>
        public override bool IsBlockError()
        {
            // A field counts toward an error when its alarm level is anything but NO_ALARM; the
            // result also requires ISModuleDisabled to return false.
            bool blockerror = false;
			// Walks _fieldlist directly and does not stop at the first alarm; the loop only raises
			// the flag.
			foreach (var fielditem in _fieldlist)
			{
				if (fielditem.FieldObject.IsAlarm != 0)
				{
                    blockerror = true;
				}
            }
            return blockerror && !this.ISModuleDisabled();
        }
        /// <summary>
        /// Determines whether module have parameter mismatch.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if module has parameter mismatch.
        /// </returns>
        public override bool IsParameterMismatch()
        {
            // A mismatch is any difference between MomDisplayText and MomText for one of the three
            // settings; if Gain shows "20" while its MomText holds "18", the result is true even
            // when ALC and OverdriveProt agree.
            return this.Gain.FieldObject.MomDisplayText != this.Gain.FieldObject.MomText ||
                this.ALC.FieldObject.MomDisplayText != this.ALC.FieldObject.MomText ||
                this.OverdriveProt.FieldObject.MomDisplayText != this.OverdriveProt.FieldObject.MomText;
        }

        /// <summary>
        /// superuser is not read. With onlyconfig true only the main objects of Gain, ALC and
        /// OverdriveProt are returned, three items; otherwise the six status objects come first and
        /// those three settings last, nine items. Initial and factory objects are never included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> oidlist = new List<object>();
            if (onlyconfig)
            {
                oidlist.Add(this.Gain.SNMPObject);
                oidlist.Add(this.ALC.SNMPObject);
                oidlist.Add(this.OverdriveProt.SNMPObject);
            }
            else
            {
                oidlist.Add(this.RFModuleState.SNMPObject);
                oidlist.Add(this.OverdriveState.SNMPObject);
                oidlist.Add(this.ForwardPower.SNMPObject);
                oidlist.Add(this.Current.SNMPObject);

                oidlist.Add(this.PAMState.SNMPObject);
                oidlist.Add(this.ALCRegVolt.SNMPObject);


                oidlist.Add(this.Gain.SNMPObject);
                oidlist.Add(this.ALC.SNMPObject);
                oidlist.Add(this.OverdriveProt.SNMPObject);
            }
            return oidlist;
        }

        #endregion

    }







}
