/*
 * Builds the model behind the manual configuration grid: eight RF lines of five rows each, where
 * row 0 is the RF module and rows 1 to 4 are its slave modules. FillConfigInfo refreshes every
 * line through UpdateRFLine. UpdateRFLine reads each row's install state from the modules table
 * and live counters from the sub-modules dictionary. That dictionary is keyed by line*10 for the
 * RF module and line*10+slot for slaves. Rows are created once in the constructor and only updated
 * afterwards, so each refresh shows whatever the table and dictionary hold at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EllaNix;
using CommonHelpers;

namespace DEVICE_BRMF38.ViewModels
{
    public class ManualConfigView
    {
        /// <summary>
        /// Maps line numbers 1 to 8 to that line's row list so UpdateRFLine can find a line by
        /// index. Any other index finds nothing and that update is skipped.
        /// </summary>
        private readonly Dictionary<int, List<ManualConfigItem>> _lineDictionary;

        /// <summary>
        /// Row items are built here and never replaced, but they hold no counters or states until
        /// FillConfigInfo is called. The constructor uses the table only to fetch each module.
        /// </summary>
        public ManualConfigView( ModulesTable table, Dictionary<int, ISubModule> subModules, DeviceCommands devCommands, CenterProperties centerProp)
        {
            // Builds size rows for one RF line, where row i wraps the table's module at (rfindex,
            // i). With size 5, row 0 is the RF module and rows 1 to 4 are the slaves.
            List<ManualConfigItem> CreateRfList(int size, ModulesTable modulesTable, int rfindex)
            {
                var retList = new List<ManualConfigItem>();
                for (var i = 0; i < size; ++i)

                    retList.Add(new ManualConfigItem(modulesTable.GetModule(rfindex, i)));
                return retList;
            }

            // These fields must be set before the lists are built, because CreateRfList is passed
            // _table and would otherwise receive an unassigned field.
            _devCommands = devCommands;
            _centerProp = centerProp;
            _subModule = subModules;
            _table = table;

            // Each line starts visible with the placeholder text "---". Nothing in this class
            // changes these fields afterwards.
            _rfLine1Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine2Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine3Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine4Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine5Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine6Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine7Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);
            _rfLine8Vis = new CommandField("", "", "", "", null, "---", Visibility.Visible);

            _rfLine1 = CreateRfList(5, _table, 1);
            _rfLine2 = CreateRfList(5, _table, 2);
            _rfLine3 = CreateRfList(5, _table, 3);
            _rfLine4 = CreateRfList(5, _table, 4);
            _rfLine5 = CreateRfList(5, _table, 5);
            _rfLine6 = CreateRfList(5, _table, 6);
            _rfLine7 = CreateRfList(5, _table, 7);
            _rfLine8 = CreateRfList(5, _table, 8);

            // This is filled after the lists exist, because RfLine1 to RfLine8 return those
            // fields; done earlier, every entry would be null.
            _lineDictionary = new Dictionary<int, List<ManualConfigItem>>();
            _lineDictionary.Add(1, RfLine1);
            _lineDictionary.Add(2, RfLine2);
            _lineDictionary.Add(3, RfLine3);
            _lineDictionary.Add(4, RfLine4);
            _lineDictionary.Add(5, RfLine5);
            _lineDictionary.Add(6, RfLine6);
            _lineDictionary.Add(7, RfLine7);
            _lineDictionary.Add(8, RfLine8);
        }

        private readonly DeviceCommands _devCommands;
        public DeviceCommands DevCommands
        {
            get
            {
                return _devCommands;
            }
        }

        private readonly CenterProperties _centerProp;

        public CenterProperties CenterProp
        {
            get
            {
                return _centerProp;
            }
        }
        /// <summary>
        /// One row list per RF line, five items each, exposed through RfLine1 to RfLine8.
        /// </summary>
        private List<ManualConfigItem> _rfLine1;
        private List<ManualConfigItem> _rfLine2;
        private List<ManualConfigItem> _rfLine3;
        private List<ManualConfigItem> _rfLine4;
        private List<ManualConfigItem> _rfLine5;
        private List<ManualConfigItem> _rfLine6;
        private List<ManualConfigItem> _rfLine7;
        private List<ManualConfigItem> _rfLine8;
        public List<ManualConfigItem> RfLine1
        {
            get
            {
                return _rfLine1;
            }
        }
        public List<ManualConfigItem> RfLine2
        {
            get
            {
                return _rfLine2;
            }
        }
        public List<ManualConfigItem> RfLine3
        {
            get
            {
                return _rfLine3;
            }
        }
        public List<ManualConfigItem> RfLine4
        {
            get
            {
                return _rfLine4;
            }
        }
        public List<ManualConfigItem> RfLine5
        {
            get
            {
                return _rfLine5;
            }
        }
        public List<ManualConfigItem> RfLine6
        {
            get
            {
                return _rfLine6;
            }
        }
        public List<ManualConfigItem> RfLine7
        {
            get
            {
                return _rfLine7;
            }
        }
        public List<ManualConfigItem> RfLine8
        {
            get
            {
                return _rfLine8;
            }
        }
        private CommandField _rfLine1Vis;
        private CommandField _rfLine2Vis;
        private CommandField _rfLine3Vis;
        private CommandField _rfLine4Vis;
        private CommandField _rfLine5Vis;
        private CommandField _rfLine6Vis;
        private CommandField _rfLine7Vis;
        private CommandField _rfLine8Vis;
        public CommandField RfLine1Vis
        {
            get
            {
                return _rfLine1Vis;
            }

        }
        public CommandField RfLine2Vis
        {
            get
            {
                return _rfLine2Vis;
            }
        }
        public CommandField RfLine3Vis
        {
            get
            {
                return _rfLine3Vis;
            }
        }
        public CommandField RfLine4Vis
        {
            get
            {
                return _rfLine4Vis;
            }
        }
        public CommandField RfLine5Vis
        {
            get
            {
                return _rfLine5Vis;
            }

        }
        public CommandField RfLine6Vis
        {
            get
            {
                return _rfLine6Vis;
            }
        }
        public CommandField RfLine7Vis
        {
            get
            {
                return _rfLine7Vis;
            }
        }
        public CommandField RfLine8Vis
        {
            get
            {
                return _rfLine8Vis;
            }
        }

        public void FillConfigInfo(bool forceSync = false)
        {
            for (int i = 1; i < 9; i++)
            {
                UpdateRFLine(i, forceSync);
            }
        }

        /// <summary>
        /// Updates one line's five rows in place. Row 0 gets the RF module's packet counters. Rows
        /// 1 to 4 get their install state and, depending on that state, serial, type, counters,
        /// optical loss and alarm from the slave sub-module.
        /// </summary>
        protected void UpdateRFLine(int lineIndex, bool forceSync = false)
        {
            /// local helper function
            string CalcLoss(string sent, string lost)
            {
                // A text that does not parse leaves its count at 0.
                int.TryParse(sent, out var packetsSent);
                int.TryParse(lost, out var packetsLost);
                // Returns the loss as a percentage with two decimals. For example, 200 sent and 5
                // lost give 5*1.0/200 = 0.025, times 100, which is "2.50". The 1.0 forces
                // floating-point division so that small losses are not truncated to 0.
                return ((packetsLost*1.0/packetsSent)*100).ToString("0.00");
            };

            /// local helper function
            void FillStates(ModulesTable.ModuleInstallState state, ManualConfigItem item)
            {
                // Maps install state to the stored and actual flags: NotPresent gives false/false,
                // Ok gives true/true, Lost sets stored only, and New sets actual only. Any other
                // value leaves both false.
                bool stored = false;
                bool actual = false;
                switch (state)
                {
                    case ModulesTable.ModuleInstallState.NotPresent:

                        stored = false;
                        actual = false;
                        break;
                    case ModulesTable.ModuleInstallState.Ok:

                        stored = true;
                        actual = true;
                        break;
                    case ModulesTable.ModuleInstallState.Lost:
                        stored = true;
                        actual = false;
                        break;
                    case ModulesTable.ModuleInstallState.New:
                        stored = false;
                        actual = true;
                        break;

                }

                item.ConfigActual = actual;
                // The stored flag is only overwritten on a forced sync, so a normal refresh leaves
                // ConfigStored as it was. ConfigStoredMom always follows the table.
                if (forceSync)
                    item.ConfigStored = stored;
                item.ConfigStoredMom = stored;
            }


            /// collections to modify
            List<ManualConfigItem> lines;
            if (_lineDictionary.TryGetValue(lineIndex, out lines))
            {
                // first line is always RF module
                var firstline = lines.ElementAt(0);
                // Row 0 is relabelled on every refresh with its line number, for example "RF
                // Module 3".
                firstline.DeviceType = $"RF Module {lineIndex}";
                // collect install states
                var installState = _table.GetModuleInstallState(lineIndex, 0);
                ISubModule rfModule;
                _subModule.TryGetValue(lineIndex*10, out rfModule);
                var packetsLost = (rfModule as BRMF38.RFModule.CoreRF).CommunicationStats.PacketsLost.FieldObject
                    .MomText;
                var packetsSent = (rfModule as BRMF38.RFModule.CoreRF).CommunicationStats.PacketsSent.FieldObject
                    .MomText;
                // PacketCount shows the sent count as text. PacketLoss ends up as the lost count
                // and percentage, for example "5 (2.50%)".
                firstline.PacketCount = packetsSent;
                firstline.PacketLoss = $"{packetsSent}/{CalcLoss(packetsSent, packetsLost)}";
                firstline.PacketLoss = $"{packetsLost} ({CalcLoss(packetsSent, packetsLost)}%)";
                // The install state is applied after the counters and only sets the row's config
                // flags.
                FillStates(installState, firstline);

                // other 4 lines are slave modules
                for (int k = 1; k < 5; ++k)
                {

                    var line = lines.ElementAt(k);
                    installState = _table.GetModuleInstallState(lineIndex, k);
                    FillStates(installState, line);


                    ISubModule slave;
                    _subModule.TryGetValue((lineIndex * 10 + k), out slave);
                    // The install state decides how much of the row is refreshed. Values not set
                    // in a branch keep whatever an earlier refresh wrote.
                    switch (installState)
                    {
                        // An empty slot shows a generated name such as "RF3-Slave2" and "NA" in
                        // every counter column.
                        case ModulesTable.ModuleInstallState.NotPresent:
                            line.DeviceSerial = $"RF{lineIndex}-Slave{k}";
                            line.DeviceType = string.Empty;
                            line.PacketLoss = "NA";
                            line.PacketCount = "NA";
                            line.OpticalLoss = "NA";
                            // -1 marks no alarm value. Otherwise the alarm is 2 when entry 30 of
                            // the slave's alarm state list is set, else 0.
                            line.OpticalAlarm = -1;
                            break;
                        // A lost slave keeps the generated name but still shows counters when a
                        // BRDF38 plugin with a device is found under its key. Other sub-module
                        // types leave the counters unchanged.
                        case ModulesTable.ModuleInstallState.Lost:
                            line.DeviceSerial = $"RF{lineIndex}-Slave{k}";
                            line.DeviceType = string.Empty;
                            if ((slave as DEVICE_BRDF38.PluginBRDF38)?.Device != null)
                            {
                                packetsLost = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.PacketsLost.FieldObject
                                    .MomText;
                                packetsSent = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.PacketsSent.FieldObject
                                    .MomText;
                                line.PacketLoss = $"{packetsSent}/{packetsLost}";
                                line.PacketLoss = $"{packetsLost} ({CalcLoss(packetsSent, packetsLost)}%)";
                                line.PacketCount = packetsSent;
                                var opticalLoss = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.OpticalLoss
                                    .FieldObject.MomText;
                                line.OpticalLoss = opticalLoss;

                                line.OpticalAlarm = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CenterAlarm
                                    .GetAlarmStateList()[30]
                                    ? 2
                                    : 0;
                            }

                            break;
                        case ModulesTable.ModuleInstallState.Ok:
                        case ModulesTable.ModuleInstallState.New:
                            // Serial, type and Iden come from the sub-module stored under key
                            // line*10+k; a slot with no module (type not read at the start) keeps
                            // its row.
                            if (slave == null)
                                break;
                            // Serial, type and Iden come from ISubModule, so they are set for any
                            // sub-module type. Counters and optical data are set only for a BRDF38
                            // plugin with a device.
                            line.DeviceSerial = slave.GetModuleSerial();
                            line.DeviceType = slave.GetModuleType();
                            line.Iden = slave.GetModuleIden();

                            if ((slave as DEVICE_BRDF38.PluginBRDF38)?.Device != null)
                            {
                                packetsLost = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.PacketsLost.FieldObject
                                    .MomText;
                                packetsSent = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.PacketsSent.FieldObject
                                    .MomText;
                                line.PacketLoss = $"{packetsSent}/{packetsLost}";
                                line.PacketLoss = $"{packetsLost} ({CalcLoss(packetsSent, packetsLost)}%)";
                                line.PacketCount = packetsSent;
                                var opticalLoss = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CommStats.OpticalLoss
                                    .FieldObject.MomText;
                                line.OpticalLoss = opticalLoss;

                                line.OpticalAlarm = (slave as DEVICE_BRDF38.PluginBRDF38).Device.CenterAlarm
                                    .GetAlarmStateList()[30]
                                    ? 2
                                    : 0;
                            }
                            break;
                    }

                }

            }


        }

        /// <summary>
        /// Sub-modules keyed by line*10 for RF modules and line*10+slot for slaves. The dictionary
        /// is read on each refresh and never changed here.
        /// </summary>
        private readonly Dictionary<int, ISubModule> _subModule;
        /// <summary>
        /// Source of the module objects behind each row and of the install states read on each
        /// refresh.
        /// </summary>
        private ModulesTable _table;
    }
}
