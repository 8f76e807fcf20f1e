/*
 * Exposes one RF module's downlink settings as SNMP-backed command fields: Gain, AGC Enable, AGC
 * Level and a read-only Forward Power reading. The constructor stores the RF index and then builds
 * every field, so each OID is resolved for that index. Each adjustable setting is bound to three
 * SNMP objects: actual, factory and initial. Forward Power has only an actual one. The other
 * methods walk the shared field list to sync values, gather SNMP objects, compare actual values
 * against initial or displayed values, and raise Forward Power's alarm from an external alarm
 * list.
 */
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks
{
    /// <summary>
    /// Every field built here is also put in the inherited _fieldlist, which the sync, export and
    /// error methods iterate.
    /// </summary>
    public class RFDownlink : DevParamBlock
    {
        protected int _rfIndex;
        /// <summary>
        /// Passed with each full OID string and _rfIndex to HelperClass.GenerateOid to produce the
        /// OID used for this RF module.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        private SNMPCommandFieldLocal _gain;
        private SNMPCommandFieldLocal _agcEnable;
        private SNMPCommandFieldLocal _agcLevel;
        private SNMPCommandFieldLocal _forwardPower;


        /// <summary>
        /// _rfIndex must be set before InitFields runs, because every GenerateOid call made there
        /// reads it.
        /// </summary>
        public RFDownlink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandFieldLocal Gain { get { return _gain; } }
        public SNMPCommandFieldLocal AGCEnable { get { return _agcEnable; } }
        public SNMPCommandFieldLocal AGCLevel { get { return _agcLevel; } }
        public SNMPCommandFieldLocal ForwardPower { get { return _forwardPower; } }

        /// <summary>
        /// Sets one display index on all four fields. Each element is cast to
        /// SNMPCommandFieldLocal, which holds because InitFields adds only that type. Before
        /// InitFields has run the list is null and nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandFieldLocal scf in _fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }
        /// <summary>
        /// Rebuilds _fieldlist from scratch. Gain, AGC Enable and AGC Level each get three
        /// Integer32 SNMP objects (actual, factory, initial); Forward Power gets one OctetString
        /// object. Fields are added in that order, so the sync and GetSNMPFields output follow it
        /// too.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig snmpconfig = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField actSnmp = null;
            MelveTro.SNMPChannel.SNMPField facSnmp = null;
            MelveTro.SNMPChannel.SNMPField iniSnmp = null;
            CommandFieldConfig cfc = null;
            string oids = string.Empty;
            string oid = string.Empty;

            // One SNMP configuration, derived from the block's parameters, is shared by all
            // objects created below.
            snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            //Gain
            cfc = new CommandFieldConfig().SetDisplayName("Gain").SetUnit("").SetID("GAINDOWN");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.5.1.2.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            // The actual, factory and initial objects use neighbouring OIDs and identical
            // settings. Only the OID tells them apart.
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.5.1.3.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            facSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.5.1.4.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            iniSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            // Arguments go in the order actual, factory, initial; GetSNMPFields later emits them
            // as actual, initial, factory.
            _gain = new SNMPCommandFieldLocal(cf, actSnmp, facSnmp, iniSnmp, null, null, null);
            _fieldlist.Add(Gain);

            //AGCEnable
            cfc = new CommandFieldConfig().SetDisplayName("AGC Enable").SetUnit("").SetID("ALC");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.2.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.3.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            facSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.4.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            iniSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _agcEnable = new SNMPCommandFieldLocal(cf, actSnmp, facSnmp, iniSnmp, null, null, null);
            _fieldlist.Add(AGCEnable);

            //AGCLevel
            cfc = new CommandFieldConfig().SetDisplayName("AGC Level").SetUnit("").SetID("AGCLEVEL");
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.5.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.6.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            facSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.6.1.7.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            iniSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _agcLevel = new SNMPCommandFieldLocal(cf, actSnmp, facSnmp, iniSnmp, null, null, null);
            _fieldlist.Add(AGCLevel);

            //Forward Power
            cfc = new CommandFieldConfig().SetDisplayName("Forward Power").SetFieldValueConverter(RFParameters.LimitDecPlacesConverter).SetUnit("dBm");
            // Forward Power has no unique ID, uses LimitDecPlacesConverter for display, and has no
            // factory or initial object, so it is a read-only value.
            cf = new CommandField(cfc, _deviceparameters, "---");
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.9.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _forwardPower = new SNMPCommandFieldLocal(cf, actSnmp, null, null, null, null, null);
            _fieldlist.Add(ForwardPower);


        }
        /// <summary>
        /// Reads only the entry at index 3: true sets Forward Power's alarm level to 2 and false
        /// sets it to 0. With a null or empty list the level stays as it was.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if ((alarmlist != null) && (alarmlist.Count > 0))
            {
                ForwardPower.FieldObject.SetAlarmLevel((alarmlist[3] ? 2 : 0)); //Forward Power Alarm
            }
        }

        /// <summary>
        /// Checks only the three adjustable fields, since Forward Power has no initial value.
        /// ReadIni compares the current text with the initial text; ReadSet compares it with the
        /// displayed text. The first difference returns true. Any other mode never reports a
        /// mismatch.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            List<SNMPCommandFieldLocal> fieldlist = new List<SNMPCommandFieldLocal>();
            fieldlist.Add(Gain);
            fieldlist.Add(AGCEnable);
            fieldlist.Add(AGCLevel);
            foreach (SNMPCommandFieldLocal scf in fieldlist)
            {
                switch (checkMode)
                {
                    case CheckMode.ReadIni:
                        if (scf.FieldObject.MomText != scf.FieldObject.INITEXT)
                        {
                            return true;
                        }
                        break;
                    case CheckMode.ReadSet:
                        if (scf.FieldObject.MomText != scf.FieldObject.MomDisplayText)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any field has a non-zero IsAlarm. The loop keeps going after a hit, but the
        /// result is the same.
        /// </summary>
        public override bool IsBlockError()
        {
            bool erstate = false;
            foreach (SNMPCommandField scf in _fieldlist)
            {
                if (scf.FieldObject.IsAlarm != 0) { erstate = true; }
            }
            return erstate;
        }

        /// <summary>
        /// For each field, adds the actual object, then initial and factory when they exist. Three
        /// full settings plus Forward Power give 3×3 + 1 = 10 objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> SNMPList = new List<object>();
            foreach (SNMPCommandFieldLocal scf in this.FieldList)
            {
                SNMPList.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { SNMPList.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { SNMPList.Add(scf.SNMPObjectFac); }
            }

            return SNMPList;
        }

        /// <summary>
        /// Passes both flags to every field and always reports success.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal scf in this.FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// superuser is ignored. With onlyconfig only the three adjustable settings are returned;
        /// otherwise Forward Power is put first. Only actual objects are returned, never initial or
        /// factory.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();

            if (onlyconfig)
            {
                result.Add(Gain.SNMPObject);
                result.Add(AGCEnable.SNMPObject);
                result.Add(AGCLevel.SNMPObject);
            }
            else
            {
                result.Add(ForwardPower.SNMPObject);
                result.Add(Gain.SNMPObject);
                result.Add(AGCEnable.SNMPObject);
                result.Add(AGCLevel.SNMPObject);
            }

            return result;
        }
    }
}
