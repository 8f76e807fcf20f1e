/*
 * Models the external alarm inputs of one RF/slave position as a DevParamBlock: four polarity
 * settings, four name settings and a fan-installed flag. Each is an SNMP-backed field with one
 * live object. The constructor stores the position indices and builds the fields in InitFields,
 * and SyncData then pulls their values. RefreshAlarms marks the four polarity fields from entries
 * 25 to 28 of a shared alarm list, the same entries AutoShutdownOptions uses for its Ext. Alarm
 * items. IsBlockError and IsParameterMismatch summarise the visible fields.
 */
using System.Collections.Generic;
using CommonDeviceModules;
using EllaNix;     
using MelveTro; 
using CommonHelpers;

namespace DEVICE_BRDF38
{
    /// <summary>
    /// ExternalAlarms params
    /// </summary>
    public class ExternalAlarms : DevParamBlock

    {
        #region -- Constructor ----------------------------------------------------------

        /// <summary>
        /// Constructor ExternalAlarms
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1) : base(parameters, deviceparameters)
        {
            // Stored before InitFields, since each OID is generated from these indices.
            _rfIndex = rfIndex;
            _slaveIndex = slaveIndex;
            InitFields(parameters);
        }
        #endregion
        #region --- Private Members -----------------------------------------

        private int _rfIndex;
        private int _slaveIndex;

        /// <summary>
        /// Only the polarity fields receive alarm levels, in RefreshAlarms; the name and fan fields
        /// do not.
        /// </summary>
        private SNMPCommandField _ext1polarity;
        private SNMPCommandField _ext2polarity;
        private SNMPCommandField _ext3polarity;
        private SNMPCommandField _ext4polarity;
        private SNMPCommandField _ext1name;
        private SNMPCommandField _ext2name;
        private SNMPCommandField _ext3name;
        private SNMPCommandField _ext4name;
        private SNMPCommandField _faninstalled;

        /// <summary>
        /// Passed with _rfIndex and _slaveIndex to HelperClass.GenerateOid when each field's OID is
        /// built.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.103.4";
        #endregion

        #region --- Public Properties ---------------------------------------

        public SNMPCommandField Ext1Polarity
        {
            get { return _ext1polarity; }
        }

        public SNMPCommandField Ext2Polarity
        {
            get { return _ext2polarity; }
        }

        public SNMPCommandField Ext3Polarity
        {
            get { return _ext3polarity; }
        }

        public SNMPCommandField Ext4Polarity
        {
            get { return _ext4polarity; }
        }

        public SNMPCommandField Ext1Name
        {
            get { return _ext1name; }
        }

        public SNMPCommandField Ext2Name
        {
            get { return _ext2name; }
        }

        public SNMPCommandField Ext3Name
        {
            get { return _ext3name; }
        }

        public SNMPCommandField Ext4Name
        {
            get { return _ext4name; }
        }

        public SNMPCommandField FanInstalled
        {
            get { return _faninstalled; }
        }

        #endregion

        #region --- Public methods ------------------------------------------

        /// <summary>
        /// True when any visible field's alarm state is anything but inactive. Hidden fields are
        /// ignored, and a null _fieldlist gives false. Since RefreshAlarms sets levels only on the
        /// polarity fields, those are the ones this block updates.
        /// </summary>
        public override bool IsBlockError()
        {
            bool result = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.IsAlarm != AlarmState.inactive && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule as in AutoShutdownOptions: a visible field whose MomText differs from its
        /// MomDisplayText marks a mismatch, and a null _fieldlist gives false.
        /// </summary>
        public bool IsParameterMismatch()
        {
            bool result = false;

            if (_fieldlist != null)
            {
                foreach (SNMPCommandField field in _fieldlist)
                {
                    if (field.FieldObject.MomText != field.FieldObject.MomDisplayText && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        #endregion

        #region --- ProtectedMethods ---------------------------------------

        /// <summary>
        /// Builds the nine fields in one repeated pattern. Each gets a CommandField with its
        /// display name and the shared _deviceparameters, then an SNMP object on its generated OID;
        /// the pair is wrapped in an SNMPCommandField and added to _fieldlist. Unlike
        /// AutoShutdownOptions, no ini or factory objects are created here.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {

            // A fresh list replaces any earlier one, so calling this again rebuilds the block
            // rather than adding to it.
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig cfgSNMP = null;
            CommandField deviceinfo = null;
            SNMPChannel.SNMPField SNMPField = null;
            string ioid = string.Empty;
            string rfinst = string.Empty;


            // One SNMP configuration from the incoming parameters serves every field.
            cfgSNMP = SNMPConfig.GetConfig(actparameters);

            
            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 1 Polarity")
               , _deviceparameters, "---")
            {
            };
           
            // The four polarity OIDs differ only in their last arc, 1 to 4, one per external
            // input; the name fields below follow the same pattern in their own column.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.2.1", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            // The field keeps the CommandField for display and the SNMP object for transfer; the
            // property getter below returns this same instance.
            _ext1polarity = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext1Polarity); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 2 Polarity")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.2.2", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext2polarity = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext2Polarity); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 3 Polarity")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.2.3", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext3polarity = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext3Polarity); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 4 Polarity")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.2.4", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext4polarity = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext4Polarity); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 1 Name")
               , _deviceparameters, "---")
            {
            };
           
            // Name fields pass 4 as the second SNMP argument, while the polarity and fan fields
            // pass 2.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.3.1", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext1name = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext1Name); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 2 Name")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.3.2", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext2name = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext2Name); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 3 Name")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.3.3", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext3name = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext3Name); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("External Alarm 4 Name")
               , _deviceparameters, "---")
            {
            };
           
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.11.6.1.3.4", _oidPreTag, _rfIndex, _slaveIndex),
            4,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _ext4name = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(Ext4Name); 

            deviceinfo = new CommandField(new CommandFieldConfig()
               .SetDisplayName("Fan Installed")
               , _deviceparameters, "---")
            {
            };
           
            // A single fan flag for the block, not one per input, so its OID carries no input
            // number.
            SNMPField = new SNMPChannel.SNMPField(
            ioid = HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.3.40.0", _oidPreTag, _rfIndex, _slaveIndex),
            2,
            cfgSNMP
            , deviceinfo.DisplayName                   // Decription
            );

            _faninstalled = new SNMPCommandField(deviceinfo, SNMPField); 
            _fieldlist.Add(FanInstalled); 




        }

        /// <summary>
        /// Lists each field's live object, plus its ini and factory objects where present, in
        /// FieldList order.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (var item in FieldList)
            {
                list.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                    list.Add(item.SNMPObjectIni);
                if (item.SNMPObjectFac != null)
                    list.Add(item.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Sync fields with Device(RF)
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {

            // Each field syncs with the caller's flags, and true is returned without checking
            // them.
            foreach (var parameter in FieldList)
            {
                parameter.SyncValues(autorefresh, forcerefresh);
            };

            return true;
        }

        /// <summary>
        /// Maps alarm entries 25, 26, 27 and 28 to the four polarity fields in order: a true entry
        /// sets the alarm level and false sets inactive. A null list is skipped, but a non-null
        /// list needs at least 29 entries or indexing throws. The name and fan fields keep whatever
        /// level they had.
        /// </summary>
        public void RefreshAlarms(List<bool> alarmlist)
        {
            if (alarmlist != null)
            {

                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[25] == true ? (int)AlarmState.alarm : (int)AlarmState.inactive);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[26] == true ? (int)AlarmState.alarm : (int)AlarmState.inactive);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[27] == true ? (int)AlarmState.alarm : (int)AlarmState.inactive);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[28] == true ? (int)AlarmState.alarm : (int)AlarmState.inactive);

            }
        }

        /// <summary>
        /// Both arguments are ignored; every field's live object is returned in list order, the fan
        /// flag included.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> list = new List<object>();
            foreach (var item in FieldList)
            {
                list.Add(item.SNMPObject);
            }

            return list;
        }





        #endregion
    }
}
