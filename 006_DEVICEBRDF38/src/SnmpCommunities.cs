/*
 * Exposes a device's two read and two write SNMP community strings as an SNMP-backed parameter
 * block. The constructor runs InitFields, which creates one OctetString field per community from a
 * shared SNMPConfig and registers each in _fieldlist. Syncing, flattening and display-index
 * changes all iterate that list. The block adds nothing to field configuration output and reports
 * no parameter mismatch.
 */
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRDF38
{
    public class SnmpCommunities : DevParamBlock
    {
        SNMPCommandField _readCommunity1 = null;
        SNMPCommandField _readCommunity2 = null;
        SNMPCommandField _writeCommunity1 = null;
        SNMPCommandField _writeCommunity2 = null;

        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField ReadCommunity1 => _readCommunity1;
        public SNMPCommandField ReadCommunity2 => _readCommunity2;
        public SNMPCommandField WriteCommunity1 => _writeCommunity1;
        public SNMPCommandField WriteCommunity2 => _writeCommunity2;

        /// <summary>
        /// Each field is built with the CommandFieldConfig builder with only a display name set.
        /// They are registered in the order read 1, read 2, write 1, write 2, and later iteration
        /// follows that order.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig conf = null;
            CommandField cf = null;
            SNMPChannel.SNMPField sf = null;

            conf = SNMPConfig.GetConfig(actparameters);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 1"), _deviceparameters);
            // This SNMPField overload takes its type from the SharpSnmpLib SnmpType enum rather
            // than from SNMPDefinitions.
            sf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, cf.DisplayName);
            _readCommunity1 = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ReadCommunity1);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 2"), _deviceparameters);
            sf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, cf.DisplayName);
            _readCommunity2 = new SNMPCommandField(cf, sf);
            _fieldlist.Add(ReadCommunity2);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 1"), _deviceparameters);
            sf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, cf.DisplayName);
            _writeCommunity1 = new SNMPCommandField(cf, sf);
            _fieldlist.Add(WriteCommunity1);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 2"), _deviceparameters);
            sf = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, conf, cf.DisplayName);
            _writeCommunity2 = new SNMPCommandField(cf, sf);
            _fieldlist.Add(WriteCommunity2);
        }

        /// <summary>
        /// Moves all four fields to the same display position. The null check lets this run safely
        /// before InitFields has built the list.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                    field.FieldObject.DisplayIndex = newindex;
            }
        }
        public override bool IsParameterMismatch(CheckMode checkMode) => false;
        public override List<SNMPCommandField> GetFields() => FieldList;

        /// <summary>
        /// Each field contributes its main SNMP object, followed by its Ini and Fac objects only
        /// when those are non-null.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> rv = new List<object>();
            foreach (var scf in FieldList)
            {
                rv.Add(scf.SNMPObject);
                if (scf.SNMPObjectIni != null)
                    rv.Add(scf.SNMPObjectIni);
                if (scf.SNMPObjectFac != null)
                    rv.Add(scf.SNMPObjectFac);
            }
            return rv;
        }

        /// <summary>
        /// Syncs each field with the caller's flags and returns true regardless of the individual
        /// outcomes.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var scf in FieldList)
                scf.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Returns a new empty list for every flag combination, so these fields appear in neither
        /// the full nor the onlyconfig result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig) => new List<object>();
    }
}
