/*
 * Defines the common shape of a device parameter block: a list of SNMPCommandField entries plus
 * checks that run over the whole block. Each subclass fills the list in its own InitFields, called
 * from its own constructor. This base constructor only stores the parameter object and leaves
 * _fieldlist null, so IsBlockError and IsParameterMismatch return false until InitFields has run.
 */
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public abstract class DevParamBlock : ISNMPBlock
    {
        #region Enumarations
        public enum CheckMode { ReadIni, ReadSet }
        #endregion

        #region Fields
        protected IParam _deviceparameters;
        private CommandField _blockenabled;
        protected List<SNMPCommandField> _fieldlist;
        #endregion

        #region Constructors
        public DevParamBlock(Dictionary<string, string> parameters, IParam deviceparameters = null)
        {
            // The parameters dictionary is not read here. When no IParam is passed, each block
            // gets its own new BRMF47Parameters.
            this._deviceparameters = deviceparameters ?? new BRMF47Parameters();
        }
        #endregion

        #region Properties
        public CommandField BlockEnabled { get { return _blockenabled; } }
        public List<SNMPCommandField> FieldList { get { return _fieldlist; } }
        #endregion

        #region Public and private methods
        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {
        }
        public virtual void ChangeDisplayIndex(int newindex)
        {
        }
        /// <summary>
        /// Returns true if at least one field reports a nonzero IsAlarm. The loop does not stop at
        /// the first hit, so every field is always visited.
        /// </summary>
        public virtual bool IsBlockError()
        {
            bool iserr = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.IsAlarm != 0)
                    {
                        iserr = true;
                    }
                }
            }
            return iserr;
        }
        public virtual bool IsParameterMismatch()
        {
            bool ismismatch = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                    {
                        ismismatch = true;
                    }
                }
            }
            return ismismatch;
        }
        public abstract List<SNMPCommandField> GetFields();
        public abstract List<object> GetSNMPFields();
        public abstract bool SyncData(bool autorefresh = true, bool forcerefresh = false);
        public abstract List<object> GetFieldConfig(bool superuser, bool onlyconfig);
        #endregion
    }
}
