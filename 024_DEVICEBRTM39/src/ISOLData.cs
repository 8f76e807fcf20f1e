/*
 * Defines a parameter block for one link direction, uplink or downlink, holding four scalar SNMP
 * fields and a data table under a base OID chosen by that link. The constructor stores the link
 * before InitFields, which builds the fields from GetBaseOid plus fixed suffixes and creates the
 * table. SyncData, GetFields and GetSNMPFields each handle the scalar fields first and the table
 * afterwards.
 */
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using MelveTro.SNMPChannel;
using CommonHelpers;

namespace DEVICE_BRTM39
{
    public class ISOLData : DevParamBlock
    {
        /// <summary>
        /// Chooses the base OID and the start-frequency ID; fixed at construction.
        /// </summary>
        private LinkID _link;
        private SNMPCommandField _startfreq;
        private SNMPCommandField _isolstate;
        private SNMPCommandField _isolstart;
        private SNMPCommandField _isolvalidcount;
        private SNMPDataTable _isoltable;

        public ISOLData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters, null)
        {
            // Must be set before InitFields, which reads _link for every OID and for the
            // start-frequency ID.
            _link = link;
            InitFields(parameters);
        }

        public SNMPCommandField StartFreq { get { return _startfreq; } }
        public SNMPCommandField ISOLState { get { return _isolstate; } }
        public SNMPCommandField ISOLStart { get { return _isolstart; } }
        public SNMPCommandField ISOLValidCount { get { return _isolvalidcount; } }

        public SNMPDataTable ISOLTable => _isoltable;

        /// <summary>
        /// Returns the uplink or downlink base; any other LinkID gives an empty string, so the
        /// fields get only their suffix as OID.
        /// </summary>
        private string GetBaseOid(LinkID actlink)
        {
            string oid = string.Empty;
            if (actlink == LinkID.UPLINK)
            {
                oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75";
            }
            else if (actlink == LinkID.DOWNLINK)
            {
                oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.75";
            }
            return oid;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig tmpconfig = null;
            CommandField cfield = null;
            SNMPField tmpfield = null;

            
            tmpconfig = SNMPConfig.GetConfig(actparameters);

            //(.1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75.3.0)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("ISOL Start Frequency").SetUnit("MHz").SetID(_link == LinkID.UPLINK ? "FREQUP" : "FREQDOWN"), _deviceparameters);
            // Each scalar OID is the link base plus a field number and ".0"; here the start
            // frequency uses ".3.0", carries unit MHz, and gets ID FREQUP or FREQDOWN depending on
            // the link.
            tmpfield = new SNMPField(GetBaseOid(_link) + ".3.0", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _startfreq = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(StartFreq);


            //(.1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75.8.0)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("ISOL State"), _deviceparameters);
            tmpfield = new SNMPField(GetBaseOid(_link) + ".8.0", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _isolstate = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(ISOLState);

            //(.1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75.5.0)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("ISOL Start"), _deviceparameters);
            tmpfield = new SNMPField(GetBaseOid(_link) + ".5.0", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _isolstart = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(ISOLStart);

            //(.1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75.7.0)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("ISOL Valid Count"), _deviceparameters);
            tmpfield = new SNMPField(GetBaseOid(_link) + ".7.0", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _isolvalidcount = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(ISOLValidCount);

            // Grafic table
            _isoltable = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", 70, 0, actparameters, _deviceparameters);
        }

        /// <summary>
        /// Scalar fields always sync with autorefresh true whatever the caller passes, while
        /// forcerefresh is passed through; the table then syncs with true and false fixed. Returns
        /// true in every case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField tmp in base.FieldList)
            {
                tmp.SyncValues(true, forcerefresh);
            }

            _isoltable.SyncData(true, false);

            return true;
        }

        /// <summary>
        /// Scalar fields come first, then the table's fields, so callers see both as one flat list.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> tmplist = new List<SNMPCommandField>();
            tmplist.AddRange(base.FieldList);
            tmplist.AddRange(_isoltable.GetFields());
            return tmplist;
        }

        /// <summary>
        /// Same order as GetFields: for each scalar field its main object and any non-null Ini and
        /// Fac objects, then all of the table's SNMP objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> tmplist = new List<object>();
            foreach (SNMPCommandField singlefield in base.FieldList)
            {
                tmplist.Add(singlefield.SNMPObject);

                if (singlefield.SNMPObjectIni != null)
                {
                    tmplist.Add(singlefield.SNMPObjectIni);
                }
                if (singlefield.SNMPObjectFac != null)
                {
                    tmplist.Add(singlefield.SNMPObjectFac);
                }
            }

            tmplist.AddRange(_isoltable.GetSNMPFields());

            return tmplist;
        }
    }
}
