using MelveTro;
using EllaNix;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// Basic Class for Parameter Blocks
    /// </summary>
    public class DevParamBlock : ISNMPBlock
    {
        #region fields

        protected IParam _deviceparameters;

        private CommandField _blockenabled = null;
        protected List<SNMPCommandField> _fieldlist;

        #endregion

        #region Construktoren
        /// <summary>
        /// Consturktor if only 2G Parameter are needed
        /// </summary>
        /// <param name="parameters">Actual Parameters</param>
        /// <param name="deviceparameters">Unit Parameter</param>
        public DevParamBlock(Dictionary<string, string> parameters, IParam deviceparameters = null)
        {
            // Falls back to a fresh BRTL44Parameters, so subclasses can pass _deviceparameters on
            // without a null check.
            _deviceparameters = deviceparameters ?? new BRTL44Parameters();

            // Keeps FieldList non-null for blocks that never fill the list themselves.
            if (_fieldlist == null)
                _fieldlist = new List<SNMPCommandField>();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Command Field BlockEnable
        /// </summary>
        public CommandField BlockEnabled
        {
            get { return _blockenabled; }
        }
        /// <summary>
        /// List SNMP Commands
        /// </summary>
        public List<SNMPCommandField> FieldList
        {
            get { return _fieldlist; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Routine for Filling Fields List
        /// </summary>
        /// <param name="actparameters">Actual Parameter List</param>
        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {
            if (_fieldlist == null)
                _fieldlist = new List<SNMPCommandField>();
        }

        /// <summary>
        /// ReDo the Block due to a visibile change of the DisplayIndex
        /// </summary>
        /// <param name="newindex">Value of the new Position</param>
        public virtual void ChangeDisplayIndex(int newindex)
        {
            return;
        }

        /// <summary>
        /// No-op by default. The alarm list is ignored unless a subclass overrides this.
        /// </summary>
        public virtual void RefreshAlarms(List<bool> alarmlist)
        {
            return;
        }

        /// <summary>
        /// True if any field is in a state other than AS_OK. A null or empty list gives false. The
        /// loop does not stop at the first alarm.
        /// </summary>
        public virtual bool IsBlockError()
        {
            bool fail = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    if (field.FieldObject.IsAlarm != UPAlarmState.AS_OK)
                        fail = true;
                }
            }
            return fail;
        }

        /// <summary>
        /// A field counts as mismatched when its current text differs from its display text. Null
        /// or empty list gives false.
        /// </summary>
        public virtual bool IsParameterMismatch()
        {
            bool fail = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                        fail = true;
                }
            }
            return fail;
        }

        public enum CheckMode
        {
            ReadIni,
            ReadSet
        }

        public virtual bool IsParameterMismatch(CheckMode checkMode)
        {
            bool fail = false;
            if (_fieldlist != null)
            {
                foreach (var field in _fieldlist)
                {
                    switch (checkMode)
                    {
                        // Flags a field only when current value, INI value and default all differ.
                        // For example, current "5", INI "3" and default "3" is no mismatch,
                        // because INI equals the default.
                        case CheckMode.ReadIni:
                            {
                                if ((field.FieldObject.MomText != field.FieldObject.INITEXT) && (field.FieldObject.MomText != field.FieldObject.DefaultValue) &&
                                    (field.FieldObject.INITEXT != field.FieldObject.DefaultValue))
                                    fail = true;
                            }
                            break;

                        case CheckMode.ReadSet:

                            {
                                if ((field.FieldObject.MomText != field.FieldObject.MomDisplayText) &&
                                    (field.FieldObject.MomText != field.FieldObject.MomDisplayText) &&
                                    (field.FieldObject.INITEXT != field.FieldObject.MomDisplayText))
                                    fail = true;
                            }
                            break;
                    }

                }
            }
            return fail;
        }

        /// <summary>
        /// extract the fields
        /// </summary>
        /// <returns></returns>
        public virtual List<SNMPCommandField> GetFields()
        {
            return _fieldlist;
        }
        /// <summary>
        /// Extract the SNMP Fields only
        /// </summary>
        /// <returns></returns>
        public virtual List<object> GetSNMPFields()
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Extract the SNMP Fields only
        /// </summary>
        /// <returns></returns>
        public virtual List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// sync all commandfileds
        /// </summary>
        /// <param name="autorefresh"></param>
        /// <param name="forcerefresh"></param>
        /// <returns></returns>
        public virtual bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Get Configuration 
        /// </summary>
        /// <param name="superuser">is Superuser</param>
        /// <param name="onlyconfig">should return only configuration parameter</param>
        /// <returns></returns>
        public virtual List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
