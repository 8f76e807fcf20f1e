/*
 * Represents one row of the compensation table: a frequency and an amplitude value read over SNMP,
 * plus two local fields used as a curve point. The constructor stores the link and row index
 * before InitFields, because GetOid builds each OID from them. The link picks the uplink or
 * downlink table base, then the column (2 for frequency, 3 for amplitude) and the row index are
 * appended. Only the two SNMP fields go into the field list, so syncing and SNMP-object collection
 * cover them alone; RolledIndicator and PointX are plain CommandFields that aren't synced here.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTL44.BRTL44.ParameterBlocks
{
    public class DKFFreqAmpItem : DevParamBlock
    {
        private LinkID _actlink;
        /// <summary>
        /// One-based row index as given by the table; used as the last OID component and, minus
        /// one, in the point name.
        /// </summary>
        private int _rowindex;
        private SNMPCommandField _freqvalue;
        private SNMPCommandField _ampvalue;
        private CommandField _rolledindicator;
        private CommandField _pointx;

        public DKFFreqAmpItem(LinkID link, int rowindex, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _actlink = link;
            // Both assignments must come before InitFields, since GetOid and the PointX name read
            // these fields.
            _rowindex = rowindex;
            InitFields(parameters);
        }

        public int RowIndex
        {
            get
            {
                return _rowindex;
            }
        }

        public SNMPCommandField FreqValue
        {
            get
            {
                return _freqvalue;
            }
        }

        public SNMPCommandField AmpValue
        {
            get
            {
                return _ampvalue;
            }
        }

        /// <summary>
        /// The row as a point of the compensation curve in the report document: X the point's name,
        /// the zero-based row in two digits and "_A" (uplink) or "_G" (downlink), by which the
        /// document picks the rolled points; Y its amplitude, and the mark the document sets on
        /// the rolled points ("1").
        /// </summary>
        public CommandField PointX { get { return _pointx; } }

        /// <summary>
        /// Y shares the amplitude field's CommandField, so a synced amplitude shows up directly as
        /// the point's value.
        /// </summary>
        public CommandField PointY { get { return _ampvalue.FieldObject; } }

        public CommandField RolledIndicator { get { return _rolledindicator; } }

        /// <summary>
        /// Example: uplink, row 3, column 2 gives the uplink base followed by ".2.3". A LinkID
        /// other than UPLINK or DOWNLINK leaves the OID at its initial empty value.
        /// </summary>
        private string GetOid(LinkID actlink, int rowindex, int columnid)
        {
            string uplinkbase = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.15.100.1.1";
            string downlinkbase = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.15.100.1.1";
            string oid = "";

            switch (actlink)
            {
                case LinkID.UPLINK:
                    oid = uplinkbase + "." + columnid.ToString() + "." + rowindex.ToString();
                    break;
                case LinkID.DOWNLINK:
                    oid = downlinkbase + "." + columnid.ToString() + "." + rowindex.ToString();
                    break;
            }
            return oid;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cmdfield = null;
            SNMPChannel.SNMPField snmpfield = null;
            // The ini and factory SNMP fields stay null here and are passed as such to both
            // SNMPCommandFields.
            SNMPChannel.SNMPField snmpfieldini = null;
            SNMPChannel.SNMPField snmpfieldfac = null;

            snmpconfig = SNMPConfig.GetConfig(actparameters);

            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Frequency Value"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(GetOid(_actlink, _rowindex, 2), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _freqvalue = new SNMPCommandField(cmdfield, snmpfield, snmpfieldini, snmpfieldfac, null, null, null);
            _fieldlist.Add(FreqValue);

            // Only the amplitude field gets the "FREQAMP" ID; the frequency field is given none.
            cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Amplitude Value").SetID("FREQAMP"), _deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(GetOid(_actlink, _rowindex, 3), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmdfield.DisplayName, -1, 2, 1500);
            _ampvalue = new SNMPCommandField(cmdfield, snmpfield, snmpfieldini, snmpfieldfac, null, null, null);
            _fieldlist.Add(AmpValue);

            // Starts as "0"; nothing in this class changes it.
            _rolledindicator = new CommandField(new CommandFieldConfig().SetDisplayName("Rolled"), _deviceparameters, "0");
            // The name is the zero-based row in two digits plus a link suffix: row 1 uplink
            // becomes "00_A", row 12 downlink "11_G"; any link other than UPLINK takes "_G".
            _pointx = new CommandField(new CommandFieldConfig().SetDisplayName((_rowindex - 1).ToString("D2") + (_actlink == LinkID.UPLINK ? "_A" : "_G")), _deviceparameters, "---");
        }

        /// <summary>
        /// Returns the field list built in InitFields, which holds just FreqValue and AmpValue; the
        /// table appends these to its own list.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return _fieldlist;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if (field.SNMPObjectIni != null) snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Syncs the frequency and amplitude fields in that order and always reports true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField snmpfield in FieldList)
            {
                snmpfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        /// <summary>
        /// An ini or factory object is included only when it is present and also requested by its
        /// flag.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);

                if ((field.SNMPObjectIni != null) && IsIni) snmpfields.Add(field.SNMPObjectIni);
                if ((field.SNMPObjectFac != null) && IsFactory) snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }
    }
}
