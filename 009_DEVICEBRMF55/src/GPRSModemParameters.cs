/*
 * Holds the four SNMP-backed settings of the modem connection block: calling mode, server IP,
 * server port and APN. The constructor calls InitFields, which builds each field from a display
 * config plus an SNMP object bound to one OID and to the connection settings taken from the
 * parameter dictionary, then appends it to the shared _fieldlist. That list, in insertion order,
 * drives the other methods: GetSNMPFields hands the SNMP objects to the communication layer,
 * SyncData refreshes each field, GetFieldConfig picks fields with an ID, and IsParameterMismatch
 * compares each field's shown text with its current value.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.ParameterBlocks;
using System.Collections.Generic;
using SnmpType = Lextm.SharpSnmpLib.SnmpType;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// This is the block for the GPRS  parameter.
    /// </summary>
    public class GPRSModemParameters : DevParamBlock
    {
        /// <summary>
        /// Each field pairs a command field, whose FieldObject carries MomText and MomDisplayText,
        /// with its SNMP object; they are assigned once in InitFields and exposed read-only through
        /// the properties below.
        /// </summary>
        private SNMPCommandFieldLocal _modemCallingMode;
        private SNMPCommandFieldLocal _gprsIpAddress;
        private SNMPCommandFieldLocal _gprsPort;
        private SNMPCommandFieldLocal _gprsAPN;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="deviceparameters"></param>
        public GPRSModemParameters(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The four properties return null until this call has built the fields.
            InitFields(parameters);
        }

        /// <summary>
        /// Gets the modem calling mode field
        /// </summary>
        public SNMPCommandFieldLocal ModemCallingMode
        {
            get
            {
                return _modemCallingMode;
            }
        }

        /// <summary>
        /// Gets Gprs IP Adrress field
        /// </summary>
        public SNMPCommandFieldLocal GprsIpAddress
        {
            get
            {
                return _gprsIpAddress;
            }
        }

        /// <summary>
        /// Gets Gprs Port field
        /// </summary>
        public SNMPCommandFieldLocal GprsPort
        {
            get
            {
                return _gprsPort;
            }
        }


        /// <summary>
        /// Gets Gprs APN
        /// </summary>
        public SNMPCommandFieldLocal GprsAPN
        {
            get
            {
                return _gprsAPN;
            }
        }

        /// <summary>
        /// Applies one display index to every field of the block, so all rows move together; if the
        /// field list has not been built yet, nothing happens.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
                foreach (SNMPCommandFieldLocal fieldvar in _fieldlist)
                    fieldvar.FieldObject.DisplayIndex = newindex;
        }


        /// <summary>
        /// Defines params block
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list replaces any earlier one, so calling InitFields again rebuilds the four
            // fields instead of appending duplicates.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig conf = null;
            CommandField cmdfield = null;
            CommandFieldConfig cmdfieldconfig = null;
            SNMPChannel.SNMPField snmpfieldini = null;
            SNMPChannel.SNMPField snmpfieldfac = null;
            SNMPChannel.SNMPField snmpfield = null;

            // One SNMPConfig derived from the parameter dictionary is shared by all four SNMP
            // objects of this block.
            conf = SNMPConfig.GetConfig(actparameters);

            //BRMF55 Parameter SNMP Initializations 
            cmdfieldconfig = new CommandFieldConfig();
            // Calling mode is the only field here with converters; the same
            // InEnabledDisabledConverter turns read values into display text and turns entered
            // text back into the value to send.
            cmdfieldconfig.SetDisplayName("Calling Mode").
                SetUnit(string.Empty).
                SetFieldValueConverter(new FieldValueConverter(BRMF55Parameters.InEnabledDisabledConverter)).
                SetSendValueConverter(new SendValueConverter(BRMF55Parameters.InEnabledDisabledConverter));
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // The SNMP object takes its label from the command field's display name; calling mode
            // is exchanged as an Integer32.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.5.10.0", SnmpType.Integer32, conf, cmdfield.DisplayName, -1, 2, 1500);
            _modemCallingMode = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            // Added through the property, which already returns the field just assigned; the order
            // of the Add calls sets the order used by SyncData, GetSNMPFields and GetFieldConfig.
            _fieldlist.Add(ModemCallingMode);


            // Each field gets a new config object, so settings such as the calling mode's
            // converters are not set on the server IP config.
            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Server IP").
                SetUnit(string.Empty);
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // The server address is exchanged as an SNMP IPAddress, while the port below is an
            // Integer32.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.10.0", SnmpType.IPAddress, conf, cmdfield.DisplayName, -1, 2, 1500);
            _gprsIpAddress = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsIpAddress);

            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("Server Port").
                SetUnit(string.Empty);
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.20.0", SnmpType.Integer32, conf, cmdfield.DisplayName, -1, 2, 1500);
            _gprsPort = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsPort);


            cmdfieldconfig = new CommandFieldConfig();
            cmdfieldconfig.SetDisplayName("APN").
                SetUnit(string.Empty);
            cmdfield = new CommandField(cmdfieldconfig, this._deviceparameters, "---");
            // The APN is exchanged as an OctetString.
            snmpfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.30.0", SnmpType.OctetString, conf, cmdfield.DisplayName, -1, 2, 1500);
            _gprsAPN = new SNMPCommandFieldLocal(cmdfield, snmpfield, null, null, null, null, null);
            _fieldlist.Add(GprsAPN);
        }

        /// <summary>
        /// Gets the list of SNMP fields used for communication.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            // Collects, per field in list order, the main SNMP object followed by its Ini and Fac
            // objects when those are not null, giving one flat list.
            List<object> getsnmpfields = new List<object>();
            foreach (SNMPCommandFieldLocal snmpcfield in this.FieldList)
            {
                getsnmpfields.Add(snmpcfield.SNMPObject);
                if (snmpcfield.SNMPObjectIni != null) getsnmpfields.Add(snmpcfield.SNMPObjectIni);
                if (snmpcfield.SNMPObjectFac != null) getsnmpfields.Add(snmpcfield.SNMPObjectFac);
            }
            return getsnmpfields;
        }

        /// <summary>
        /// Synsc
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Each field syncs itself with the same two flags; the block then reports true
            // regardless of how the individual syncs went.
            foreach (SNMPCommandFieldLocal snmpcfield in this.FieldList)
            {
                snmpcfield.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            foreach (SNMPCommandFieldLocal snmpfield in FieldList)
            {
                // Only the main SNMP object of a field with a non-empty ID is returned; superuser
                // and onlyconfig do not change the result here.
                if (snmpfield.FieldObject.ID != string.Empty) ret.Add(snmpfield.SNMPObject);
            }

            return ret;
        }

        public override bool IsParameterMismatch()
        {
            bool ret = false;
            // True as soon as any of the four fields shows text that differs from its MomText, for
            // example a port whose MomText is 5000 while 5001 is displayed; the || chain stops at
            // the first difference.
            ret = this.ModemCallingMode.FieldObject.MomDisplayText != this.ModemCallingMode.FieldObject.MomText ||
                this.GprsIpAddress.FieldObject.MomDisplayText != this.GprsIpAddress.FieldObject.MomText ||
                this.GprsPort.FieldObject.MomDisplayText != this.GprsPort.FieldObject.MomText ||
                this.GprsAPN.FieldObject.MomDisplayText != this.GprsAPN.FieldObject.MomText;

            return ret;
        }
    }    
}
