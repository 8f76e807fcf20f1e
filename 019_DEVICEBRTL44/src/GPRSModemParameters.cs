/*
 * Defines a device parameter block of four SNMP-backed GPRS modem settings: calling mode, server
 * IP, server port and APN. The constructor passes the parameters to the base and then calls
 * InitFields. InitFields builds each field by pairing a display CommandField with an SNMPField
 * that holds its object identifier and SNMP type, then appends it to the shared _fieldlist. The
 * other overrides walk that list in insertion order: SyncData refreshes each field, GetSNMPFields
 * and GetFieldConfig collect the SNMP objects for other callers, and IsParameterMismatch compares
 * each field's displayed and current text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelveTro; //SNMPConfig , ConfigCollection
using EllaNix; //EllaNix
using CommonHelpers;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Az adóegység GPRS modem paramétereivel kapcsolatos műveletek.
    /// Generates the blocks of the device, and retreives all 
    /// the properties of the block.
    /// </summary>
    public class GPRSModemParameters : DevParamBlock
    {

        /// <summary>
        /// InitFields also stores each of these fields in _fieldlist; the properties below expose
        /// them one by one, for example to IsParameterMismatch.
        /// </summary>
        private SNMPCommandField _modemCallingMode;
        private SNMPCommandField _gprsIpAddress;
        private SNMPCommandField _gprsPort;
        private SNMPCommandField _gprsAPN;





        public GPRSModemParameters(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // Builds the four fields for this instance; InitFields replaces _fieldlist, so calling
            // it again would discard the earlier field objects.
            this.InitFields(parameters);
        }

        // Properties
        public SNMPCommandField ModemCallingMode { get { return _modemCallingMode; } }
        public SNMPCommandField GprsIpAddress { get { return _gprsIpAddress; } }
        public SNMPCommandField GprsPort { get { return _gprsPort; } }
        public SNMPCommandField GprsAPN { get { return _gprsAPN; } }

        /// <summary>
        /// Megváltoztatja a droplistek displayindexét
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // _fieldlist stays null until InitFields has run, so before then this is a no-op;
            // afterwards every field gets the same display index.
            if (this._fieldlist != null)
            {
                foreach (SNMPCommandField scf in this._fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // A fresh list on each call; the order of the Add calls below is the order in which
            // every other method in the class sees the fields.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig cfg = null;
            CommandField cf = null;
            MelveTro.SNMPChannel.SNMPField sf;


            // One SNMPConfig derived from the parameter dictionary is shared by all four
            // SNMPFields.
            cfg = SNMPConfig.GetConfig(actparameters);

            // Calling mode is an Integer32 object whose value passes through the same
            // enabled/disabled converter both for display and for sending, so both directions use
            // one mapping.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Calling Mode").SetUnit(string.Empty)
                .SetFieldValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                .SetSendValueConverter(CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir.TetraDigitOffAirParameterBase.InEnabledDisabledConverter), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.5.10.0", Lextm.SharpSnmpLib.SnmpType.Integer32, cfg, cf.DisplayName);
            _modemCallingMode = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(ModemCallingMode);

            // Unlike calling mode, the remaining three fields set no value converters; their SNMP
            // types differ: IPAddress here, Integer32 for the port, OctetString for the APN.
            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Server IP").SetUnit(string.Empty), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.10.0", Lextm.SharpSnmpLib.SnmpType.IPAddress, cfg, cf.DisplayName);
            _gprsIpAddress = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(GprsIpAddress);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("Server Port").SetUnit(string.Empty), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, cfg, cf.DisplayName);
            _gprsPort = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(GprsPort);

            cf = new CommandField(new CommandFieldConfig().SetDisplayName("APN").SetUnit(string.Empty), _deviceparameters, "---");
            sf = new MelveTro.SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.10.30.30.0", Lextm.SharpSnmpLib.SnmpType.OctetString, cfg, cf.DisplayName);
            _gprsAPN = new SNMPCommandField(cf, sf, null, null, null, null, null);
            _fieldlist.Add(GprsAPN);



        }

        #region Overide and helper methods

        /// <summary>
        /// Visszadja a blokkhoz tartozó CommandField/SNMPCommandField típusú objektumokat
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {
            // Returns FieldList as it is, with no copy made here, so callers get the same field
            // objects the block syncs.
            return this.FieldList;
        }


        /// <summary>
        /// Visszaadja a blokk SNMPcommandField típusú objektumaiban tárolt SNMPField-eket listában
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {
            // For each field, collects its main SNMPObject followed by the Ini and Fac objects
            // when they are non-null; with four fields the result holds 4 to 12 entries.
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmpfields.Add(scf.SNMPObject);
                // Deviceconfig-al használjuk
                if (scf.SNMPObjectIni != null)
                {
                    snmpfields.Add(scf.SNMPObjectIni);
                }
                // Devicecofig-al használjuk
                if (scf.SNMPObjectFac != null)
                {
                    snmpfields.Add(scf.SNMPObjectFac);
                }
            }

            return snmpfields;
        }
        /// <summary>
        /// Visszaadja a blokk SNMPcommandField típusú objektumaiban tárolt SNMPField-eket listában
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                snmpfields.Add(scf.SNMPObject);
                // Deviceconfig-al használjuk
                if (scf.SNMPObjectIni != null)
                {
                    snmpfields.Add(scf.SNMPObjectIni);
                }
                // Devicecofig-al használjuk
                if (scf.SNMPObjectFac != null)
                {
                    snmpfields.Add(scf.SNMPObjectFac);
                }
            }

            return snmpfields;
        }

        /// <summary>
        /// Paraméter objektum módosult információiból frissíti az SNMP command field-beket.
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Lets each field refresh itself with the same flags and reports success in every
            // case; no per-field result is checked.
            foreach (SNMPCommandField scf in this.FieldList)
            {
                scf.SyncValues(autorefresh, forcerefresh);
            }
            return true;

        }

        /// <summary>
        /// A frontendhez szükséges felépítését adja vissza a blokknak. Alap kiíratja mindegyiket sorban egy gridben.
        /// </summary>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();
            foreach (SNMPCommandField scf in this.FieldList)
            {
                // Only fields with a non-empty ID reach the returned list, and only their main
                // SNMPObject is added, never the Ini or Fac objects.
                if (scf.FieldObject.ID != string.Empty)
                {
                    ret.Add(scf.SNMPObject);
                }
            }
            return ret;
        }

        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // Adds no handling of its own; alarms are processed entirely by the base
            // implementation.
            base.RefreshAlarms(alarmlist);
        }


        /// <summary>
        /// Megvizsgálja az eszközről leolvasott távoli paraméterek és a beállított értékek eltérésének meglétét
        /// </summary>
        public override bool IsParameterMismatch()
        {

            // True as soon as any of the four fields shows display text that differs from its
            // MomText; the || chain stops at the first difference, so a changed calling mode skips
            // the other three checks.
            return this.ModemCallingMode.FieldObject.MomDisplayText != this.ModemCallingMode.FieldObject.MomText ||
                this.GprsIpAddress.FieldObject.MomDisplayText != this.GprsIpAddress.FieldObject.MomText ||
                this.GprsPort.FieldObject.MomDisplayText != this.GprsPort.FieldObject.MomText ||
                this.GprsAPN.FieldObject.MomDisplayText != this.GprsAPN.FieldObject.MomText;
        }
        #endregion
    }
}
