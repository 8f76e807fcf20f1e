/*
 * Builds the factory-calibration view for one RF module. This is a downlink forward-power voltage
 * reading, a Save Factory command field, and a calibration table created by SnmpFactoryTable that
 * is tied to the voltage field. The table's own fields are added after the two plain fields, so
 * syncing and SNMP export cover all of them. Only a superuser gets any fields from GetFieldConfig,
 * and then only the table entries.
 */
using EllaNix;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using CommonHelpers;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks
{
    public class RFFactory : DevParamBlock
    {
        private int _rfIndex;
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

        private SNMPCommandFieldLocal _downforwardvolt;
        private SNMPCommandFieldLocal _saveFactory;

        private SnmpFactoryTable _downlinkforwardtable;

        /// <summary>
        /// _rfIndex is assigned before InitFields because every OID built there depends on it.
        /// </summary>
        public RFFactory(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            InitFields(parameters);
        }

        public SNMPCommandFieldLocal DownForwardVolt { get { return _downforwardvolt; } }
        public SNMPCommandFieldLocal SaveFactory { get { return _saveFactory; } }
        public SnmpFactoryTable DownlinkForwardTable { get { return _downlinkforwardtable; } }
       

        /// <summary>
        /// Factory data is never reported as a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
        /// <summary>
        /// Both plain fields have only an actual SNMP object. The table takes the voltage field and
        /// its own OID, and its FieldList is appended last, after DownForwardVolt and SaveFactory.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig snmpconfig = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField actSnmp = null;
            MelveTro.SNMPChannel.SNMPField facSnmp = null;
            string oids = string.Empty;
            string oid = string.Empty;

            snmpconfig = MelveTro.SNMPConfig.GetConfig(actparameters);

            //Down FWPM VOLT
            cf = new CommandField("Down FWPM Volt", "V", "", "", _deviceparameters, "---", Visibility.Visible);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.10.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.OctetString, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _downforwardvolt = new SNMPCommandFieldLocal(cf, actSnmp, null, null, null, null, null);
            _fieldlist.Add(DownForwardVolt);

            //SAve Factory
            cf = new CommandField("Save Factory", "", "", "", _deviceparameters, "---", Visibility.Visible);
            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.1.5.0";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            actSnmp = new MelveTro.SNMPChannel.SNMPField(oid, SnmpType.Integer32, snmpconfig, cf.DisplayName, -1, 2, 1500);
            _saveFactory = new SNMPCommandFieldLocal(cf, actSnmp, null, null, null, null, null);
            _fieldlist.Add(SaveFactory);

            oids = ".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.3.100.10";
            oid = HelperClass.GenerateOid(oids, _oidPreTag, _rfIndex);
            // The table gets DownForwardVolt together with two placeholder IDs and units, volts
            // and dBm.
            _downlinkforwardtable = new SnmpFactoryTable(actparameters, oid, DownForwardVolt, "DUMMYVOLT", "V", "DUMMYDB", "dBm", false);
            _fieldlist.AddRange(_downlinkforwardtable.FieldList);
        }

        /// <summary>
        /// Loops over the base SNMPCommandField type, so table entries need no cast. Initial and
        /// factory objects are added only when present.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> SNMPList = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                SNMPList.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null) { SNMPList.Add(scf.SNMPObjectIni); }
                if (scf.SNMPObjectFac != null) { SNMPList.Add(scf.SNMPObjectFac); }
            }
            return SNMPList;
        }

        /// <summary>
        /// Ignores both arguments and always syncs each field with autorefresh true and
        /// forcerefresh false. It always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField scf in this.FieldList)
            {
                scf.SyncValues(true, false);
            }
            return true;
        }

        /// <summary>
        /// onlyconfig is ignored. A non-superuser gets an empty list. A superuser gets every field
        /// except those whose display name matches DownForwardVolt or SaveFactory, which in
        /// practice means the table entries. Any table entry sharing one of those names would be
        /// dropped too.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<string> excnames = new List<string>();
            excnames.Add(DownForwardVolt.FieldObject.DisplayName);
            excnames.Add(SaveFactory.FieldObject.DisplayName);

            List<object> result = new List<object>();
            if (superuser)
            {
                foreach (SNMPCommandField scf in this.FieldList)
                {
                    if (!excnames.Any(x => x == scf.FieldObject.DisplayName))
                    {
                        result.Add(scf.SNMPObject);
                    }
                }
            }
            return result;
        }
    }
}
