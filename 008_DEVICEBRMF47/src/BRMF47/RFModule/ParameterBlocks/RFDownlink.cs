/*
 * Models one module's downlink. Gain, AGC enable and AGC level each carry a live, an INI and a
 * factory OID, while forward power has only a live OID. InitFields builds these four into
 * _fieldlist in that order, and SyncData and GetSNMPFields walk that list. GetFieldConfig returns
 * just the three multi-OID fields for config views and adds forward power in the full listing.
 * RefreshAlarms sets forward power's alarm level from one entry of a caller's list.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using CommonHelpers;
using EllaNix;

using MelveTro;

using SNMPField = MelveTro.SNMPChannel.SNMPField;

namespace DEVICE_BRMF47.BRMF47.RFModule.ParameterBlocks
{
    public class RFDownlink : DevParamBlock
    {
        /// <summary>
        /// Module index used both in the OIDs and in the gain field's ID; set before InitFields
        /// runs.
        /// </summary>
        protected int _rfIndex;

        private SNMPCommandField _gain;
        private SNMPCommandField _agcEnable;
        private SNMPCommandField _agcLevel;
        private SNMPCommandField _forwardPower;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";
        public RFDownlink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandField Gain { get { return _gain; } }
        public SNMPCommandField AGCEnable { get { return _agcEnable; } }
        public SNMPCommandField AGCLevel { get { return _agcLevel; } }
        public SNMPCommandField ForwardPower { get { return _forwardPower; } }

        public override void ChangeDisplayIndex(int newindex)
        {
            if(_fieldlist != null)
            {
                foreach(SNMPCommandField field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cfield = null;
            SNMPField snmpf = null;
            SNMPField snmpfini = null;
            SNMPField snmpffactory = null;

            string oid = string.Empty;
            string tablename = string.Empty;


            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // The ID joins "GAINDOWN" with the module index, so index 2 gives "GAINDOWN2" and each
            // module's gain has its own ID; AGC enable and AGC level use fixed IDs without the
            // index.
            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Gain").SetUnit("").SetID("GAINDOWN" + _rfIndex.ToString()), _deviceparameters, "---");
            // Gain's three templates differ only in one component (.2, .3 and .4 for live, INI and
            // factory); AGC enable and AGC level follow the same pattern with their own
            // components.
            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.5.1.2.1", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.5.1.3.1", _oidPreTag, _rfIndex);
            snmpfini = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.5.1.4.1", _oidPreTag, _rfIndex);
            snmpffactory = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            // The four-argument constructor bundles the live, INI and factory objects, which
            // GetSNMPFields later returns as separate entries.
            _gain = new SNMPCommandField(cfield, snmpf, snmpfini, snmpffactory);
            _fieldlist.Add(this.Gain);

            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("AGC Enable").SetUnit("").SetID("ALC"), _deviceparameters, "---");
            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.2.1", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.3.1", _oidPreTag, _rfIndex);
            snmpfini = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.4.1", _oidPreTag, _rfIndex);
            snmpffactory = new SNMPField(oid, (byte)SnmpType.Integer32, snmpconfig, cfield.DisplayName);

            _agcEnable = new SNMPCommandField(cfield, snmpf, snmpfini, snmpffactory);
            _fieldlist.Add(this.AGCEnable);

            // AGC level uses type byte 4 for all three OIDs and the decimal-limiting converter,
            // while gain and AGC enable are Integer32 with no converter.
            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("AGC Level").SetUnit("").SetID("AGCLEVEL").SetFieldValueConverter(new FieldValueConverter(RFParameters.LimitDecPlacesConverter)), _deviceparameters, "---");
            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.5.1", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.6.1", _oidPreTag, _rfIndex);
            snmpfini = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);

            oid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.6.1.7.1", _oidPreTag, _rfIndex);
            snmpffactory = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);

            _agcLevel = new SNMPCommandField(cfield, snmpf, snmpfini, snmpffactory);
            _fieldlist.Add(this.AGCLevel);

            // Forward power has only a live OID, so it adds one entry to GetSNMPFields, while each
            // of the other fields can add up to three.
            cfield = new CommonHelpers.CommandField(new CommonHelpers.CommandFieldConfig().SetDisplayName("Forward Power").SetFieldValueConverter(new FieldValueConverter(RFParameters.LimitDecPlacesConverter)).SetUnit("dBm"), _deviceparameters, "---");
            oid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.3.9.0", _oidPreTag, _rfIndex);
            snmpf = new SNMPField(oid, (byte)4, snmpconfig, cfield.DisplayName);
            _forwardPower = new SNMPCommandField(cfield, snmpf);
            _fieldlist.Add(this.ForwardPower);

        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
            // Only entry 3 of the list is read; true sets level 2 and false sets 0.
            if(alarmlist != null && alarmlist.Count > 0)
            {
                this.ForwardPower.FieldObject.SetAlarmLevel((alarmlist[3] == true) ? 2 : 0);
            }
        }

        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            // With every INI and factory object present, this block flattens to 3 + 3 + 3 + 1 = 10
            // entries.
            List<object> retlist = new List<object>();
            foreach (SNMPCommandField fields in FieldList)
            {
                retlist.Add(fields.SNMPObject);
                if (fields.SNMPObjectIni != null)
                    retlist.Add(fields.SNMPObjectIni);
                if (fields.SNMPObjectFac != null)
                    retlist.Add(fields.SNMPObjectFac);
            }
            return retlist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                // All four fields are synced with the caller's flags; the method returns true
                // after the loop.
                field.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> retlist = new List<object>();
            // With onlyconfig, only the three fields that have INI and factory OIDs are returned;
            // the full listing puts forward power first.
            if (onlyconfig)
            {
                retlist.Add(Gain.SNMPObject);
                retlist.Add(AGCEnable.SNMPObject);
                retlist.Add(AGCLevel.SNMPObject);
            }
            else
            {
                retlist.Add(ForwardPower.SNMPObject);
                retlist.Add(Gain.SNMPObject);
                retlist.Add(AGCEnable.SNMPObject);
                retlist.Add(AGCLevel.SNMPObject);
            }
            return retlist;
        }

    }
}
