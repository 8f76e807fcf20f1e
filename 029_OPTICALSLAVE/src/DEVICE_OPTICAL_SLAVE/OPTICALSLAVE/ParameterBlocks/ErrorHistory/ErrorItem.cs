/*
 * Holds one error-history entry: its ID, type and timestamp strings plus three lists of AlarmItem
 * entries built from the bit descriptors in ErrorItemNames. The three-argument constructor stores
 * the strings and then builds the lists once. FillAlarmMask splits the descriptors between an
 * alarm list and a link list, and CreateDeviceMonitorList builds the monitor list. Each entry
 * comes from CreateItem, which copies a descriptor's name and index into a new AlarmItem. Every
 * property setter raises a change notification through the NormalNotify base, so bound views see
 * replaced values.
 */
using System;
using System.Collections.Generic;
using static CommonDeviceModules.AlarmMask;
using CommonDeviceModules.ErrorLog;
using CommonDeviceModules.Views;
using CommonHelpers;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE.ParameterBlocks.ErrorHistory
{
    public class ErrorItem : NormalNotify, IErrorItem
    {
        protected string _id;
        protected string _timestamp;
        protected string _type;
        private List<AlarmItem> _monitorValues;
        private List<AlarmItem> _alarmvalues;
        private List<AlarmItem> _linkValues;

        /// <summary>
        /// Leaves every field null, so the three lists stay null until they are assigned through
        /// their properties; code that reads MonitorValues, AlarmValues or LinkValues on an item
        /// built this way must handle null.
        /// </summary>
        public ErrorItem()
        {

        }

        /// <summary>
        /// Writes the fields directly instead of going through the properties, so no change
        /// notification is raised while the item is being built.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            FillAlarmMask();
            _monitorValues = CreateDeviceMonitorList();
        }

        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }
        public string
         Timestamp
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

        /// <summary>
        /// Only replacing the whole list raises a notification; adding, removing or changing
        /// entries inside the existing List&lt;T&gt; does not, because List&lt;T&gt; reports no
        /// changes itself.
        /// </summary>
        public List<AlarmItem> MonitorValues
        {
            get { return _monitorValues; }
            set
            {
                _monitorValues = value;
                OnPropertyChanged("MonitorValues");
            }
        }

        public List<AlarmItem> AlarmValues
        {
            get { return _alarmvalues; }
            set
            {
                _alarmvalues = value;
                OnPropertyChanged("AlarmValues");
            }
        }

        public List<AlarmItem> LinkValues
        {
            get { return _linkValues; }
            set
            {
                _linkValues = value;
                OnPropertyChanged("LinkValues");
            }
        }

        /// <summary>
        /// Splits the first descriptor group between two lists in the order added here: AlarmValues
        /// gets indexes 1, 2, 4, 5, 6, 8, 9, 12, 13, 14, 15 and 20, and LinkValues gets 10, 11, 16
        /// to 19 and 24 to 31.
        /// </summary>
        private void FillAlarmMask()
        {
            // Both lists are created fresh here, so a second call would replace the earlier lists
            // rather than append to them.
            _alarmvalues = new List<AlarmItem>();
            _linkValues = new List<AlarmItem>();

            _alarmvalues.Add(CreateItem(ErrorItemNames.BitUplinkForwardPower));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitUplinkModuleCurrent));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitDownlinkForwardPower));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitDownlinkVSWR));


            _alarmvalues.Add(CreateItem(ErrorItemNames.BitPAMCurrent));
           
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitModuleTemperature));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitCenterVoltage));

            _linkValues.Add(CreateItem(ErrorItemNames.BitLDAlarmA));
            _linkValues.Add(CreateItem(ErrorItemNames.BitLPAlarmA));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitFAN));

            _alarmvalues.Add(CreateItem(ErrorItemNames.BitPAMOverTemperature));

            _alarmvalues.Add(CreateItem(ErrorItemNames.BitOverdrive30minUplink));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitOverdrive30minDownlink));

            _linkValues.Add(CreateItem(ErrorItemNames.BitExternalAlarm1));
            _linkValues.Add(CreateItem(ErrorItemNames.BitExternalAlarm2));
            _linkValues.Add(CreateItem(ErrorItemNames.BitExternalAlarm3));
            _linkValues.Add(CreateItem(ErrorItemNames.BitExternalAlarm4));
            _alarmvalues.Add(CreateItem(ErrorItemNames.BitTamper));
            _linkValues.Add(CreateItem(ErrorItemNames.BitLDAlarmB));
            _linkValues.Add(CreateItem(ErrorItemNames.BitPDAlarmB));
            _linkValues.Add(CreateItem(ErrorItemNames.BitLDMonitorA));
            _linkValues.Add(CreateItem(ErrorItemNames.BitLDMonitorB));
            _linkValues.Add(CreateItem(ErrorItemNames.BitPDMonitorA));
            _linkValues.Add(CreateItem(ErrorItemNames.BitPDMonitorB));
            _linkValues.Add(CreateItem(ErrorItemNames.BitRSSIA));
            _linkValues.Add(CreateItem(ErrorItemNames.BitRSSIB));
        }

        /// <summary>
        /// Copies the descriptor's name and index unchanged; a default BitDescriptor would give an
        /// AlarmItem with a null name and index 0.
        /// </summary>
        protected AlarmItem CreateItem(ErrorItemNames.BitDescriptor bitDescriptor)
        {
            return new AlarmItem(bitDescriptor.BitName, bitDescriptor.BitIndex);
        }

        /// <summary>
        /// Returns a new list on each call, holding indexes 8, 9, 10, 13, 14 and 15 from the second
        /// descriptor group. These numbers also occur in AlarmValues and LinkValues, so entries
        /// have to be told apart by list and name, not by index alone.
        /// </summary>
        protected List<AlarmItem> CreateDeviceMonitorList()
        {
            return new List<AlarmItem>()
            {
                CreateItem(ErrorItemNames.BitUplinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitDownlinkOverdriveProtectionMom),
                CreateItem(ErrorItemNames.BitDownlinkPAMStateMom),
                CreateItem(ErrorItemNames.BitMuteEnable_AutoShutdown),
                CreateItem(ErrorItemNames.BitDownlinkAdaptiveGainStateMom),
                CreateItem(ErrorItemNames.BitUplinkMuteStateMom),
            };
        }
    }
}
