/*
 * Models the uplink settings of one RF path as two SNMP-backed fields, gain and optical modem,
 * each with a live, an initial and a factory object. OIDs come from fixed templates passed through
 * HelperClass.GenerateOid with the block's prefix and RF index, so one class serves each RF path.
 * After construction, GetSNMPFields supplies all six objects for polling and SyncData copies their
 * values into the fields. IsParameterMismatch then compares the gain's texts according to the
 * check mode.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks
{
    public class RFUplink : DevParamBlock
    {
        /// <summary>
        /// Set by the constructor and read by InitFields to build every OID.
        /// </summary>
        protected int _rfIndex;

        private SNMPCommandFieldLocal _gain;
        private SNMPCommandFieldLocal _opticalModem;

        /// <summary>
        /// Prefix handed to GenerateOid together with _rfIndex for each template OID.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        public RFUplink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The index is stored before InitFields runs, because OID generation reads it.
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandFieldLocal Gain
        {
            get { return _gain; }
        }

        public SNMPCommandFieldLocal OpticalModem
        {
            get { return _opticalModem; }
        }

        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null && alarmlist.Count > 0)
            {
            }
        }

        /// <summary>
        /// Set new DisplayIndex to all Fields in FieldList. Mostly needed for sorting.
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Skips the loop while no field list exists yet.
            if (_fieldlist != null)
            {
                // The cast holds because InitFields adds only SNMPCommandFieldLocal objects.
                foreach (SNMPCommandFieldLocal field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// This method adds all elements to the field list. This is a virtual method and may be extended in inheriting classes.
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Rebuilding the list on each call keeps it in step with the two backing fields.
            _fieldlist = new List<CommonDeviceModules.SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommonHelpers.CommandField cmfield = null;
            MelveTro.SNMPChannel.SNMPField snmpfield = null;
            MelveTro.SNMPChannel.SNMPField inisnmpfield = null;
            MelveTro.SNMPChannel.SNMPField factorysnmpfield = null;
            CommonHelpers.CommandFieldConfig config = null;

            string oid = string.Empty;
            string correctoid = string.Empty;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //Gain
            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("Gain").SetUnit("").SetID("GAINUP");
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.4.1.2.0";
            // Each of the three Gain OIDs goes through GenerateOid with the same prefix and index.
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.4.1.3.0";
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            inisnmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.4.1.4.0";
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            factorysnmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            // Gain gets the ID GAINUP, and Optical Modem is built without an ID.
            _gain = new SNMPCommandFieldLocal(cmfield, snmpfield, inisnmpfield, factorysnmpfield);
            _fieldlist.Add(Gain);

            config = new CommonHelpers.CommandFieldConfig().SetDisplayName("Optical Modem").SetUnit("");
            cmfield = new CommonHelpers.CommandField(config, _deviceparameters);
            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.8.1.2.0";
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            snmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.8.1.3.0";
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            inisnmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            oid = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.8.1.4.0";
            correctoid = CommonHelpers.HelperClass.GenerateOid(oid, _oidPreTag, _rfIndex);
            factorysnmpfield = new MelveTro.SNMPChannel.SNMPField(correctoid, SnmpType.Integer32, snmpconfig, cmfield.DisplayName);

            _opticalModem = new SNMPCommandFieldLocal(cmfield, snmpfield, inisnmpfield, factorysnmpfield);
            _fieldlist.Add(OpticalModem);
        }

        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            //filter relevant fields
            List<SNMPCommandFieldLocal> cfields = new List<SNMPCommandFieldLocal>();
            // Only Gain is compared, so Optical Modem never causes a mismatch.
            cfields.Add(Gain);

            foreach (SNMPCommandFieldLocal field in cfields)
            {
                switch (checkMode)
                {
                    case CheckMode.ReadIni:
                        // In ReadIni mode, a live text that differs from the initial text, such as
                        // 12 against 10, reports a mismatch at once.
                        if (field.FieldObject.MomText != field.FieldObject.INITEXT)
                        {
                            return true;
                        }
                        break;
                    case CheckMode.ReadSet:
                        // ReadSet compares the live text with the display text instead.
                        if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                        {
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Reached when Gain matches or the mode is neither ReadIni nor ReadSet.
            return false;
        }

        public override bool IsBlockError()
        {
            // No state of this block is reported as an error.
            return false;
        }

        #region [ISNMPBlock methods]

        /// <summary>
        /// Both fields have all three objects, so the result holds six: Gain live, initial and
        /// factory, then the same for Optical Modem.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fields = new List<object>();

            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                fields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) { fields.Add(field.SNMPObjectIni); }
                if (field.SNMPObjectFac != null) { fields.Add(field.SNMPObjectFac); }
            }
            return fields;
        }

        /// <summary>
        /// Synchronizes the values of all fields.
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandFieldLocal field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            // Returns true whether or not any field had a value to copy.
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> fields = new List<object>();

            // Both branches add the same objects, so the result is the Gain and then the Optical
            // Modem live objects, whatever superuser and onlyconfig are.
            if (onlyconfig)
            {
                fields.Add(Gain.SNMPObject);
                fields.Add(OpticalModem.SNMPObject);
            }
            else
            {
                fields.Add(Gain.SNMPObject);
                fields.Add(OpticalModem.SNMPObject);
            }
            return fields;
        }
        #endregion
    }
}
