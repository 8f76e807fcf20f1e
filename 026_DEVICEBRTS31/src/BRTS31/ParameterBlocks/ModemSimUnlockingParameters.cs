/*
 * Builds one parameter block of SNMP command fields under the OID subtree
 * 1.3.6.1.4.1.38142.2.10.40, covering enable and status codes, modem and card identifiers, PIN/PUK
 * counters, codes and unlock commands. InitFields creates every field once at construction,
 * sharing one SNMPConfig derived from the constructor's dictionary. The other overrides walk that
 * same field list: GetSNMPFields and GetFieldConfig hand out the underlying SNMP objects, and
 * SyncData refreshes each field's values.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules.Modem;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTS31.BRTS31.ParameterBlocks
{
    public class ModemSimUnlockingParameters : DevParamBlock
    {
        public ModemSimUnlockingParameters(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // 1.3.6.1.4.1.38142.2.10.40
            InitFields(parameters);
        }
        /// <summary>
        /// The setters are protected, so only InitFields here or a derived block can replace these
        /// fields.
        /// </summary>
        public SNMPCommandField SIMUnlockingModeEnable { get; protected set; }
        public SNMPCommandField SIMUnlockingModeStatus { get; protected set; }
        public SNMPCommandField ModemIMEI { get; protected set; }
        public SNMPCommandField SimCardICCID { get; protected set; }
        public SNMPCommandField SIMinsertionStatus { get; protected set; }
        public SNMPCommandField PINStatus { get; protected set; }
        public SNMPCommandField PINLockStatus { get; protected set; }
        public SNMPCommandField PINCounter { get; protected set; }
        public SNMPCommandField PUKCounter { get; protected set; }
        public SNMPCommandField PINCode { get; protected set; }
        public SNMPCommandField PUKCode { get; protected set; }
        public SNMPCommandField SIMUnlockWithPIN { get; protected set; }
        public SNMPCommandField SIMUnlockWithPUK { get; protected set; }
        public SNMPCommandField PINOperationStatus { get; protected set; }

        /// <summary>
        /// Each field pairs a CommandField (display name, optional value converter, placeholder
        /// "---") with an SNMPField on a scalar OID ending in .0. Every field is created with
        /// 2 retries and a slow 5000 ms timeout. The order in which fields are added here is the order that
        /// GetSNMPFields and GetFieldConfig return them.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cbcf = null;
            SNMPField snmpfld = null;


            // One config built from the constructor dictionary is shared by every field in this
            // block.
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            // The same enabled/disabled converter is used for display and for sending, so text
            // shown to the user can be written back in the same form.
            cbcf = new CommandField(new CommandFieldConfig()
                .SetDisplayName("SIM Unlocking Mode Enable").SetFieldValueConverter(new FieldValueConverter(BRTS31Parameters
                   .InEnabledDisabledConverter)).SetSendValueConverter(new SendValueConverter(BRTS31Parameters
                     .InEnabledDisabledConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.1.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SIMUnlockingModeEnable = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SIMUnlockingModeEnable);


            // Status fields set only a display converter; raw integers read from the device are
            // turned into text by ModemHelper.
            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("SIM Unlocking Mode Status")
                .SetFieldValueConverter(new FieldValueConverter(ModemHelper.InSIMUnlockingModeStatusConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.2.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SIMUnlockingModeStatus = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SIMUnlockingModeStatus);


            // Identifier fields are OctetString and have no converter, so the device's string is
            // shown as it is.
            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("Modem IMEI"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.10.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            ModemIMEI = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(ModemIMEI);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("SIM Card ICCID"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.15.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SimCardICCID = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SimCardICCID);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("SIM Insertion Status")
                .SetFieldValueConverter(new FieldValueConverter(ModemHelper.InSIMinsertionStatusConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.20.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SIMinsertionStatus = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SIMinsertionStatus);

            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PIN Status")
                .SetFieldValueConverter(new FieldValueConverter(ModemHelper.InPINStatusConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.25.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PINStatus = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PINStatus);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PIN Lock Status")
                .SetFieldValueConverter(new FieldValueConverter(ModemHelper.InPINLockStatusConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.30.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PINLockStatus = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PINLockStatus);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PIN Counter"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.35.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PINCounter = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PINCounter);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PUK Counter"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.40.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PUKCounter = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PUKCounter);


            // PIN and PUK codes are sent as OctetString, while the unlock triggers below are
            // Integer32.
            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PIN Code"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.45.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PINCode = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PINCode);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PUK Code"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.50.0",
                Lextm.SharpSnmpLib.SnmpType.OctetString,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PUKCode = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PUKCode);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("SIM Unlock With PIN"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.55.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SIMUnlockWithPIN = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SIMUnlockWithPIN);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("SIM Unlock With PUK"), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.60.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            SIMUnlockWithPUK = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(SIMUnlockWithPUK);


            cbcf = new CommandField(new CommandFieldConfig().SetDisplayName("PIN Operation Status")
                .SetFieldValueConverter(new FieldValueConverter(ModemHelper.InPINoperationStatusConverter)), _deviceparameters, "---");
            snmpfld = new SNMPField("1.3.6.1.4.1.38142.2.10.40.65.0",
                Lextm.SharpSnmpLib.SnmpType.Integer32,
                snmpconfig, cbcf.DisplayName, -1, 2, 5000);
            PINOperationStatus = new SNMPCommandField(cbcf, snmpfld);
            _fieldlist.Add(PINOperationStatus);
        }

        #region implemented abstract members of DevParamBlock

        /// <summary>
        /// Returns the list built by InitFields, in creation order.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// The IsFactory and IsIni flags do not filter anything; each field adds its main object
        /// plus its Ini and Fac objects when present. For example, a field that has both adds 3
        /// objects.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni=true)
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                ret.Add(field.SNMPObject);
                if(field.SNMPObjectIni!=null)
                    ret.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    ret.Add(field.SNMPObjectFac);
            }
            return ret;
        }

        /// <summary>
        /// Fields are synced one after another in list order, and the result is true regardless of
        /// what each sync does.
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
        /// The superuser flag is not consulted. With onlyconfig set, only fields whose ID differs
        /// from string.Empty are returned.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                if (onlyconfig)
                {
                    // A null ID is not equal to string.Empty, so such a field still passes this
                    // filter.
                    if (field.FieldObject.ID != string.Empty)
                        ret.Add(field.SNMPObject);
                }
                else
                    ret.Add(field.SNMPObject);
            }
            return ret;
        }

        /// <summary>
        /// Check if the Parameters mismatch in regards to the Board
        /// </summary>
        public override bool IsParameterMismatch()
        {
            // This block never reports a mismatch, whatever values the fields hold.
            return false;
        }
        #endregion
    }
}
