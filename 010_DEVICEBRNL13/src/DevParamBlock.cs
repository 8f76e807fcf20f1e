/*
 * Defines the shared base for device parameter blocks. Each block builds a list of SNMP command
 * fields and answers alarm and mismatch queries over that list. The base constructor only settles
 * the device parameter object and uses a new BRNL13Parameters when none is passed. Derived
 * constructors then call InitFields themselves, so the parameters are in place before any field is
 * built.
 */
namespace DEVICE_BRNL13
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonHelpers;

    public abstract class DevParamBlock : ISNMPBlock
    {
        /// <summary>
        /// Passed to every CommandField a derived block creates, and never null after the base
        /// constructor runs.
        /// </summary>
        protected IParam _deviceparameters;
        private CommandField _blockenabled;
        /// <summary>
        /// Stays null until a derived InitFields assigns it, and the checks below treat null as
        /// having no fields.
        /// </summary>
        protected List<SNMPCommandField> _fieldlist;

        public DevParamBlock(Dictionary<string, string> parameters, IParam deviceparameters = null)
        {
            this._deviceparameters = deviceparameters ?? new BRNL13Parameters();
        }

        public CommandField BlockEnabled
        {
            get
            {
                return this._blockenabled;
            }
        }

        public List<SNMPCommandField> FieldList
        {
            get
            {
                return this._fieldlist;
            }
        }

        protected virtual void InitFields(Dictionary<string, string> actparameters)
        {
        }

        public virtual void ChangeDisplayIndex(int newindex)
        {
        }

        /// <summary>
        /// Returns true when any listed field's FieldObject.IsAlarm is nonzero, and false for a
        /// null or empty list. The loop visits every field without stopping at the first hit, which
        /// does not change the result.
        /// </summary>
        public virtual bool IsBlockError()
        {
            bool isError = false;

            if (this._fieldlist != null)
            {
                foreach (var item in this._fieldlist)
                {
                    if (item.FieldObject.IsAlarm != 0)
                    {
                        isError = true;
                    }
                }
            }

            return isError;
        }

        /// <summary>
        /// Returns true when any listed field's MomText differs from its MomDisplayText, and false
        /// for a null or empty list.
        /// </summary>
        public virtual bool IsParameterMismatch()
        {
            bool isError = false;

            if (this._fieldlist != null)
            {
                foreach (var item in this._fieldlist)
                {
                    if (item.FieldObject.MomText != item.FieldObject.MomDisplayText)
                    {
                        isError = true;
                    }
                }
            }

            return isError;
        }

        public abstract List<SNMPCommandField> GetFields();

        public abstract List<object> GetSNMPFields(bool isFactory = true, bool isIni = true);

        public abstract bool SyncData(bool autorefresh = true, bool forcerefresh = false);

        public abstract List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
