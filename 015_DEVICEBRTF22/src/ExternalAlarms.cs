using MelveTro;
using CommonHelpers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DEVICE_BRTF22
{
    /// <summary>
    /// A class representing the external alarms of the BRTF22 device.
    /// Derives from DevParamBlock.
    /// </summary>
    public class ExternalAlarms : DevParamBlock
    {
        #region private menbers
        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;
        private SNMPCommandField _faninstalled;
        #endregion 

        #region public members
        /// <summary>
        /// InitFields runs after the base constructor, so every property is set once construction
        /// finishes.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }
        #endregion 

        #region getter / setter
        /// <summary>
        /// SNMPCommandField bject representing the polarity of the external alarm 1.
        /// </summary>
        public SNMPCommandField Ext1Polarity
        {
            get { return _ext1polarity; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the polarity of the external alarm 2.
        /// </summary>
        public SNMPCommandField Ext2Polarity
        {
            get { return _ext2polarity; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the polarity of the external alarm 3.
        /// </summary>
        public SNMPCommandField Ext3Polarity
        {
            get { return _ext3polarity; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the polarity of the external alarm 4.
        /// </summary>
        public SNMPCommandField Ext4Polarity
        {
            get { return _ext4polarity; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the name of the external alarm 1.
        /// </summary>
        public SNMPCommandField Ext1Name
        {
            get { return _ext1name; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the name of the external alarm 2.
        /// </summary>
        public SNMPCommandField Ext2Name
        {
            get { return _ext2name; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the name of the external alarm 3.
        /// </summary>
        public SNMPCommandField Ext3Name
        {
            get { return _ext3name; }
        }

        /// <summary>
        /// SNMPCommandField bject representing the name of the external alarm 4.
        /// </summary>
        public SNMPCommandField Ext4Name
        {
            get { return _ext4name; }
        }

        /// <summary>
        /// This field is in the field list, so it is synced, listed and compared for mismatch like
        /// the alarm fields.
        /// </summary>
        public SNMPCommandField FanInstalled
        {
            get { return _faninstalled; }
        }
        #endregion 

        #region public functions
        /// <summary>
        /// if one of the fields has different state on the device and in pugin, true will returned.
        /// </summary>
        /// <returns></returns>
        public override bool IsParameterMismatch()
        {
            bool _mismatch = false;

            // With no field list the result is false. The loop does not stop at the first
            // mismatch. One field whose reported text differs from its displayed text is enough to
            // return true.
            if (_fieldlist != null)
            {
                foreach (var item in _fieldlist)
                {
                    if (item.FieldObject.MomText != item.FieldObject.MomDisplayText)
                    {
                        _mismatch = true;
                    }
                }
            }
            return _mismatch;
        }
        #endregion 

        #region protected functions
        /// <summary>
        /// Initialize the fields of the ExternalAlarms object.
        /// </summary>
        /// <param name="actparameters"></param>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The list is rebuilt on each call, and the order of the Add calls is the order used
            // by SyncData, GetSNMPFields and GetFieldConfig. Each block builds the display field
            // first because its DisplayName is passed into the SNMP field.
            _fieldlist = new List<SNMPCommandField>();
            MelveTro.SNMPConfig _snmpcfg = null;
            CommandField _cf;
            SNMPChannel.SNMPField _newsnmp = null;

            _snmpcfg = SNMPConfig.GetConfig(actparameters);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.2.1", 2, _snmpcfg, _cf.DisplayName);
            _ext1polarity = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext1Polarity);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.2.2", 2, _snmpcfg, _cf.DisplayName);
            _ext2polarity = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext2Polarity);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.2.3", 2, _snmpcfg, _cf.DisplayName);
            _ext3polarity = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext3Polarity);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.2.4", 2, _snmpcfg, _cf.DisplayName);
            _ext4polarity = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext4Polarity);


            // The name OIDs differ from the polarity OIDs only in the second-to-last number. The
            // last number is the alarm number, 1 to 4.
            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.3.1", 4, _snmpcfg, _cf.DisplayName);
            _ext1name = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext1Name);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.3.2", 4, _snmpcfg, _cf.DisplayName);
            _ext2name = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext2Name);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Name"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.3.3", 4, _snmpcfg, _cf.DisplayName);
            _ext3name = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext3Name);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Name"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.15.10.10.11.6.1.3.4", 4, _snmpcfg, _cf.DisplayName);
            _ext4name = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(Ext4Name);

            _cf = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters);
            _newsnmp = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", 2, _snmpcfg, _cf.DisplayName);
            _faninstalled = new SNMPCommandField(_cf, _newsnmp);
            _fieldlist.Add(FanInstalled);
        }

        /// <summary>
        /// Get the SNMP fields in a list
        /// </summary>
        /// <returns>SNMP fields</returns>
        public override List<object> GetSNMPFields()
        {
            // Each field contributes its main SNMP object, then its Ini and Fac objects when they
            // are not null. The list can therefore hold up to three entries per field.
            List<object> _returnlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                _returnlist.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null) _returnlist.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null) _returnlist.Add(item.SNMPObjectFac);
            }
            return _returnlist;
        }
        /// <summary>
        /// Synchronizes the data of the fields with the SNMP object. 
        /// This method overrides the base class implementation.
        /// </summary>
        /// <param name="autorefresh">
        /// Indicates whether to automatically refresh the SNMP values before synchronizing the fields.
        /// Default value is true.
        /// </param>
        /// <returns>Always returns true.</returns>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Fields are synced in list order, and the result is true whatever the individual
            // syncs do.
            foreach (SNMPCommandField item in this.FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        /// <summary>
        /// Refreshes the alarms based on the provided alarm list.
        /// </summary>
        /// <param name="alarmlist">A list of boolean values representing the alarm statuses.</param>
        public override void RefreshAlarms(List<bool> alarmlist)
        {
            // A null list leaves every alarm level as it was. Only the four polarity fields carry
            // an alarm level; the name and fan fields are never marked.
            if (alarmlist != null)
            {
                // Indices 12 to 15 match the EXT1 to EXT4 bit positions in CenterAlarms, so they
                // must move together with those constants. ElementAtOrDefault yields false for a
                // list shorter than 16, which resets the level to none rather than throwing.
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(12) ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(13) ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(14) ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist.ElementAtOrDefault(15) ? 2 : 0);
            }
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> _returnlist = new List<object>();
            foreach (SNMPCommandField item in this.FieldList)
            {
                // Fields whose ID is the empty string are left out of the configuration list.
                if(item.FieldObject.ID != string.Empty)_returnlist.Add(item.SNMPObject);
            }
            return _returnlist;
        }
        #endregion
    }
}
