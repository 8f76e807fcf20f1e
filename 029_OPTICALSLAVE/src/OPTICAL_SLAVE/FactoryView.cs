using System.Collections.Generic;
using CommonHelpers;
using CommonDeviceModules;
using System.Collections.ObjectModel;
using DEVICE_OPTICAL_SLAVE.OPTICALSLAVE;

namespace OPTICAL_SLAVE
{
    /// <summary>
    /// View model class for the factory screen.
    /// </summary>
    public class FactoryView
    {
        /// <summary>
        /// Every list is filled once in the constructor. The properties hand out these same
        /// instances, and nothing in this class rebuilds them.
        /// </summary>
        private List<SnmpFactoryTable> _rssiTables;

        private List<SnmpFactoryTable> _uplinkTables;
        private List<SnmpFactoryTable> _uplinkCompTables;
        private List<SnmpFactoryTable> _downlinkTables;
        private List<SnmpFactoryTable> _downlinkCompTables;

        private List<CommandField> _uplinkDisplay;
        private List<CommandField> _uplinkOnOff;
        private List<CommandField> _downlinkDisplay;
        private List<CommandField> _downlinkOnOff;


        private Dictionary<string, string> _nominalSupplyVoltageList;
        private ObservableCollection<string> _factoryFirstTimeSetupTypes;

        /// <summary>
        /// Constructor for the factory screen vm.
        /// </summary>
        /// <param name="factory">Factory data.</param>
        /// <param name="center">Center alarm data.</param>
        /// <param name="uplink">Uplink data.</param>
        /// <param name="downlink">Downlink data.</param>
        /// <param name="switchParameters">Optical switch data. Can be null if the module does not support one.</param>
        public FactoryView(FactoryData factory, 
            CenterProperties center, 
            LSawModuleData uplink,
            HSawModuleData downlink,
            SwitchParameters switchParameters)
        {
            // factory, uplink and downlink are used without null checks and must be non-null.
            InitSupplyVoltageList();
            InitFirstTime();

            // The fourth uplink table is the mute table, while the fourth downlink table is the
            // reflected one, so the two lists differ at index 3.
            _uplinkTables = new List<SnmpFactoryTable>();
            _uplinkTables.Add(factory.UplinkForwardTable);
            _uplinkTables.Add(factory.UplinkALCTable);
            _uplinkTables.Add(factory.UplinkOverdTable);
            _uplinkTables.Add(factory.UplinkMuteTable);

            // The comp table lists and both on/off lists are left empty; nothing in this class
            // adds to them.
            _uplinkCompTables = new List<SnmpFactoryTable>();

            _downlinkTables = new List<SnmpFactoryTable>();
            _downlinkTables.Add(factory.DownlinkForwardTable);
            _downlinkTables.Add(factory.DownlinkALCTable);
            _downlinkTables.Add(factory.DownlinkOverdTable);
            _downlinkTables.Add(factory.DownlinkReflectedTable);

            _downlinkCompTables = new List<SnmpFactoryTable>();

            _uplinkDisplay = new List<CommandField>();
            _uplinkDisplay.Add(uplink.ForwardPower.FieldObject);
            _uplinkDisplay.Add(uplink.OverdriveLevel.FieldObject);
            _uplinkDisplay.Add(uplink.OverdriveState.FieldObject);
            _uplinkDisplay.Add(uplink.ALC.FieldObject);
            _uplinkDisplay.Add(uplink.MuteState.FieldObject);

            _uplinkOnOff = new List<CommandField>();

            _downlinkDisplay = new List<CommandField>();
            // Downlink starts with PAM state and has no mute entry, so positions differ from
            // uplink: forward power is index 0 there and index 1 here.
            _downlinkDisplay.Add(downlink.PAMState.FieldObject);
            _downlinkDisplay.Add(downlink.ForwardPower.FieldObject);
            _downlinkDisplay.Add(downlink.OverdriveLevel.FieldObject);
            _downlinkDisplay.Add(downlink.OverdriveState.FieldObject);
            _downlinkDisplay.Add(downlink.ALC.FieldObject);

            _downlinkOnOff = new List<CommandField>();

            // RSSI A comes before B.
            _rssiTables = new List<SnmpFactoryTable>();
            _rssiTables.Add(factory.RSSIATable);
            _rssiTables.Add(factory.RSSIBTable);
        }

        private void InitSupplyVoltageList()
        {
            // Keys are labels and values are codes. The codes are 0, 1 and 3, not positions: "48V
            // power manager" sits third but maps to "3". Add throws on a duplicate key.
            _nominalSupplyVoltageList = new Dictionary<string, string>();
            _nominalSupplyVoltageList.Add("12V", "0");
            _nominalSupplyVoltageList.Add("48V center", "1");
            _nominalSupplyVoltageList.Add("48V power manager", "3");

        }

        private void InitFirstTime()
        {
            // Starts empty; nothing in this class adds entries.
            _factoryFirstTimeSetupTypes = new ObservableCollection<string>();
        }

        /// <summary>
        /// List of RSSI tables.
        /// </summary>
        public List<SnmpFactoryTable> RSSITables
        {
            get { return _rssiTables; }
        }

        /// <summary>
        /// List of uplink tables.
        /// </summary>
        public List<SnmpFactoryTable> UplinkTables
        {
            get { return _uplinkTables; }
        }
        /// <summary>
        /// List of uplink comp tables.
        /// </summary>
        public List<SnmpFactoryTable> UplinkCompTables
        {
            get { return _uplinkCompTables; }
        }
        /// <summary>
        /// List of downlink tables.
        /// </summary>
        public List<SnmpFactoryTable> DownlinkTables
        {
            get { return _downlinkTables; }
        }
        /// <summary>
        /// List of downlink comp tables.
        /// </summary>
        public List<SnmpFactoryTable> DownlinkCompTables
        {
            get { return _downlinkCompTables; }
        }

        /// <summary>
        /// List of uplink display control fields.
        /// </summary>
        public List<CommandField> UplinkDisplay
        {
            get { return _uplinkDisplay; }
        }
        /// <summary>
        /// List of uplink switch control fields.
        /// </summary>
        public List<CommandField> UplinkOnOff
        {
            get { return _uplinkOnOff; }
        }
        /// <summary>
        /// List of downlink display control fields.
        /// </summary>
        public List<CommandField> DownlinkDisplay
        {
            get { return _downlinkDisplay; }
        }
        /// <summary>
        /// List of downlink switch control fields.
        /// </summary>
        public List<CommandField> DownlinkOnOff
        {
            get { return _downlinkOnOff; }
        }

        /// <summary>
        /// Dictionary of supply voltage levels.
        /// </summary>
        public Dictionary<string, string> NominalSupplyVoltageList
        {
            get { return _nominalSupplyVoltageList; }
        }

        /// <summary>
        /// Observable list of first time setup options.
        /// </summary>
        public ObservableCollection<string> FactoryFirstTimeSetupTypes
        {
            get { return _factoryFirstTimeSetupTypes; }
        }

    }
}
