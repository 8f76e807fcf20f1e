/*
 * Defines a parameter block for four external alarm inputs and a fan-installed flag, each read
 * through an SNMP field. InitFields builds nine SNMPCommandField objects in a fixed order and adds
 * them to _fieldlist. The other overrides then work over FieldList: they hand out the SNMP
 * objects, sync every field, or compare each field's MomText to its MomDisplayText. RefreshAlarms
 * sets alarm levels on the four polarity fields only, taking the flags by position from a list.
 */
using System.Collections.Generic;
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;

namespace DEVICE_BRTM39
{
    public class ExternalAlarms : DevParamBlock
    {
        /// <summary>
        /// Polarity fields for external alarms 1 to 4, read as Integer32; their position in the
        /// RefreshAlarms list follows the number in the name.
        /// </summary>
        private SNMPCommandField _ext1polarity, _ext2polarity, _ext3polarity, _ext4polarity;
        /// <summary>
        /// Name fields for the same four inputs, read as OctetString.
        /// </summary>
        private SNMPCommandField _ext1name, _ext2name, _ext3name, _ext4name;
        private SNMPCommandField _faninstalled;

        /// <summary>
        /// InitFields runs in the constructor, so all nine fields exist once the object is built.
        /// </summary>
        public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters, null)
        {
            InitFields(parameters);
        }

        public SNMPCommandField Ext1Polarity { get { return _ext1polarity; } }
        public SNMPCommandField Ext2Polarity { get { return _ext2polarity; } }
        public SNMPCommandField Ext3Polarity { get { return _ext3polarity; } }
        public SNMPCommandField Ext4Polarity { get { return _ext4polarity; } }

        public SNMPCommandField Ext1Name { get { return _ext1name; } }
        public SNMPCommandField Ext2Name { get { return _ext2name; } }
        public SNMPCommandField Ext3Name { get { return _ext3name; } }
        public SNMPCommandField Ext4Name { get { return _ext4name; } }

        public SNMPCommandField FanInstalled { get { return _faninstalled; } }

        /// <summary>
        /// Scans every field rather than stopping at the first difference; returns false when
        /// _fieldlist is null or when every field's MomText equals its MomDisplayText.
        /// </summary>
        public override bool IsParameterMismatch()
        {
            bool ismismatch = false;
            if(_fieldlist != null)
            {
                foreach(SNMPCommandField singlefield in _fieldlist)
                {
                    if(singlefield.FieldObject.MomText != singlefield.FieldObject.MomDisplayText)
                    {
                        ismismatch = true;
                    }
                }
            }
            
            return ismismatch;
        }

        /// <summary>
        /// Each field pairs a CommandField, which carries the display name and the device
        /// parameters, with an SNMPField, which carries the OID, the SNMP type and the shared
        /// SNMPConfig built once from actparameters. Fields are added in the order polarity 1 to 4,
        /// name 1 to 4, then fan installed.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig tmpconfig = null;
            CommandField cfield = null;
            SNMPField tmpfield = null;

            tmpconfig = SNMPConfig.GetConfig(actparameters);

            //(.1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.x)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
            // The last OID component selects the alarm input, 1 to 4, within the polarity column.
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _ext1polarity = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext1Polarity);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _ext2polarity = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext2Polarity);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("External Alarm 3 Polarity"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _ext3polarity = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext3Polarity);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("External Alarm 4 Polarity"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", SnmpType.Integer32, tmpconfig, cfield.DisplayName);
            _ext4polarity = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext4Polarity);

            //(.1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.x)
            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("Ext1Name"), _deviceparameters);
            // The name column uses the same layout, with the input number as the last component.
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", SnmpType.OctetString, tmpconfig, cfield.DisplayName);
            _ext1name = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext1Name);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("Ext2Name"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", SnmpType.OctetString, tmpconfig, cfield.DisplayName);
            _ext2name = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext2Name);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("Ext3Name"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", SnmpType.OctetString, tmpconfig, cfield.DisplayName);
            _ext3name = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext3Name);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("Ext4Name"), _deviceparameters);
            tmpfield = new SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", SnmpType.OctetString, tmpconfig, cfield.DisplayName);
            _ext4name = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(Ext4Name);

            cfield = new CommandField(new CommandFieldConfig().
                SetDisplayName("Fan Installed"), _deviceparameters);
            tmpfield = new SNMPField(".1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", SnmpType.Integer32, tmpconfig, cfield.DisplayName);

            _faninstalled = new SNMPCommandField(cfield, tmpfield);
            _fieldlist.Add(FanInstalled);
        }

        /// <summary>
        /// For each field the main SNMP object comes first, followed by its Ini and Fac objects
        /// when those are not null, so the result can hold up to three entries per field.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> tmplist = new List<object>();
            foreach (SNMPCommandField singlefield in FieldList)
            {
                tmplist.Add(singlefield.SNMPObject);

                if (singlefield.SNMPObjectIni != null)
                {
                    tmplist.Add(singlefield.SNMPObjectIni);
                }
                if (singlefield.SNMPObjectFac != null)
                {
                    tmplist.Add(singlefield.SNMPObjectFac);
                }
            }
            return tmplist;
        }

        /// <summary>
        /// Passes autorefresh and forcerefresh through to each field's SyncValues and returns true
        /// in every case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField tmp in FieldList)
            {
                tmp.SyncValues(autorefresh, forcerefresh);
            }

            return true;
        }

        /// <summary>
        /// Needs at least four entries: indexes 0 to 3 map to inputs 1 to 4, and a true flag sets
        /// level 2 while false sets 0. Example: the flags false, true, false, false raise only
        /// input 2. A null list leaves all levels as they are; a shorter list throws when indexed.
        /// </summary>
        public override void RefreshAlarms(List<bool> alarmlist)
        {

            if (alarmlist != null)
            {
                Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
                Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
                Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
                Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? 2 : 0);
            }
        }

        /// <summary>
        /// Returns the main SNMP object only for fields whose ID is not empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> singlelist = new List<object>();
            foreach (SNMPCommandField tmp in FieldList)
            {
                if (tmp.FieldObject.ID != string.Empty)
                {
                    singlelist.Add(tmp.SNMPObject);
                }
            }
            return singlelist;
        }
    }

}
