using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using DEVICE_BRPL25;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace DEVICE_BRPL25.ParameterBlocks
{
    /// <summary>
    /// Snmp Community Set用クラス
    /// </summary>
    public class SnmpCommunities : DevParamBlock
    {
        /// <summary>
        /// Each community maps to one OCTET STRING OID with no initial or factory object.
        /// </summary>
        private SNMPCommandField _readCommunity1;
        private SNMPCommandField _readCommunity2;
        private SNMPCommandField _writeCommunity1;
        private SNMPCommandField _writeCommunity2;

        /// <summary>
        /// SnmpCommunitiesクラスのコンストラクタ
        /// </summary>
        /// <param name="parameters">パラメータディクショナリ</param>
        /// <param name="deviceparameters">デバイスパラメータ</param>
        public SnmpCommunities(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }

        public SNMPCommandField ReadCommunity1 { get => _readCommunity1; }
        public SNMPCommandField ReadCommunity2 { get => _readCommunity2; }
        public SNMPCommandField WriteCommunity1 { get => _writeCommunity1; }
        public SNMPCommandField WriteCommunity2 { get => _writeCommunity2; }

        /// <summary>
        /// The read communities use OIDs under .6.1 and the write communities under .6.2; the last
        /// number selects entry 1 or 2.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig configsnmp = null;

            CommandField commandfield;
            SNMPChannel.SNMPField fieldsnmp;

            // SNMP Configの生成
            configsnmp = SNMPConfig.GetConfig(actparameters);

            // 各フィールドの生成

            // Read Community1 GET
            commandfield = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Read Community 1")
                ,_deviceparameters
                ,"---");

            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, configsnmp, commandfield.DisplayName);
            
            _readCommunity1 = new SNMPCommandField(commandfield, fieldsnmp);

            _fieldlist.Add(ReadCommunity1);

            //Read Community2 Get
            commandfield = new CommandField(new CommandFieldConfig()
                 .SetDisplayName("Read Community 2")
                 ,_deviceparameters
                 ,"---");
            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, configsnmp, commandfield.DisplayName);

            _readCommunity2 = new SNMPCommandField(commandfield, fieldsnmp);

            _fieldlist.Add(ReadCommunity2);

            //Write Community1 Get
            commandfield = new CommandField(new CommandFieldConfig()
                 .SetDisplayName("Write Community 1")
                 ,_deviceparameters
                 ,"---");
            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.1", Lextm.SharpSnmpLib.SnmpType.OctetString, configsnmp, commandfield.DisplayName);

            _writeCommunity1 = new SNMPCommandField(commandfield, fieldsnmp);

            _fieldlist.Add(WriteCommunity1);

            //Write Community2 Get
            commandfield = new CommandField(new CommandFieldConfig()
                 .SetDisplayName("Write Community 2")
                 ,_deviceparameters
                 ,"---");
            fieldsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.2.1.6.2.1.2.2", Lextm.SharpSnmpLib.SnmpType.OctetString, configsnmp, commandfield.DisplayName);

            _writeCommunity2 = new SNMPCommandField(commandfield, fieldsnmp);

            _fieldlist.Add(WriteCommunity2);

            return;
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (var f in _fieldlist)
                {
                    f.FieldObject.DisplayIndex = newindex;
                }
            }
            return;
        }

        /// <summary>
        /// Always false, so this block never reports a parameter mismatch.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        /// <summary>
        /// No initial or factory objects are created here, so this returns just the four current
        /// objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> fieldslist = new List<object>();
            foreach (SNMPCommandField f in FieldList)
            {
                fieldslist.Add(f.SNMPObject);
                if (f.SNMPObjectIni != null)
                {
                    fieldslist.Add(f.SNMPObjectIni);
                }
                if (f.SNMPObjectFac != null)
                {
                    fieldslist.Add(f.SNMPObjectFac);
                }
            }
            return fieldslist;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField f in FieldList)
            {
                f.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// Empty, so the community strings are never included in a saved config file.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
