/*
 * Exposes three read-only SNMP values of a device's communication statistics as a parameter block:
 * packets sent, packets lost and optical loss. The constructor stores the RF and slave indexes and
 * the OID prefix. InitFields then builds each field's OID from that prefix and those indexes,
 * pairs it with a display field and adds it to _fieldlist. GetFields, GetSNMPFields and SyncData
 * all walk that list. The block offers no configuration fields and never reports a parameter
 * mismatch.
 */
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRDF38.BRDF38.ParameterBlocks
{
    public class CommunicationStatistics : DevParamBlock
    {
        private int _rfIndex;
        private int _slaveIndex;

        private SNMPCommandField _packetsSent;
        private SNMPCommandField _packetsLost;
        private SNMPCommandField _opticalLoss;
        /// <summary>
        /// Default OID prefix. The constructor replaces it only when a non-null oidPreTag is
        /// passed, and InitFields feeds it to HelperClass.GenerateOid for all three fields.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        public CommunicationStatistics(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1, string oidPreTag = null) :
                                base(parameters, deviceparameters)
        {
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            // Another device's subtree (027) where its caller names one.
            _oidPreTag = oidPreTag ?? _oidPreTag;
            // Must run after the index and prefix assignments above, because InitFields reads
            // _rfIndex, _slaveIndex and _oidPreTag to build every OID.
            InitFields(parameters);
        }



        public SNMPCommandField PacketsSent
        {
            get
            {
                return _packetsSent;
            }
        }
        public SNMPCommandField PacketsLost
        {
            get
            {
                return _packetsLost;
            }
        }

        public SNMPCommandField OpticalLoss
        {
            get
            {
                return _opticalLoss;
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list on each call, so calling InitFields again replaces the fields instead
            // of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            MelveTro.SNMPConfig SNMPconfig = null;
            CommandField cmdfield = null;
            SNMPField snmpfield = null;
            string oid = string.Empty;
            string name = string.Empty;
            // NCOMS.AllVars.CommunicationStats.PcktsSentTotal
            SNMPconfig = MelveTro.SNMPConfig.GetConfig(actparameters);
            cmdfield = new CommandField(new CommandFieldConfig().
                                             SetDisplayName("Packets Sent"), _deviceparameters, "---");
            // The template passed to GenerateOid starts with a dot plus the prefix, unlike the
            // ErrorLogBlock templates, which begin with the literal prefix without a leading dot.
            // Both forms also pass _oidPreTag, _rfIndex and _slaveIndex.
            snmpfield = new SNMPField(oid: HelperClass.GenerateOid("." + _oidPreTag + ".1.4.3.25.5.0", _oidPreTag, _rfIndex, _slaveIndex), fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _packetsSent = new SNMPCommandField(cmdfield, snmpfield);

            _fieldlist.Add(PacketsSent);

            // NCOMS.AllVars.CommunicationStats.PcktsLstTotal
            cmdfield = new CommandField(new CommandFieldConfig().
                                   SetDisplayName("Packets Lost"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: HelperClass.GenerateOid("." + _oidPreTag + ".1.4.3.25.10.0", _oidPreTag, _rfIndex, _slaveIndex), fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _packetsLost = new SNMPCommandField(cmdfield, snmpfield);

            _fieldlist.Add(PacketsLost);

            // NCOMS.AllVars.CommunicationStats.FO_Loss
            cmdfield = new CommandField(new CommandFieldConfig().
                                            SetDisplayName("Optical Loss"), _deviceparameters, "---");
            snmpfield = new SNMPField(oid: HelperClass.GenerateOid("." + _oidPreTag + ".1.4.3.70.0", _oidPreTag, _rfIndex, _slaveIndex), fieldtype: (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, config: SNMPconfig, displayname: cmdfield.DisplayName);

            _opticalLoss = new SNMPCommandField(cmdfield, snmpfield);

            _fieldlist.Add(OpticalLoss);

        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> result = new List<object>();

            // Each field contributes its main SNMP object, plus its Ini and Fac objects only when
            // those are non-null, so the result holds one to three objects per field.
            foreach (SNMPCommandField item in FieldList)
            {
                result.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) result.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null) result.Add(item.SNMPObjectFac);
            }

            return result;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (var cmdfield in FieldList)
            {
                // Every field syncs with the same flags; the method returns true without checking
                // any per-field outcome.
                cmdfield.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list for any combination of flags, so none of the three statistics
        /// appear as configuration fields.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            return result;
        }

        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }
    }
}
