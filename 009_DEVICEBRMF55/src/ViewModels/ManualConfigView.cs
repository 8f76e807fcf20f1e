using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EllaNix;
using CommonHelpers;
using OPTICAL_SLAVE;


namespace DEVICE_BRMF55.ViewModels
{
    public class ManualConfigView
    {
        /// <summary>
        /// Maps line numbers 1 to 8 to their row lists so that UpdateRFLine can look a line up by
        /// number.
        /// </summary>
        private Dictionary<Int32, List<ManualConfigItem>> _lineDictionary; 
        private DeviceCommands _devCommands;
        private CenterProperties _centerProp;
        private ModulesTable _table;
        private Dictionary<Int32, ISubModule> _subModule;
        private List<ManualConfigItem> _rfLine1;
        private List<ManualConfigItem> _rfLine2;
        private List<ManualConfigItem> _rfLine3;
        private List<ManualConfigItem> _rfLine4;
        private List<ManualConfigItem> _rfLine5;
        private List<ManualConfigItem> _rfLine6;
        private List<ManualConfigItem> _rfLine7;
        private List<ManualConfigItem> _rfLine8;
        private CommandField _rfLine1Vis;
        private CommandField _rfLine2Vis;
        private CommandField _rfLine3Vis;
        private CommandField _rfLine4Vis;
        private CommandField _rfLine5Vis;
        private CommandField _rfLine6Vis;
        private CommandField _rfLine7Vis;
        private CommandField _rfLine8Vis;


        public ManualConfigView(ModulesTable table, Dictionary<Int32, ISubModule> subModules, DeviceCommands devCommands, CenterProperties centerProp)
        {
            _devCommands = devCommands;
            _centerProp = centerProp;
            _subModule = subModules;
            _table = table;

            // All eight start Visible, and nothing in this class changes them.
            _rfLine1Vis = new CommandField(String.Empty, string.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine2Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine3Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine4Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine5Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine6Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine7Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);
            _rfLine8Vis = new CommandField(String.Empty, String.Empty, String.Empty, String.Empty, null, "---", Visibility.Visible);

            // Each line gets five rows, matching UpdateRFLine's use of row 0 plus rows 1 to 4. A
            // smaller size would make ElementAt throw there.
            _rfLine1 = CreateRfLineItems(5, _table, 1);
            _rfLine2 = CreateRfLineItems(5, _table, 2);
            _rfLine3 = CreateRfLineItems(5, _table, 3);
            _rfLine4 = CreateRfLineItems(5, _table, 4);
            _rfLine5 = CreateRfLineItems(5, _table, 5);
            _rfLine6 = CreateRfLineItems(5, _table, 6);
            _rfLine7 = CreateRfLineItems(5, _table, 7);
            _rfLine8 = CreateRfLineItems(5, _table, 8);

            // Keys 1 to 8 match FillConfigInfo's loop. Any other number is skipped by TryGetValue
            // without an error.
            _lineDictionary = new Dictionary<int, List<ManualConfigItem>>();

            _lineDictionary.Add(1,RfLine1);
            _lineDictionary.Add(2,RfLine2);
            _lineDictionary.Add(3,RfLine3);
            _lineDictionary.Add(4, RfLine4);
            _lineDictionary.Add(5, RfLine5);
            _lineDictionary.Add(6, RfLine6);
            _lineDictionary.Add(7, RfLine7);
            _lineDictionary.Add(8, RfLine8);
        }

        public DeviceCommands DevCommands
        {
            get { return _devCommands; }
        }

        public CenterProperties CenterProp
        {
            get { return _centerProp; }
        }


        #region Rf Lines.

        public List<ManualConfigItem> RfLine1
        {
            get { return _rfLine1; }
        }

        public List<ManualConfigItem> RfLine2
        {
            get { return _rfLine2; }
        }

        public List<ManualConfigItem> RfLine3
        {
            get { return _rfLine3; }
        }

        public List<ManualConfigItem> RfLine4
        {
            get { return _rfLine4; }
        }

        public List<ManualConfigItem> RfLine5
        {
            get { return _rfLine5; }
        }

        public List<ManualConfigItem> RfLine6
        {
            get { return _rfLine6; }
        }

        public List<ManualConfigItem> RfLine7
        {
            get { return _rfLine7; }
        }

        public List<ManualConfigItem> RfLine8
        {
            get { return _rfLine8; }
        }

        public CommandField RfLine1Vis
        {
            get { return _rfLine1Vis; }
        }

        public CommandField RfLine2Vis
        {
            get { return _rfLine2Vis; }
        }

        public CommandField RfLine3Vis
        {
            get { return _rfLine3Vis; }
        }

        public CommandField RfLine4Vis
        {
            get { return _rfLine4Vis; }
        }

        public CommandField RfLine5Vis
        {
            get { return _rfLine5Vis; }
        }

        public CommandField RfLine6Vis
        {
            get { return _rfLine6Vis; }
        }

        public CommandField RfLine7Vis
        {
            get { return _rfLine7Vis; }
        }

        public CommandField RfLine8Vis
        {
            get { return _rfLine8Vis; }
        }




        public void FillConfigInfo(Boolean forceSync=false)
        {
            for (Int32 i = 1; i < 9; i++)
            {
                UpdateRFLine(i,forceSync);
            }
        }

        /// <summary>
        /// Fills one line's rows. A line number outside the dictionary leaves everything untouched.
        /// </summary>
        protected void UpdateRFLine(Int32 lineIndex,Boolean forceSync=false)
        {
            List<ManualConfigItem> configItems;

            if (_lineDictionary.TryGetValue(lineIndex, out configItems))
            {

                ManualConfigItem rfItem = configItems.ElementAt(0);
                rfItem.DeviceType = String.Format("RF Module {0}", lineIndex);
                ModulesTable.ModuleInstallState state;
                state = _table.GetModuleInstallState(lineIndex, 0);

                ISubModule rfModule;
                // The RF entry for the line must exist and be a CoreRF, or the member access on
                // the next line throws.
                _subModule.TryGetValue(lineIndex*10,out rfModule);
                String lostPacket = ((rfModule as DEVICE_BRMF55.BRMF55.RFModule.CoreRF).CommunicationStats.PacketsLost.FieldObject.MomText);
                String sentPacket = ((rfModule as DEVICE_BRMF55.BRMF55.RFModule.CoreRF).CommunicationStats.PacketsSent.FieldObject.MomText);
                rfItem.PacketCount = sentPacket;
                rfItem.PacketLoss = String.Format("{0}/{1}", sentPacket, lostPacket);
                // The final text is the lost count with its percentage, so sent "200" and lost "5"
                // give "5 (2.50%)". PacketCount holds the sent count.
                rfItem.PacketLoss = String.Format("{0} ({1}%)", lostPacket, PacketLossPercent(sentPacket, lostPacket));

                SetconfigValues(state, rfItem, ref forceSync);
                // Slots 1 to 4 are the slaves. Their flags are set from the table state before the
                // display fields.
                for (int i = 1; i < 5; i++)
                {
                    ManualConfigItem item = configItems.ElementAt(i);
                    state = _table.GetModuleInstallState(lineIndex, i);
                    SetconfigValues(state, item, ref forceSync);

                    ISubModule subMod;
                    _subModule.TryGetValue(lineIndex * 10 + i, out subMod);

                    // Any state outside these four leaves the row's texts as they were.
                    switch (state)
                    {
                        case ModulesTable.ModuleInstallState.NotPresent:
                            // Absent slots show a position label such as "RF3-Slave2" and "NA"
                            // figures, with -1 marking no alarm data.
                            item.DeviceSerial = String.Format("RF{0}-Slave{1}", lineIndex, i);
                            item.DeviceType = String.Empty;
                            item.PacketLoss = "NA";
                            item.PacketCount = "NA";
                            item.OpticalLoss = "NA";
                            item.OpticalAlarm = -1;
                            break;
                        case ModulesTable.ModuleInstallState.Lost:
                            item.DeviceSerial = String.Format("RF{0}-Slave{1}", lineIndex, i);
                            item.DeviceType = String.Empty;
                            // Counters are read only from a PluginOpticalSlave with a device.
                            // Otherwise the packet and optical fields keep their earlier values.
                            if ((subMod as PluginOpticalSlave)?.Device != null)
                            {
                                lostPacket = (subMod as PluginOpticalSlave).Device.CommStats.PacketsLost.FieldObject.MomText;
                                sentPacket = (subMod as PluginOpticalSlave).Device.CommStats.PacketsSent.FieldObject.MomText;
                                item.PacketLoss = String.Format("{0}/{1}", sentPacket, lostPacket);
                                item.PacketLoss = String.Format("{0} ({1}%)", lostPacket, PacketLossPercent(sentPacket, lostPacket));
                                item.PacketCount = sentPacket;
                                String loss = (subMod as PluginOpticalSlave).Device.CommStats.OpticalLoss.FieldObject.MomText;
                                item.OpticalLoss = loss;
                                // Entry 30 of the slave's alarm state list decides between level 2
                                // and level 0.
                                item.OpticalAlarm = ((subMod as PluginOpticalSlave).Device.CenterAlarm.GetAlarmStateList()[30] ? 2 : 0);
                            }
                            break;
                        
                        case ModulesTable.ModuleInstallState.Ok:
                        case ModulesTable.ModuleInstallState.New:
                            // Serial, type and iden are read from the submodule under the slot's
                            // key; a slot with no module (type not read at the start) keeps its row.
                            if (subMod == null)
                                break;
                            // Identity comes from the submodule itself, so it works for any
                            // ISubModule. The counters below are read only for an optical slave
                            // with a device.
                            item.DeviceSerial = subMod.GetModuleSerial();
                            item.DeviceType = subMod.GetModuleType();
                            item.Iden = subMod.GetModuleIden();
                            if ((subMod as PluginOpticalSlave)?.Device != null)
                            {
                                lostPacket = (subMod as PluginOpticalSlave).Device.CommStats.PacketsLost.FieldObject.MomText;
                                sentPacket = (subMod as PluginOpticalSlave).Device.CommStats.PacketsSent.FieldObject.MomText;
                                item.PacketLoss = String.Format("{0}/{1}", sentPacket, lostPacket);
                                item.PacketLoss = String.Format("{0} ({1}%)", lostPacket, PacketLossPercent(sentPacket, lostPacket));
                                item.PacketCount = sentPacket;

                                String loss = (subMod as PluginOpticalSlave).Device.CommStats.OpticalLoss.FieldObject.MomText;
                                item.OpticalLoss = loss;
                                item.OpticalAlarm = ((subMod as PluginOpticalSlave).Device.CenterAlarm.GetAlarmStateList()[30] ? 2 : 0);
                            }
                            break;
                    }
                }
            }
        }

        
        #endregion  

        /// <summary>
        /// Adds one row per slot from 0 to size-1, each bound to the table's module at (rfindex,
        /// slot). A size of 0 gives an empty list.
        /// </summary>
        static List<ManualConfigItem> CreateRfLineItems(Int32 size, ModulesTable modulesTable, Int32 rfindex)
        {
            List<ManualConfigItem> items = new List<ManualConfigItem>();

            for (int i = 0; i < size; i++)
            {
                items.Add(new ManualConfigItem(modulesTable.GetModule(rfindex, i)));
            }

            return items;

        }




        /// <summary>
        /// Unparsable text counts as 0. Zero sent gives "0.00". Otherwise the result is
        /// lost/sent*100 to two decimals in the current culture, so "200" and "5" give "2.50". Lost
        /// above sent gives more than 100.
        /// </summary>
        static String PacketLossPercent(String sent, String lost)
        {

            int send;
            int.TryParse(sent, out send);

            int lost1;
            int.TryParse(lost, out lost1);

            if (send == 0)
            {
                return (0.0).ToString("0.00");
            }

            return ((lost1*1.0/send)*100.0).ToString("0.00");

        }





        /// <summary>
        /// Mapping (stored, storedMom): NotPresent (false, false), Ok (true, true), Lost (true,
        /// false), New (false, true). Any other state gives both false. ConfigActual receives
        /// storedMom and ConfigStoredMom receives stored, so Lost yields ConfigActual false and
        /// ConfigStoredMom true.
        /// </summary>
        static void SetconfigValues(ModulesTable.ModuleInstallState state, ManualConfigItem item, ref Boolean forceSync)
        {
            Boolean stored = false;
            Boolean storedMom = false;
            switch (state)
            {
                case ModulesTable.ModuleInstallState.NotPresent:
                    stored = false;
                    storedMom = false;
                    break;
                case ModulesTable.ModuleInstallState.Ok:
                    stored = true;
                    storedMom = true;
                    break;
                case ModulesTable.ModuleInstallState.Lost:
                    stored = true;
                    storedMom = false;
                    break;
                case ModulesTable.ModuleInstallState.New:
                    stored = false;
                    storedMom = true;
                    break;
            }

            item.ConfigActual = storedMom;
            // ConfigStored is only rewritten on a forced sync. Otherwise it keeps the value from
            // the last forced pass.
            if (forceSync == true)
            {
                item.ConfigStored = stored;
            }
            item.ConfigStoredMom = stored;
        }
    }
}
