/*
 * Gathers the factory calibration tables and the live readout fields of two uplink and two
 * downlink modules into fixed, ordered lists for a factory view. The constructor builds every list
 * once from the factory and module data objects passed in. The read-only properties then hand out
 * those same list instances, and no field is reassigned after construction.
 */
using CommonHelpers;
using CommonDeviceModules;
using System.Collections.Generic;

namespace DEVICE_BRDF38.ViewModels
{
    public class FactoryView
    {
        /// <summary>
        /// The "1" and "2" lists mirror each other for the first and second module of each
        /// direction. Each table list holds four entries and each display list holds five.
        /// </summary>
        private List<SnmpFactoryTable> _uplinkTables1;
        private List<SnmpFactoryTable> _uplinkTables2;
        private List<SnmpFactoryTable> _downlinkTables1;
        private List<SnmpFactoryTable> _downlinkTables2;
        private List<CommandField> _uplinkDisplay;
        private List<CommandField> _uplinkDisplay2;
        private List<CommandField> _uplinkOnOff;
        private List<CommandField> _downlinkDisplay;
        private List<CommandField> _downlinkDisplay2;
        private List<CommandField> _downlinkOnOff;

        /// <summary>
        /// Every module argument and factory are dereferenced, so null for any of them throws a
        /// NullReferenceException. uplink and downlink feed the first lists, while uplink2 and
        /// downlink2 feed the second ones.
        /// </summary>
        public FactoryView(FactoryData factory, CenterProperties center, LSawModuleData uplink, HSawModuleData downlink, LSawModuleData uplink2, HSawModuleData downlink2)
        {
            // The add order fixes each table's index: forward is 0, ALC is 1, overdrive is 2 and
            // mute is 3. _uplinkTables2 uses the same order.
            _uplinkTables1 = new List<SnmpFactoryTable>();
            _uplinkTables1.Add(factory.UplinkForwardTable);
            _uplinkTables1.Add(factory.UplinkALCTable);
            _uplinkTables1.Add(factory.UplinkOverdTable);
            _uplinkTables1.Add(factory.UplinkMuteTable);

            _uplinkTables2 = new List<SnmpFactoryTable>();
            _uplinkTables2.Add(factory.UplinkForwardTable2);
            _uplinkTables2.Add(factory.UplinkALCTable2);
            _uplinkTables2.Add(factory.UplinkOverdTable2);
            _uplinkTables2.Add(factory.UplinkMuteTable2);

            // Display order is forward power, overdrive level, overdrive state, ALC, then mute
            // state. _uplinkDisplay2 repeats it for the second uplink module.
            _uplinkDisplay = new List<CommandField>();
            _uplinkDisplay.Add(uplink.ForwardPower.FieldObject);
            _uplinkDisplay.Add(uplink.OverdriveLevel.FieldObject);			
            _uplinkDisplay.Add(uplink.OverdriveState.FieldObject);			
            _uplinkDisplay.Add(uplink.ALC.FieldObject);			
            _uplinkDisplay.Add(uplink.MuteState.FieldObject);

            _uplinkDisplay2 = new List<CommandField>();
            _uplinkDisplay2.Add(uplink2.ForwardPower.FieldObject);
            _uplinkDisplay2.Add(uplink2.OverdriveLevel.FieldObject);
            _uplinkDisplay2.Add(uplink2.OverdriveState.FieldObject);
            _uplinkDisplay2.Add(uplink2.ALC.FieldObject);
            _uplinkDisplay2.Add(uplink2.MuteState.FieldObject);

            // Holds a single entry taken from factory.SHDNMode, the same property the downlink
            // on/off list is built from.
            _uplinkOnOff = new List<CommandField>();
            _uplinkOnOff.Add(factory.SHDNMode.FieldObject);

            // Downlink tables put the reflected table at index 3, where the uplink lists have
            // mute.
            _downlinkTables1 = new List<SnmpFactoryTable>();
            _downlinkTables1.Add(factory.DownlinkForwardTable);
            _downlinkTables1.Add(factory.DownlinkALCTable);
            _downlinkTables1.Add(factory.DownlinkOverdTable);
            _downlinkTables1.Add(factory.DownReflectedTable);

            _downlinkTables2 = new List<SnmpFactoryTable>();
            _downlinkTables2.Add(factory.DownlinkForwardTable2);
            _downlinkTables2.Add(factory.DownlinkALCTable2);
            _downlinkTables2.Add(factory.DownlinkOverdTable2);
            _downlinkTables2.Add(factory.DownReflectedTable2);

            // Downlink display starts with PAM state, which moves forward power to index 1 and
            // puts ALC last at index 4. This list has no mute entry.
            _downlinkDisplay = new List<CommandField>();
            _downlinkDisplay.Add(downlink.PAMState.FieldObject);            
            _downlinkDisplay.Add(downlink.ForwardPower.FieldObject);			
            _downlinkDisplay.Add(downlink.OverdriveLevel.FieldObject);
            _downlinkDisplay.Add(downlink.OverdriveState.FieldObject);
            _downlinkDisplay.Add(downlink.ALC.FieldObject);

            _downlinkDisplay2 = new List<CommandField>();
            _downlinkDisplay2.Add(downlink2.PAMState.FieldObject);
            _downlinkDisplay2.Add(downlink2.ForwardPower.FieldObject);
            _downlinkDisplay2.Add(downlink2.OverdriveLevel.FieldObject);
            _downlinkDisplay2.Add(downlink2.OverdriveState.FieldObject);
            _downlinkDisplay2.Add(downlink2.ALC.FieldObject);
            
            // Built from the same factory.SHDNMode property as _uplinkOnOff, so both on/off lists
            // show one shutdown-mode field.
            _downlinkOnOff = new List<CommandField>();
            _downlinkOnOff.Add(factory.SHDNMode.FieldObject);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes a caller makes are seen by every
        /// other user of this view. Each property below does the same.
        /// </summary>
        public List<SnmpFactoryTable> UplinkTables1
        {
            get { return _uplinkTables1; }
        }

        public List<SnmpFactoryTable> UplinkTables2
        {
            get { return _uplinkTables2; }
        }

        public List<SnmpFactoryTable> DownlinkTables1
        {
            get { return _downlinkTables1; }
        }

        public List<SnmpFactoryTable> DownlinkTables2
        {
            get { return _downlinkTables2; }
        }

        public List<CommandField> UplinkDisplay
        {
            get { return _uplinkDisplay; }
        }

        public List<CommandField> UplinkDisplay2
        {
            get { return _uplinkDisplay2; }
        }
        public List<CommandField> UplinkOnOff
        {
            get { return _uplinkOnOff; }
        }
        public List<CommandField> DownlinkDisplay
        {
            get { return _downlinkDisplay; }
        }

        public List<CommandField> DownlinkDisplay2
        {
            get { return _downlinkDisplay2; }
        }

        public List<CommandField> DownlinkOnOff
        {
            get { return _downlinkOnOff; }
        }
    }
}
