/*
 * Represents one RF uplink parameter block with two settings, gain and optical modem, each mapped
 * to a live, an initial and a factory SNMP object. The constructor stores the RF index before
 * InitFields runs, so every OID built there is tied to that index through the shared prefix.
 * InitFields fills the field list in a fixed order, gain then optical modem, and the listing, sync
 * and display methods all walk that list. Mismatch checks compare only the gain field's texts, and
 * the AGC state decides whether gain can be edited.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using CommonDeviceModules;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRMF38.BRMF38.RFModule.ParameterBlocks
{
    public class RFUplink : DevParamBlock
    {
        #region private fields
        /// <summary>
        /// Index of the RF path; it is -1 until the constructor sets it, and it is passed to every
        /// OID generation in InitFields.
        /// </summary>
        protected int _rfIndex = -1;
        private SNMPCommandField _gain;
        private SNMPCommandField _opticalModem;

        /// <summary>
        /// Prefix handed to HelperClass.GenerateOid with the RF index for every field OID; each
        /// template OID below starts with this same prefix.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";

        #endregion

        #region constructors
        public RFUplink(Dictionary<string, string> parameters, int rfIndex, IParam deviceparameters = null)
                           : base(parameters, deviceparameters)
        {
            // Must be assigned before InitFields, which reads it when building OIDs; swapping
            // these two lines would build every field with index -1.
            this._rfIndex = rfIndex;
            this.InitFields(parameters);
        }

        #endregion

        #region public members

        public SNMPCommandField Gain { get { return this._gain; } }
        public SNMPCommandField OpticalModem { get { return this._opticalModem; } }
        

        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {
                int alarmcount = alarmlist.Count;
            }
        }

        
        /// <summary>
        /// Change the displayindex of the fieldlist
        /// </summary>
        /// <param name="newindex"></param>
        public override void ChangeDisplayIndex(int newindex)
        {
            // Does nothing before the field list exists; afterwards both fields receive the same
            // display index.
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField f in _fieldlist)
                {
                    f.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public void SetAGCState(bool isAGCOn)
        {
            // Gain stays editable only while AGC is off, so SetAGCState(true) disables the gain
            // control.
            this.Gain.FieldObject.IsEnabled = !isAGCOn;
        }
        #endregion

        #region protected members
        /// <summary>
        /// initialize the fields of the netblock
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The list is recreated on each call, so a repeated InitFields replaces the field list
            // instead of appending to it.
            this._fieldlist = new List<SNMPCommandField>();
            SNMPConfig snmpconfig = null;

            CommandField fieldobject = null;
            SNMPChannel.SNMPField field = null;
            SNMPChannel.SNMPField fieldIni = null;
            SNMPChannel.SNMPField fieldFac = null;

            string currentSection = String.Empty;
            string sectionName = String.Empty;

            #region Initialize Configration
            // One SNMP configuration, derived from the constructor parameters, is shared by all
            // six SNMP objects built below.
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            #endregion

            #region Gain
            fieldobject = new CommandField(new CommandFieldConfig()
                                        .SetDisplayName("Gain")
                                        .SetUnit("")
                                        .SetID("GAINUP")
                                        , this._deviceparameters as IParam, "---");
            // Live value object; the ini and factory objects below use sibling template OIDs that
            // differ only in the next-to-last component (.2, .3, .4).
            field = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.4.1.2.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);

            fieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.4.1.3.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);

            fieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.4.1.4.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);


            // Bundles the display object with its live, ini and factory SNMP objects; the three
            // trailing nulls leave the remaining slots empty.
            this._gain = new SNMPCommandField(fieldobject, field, fieldIni, fieldFac, null, null, null);

            this._fieldlist.Add(this.Gain);
            #endregion

            #region Optical Modem
            // New instances are assigned to the reused locals, so the gain field built above keeps
            // its own objects; unlike GAINUP, this field gets no ID.
            fieldobject = new CommandField(new CommandFieldConfig()
                                        .SetDisplayName("Optical Modem")
                                        .SetUnit("")
                                        , this._deviceparameters as IParam, "---");
            field = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.8.1.2.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);

            fieldIni = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.8.1.3.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);

            fieldFac = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.3.8.1.4.1", this._oidPreTag, this._rfIndex)
                                , (byte)2, snmpconfig, fieldobject.DisplayName,
                                -1, 2, 1500);


            this._opticalModem = new SNMPCommandField(fieldobject, field, fieldIni, fieldFac, null, null, null);

            this._fieldlist.Add(this.OpticalModem);
            #endregion

        }
        #endregion

        #region public override methods

        /// <summary>
        /// method for checking if parameter mismatch happened
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            // Only gain is checked, so optical modem differences never count as a mismatch here.
            List<SNMPCommandField> fields = new List<SNMPCommandField>();
            fields.Add(this.Gain);

            foreach (SNMPCommandField f in fields)
            {
                switch (checkMode)
                {
                    // ReadIni compares the current text with the initial value text, and ReadSet
                    // compares it with the displayed text; any other mode compares nothing, and
                    // the method returns false.
                    case CheckMode.ReadIni:
                        if (f.FieldObject.MomText != f.FieldObject.INITEXT)
                            return true;
                        break;
                    case CheckMode.ReadSet:
                        if (f.FieldObject.MomText != f.FieldObject.MomDisplayText)
                            return true;
                        break;
                }
            }

            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        /// <summary>
        /// returns the fieldlist
        /// </summary>
        /// <returns></returns>
        public override List<SNMPCommandField> GetFields()
        {
            return this.FieldList;
        }

        /// <summary>
        /// returns a list of snmp fields
        /// </summary>
        /// <returns></returns>
        public override List<object> GetSNMPFields()
        {

            List<object> result = new List<object>();
            foreach (var field in this.FieldList)
            {
                // Objects are added per field in live, ini, factory order, and absent ini or
                // factory objects are skipped; with both fields fully built this yields six
                // objects.
                result.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    result.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    result.Add(field.SNMPObjectFac);
            }
            return result;
        }

        /// <summary>
        /// sync the data with the fieldlist
        /// </summary>
        /// <returns></returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            bool result = true;
            foreach (SNMPCommandField f in this.FieldList)
            {

                // Field results are not collected, so the method returns true whatever each sync
                // does, unless it throws.
                f.SyncValues(autorefresh, forcerefresh);
            }
            return result;
        }
        /// <summary>
        /// Get the fields for configuration
        /// </summary>
        /// <param name="superuser"></param>
        /// <param name="onlyconfig"></param>
        /// <returns></returns>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            // Both branches add the live objects of gain and optical modem, so the result is the
            // same two objects for any flag values; superuser is not read.
            if (onlyconfig)
            {
                result.Add(Gain.SNMPObject);
                result.Add(OpticalModem.SNMPObject);
            }
            else
            {
                result.Add(Gain.SNMPObject);
                result.Add(OpticalModem.SNMPObject);
                
            }
            return result;
        }

        #endregion
    }
}
