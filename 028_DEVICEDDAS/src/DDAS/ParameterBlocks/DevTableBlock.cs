/*
 * Provides the base SNMP parameter block. The constructor picks the device parameters and then
 * calls the virtual InitFields, which subclasses override to fill _fieldlist. IsBlockError and
 * IsParameterMismatch summarise that list. The sync and field-export methods return empty or false
 * defaults until a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DEVICE_DDAS.DDAS.ParameterBlocks
{
    class DevTableBlock : ISNMPBlock
    {
        protected List<SNMPCommandField> _fieldlist;
        protected IParam _deviceparameters;
        private CommonHelpers.CommandField _blockenabled;

        public DevTableBlock(Dictionary<String, String> parameters, IParam deviceparameters = null)
        {
            // A null argument gets a new DDASParameters, so _deviceparameters is set before
            // InitFields runs.
            _deviceparameters = (deviceparameters != null) ? deviceparameters : new DDASParameters();
            // Because this call runs from the base constructor, an override runs before the
            // subclass's own constructor body. _fieldlist stays null unless InitFields sets it.
            InitFields(parameters);
        }
        public CommonHelpers.CommandField BlockEnabled { get { return _blockenabled; } }
        public List<SNMPCommandField> FieldList { get { return _fieldlist; } }

        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {

        }
        public virtual void ChangeDisplayIndex(int newindex)
        {

        }
        /// <summary>
        /// Returns true if any field has a nonzero IsAlarm, and false for a null or empty list. The
        /// loop checks every field rather than stopping at the first hit.
        /// </summary>
        public virtual Boolean IsBlockError()
        {
            Boolean isblockerror = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.IsAlarm != 0)
                        isblockerror = true;
                }
            }

            return isblockerror;
        }
        /// <summary>
        /// Returns true when any field's MomText differs (by !=) from its MomDisplayText, and false
        /// for a null or empty list.
        /// </summary>
        public virtual Boolean IsParameterMismatch()
        {
            Boolean summary = false;
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText)
                        summary = true;
                }
            }
            return summary;
        }

        public virtual List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public virtual List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            return new List<object>();
        }

        public virtual bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            return false;
        }

        public virtual List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
    }
}
