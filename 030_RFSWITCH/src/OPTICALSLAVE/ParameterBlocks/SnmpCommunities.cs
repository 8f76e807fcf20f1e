using SnmpType = Lextm.SharpSnmpLib.SnmpType;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using MelveTro.SNMPChannel;

namespace RF_SWITCH.OPTICALSLAVE.ParameterBlocks
{
    /// <summary>
    /// Two read and two write SNMP community strings, all OCTET_STRING. Their OIDs are fixed and
    /// not passed through GenerateOid, so they do not depend on RF or slave index.
    /// </summary>
    public class SnmpCommunities : DevParamBlock
    {
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        #region Commandfields

        public SNMPCommandField ReadCommunity1
        {
            get { return _readCommunity1; }
        }

        public SNMPCommandField ReadCommunity2
        {
            get { return _readCommunity2; }
        }

        public SNMPCommandField WriteCommunity1
        {
            get { return _writeCommunity1; }
        }

        public SNMPCommandField WriteCommunity2
        {
            get { return _writeCommunity2; }
        }

        #endregion

        /// <summary>
        /// _fieldlist is recreated on every call, so calling this again drops the earlier field
        /// objects. The add order (read 1, read 2, write 1, write 2) sets the order used by
        /// GetSNMPFields and SyncData.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField commandfield = null;
            SNMPChannel.SNMPField snmpobject = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);
            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 1"), _deviceparameters, "---");
            snmpobject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", (byte)SnmpType.OctetString, snmpconfig, commandfield.DisplayName);
            _readCommunity1 = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(ReadCommunity1);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Read Community 2"), _deviceparameters, "---");
            snmpobject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", (byte)SnmpType.OctetString, snmpconfig, commandfield.DisplayName);
            _readCommunity2 = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(ReadCommunity2);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 1"), _deviceparameters, "---");
            snmpobject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", (byte)SnmpType.OctetString, snmpconfig, commandfield.DisplayName);
            _writeCommunity1 = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(WriteCommunity1);

            commandfield = new CommandField(new CommandFieldConfig().SetDisplayName("Write Community 2"), _deviceparameters, "---");
            snmpobject = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", (byte)SnmpType.OctetString, snmpconfig, commandfield.DisplayName);
            _writeCommunity2 = new SNMPCommandField(commandfield, snmpobject);
            _fieldlist.Add(WriteCommunity2);
        }

        /// <summary>
        /// The null check covers calls before InitFields has built the list. Every field gets the
        /// same display index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField item in _fieldlist)
                {
                    item.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// This block never reports a parameter mismatch, whatever the check mode.
        /// </summary>
        public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
        {
            return false;
        }

        /// <summary>
        /// For each field the primary object comes first, then the Ini and Fac objects only when
        /// they are non-null, so the list length can vary per field.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }

                if (item.SNMPObjectFac != null)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }

            return snmpfields;
        }

        /// <summary>
        /// Returns true regardless of what the individual SyncValues calls do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// No fields from this block are offered in the field configuration.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
