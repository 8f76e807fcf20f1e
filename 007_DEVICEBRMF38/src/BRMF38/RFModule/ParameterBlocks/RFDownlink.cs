/*
 * Builds the downlink parameter block for one RF module from four SNMP-backed fields: gain, AGC
 * enable, AGC level and forward power. InitFields creates them once from the constructor and keeps
 * them in _fieldlist. Gain, AGC enable and AGC level each pair a current-value SNMP object with an
 * ini object and a factory object, while forward power has only a current-value object. Callers
 * run SyncData to fill the values, then read them for mismatch checks, alarm levels, the AGC state
 * and whether gain is editable. GetSNMPFields and GetFieldConfig hand out the underlying SNMP
 * objects for polling and configuration lists.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFDownlink : DevParamBlock
    {
        #region Data

        /// <summary>
        /// Passed to HelperClass.GenerateOid together with every template OID below and _rfIndex.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        //Fields
        private SNMPCommandField _gain;
        private SNMPCommandField _agcEnable;
        private SNMPCommandField _agcLevel;
        private SNMPCommandField _forwardPower;
        /// <summary>
        /// Feeds every OID built in InitFields, so it must hold the module index before that method
        /// runs.
        /// </summary>
        protected int _rfIndex;
        #endregion //Data

        #region Constructor
        public RFDownlink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
           : base(parameters, deviceparameters)
        {
            // Assigned before InitFields because every OID generated there uses it; swapping these
            // two lines would build all OIDs with index 0.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }
        #endregion //Constructor

        #region Properties
        public SNMPCommandField Gain
        {
            get { return _gain; }
        }
        public SNMPCommandField AGCEnable
        {
            get { return _agcEnable; }
        }
        public SNMPCommandField AGCLevel
        {
            get { return _agcLevel; }
        }

        public SNMPCommandField ForwardPower
        {
            get
            {
                return _forwardPower;
            }
        }

        #endregion //Properties

        #region Methods
        /// <summary>
        /// Gives every field in the block the same display index; if _fieldlist has not been built
        /// yet, nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField f in _fieldlist)
                {
                    f.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            // A single SNMPConfig built from the parameters is shared by every SNMPField in this
            // block.
            SNMPConfig actconfig = SNMPConfig.GetConfig(actparameters);
            CommandField cf = null;
            SNMPField sf = null;
            SNMPField sfini = null;
            SNMPField sffac = null;

            string oid_mom = string.Empty;
            string oid_ini = string.Empty;

            //Gain
            cf = new CommandField(new CommandFieldConfig()
                                  .SetDisplayName("Gain")
                                  .SetUnit("")
                                  .SetID("GAINDOWN"), _deviceparameters, "---");

            sf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.5.1.2.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sfini = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.5.1.3.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sffac = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.5.1.4.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);

            // The constructor takes the display field, then the current, ini and factory SNMP
            // objects; the last three slots stay null for every field in this block.
            _gain = new SNMPCommandField(cf, sf, sfini, sffac, null, null, null);
            // The property reads the field that was just assigned. The add order (gain, AGC
            // enable, AGC level, forward power) is the order that SyncData and GetSNMPFields
            // follow.
            _fieldlist.Add(Gain);

            //AGC Enable
            cf = new CommandField(new CommandFieldConfig()
                                 .SetDisplayName("AGC Enable")
                                 .SetUnit("")
                                 .SetID("ALC"), _deviceparameters, "---");

            sf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.2.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sfini = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.3.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sffac = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.4.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);

            _agcEnable = new SNMPCommandField(cf, sf, sfini, sffac, null, null, null);
            _fieldlist.Add(AGCEnable);

            //AGC Level
            cf = new CommandField(new CommandFieldConfig()
                                 .SetDisplayName("AGC Level")
                                 .SetUnit("")
                                 .SetID("AGCLEVEL"), _deviceparameters, "---");

            sf = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.5.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sfini = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.6.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);
            sffac = new SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.6.1.7.1", _oidPreTag, _rfIndex), SnmpType.Integer32, actconfig, cf.DisplayName, -1, 2, 1500);

            _agcLevel = new SNMPCommandField(cf, sf, sfini, sffac, null, null, null);
            _fieldlist.Add(AGCLevel);

            //Forward Power
            cf = new CommandField(new CommandFieldConfig()
                                 .SetDisplayName("Forward Power")
                                 .SetFieldValueConverter(RFBaseParameters.LimitDecPlacesConverter)
                                 .SetUnit("dBm"), _deviceparameters, "---");
                                 
            // Forward power is a measurement: it has only a current-value OctetString object, no
            // ID, and is displayed through LimitDecPlacesConverter with the unit dBm.
            sf = new SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.9.0", _oidPreTag, _rfIndex), SnmpType.OctetString, actconfig, cf.DisplayName, -1, 2, 1500);

            _forwardPower = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);
        }

        /// <summary>
        /// Only entry 1 of the list is used. True sets alarm level 2 and false sets 0, so [false,
        /// true] gives level 2. A null list or one with fewer than two entries leaves the level
        /// unchanged.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if(alarmlist != null && alarmlist.Count > 1)
            {
                // forward power alarm
                ForwardPower.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
            }
        }
        /// <summary>
        /// Only the three configurable fields are compared; forward power is never checked. The
        /// loop does not stop at the first difference, and a single mismatch makes the result true.
        /// Any check mode other than ReadIni or ReadSet returns false.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            bool retval = false;

            List<SNMPCommandField> configFields = new List<SNMPCommandField>();
            configFields.Add(Gain);
            configFields.Add(AGCEnable);
            configFields.Add(AGCLevel);

            foreach(SNMPCommandField sf in configFields)
            {
                switch (checkMode)
                {
                    case CheckMode.ReadIni:
                        // ReadIni compares the current text with the ini text; ReadSet below
                        // compares it with the display text instead.
                        if (sf.FieldObject.MomText != sf.FieldObject.INITEXT)
                        {
                            retval = true;
                        }
                        break;

                    case CheckMode.ReadSet:
                        if (sf.FieldObject.MomText != sf.FieldObject.MomDisplayText)
                        {
                            retval = true;
                        }
                        break;

                }
            }

            return retval;
        }

        /// <summary>
        /// Always reports no block error.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// Flattens the fields into their current, ini and factory objects, skipping any that are
        /// null. For this block that gives 3 + 3 + 3 + 1 = 10 objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmplist = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmplist.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { snmplist.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { snmplist.Add(scf.SNMPObjectFac); }
            }
            return snmplist;
        }

        /// <summary>
        /// Passes the caller's flags to every field and always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in this.FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Gain is editable only while AGC is off; passing the result of GetAGCState keeps the two
        /// consistent.
        /// </summary>
        public void SetAGCState(bool isAGCOn)
        {
            Gain.FieldObject.IsEnabled = !isAGCOn;
        }

        public bool GetAGCState()
        {
            // The comparison is exact and case-sensitive: only "ENABLED" or "1" counts as on. Any
            // other text, including "enabled" or null, returns false.
            if (AGCEnable.FieldObject.MomText == "ENABLED" || AGCEnable.FieldObject.MomText == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The superuser flag is ignored. With onlyconfig the read-only forward power is left out,
        /// giving AGC enable, gain and AGC level in that order.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> lo = new List<object>();

            if (onlyconfig)
            {
                lo.Add(AGCEnable.SNMPObject);
                lo.Add(Gain.SNMPObject);
                lo.Add(AGCLevel.SNMPObject);
            }
            else
            {
                lo.Add(ForwardPower.SNMPObject);
                lo.Add(AGCEnable.SNMPObject);
                lo.Add(Gain.SNMPObject);
                lo.Add(AGCLevel.SNMPObject);
            }

            return lo;
        }

        #endregion //Methods

    }
}
