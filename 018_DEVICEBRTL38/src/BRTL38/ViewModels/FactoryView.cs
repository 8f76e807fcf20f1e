using System.Collections.Generic;

namespace DEVICE_BRTL38.BRTL38.ViewModels
{
    /// <summary>
    /// Groups the factory tables and uplink/downlink status fields into lists for display. The
    /// order of each Add sets the display order. This class fills the lists only in its
    /// constructor. A null argument throws on first member access, but a null table or field would
    /// be added as a null item.
    /// </summary>
    public class FactoryView
    {
        //	A list of uplink factory tables
        private List<SnmpFactoryTable> _uplinkTables;
        //	A list of uplink response tables
        private List<SnmpFactoryTable> _uplinkCompTables;
        //	A list of downlink factory tables
        private List<SnmpFactoryTable> _downlinkTables;
        //	A list of downlink response tables
        private List<SnmpFactoryTable> _downlinkCompTables;
        //	The uplink display fields
        private List<CommonHelpers.CommandField> _uplinkDisplay;
        //	The uplink on/off fields
        private List<CommonHelpers.CommandField> _uplinkOnOff;
        //	The downlink display fields
        private List<CommonHelpers.CommandField> _downlinkDisplay;
        //	The downlink on/off fields
        private List<CommonHelpers.CommandField> _downlinkOnOff;

        /// <summary>
        /// The constructor
        /// </summary>
        public FactoryView(FactoryData factory, CenterProperties center, LSawModuleData uplink, HSawModuleData downlink)
        {
            //	Zero the collections
            _uplinkTables = new List<SnmpFactoryTable>();
            _uplinkCompTables = new List<SnmpFactoryTable>();
            _downlinkTables = new List<SnmpFactoryTable>();
            _downlinkCompTables = new List<SnmpFactoryTable>();
            //	Zero the collections
            _uplinkDisplay = new List<CommonHelpers.CommandField>();
            _uplinkOnOff = new List<CommonHelpers.CommandField>();
            _downlinkDisplay = new List<CommonHelpers.CommandField>();
            _downlinkOnOff = new List<CommonHelpers.CommandField>();

            //	Uplink tables
            _uplinkTables.Add(factory.UplinkForwardTable);
            _uplinkTables.Add(factory.UplinkALCTable);
            _uplinkTables.Add(factory.UplinkOverdTable);
            //	Uplink response tables: BRTL38's FactoryData has no gain compensation tables or
            //	compensation modes, so the response tables and on/off lists stay empty here.
            //	Downlink tables
            _downlinkTables.Add(factory.DownlinkForwardTable);
            _downlinkTables.Add(factory.DownlinkALCTable);
            _downlinkTables.Add(factory.DownlinkOverdTable);
            // Only the downlink side has a reflected table, so the downlink list holds four tables
            // against the uplink's three.
            _downlinkTables.Add(factory.DownReflectedTable);

            //	display fields
            _uplinkDisplay.Add(uplink.ModuleConnected.FieldObject);
            _uplinkDisplay.Add(uplink.SupplyVoltage.FieldObject);
            _uplinkDisplay.Add(uplink.PAMState.FieldObject);
            _uplinkDisplay.Add(uplink.ForwardPower.FieldObject);
            _uplinkDisplay.Add(uplink.OverdriveLevel.FieldObject);
            _uplinkDisplay.Add(uplink.OverdriveState.FieldObject);
            _uplinkDisplay.Add(uplink.ALC.FieldObject);

            //	Downlink display fields
            _downlinkDisplay.Add(downlink.ModuleConnected.FieldObject);
            // The seven fields and their order match the uplink list, so index i names the same
            // quantity on both sides, e.g. 3 is forward power.
            _downlinkDisplay.Add(downlink.SupplyVoltage.FieldObject);
            _downlinkDisplay.Add(downlink.PAMState.FieldObject);
            _downlinkDisplay.Add(downlink.ForwardPower.FieldObject);
            _downlinkDisplay.Add(downlink.OverdriveLevel.FieldObject);
            _downlinkDisplay.Add(downlink.OverdriveState.FieldObject);
            _downlinkDisplay.Add(downlink.ALC.FieldObject);
        }

        /// <summary>
        /// Gets the uplink tables
        /// </summary>
        public List<SnmpFactoryTable> UplinkTables
        {
            // Returns the live list rather than a copy, so any change a caller makes is seen by
            // every other reader.
            get { return _uplinkTables; }
        }

        /// <summary>
        /// Gets the uplink response tables
        /// </summary>
        public List<SnmpFactoryTable> UplinkCompTables
        {
            get { return _uplinkCompTables; }
        }

        /// <summary>
        /// Gets the downlink tables
        /// </summary>
        public List<SnmpFactoryTable> DownlinkTables
        {
            get { return _downlinkTables; }
        }

        /// <summary>
        /// Gets the downlink response tables
        /// </summary>
        public List<SnmpFactoryTable> DownlinkCompTables
        {
            get { return _downlinkCompTables; }
        }

        /// <summary>
        /// Gets the uplink diplay fields
        /// </summary>
        public List<CommonHelpers.CommandField> UplinkDisplay
        {
            get { return _uplinkDisplay; }
        }

        /// <summary>
        /// Gets the uplink On/Off fields
        /// </summary>
        public List<CommonHelpers.CommandField> UplinkOnOff
        {
            get { return _uplinkOnOff; }
        }

        /// <summary>
        /// Gets the downlink diplay fields
        /// </summary>
        public List<CommonHelpers.CommandField> DownlinkDisplay
        {
            get { return _downlinkDisplay; }
        }

        /// <summary>
        /// Gets the downlink On/Off fields
        /// </summary>
        public List<CommonHelpers.CommandField> DownlinkOnOff
        {
            get { return _downlinkOnOff; }
        }
    }
}
