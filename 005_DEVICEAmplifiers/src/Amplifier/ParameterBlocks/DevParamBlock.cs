/*
 * Serves as the abstract base for an amplifier's SNMP parameter blocks: it holds the device
 * parameters and a list of SNMPCommandField entries that derived blocks fill, and answers alarm
 * and mismatch questions by scanning that list. The constructor only stores the device parameters,
 * using a new AmplifierBaseParameters when none are passed, so a derived constructor must set its
 * own state and then call InitFields itself. Each scan treats a null list as having no fields and
 * returns false.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using EllaNix;

namespace DEVICE_Amplifiers.Amplifier.ParameterBlocks
{
    public abstract class DevParamBlock : ISNMPBlock
    {
        protected IParam _deviceparameters;
        private CommandField _blockenabled;
        /// <summary>
        /// Stays null until a derived InitFields assigns it; the scanning methods below check for
        /// that.
        /// </summary>
        protected List<SNMPCommandField> _fieldlist;

        public DevParamBlock(Dictionary<string, string> parameters, IParam deviceparameters = null)
        {
            _deviceparameters = deviceparameters ?? new AmplifierBaseParameters();
        }

        #region Getter
        public CommandField BlockEnabled { get => _blockenabled; }
        public List<SNMPCommandField> FieldList { get => _fieldlist; }
        #endregion

        /// <summary>
        /// Selects which values the mismatch checks compare MomText with: ReadIni uses INITEXT and
        /// DefaultValue, ReadSet uses MomDisplayText and DefaultValue.
        /// </summary>
        public enum CheckMode : int { ReadIni = 0, ReadSet = 1 };

        #region Methoden
        /// <summary>
        /// Empty here; derived blocks override it to build _fieldlist and call it from their own
        /// constructors once their index fields are set.
        /// </summary>
        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {
        }

        /// <summary>
        /// Change the device index of the parameter block after creation. If a slot moves in the device manager to a different position
        /// you need to update the index inside the parameter block to generate correct oid's
        /// </summary>
        /// <param name="newindex"></param>
        public virtual void ChangeDisplayIndex(int newindex)
        {
        }

        /// <summary>
        /// Check if there is an alarm on the field
        /// </summary>
        /// <returns></returns>
        public virtual bool IsBlockError()
        {
            bool error = false;

            if (this._fieldlist != null)
            {
                foreach (var field in this._fieldlist)
                {
                    // The loop does not stop at the first hit, so the result is true if any
                    // field's IsAlarm is non-zero; an empty list gives false.
                    if (field.FieldObject.IsAlarm != 0) error = true;
                }
            }

            return error;
        }

        public virtual bool IsParameterMismatch()
        {
            bool ret = false;
            if (this._fieldlist != null)
            {
                foreach (var field in this._fieldlist)
                {
                    // True when MomText differs from MomDisplayText on at least one field.
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                        ret = true;
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Scans the list it is given rather than _fieldlist; its ReadIni rule matches
        /// IsParameterMismatch(CheckMode), but its ReadSet rule does not require INITEXT to differ
        /// from DefaultValue.
        /// </summary>
        protected bool ValidatParameters(List<SNMPCommandField> toValidate, CheckMode checkMode)
        {
            bool ret = false;            

            if (toValidate != null)
            {
                foreach (var field in toValidate)
                {
                    switch (checkMode)
                    {
                        case CheckMode.ReadIni:
                            // MomText, INITEXT and DefaultValue must all differ: MomText 5,
                            // INITEXT 3, DefaultValue 0 counts, but if INITEXT and DefaultValue
                            // are both 0 the field never counts, whatever MomText holds.
                            if (field.FieldObject.MomText != field.FieldObject.INITEXT &&
                                field.FieldObject.MomText != field.FieldObject.DefaultValue &&
                                field.FieldObject.INITEXT != field.FieldObject.DefaultValue)
                                ret = true;
                            break;
                        case CheckMode.ReadSet:
                            // Example: MomText 5, MomDisplayText 4, DefaultValue 0 and INITEXT 3
                            // counts; if INITEXT equals MomDisplayText the field is skipped.
                            if (field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                                field.FieldObject.MomText != field.FieldObject.DefaultValue && 
                                field.FieldObject.INITEXT != field.FieldObject.MomDisplayText)
                                ret = true;
                            break;
                    }
                }
            }
            return ret;

        }

        public virtual bool IsParameterMismatch(CheckMode checkMode)
        {
            bool ret = false;
            if (this._fieldlist != null)
            {
                foreach (var field in this._fieldlist)
                {
                    switch (checkMode)
                    {
                        case CheckMode.ReadIni:
                            if (field.FieldObject.MomText != field.FieldObject.INITEXT &&
                                field.FieldObject.MomText != field.FieldObject.DefaultValue &&
                                field.FieldObject.INITEXT != field.FieldObject.DefaultValue)
                                ret = true;
                            break;
                        case CheckMode.ReadSet:
                            // Adds a fourth condition to the ReadSet rule in ValidatParameters, so
                            // a field whose INITEXT equals DefaultValue is never reported here.
                            if (field.FieldObject.MomText != field.FieldObject.MomDisplayText &&
                                field.FieldObject.MomText != field.FieldObject.DefaultValue &&
                                field.FieldObject.INITEXT != field.FieldObject.MomDisplayText &&
                                field.FieldObject.INITEXT != field.FieldObject.DefaultValue)
                                ret = true;
                            break;
                    }
                }
            }
            return ret;
        }

        public abstract List<SNMPCommandField> GetFields();

        public abstract List<object> GetSNMPFields();

        public abstract bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        public abstract List<object> GetFieldConfig(bool superuser, bool onlyconfig);
        #endregion
    }
}
