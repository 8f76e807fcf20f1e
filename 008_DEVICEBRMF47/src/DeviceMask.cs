/*
 * Builds the data behind one device's alarm log: ErrorEntry binds eight SNMP object identifiers to
 * display-named command fields for one log record, and ErrorItem is a view-side record whose
 * setters raise property-change notifications. The three-argument ErrorItem constructor fills nine
 * alarm lists and eight value lists by calling FillAlarmMask; each list pairs a label from
 * ErrorItemNames with a number. FetchEventArgs carries a list of ErrorEntry objects together with
 * the DateTime it was created with. The parameterless ErrorItem constructor leaves every list and
 * the ID, Type and Timestamp fields null, so a caller using it must assign them through the
 * properties.
 */
using System;
using System.Collections.Generic;
using EllaNix;
using CommonHelpers;
using System.Windows.Controls;
using System.ComponentModel;
using MelveTro;
using System.ComponentModel.Design;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using System.Windows;

namespace DEVICE_BRMF47
{
    /// <summary>
    /// Groups the SNMP-backed fields that make up one alarm-log record; every field is built once
    /// in the constructor and only this class or a subclass can replace it afterwards.
    /// </summary>
    public class ErrorEntry
    {
        /// <summary>
        /// Parameter order is not the order in which fields are built or declared: recordIDOid
        /// comes sixth, between alarmValue2Oid and alarmValue3Oid, so callers passing OIDs by
        /// position must follow this signature. actParameters is passed straight to
        /// SNMPConfig.GetConfig.
        /// </summary>
        public ErrorEntry(string dataIndexOid, string timeStampOid, string typeOid, string alarmValue1Oid, string alarmValue2Oid, string recordIDOid, string alarmValue3Oid, string alarmValue4Oid, Dictionary<string, string> actParameters)
        {

            // One configuration object is created here and handed to all eight SNMPField
            // instances, so every field of the entry uses the same SNMP settings.
            SNMPConfig snmpConfig = SNMPConfig.GetConfig(actParameters);
            // The two locals are reused for each field; each pair is wrapped in a new
            // SNMPCommandField before the locals are overwritten, so reuse does not alias fields.
            CommandField commandField;
            SNMPField snmpField;

            // Every command field gets the same null second argument and "---" third argument;
            // only the display name differs.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Data Index"), null, "---");
            // The command field's DisplayName is passed as the SNMPField's last argument, so both
            // halves of each pair carry the same label. The data index is the only field read as
            // Integer32.
            snmpField = new SNMPField(dataIndexOid, SnmpType.Integer32, snmpConfig, commandField.DisplayName);
            this.DataIndex = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Timestamp"), null, "---");
            // The timestamp is the only field read as OctetString; the remaining six fields all
            // use Gauge32.
            snmpField = new SNMPField(timeStampOid, SnmpType.OctetString, snmpConfig, commandField.DisplayName);
            this.TimeStamp = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Type"), null, "---");
            snmpField = new SNMPField(typeOid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.Type = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 1"), null, "---");
            snmpField = new SNMPField(alarmValue1Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue1 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 2"), null, "---");
            snmpField = new SNMPField(alarmValue2Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue2 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 3"), null, "---");
            snmpField = new SNMPField(alarmValue3Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue3 = new SNMPCommandField(commandField, snmpField);

            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Alarm Value 4"), null, "---");
            snmpField = new SNMPField(alarmValue4Oid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.AlarmValue4 = new SNMPCommandField(commandField, snmpField);

            // Record ID is built last although its OID arrives sixth in the parameter list.
            commandField = new CommandField(new CommandFieldConfig().SetDisplayName("Record ID"), null, "---");
            snmpField = new SNMPField(recordIDOid, SnmpType.Gauge32, snmpConfig, commandField.DisplayName);
            this.RecordID = new SNMPCommandField(commandField, snmpField);

        }
        /// <summary>
        /// Property order here differs from both the constructor parameters and the build order;
        /// all eight are assigned in the constructor.
        /// </summary>
        public SNMPCommandField DataIndex { get; protected set; }
        public SNMPCommandField RecordID { get; protected set; }
        public SNMPCommandField Type { get; protected set; }
        public SNMPCommandField TimeStamp { get; protected set; }
        public SNMPCommandField AlarmValue1 { get; protected set; }
        public SNMPCommandField AlarmValue2 { get; protected set; }
        public SNMPCommandField AlarmValue3 { get; protected set; }
        public SNMPCommandField AlarmValue4 { get; protected set; }

    }


    /// <summary>
    /// Bindable alarm record: every property setter stores the value and then raises
    /// OnPropertyChanged with the property's name, unconditionally, even when the new value equals
    /// the old one.
    /// </summary>
    public class ErrorItem : NormalNotify
    {
        /// <summary>
        /// Leaves all seventeen lists and ID, Type and Timestamp null; FillAlarmMask is not called
        /// on this path.
        /// </summary>
        public ErrorItem()
        {
        }
        /// <summary>
        /// Writes the backing fields directly, so no property-change notification is raised for id,
        /// type or timestamp during construction.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            // Populates every list field; this must follow the field assignments only by
            // convention, since FillAlarmMask does not read them.
            FillAlarmMask();
        }

        /// <summary>
        /// One alarm list for the master group and one per RF group 1 to 8; each is a fresh
        /// instance per ErrorItem.
        /// </summary>
        private List<AlarmMask.AlarmItem> _masteralarmvalues;
        private List<AlarmMask.AlarmItem> _rf1alarmvalues;
        private List<AlarmMask.AlarmItem> _rf2alarmvalues;
        private List<AlarmMask.AlarmItem> _rf3alarmvalues;
        private List<AlarmMask.AlarmItem> _rf4alarmvalues;
        private List<AlarmMask.AlarmItem> _rf5alarmvalues;
        private List<AlarmMask.AlarmItem> _rf6alarmvalues;
        private List<AlarmMask.AlarmItem> _rf7alarmvalues;
        private List<AlarmMask.AlarmItem> _rf8alarmvalues;

        /// <summary>
        /// Per-RF-group value lists, separate from the alarm lists above; each holds two entries
        /// after FillAlarmMask.
        /// </summary>
        private List<AlarmMask.AlarmItem> _rf1values;
        private List<AlarmMask.AlarmItem> _rf2values;
        private List<AlarmMask.AlarmItem> _rf3values;
        private List<AlarmMask.AlarmItem> _rf4values;
        private List<AlarmMask.AlarmItem> _rf5values;
        private List<AlarmMask.AlarmItem> _rf6values;
        private List<AlarmMask.AlarmItem> _rf7values;
        private List<AlarmMask.AlarmItem> _rf8values;


        /// <summary>
        /// Returns the list by reference; adding to or removing from it raises nothing, because
        /// List&lt;T&gt; has no change notification, so only assigning a new list through the
        /// setter notifies bound views.
        /// </summary>
        public List<AlarmMask.AlarmItem> MasterAlarmValues
        {
            get
            {
                return _masteralarmvalues;
            }
            set
            {
                // Field is replaced before the notification so listeners reading the property in
                // their handler see the new list.
                _masteralarmvalues = value;
                OnPropertyChanged("MasterAlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF1AlarmValues
        {
            get
            {
                return _rf1alarmvalues;
            }
            set
            {
                _rf1alarmvalues = value;
                OnPropertyChanged("RF1AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF2AlarmValues
        {
            get
            {
                return _rf2alarmvalues;
            }
            set
            {
                _rf2alarmvalues = value;
                OnPropertyChanged("RF2AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF3AlarmValues
        {
            get
            {
                return _rf3alarmvalues;
            }
            set
            {
                _rf3alarmvalues = value;
                OnPropertyChanged("RF3AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF4AlarmValues
        {
            get
            {
                return _rf4alarmvalues;
            }
            set
            {
                _rf4alarmvalues = value;
                OnPropertyChanged("RF4AlarmValues");
            }
        }

        public List<AlarmMask.AlarmItem> RF5AlarmValues
        {
            get
            {
                return _rf5alarmvalues;
            }
            set
            {
                _rf5alarmvalues = value;
                OnPropertyChanged("RF5AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF6AlarmValues
        {
            get
            {
                return _rf6alarmvalues;
            }
            set
            {
                _rf6alarmvalues = value;
                OnPropertyChanged("RF6AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF7AlarmValues
        {
            get
            {
                return _rf7alarmvalues;
            }
            set
            {
                _rf7alarmvalues = value;
                OnPropertyChanged("RF7AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF8AlarmValues
        {
            get
            {
                return _rf8alarmvalues;
            }
            set
            {
                _rf8alarmvalues = value;
                OnPropertyChanged("RF8AlarmValues");
            }
        }
        public List<AlarmMask.AlarmItem> RF1Values
        {
            get
            {
                return _rf1values;
            }
            set
            {
                _rf1values = value;
                OnPropertyChanged("RF1Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF2Values
        {
            get
            {
                return _rf2values;
            }
            set
            {
                _rf2values = value;
                OnPropertyChanged("RF2Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF3Values
        {
            get
            {
                return _rf3values;
            }
            set
            {
                _rf3values = value;
                OnPropertyChanged("RF3Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF4Values
        {
            get
            {
                return _rf4values;
            }
            set
            {
                _rf4values = value;
                OnPropertyChanged("RF4Values");
            }
        }

        public List<AlarmMask.AlarmItem> RF5Values
        {
            get
            {
                return _rf5values;
            }
            set
            {
                _rf5values = value;
                OnPropertyChanged("RF5Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF6Values
        {
            get
            {
                return _rf6values;
            }
            set
            {
                _rf6values = value;
                OnPropertyChanged("RF6Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF7Values
        {
            get
            {
                return _rf7values;
            }
            set
            {
                _rf7values = value;
                OnPropertyChanged("RF7Values");
            }
        }
        public List<AlarmMask.AlarmItem> RF8Values
        {
            get
            {
                return _rf8values;
            }
            set
            {
                _rf8values = value;
                OnPropertyChanged("RF8Values");
            }
        }



        /// <summary>
        /// Protected backing field: a subclass writing _id directly bypasses the ID notification.
        /// </summary>
        protected string _id;
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }
        /// <summary>
        /// Same rule as _id: direct writes skip the Timestamp notification.
        /// </summary>
        protected string _timestamp;
        public string Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
                OnPropertyChanged("Timestamp");
            }
        }

        /// <summary>
        /// Same rule as _id: direct writes skip the Type notification.
        /// </summary>
        protected string _type;
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                OnPropertyChanged("Type");
            }
        }



        /// <summary>
        /// Fills all seventeen lists with label/number pairs. The numbers follow a stride of four
        /// per RF group: for group n the four alarm entries use 4(n-1) to 4(n-1)+3 and the two
        /// value entries use 4(n-1) and 4(n-1)+1, e.g. group 3 gives 8, 9, 10, 11 and 8, 9.
        /// </summary>
        private void FillAlarmMask()
        {
            // The master list's numbers are not contiguous: 0 to 3, then 5, 7 and 10, so 4, 6, 8
            // and 9 have no entry; any code matching these numbers must not assume a dense range.
            _masteralarmvalues = new List<AlarmMask.AlarmItem>();
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Ext1, 0));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Ext2, 1));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Ext3, 2));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Ext4, 3));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.SupplyVA, 5));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.SysConf, 7));
            _masteralarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.SupplyVB, 10));

            // Group 1 starts at 0; its alarm labels Temp, LDAlarm, PDAlarm and FRWP repeat in the
            // same order in every group, so the group is identified by which list an entry sits
            // in, not by its label.
            _rf1alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf1alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 0));
            _rf1alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 1));
            _rf1alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 2));
            _rf1alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 3));
            // Value lists reuse the first two numbers of the matching alarm list (here 0 and 1)
            // but live in a separate list, so the same number appears once in each.
            _rf1values = new List<AlarmMask.AlarmItem>();
            _rf1values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 0));
            _rf1values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 1));

            // Group 2 is group 1 shifted by four: alarms 4 to 7, values 4 and 5.
            _rf2alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf2alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 4));
            _rf2alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 5));
            _rf2alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 6));
            _rf2alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 7));
            _rf2values = new List<AlarmMask.AlarmItem>();
            _rf2values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 4));
            _rf2values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 5));

            _rf3alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf3alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 8));
            _rf3alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 9));
            _rf3alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 10));
            _rf3alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 11));
            _rf3values = new List<AlarmMask.AlarmItem>();
            _rf3values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 8));
            _rf3values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 9));

            _rf4alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf4alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 12));
            _rf4alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 13));
            _rf4alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 14));
            _rf4alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 15));
            _rf4values = new List<AlarmMask.AlarmItem>();
            _rf4values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 12));
            _rf4values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 13));

            _rf5alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf5alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 16));
            _rf5alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 17));
            _rf5alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 18));
            _rf5alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 19));
            _rf5values = new List<AlarmMask.AlarmItem>();
            _rf5values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 16));
            _rf5values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 17));

            _rf6alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf6alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 20));
            _rf6alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 21));
            _rf6alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 22));
            _rf6alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 23));
            _rf6values = new List<AlarmMask.AlarmItem>();
            _rf6values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 20));
            _rf6values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 21));

            _rf7alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf7alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 24));
            _rf7alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 25));
            _rf7alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 26));
            _rf7alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 27));
            _rf7values = new List<AlarmMask.AlarmItem>();
            _rf7values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 24));
            _rf7values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 25));

            // Group 8 ends the sequence at 31, the highest number used in any list; its values are
            // 28 and 29.
            _rf8alarmvalues = new List<AlarmMask.AlarmItem>();
            _rf8alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.Temp, 28));
            _rf8alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.LDAlarm, 29));
            _rf8alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.PDAlarm, 30));
            _rf8alarmvalues.Add(new AlarmMask.AlarmItem(ErrorItemNames.FRWP, 31));
            _rf8values = new List<AlarmMask.AlarmItem>();
            _rf8values.Add(new AlarmMask.AlarmItem(ErrorItemNames.Modem, 28));
            _rf8values.Add(new AlarmMask.AlarmItem(ErrorItemNames.AGC, 29));


        }
    }

    /// <summary>
    /// Label strings shared by all ErrorItem instances; the fields are static but not readonly, so
    /// assigning one changes the label used by every ErrorItem whose lists are filled after that
    /// assignment.
    /// </summary>
    public static class ErrorItemNames
    {
        public static string Ext1 = "External Alarm 1";
        public static string Ext2 = "External Alarm 2";
        public static string Ext3 = "External Alarm 3";
        public static string Ext4 = "External Alarm 4";
        public static string SupplyVA = "Supply Voltage A";
        public static string SupplyVB = "Supply Voltage B";
        public static string SysConf = "System Config Error";
        /// <summary>
        /// The five RF labels from Temp to AGC are used in every one of the eight RF groups, while
        /// the first seven are used only in the master list.
        /// </summary>
        public static string Temp = "Temperature";
        public static string LDAlarm = "LD Alarm";
        public static string PDAlarm = "PD Alarm";
        public static string FRWP = "Forward Power";
        public static string Modem = "Optical Modem";
        public static string AGC = "AGC State";
    }

    /// <summary>
    /// Event payload pairing a batch of ErrorEntry objects with a time; both values are fixed at
    /// construction for outside callers because the setters are protected.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the list reference as given, without copying or checking for null, so later
        /// changes to the caller's list show through ErrorEntries.
        /// </summary>
        public FetchEventArgs(List<ErrorEntry> errorEntries, DateTime fetchTime)
        {
            ErrorEntries = errorEntries;
            FetchTime = fetchTime;
        }

        public List<ErrorEntry> ErrorEntries { get; protected set; }
        /// <summary>
        /// Holds whatever DateTime the caller supplied; its kind and time zone are kept as passed.
        /// </summary>
        public DateTime FetchTime { get; protected set; }
    }



}
