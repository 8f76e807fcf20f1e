/*
 * Gives two views of a device alarm record. ErrorEntry turns seven OIDs given by the caller into
 * SNMP command fields that share one configuration built from the parameters. ErrorItem is a
 * change-notifying item that carries an ID, a type and a timestamp as text, plus lists naming each
 * alarm bit: general, band 1, band 2, and monitor bits taken from ErrorItemNames. Its
 * three-argument constructor builds those lists; the parameterless one leaves them null until they
 * are set.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRDF38
{

    /// <summary>
    /// Each property pairs a display CommandField with the SNMPField that reads its OID; only this
    /// class or a subclass can replace them.
    /// </summary>
    public class ErrorEntry
    {
        /// <summary>
        /// The OIDs are positional, and recordIDOid comes fifth, between alarmValue2Oid and
        /// alarmValue3Oid. Callers must keep this order or the properties read each other's OIDs.
        /// </summary>
        public ErrorEntry(string timeStampOid, string typeOid, string alarmValue1Oid, string alarmValue2Oid, string recordIDOid, string alarmValue3Oid, string alarmValue4Oid, Dictionary<string, string> actParameters)
        {
            // One SNMP configuration, built from actParameters, is shared by all seven fields.
            SNMPConfig snmpconfig = null;
            CommandField field = null;
            SNMPChannel.SNMPField commandfield = null;
            //set up snmp driver
            snmpconfig = SNMPConfig.GetConfig(actParameters);

            // These CommandFields get null where the settings block passes its device parameters.
            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Timestamp"), null, "---");
            // Only the timestamp is read as an OctetString; the type, the alarm values and the
            // record ID are read as unsigned 32-bit Gauge32 values.
            commandfield = new SNMPChannel.SNMPField(timeStampOid, (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, field.DisplayName);
            TimeStamp = new SNMPCommandField(field, commandfield);


            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Type"), null, "---");
            commandfield = new SNMPChannel.SNMPField(typeOid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            Type = new SNMPCommandField(field, commandfield);

            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Alarm Value 1"), null, "---");
            commandfield = new SNMPChannel.SNMPField(alarmValue1Oid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            AlarmValue1 = new SNMPCommandField(field, commandfield);

            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Alarm Value 2"), null, "---");
            commandfield = new SNMPChannel.SNMPField(alarmValue2Oid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            AlarmValue2 = new SNMPCommandField(field, commandfield);

            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Alarm Value 3"), null, "---");
            commandfield = new SNMPChannel.SNMPField(alarmValue3Oid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            AlarmValue3 = new SNMPCommandField(field, commandfield);

            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Alarm Value 4"), null, "---");
            commandfield = new SNMPChannel.SNMPField(alarmValue4Oid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            AlarmValue4 = new SNMPCommandField(field, commandfield);

            field = new CommandField(new CommandFieldConfig()
                .SetDisplayName("Record ID"), null, "---");
            commandfield = new SNMPChannel.SNMPField(recordIDOid, (byte)Lextm.SharpSnmpLib.SnmpType.Gauge32, snmpconfig, field.DisplayName);
            RecordID = new SNMPCommandField(field, commandfield);

        }
        public SNMPCommandField RecordID { get; protected set; }

        public SNMPCommandField Type { get; protected set; }

        public SNMPCommandField TimeStamp { get; protected set; }

        public SNMPCommandField AlarmValue1 { get; protected set; }

        public SNMPCommandField AlarmValue2 { get; protected set; }

        public SNMPCommandField AlarmValue3 { get; protected set; }

        public SNMPCommandField AlarmValue4 { get; protected set; }

    }

    /// <summary>
    /// Inherits OnPropertyChanged from NormalNotify, which every property setter below calls.
    /// </summary>
    public class ErrorItem : NormalNotify
    {
        #region private members
        protected string _id;
        protected string _timestamp;
        protected string _type;
        private List<AlarmMask.AlarmItem> _monitorValues;
        private List<AlarmMask.AlarmItem> _alarmvalues;
        private List<AlarmMask.AlarmItem> _band1values;
        private List<AlarmMask.AlarmItem> _band2values;

        #endregion

        /// <summary>
        /// Leaves the ID, type, timestamp and all four lists null; they must then be filled through
        /// the properties.
        /// </summary>
        public ErrorItem()
        {
        }

        /// <summary>
        /// Writes the three backing fields directly, so no change notification fires. It then
        /// builds the alarm lists and the monitor list, and neither step reads the other's result.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            FillAlarmMask();
            _monitorValues = CreateDeviceMonitorList();
        }


        #region public members

        public string ID
        {
            get { return _id; }
            // Every setter stores the value and raises OnPropertyChanged with the property's own
            // name.
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }

        public string Timestamp
        {
            get { return _timestamp; }
            set
            {
                _timestamp = value;
                OnPropertyChanged("Timestamp");
            }
        }

        public string Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnPropertyChanged("Type");
            }
        }

        public List<AlarmMask.AlarmItem> MonitorValues
        {
            get { return _monitorValues; }
            // Only replacing the whole list raises a notification; adding to or removing from the
            // existing list does not pass through this setter.
            set
            {
                _monitorValues = value;
                OnPropertyChanged("MonitorValues");
            }
        }

        public List<AlarmMask.AlarmItem> AlarmValues
        {
            get { return _alarmvalues; }
            set
            {
                _alarmvalues = value;
                OnPropertyChanged("AlarmValues");
            }
        }

        public List<AlarmMask.AlarmItem> Band1Values
        {
            get { return _band1values; }
            set
            {
                _band1values = value;
                OnPropertyChanged("Band1Values");
            }
        }
        public List<AlarmMask.AlarmItem> Band2Values
        {
            get { return _band2values; }
            set
            {
                _band2values = value;
                OnPropertyChanged("Band2Values");
            }
        }
        #endregion

        /// <summary>
        /// Spreads bit indices 0 to 30 over three lists so that each index appears in exactly one.
        /// Band 1 gets 0 to 8 and 10, band 2 gets 11 to 19 and 21, and the general list gets 9, 20
        /// and 22 to 30. Both band blocks follow the same layout of nine band bits, a supply bit
        /// and a temperature bit, so each band 2 index is the matching band 1 index plus 11.
        /// </summary>
        private void FillAlarmMask()
        {

            // Creates all three lists anew, so earlier contents would be dropped rather than
            // appended to.
            _alarmvalues = new List<AlarmMask.AlarmItem>();
            _band1values = new List<AlarmMask.AlarmItem>();
            _band2values = new List<AlarmMask.AlarmItem>();


            /* OPTI BRDF */
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Uplink Momentary Overdrive", 0));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Uplink Overdrive (over 30 min)", 1));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Uplink Module Current", 2));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Downlink Momentary Overdrive", 3));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Downlink Overdrive (over 30 min)", 4));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Downlink Overpower", 5));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Downlink Low Power", 6));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Return Loss", 7));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 PAM Error", 8));

            // The supply voltage bit of each band goes to the general list, even though its index
            // lies inside that band's range.
            _alarmvalues.Add(new AlarmMask.AlarmItem("Supply Voltage", 9));
            _band1values.Add(new AlarmMask.AlarmItem("Band 1 Module Temperature", 10));

            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Uplink Momentary Overdrive", 11));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Uplink Overdrive (over 30 min)", 12));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Uplink Module Current", 13));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Downlink Momentary Overdrive", 14));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Downlink Overdrive (over 30 min)", 15));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Downlink Overpower", 16));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Downlink Low Power", 17));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Return Loss", 18));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 PAM Error", 19));

            _alarmvalues.Add(new AlarmMask.AlarmItem("Supply Voltage(B)", 20));
            _band2values.Add(new AlarmMask.AlarmItem("Band 2 Module Temperature", 21));

            /* whole device - */
            _alarmvalues.Add(new AlarmMask.AlarmItem("Center Supply Voltage", 22));
            // Together with index 22 above, indices 23 to 30 are device-wide alarms that belong to
            // neither band.
            _alarmvalues.Add(new AlarmMask.AlarmItem("Fan Error", 23));
            _alarmvalues.Add(new AlarmMask.AlarmItem("Tamper", 24));
            _alarmvalues.Add(new AlarmMask.AlarmItem("External Alarm 1", 25));
            _alarmvalues.Add(new AlarmMask.AlarmItem("External Alarm 2", 26));
            _alarmvalues.Add(new AlarmMask.AlarmItem("External Alarm 3", 27));
            _alarmvalues.Add(new AlarmMask.AlarmItem("External Alarm 4", 28));
            _alarmvalues.Add(new AlarmMask.AlarmItem("LD Alarm", 29));
            _alarmvalues.Add(new AlarmMask.AlarmItem("PD Alarm", 30));
        }


        /// <summary>
        /// Copies a descriptor's BitName and BitIndex into an AlarmItem, the same constructor the
        /// hand-written alarm items use.
        /// </summary>
        protected AlarmMask.AlarmItem CreateItem(ErrorItemNames.BitDescriptor bitDescriptor)
        {
            return new AlarmMask.AlarmItem(bitDescriptor.BitName, bitDescriptor.BitIndex);
        }


        /// <summary>
        /// Returns a new list of eleven items on each call, in this listed order, with the mute or
        /// auto-shutdown bit placed among the band 1 entries; names and indices come from
        /// ErrorItemNames.
        /// </summary>
        protected List<AlarmMask.AlarmItem> CreateDeviceMonitorList()
        {
            /* OPTI BRDF */
            return new List<AlarmMask.AlarmItem>()
            {
                CreateItem(ErrorItemNames.BitBand1UplinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitBand1DownlinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitBand1DownlinkPAMStateMom),
                CreateItem(ErrorItemNames.BitMuteEnable_AutoShutdown),
                CreateItem(ErrorItemNames.BitBand1DownlinkAdaptiveGainStateMom),
                CreateItem(ErrorItemNames.BitBand1UplinkMuteStateMom),
                CreateItem(ErrorItemNames.BitBand2UplinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitBand2DownlinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitBand2DownlinkPAMStateMom),
                CreateItem(ErrorItemNames.BitBand2DownlinkAdaptiveGainStateMom),
                CreateItem(ErrorItemNames.BitBand2UplinkMuteStateMom)
            };
        }
    }
}
