/*
 * Presents a device's four external alarm inputs, each with a polarity and a name, plus a
 * fan-installed flag, as SNMP-backed command fields. The constructor passes the parameters to the
 * base block, and then InitFields builds all nine fields against one SNMP configuration. Each
 * field is kept in its own member and in the shared _fieldlist. That list, read back through
 * FieldList, drives syncing, the mismatch check, GetFieldConfig and both GetSNMPFields overloads.
 * RefreshAlarms copies flags from an external alarm list onto the four polarity fields only.
 */
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using MelveTro;
using Lextm.SharpSnmpLib;
using System;
using MelveTro.SNMPChannel;

namespace DEVICE_BRTL33
{
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// Polarity fields for inputs 1 to 4. Their OIDs differ only in the last arc (.2.1 to
        /// .2.4), and they are the only fields whose alarm level RefreshAlarms sets.
        /// </summary>
        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;
        /// <summary>
        /// Name fields for inputs 1 to 4. They are read as octet strings from the arcs ending .3.1
        /// to .3.4, beside the polarity arcs that end .2.n.
        /// </summary>
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;
        /// <summary>
        /// Single Integer32 value at a scalar OID ending in .0, unlike the indexed input fields.
        /// </summary>
        private SNMPCommandField _faninstalled;

        /// <summary>
        /// InitFields reads the inherited _deviceparameters, not the deviceparameters argument,
        /// when it builds each CommandField.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region Properties

        public SNMPCommandField Ext1Polarity
        {
            get { return _ext1polarity; }
        }

        public SNMPCommandField Ext2Polarity
        {
            get { return _ext2polarity; }
        }

        public SNMPCommandField Ext3Polarity
        {
            get { return _ext3polarity; }
        }

        public SNMPCommandField Ext4Polarity
        {
            get { return _ext4polarity; }
        }

        public SNMPCommandField Ext1Name
        {
            get { return _ext1name; }
        }

        public SNMPCommandField Ext2Name
        {
            get { return _ext2name; }
        }

        public SNMPCommandField Ext3Name
        {
            get { return _ext3name; }
        }

        public SNMPCommandField Ext4Name
        {
            get { return _ext4name; }
        }

        public SNMPCommandField FanInstalled
        {
            get { return _faninstalled; }
        }

        #endregion


        

        /// <summary>
        /// Compares MomText with MomDisplayText on every field and returns true if any pair
        /// differs. A null or empty field list yields false.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            var mismatch = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    // The loop does not stop at the first difference; the result only says whether
                    // at least one field differs.
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText) mismatch = true;
                }
            }
            return mismatch;
        }

        /// <summary>
        /// Each field is built in three steps: a CommandField with display name, name ID and ID,
        /// then an SNMPField bound to an OID and SNMP type, then the SNMPCommandField that pairs
        /// them. The order of the Add calls sets the order in which every other method here visits
        /// the fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A new list is created on each call, so calling InitFields again replaces the fields
            // instead of adding duplicates.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig config = null;
            CommandField commandField = null;
            SNMPField snmpField = null;

            // One configuration, taken from the parameter dictionary, is shared by all nine SNMP
            // fields.
            config = SNMPConfig.GetConfig(actparameters);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity").SetNameID("Ext1").SetID("Ext1"), _deviceparameters, "---");
            // Polarity is read as Integer32. The trailing numeric arguments are the same for every
            // field in this block.
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _ext1polarity = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext1Polarity);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity").SetNameID("Ext2").SetID("Ext2"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _ext2polarity = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext2Polarity);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity").SetNameID("Ext3").SetID("Ext3"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _ext3polarity = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext3Polarity);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity").SetNameID("Ext4").SetID("Ext4"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _ext4polarity = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext4Polarity);

            // The display name, name ID and ID are all the same string for the name fields.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Ext1Name").SetNameID("Ext1Name").SetID("Ext1Name"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", (byte)SnmpType.OctetString, config, commandField.DisplayName, -1, 2, 1500);
            _ext1name = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext1Name);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Ext2Name").SetNameID("Ext2Name").SetID("Ext2Name"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", (byte)SnmpType.OctetString, config, commandField.DisplayName, -1, 2, 1500);
            _ext2name = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext2Name);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Ext3Name").SetNameID("Ext3Name").SetID("Ext3Name"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", (byte)SnmpType.OctetString, config, commandField.DisplayName, -1, 2, 1500);
            _ext3name = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext3Name);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Ext4Name").SetNameID("Ext4Name").SetID("Ext4Name"), _deviceparameters, "---");
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", (byte)SnmpType.OctetString, config, commandField.DisplayName, -1, 2, 1500);
            _ext4name = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(Ext4Name);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed").SetNameID("FanInstalled").SetID("FanInstalled"), _deviceparameters, "---");
            // The fan flag uses the same Integer32 type and trailing arguments as the polarity
            // fields, but a scalar OID.
            snmpField = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", (byte)SnmpType.Integer32, config, commandField.DisplayName, -1, 2, 1500);
            _faninstalled = new SNMPCommandField(commandField, snmpField, null, null);
            _fieldlist.Add(FanInstalled);

            
        }

        /// <summary>
        /// Builds a flat list of each field's SNMP objects, with the main object first and then the
        /// Ini and Fac objects when present. A call with no arguments binds to this overload, not
        /// to the one with optional flags.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            var objlist = new List<object>();
            foreach (var field in FieldList)
            {
                // SNMPObject is added even when null. The flagged overload below skips a null
                // SNMPObject.
                objlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null) objlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) objlist.Add(field.SNMPObjectFac);
            }
            return objlist;
        }

        /// <summary>
        /// Passes both flags unchanged to every field's SyncValues and always returns true,
        /// whatever the fields report.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }

            

            return true;
        }

        /// <summary>
        /// Alarm flags are looked up at the CenterAlarms.EXT1 to EXT4 positions. A list shorter
        /// than the largest of those indices makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            
            // A null list leaves the current alarm levels untouched.
            if (alarmlist != null)
            {
                // A set flag gives level 2 and a clear flag gives level 0. For example, if only
                // alarmlist[CenterAlarms.EXT3] is true, Ext3Polarity goes to 2 and the other three
                // go to 0.
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT1] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT2] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT3] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT4] ? 2 : 0);
            }
        }

        /// <summary>
        /// Returns the main SNMP object of every field whose ID is not empty. Every field built in
        /// InitFields gets a non-empty string through SetID.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            var objlist = new List<object>();
            foreach (var field in FieldList)
            {
                if (field.FieldObject.ID != string.Empty) objlist.Add(field.SNMPObject);
            }
            return objlist;
        }

        /// <summary>
        /// Unlike the parameterless overload, this one skips a null SNMPObject, and it adds the Ini
        /// and Fac objects only when their flag is set as well as the object being non-null.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            var objlist = new List<object>();
            foreach (var field in FieldList)
            {
                if (field.SNMPObject != null) objlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && isIni) objlist.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null && isFactory) objlist.Add(field.SNMPObjectFac);
            }
            return objlist;
        }

    }
}
