using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

using MelveTro;
using EllaNix;
using CommonHelpers;
using DEVICE_BRMF55.BRMF55.RFModule.ParameterBlocks;

namespace DEVICE_BRMF55.BRMF55.RFModule
{
    /// <summary>
    /// Core of one RF module of the master, at RF index rfIndex (slave index 0). It creates the RF
    /// parameter blocks and has no worker of its own: the master polls it through ReadAndSyncData
    /// and forwards its commands through ParseCommand.
    /// </summary>
    public class CoreRF : ISubModule, IModuleCore
    {
        #region private fields
        /// <summary>
        /// The module subtree this unit's RF blocks build their OIDs on; 008's blocks that serve
        /// here (alarms, packet counters) take it in place of their own.
        /// </summary>
        private const string OIDPRETAG = "1.3.6.1.4.1.38142.5.1.1.1.10.4";
        private int _rfIndex;
        private bool _factorymode;

        private Dictionary<string, string> _connectionparameters;
        private IParam _deviceparameters;
        private IPAddress _acttargetip;

        private List<Tuple<int, DevParamBlock>> _deviceblocks;
        private RFGeneralProp _genprops;
        private RFCenterAlarms _centeralarm;
        private RFDownlink _downlink;
        private RFUplink _uplink;
        private RFFactory _factory;
        private RFCommunicationStats _communicationStats;
        private RFCommands _commands;

        private CommandField _displayvalueindex;
        private bool _masksLoaded;
        #endregion

        #region public properties
        public List<Tuple<int, DevParamBlock>> DeviceBlocks { get { return _deviceblocks; } }
        public RFGeneralProp GenProps { get { return _genprops; } }
        public RFCenterAlarms CenterAlarm { get { return _centeralarm; } }
        public RFDownlink Downlink { get { return _downlink; } }
        public RFUplink Uplink { get { return _uplink; } }
        public RFFactory Factory { get { return _factory; } }
        public RFCommunicationStats CommunicationStats { get { return _communicationStats; } }
        public RFCommands Commands { get { return _commands; } }
        public CommandField DisplayValueIndex { get { return _displayvalueindex; } }

        public Dictionary<ParameterState, bool> ModuleState => ValidateParameters();
        #endregion

        #region constructor
        /// <summary>
        /// connectionparameters are the master's; every block builds its OIDs from rfIndex.
        /// </summary>
        public CoreRF(Dictionary<string, string> connectionparameters, int rfIndex, IParam deviceParameters = null)
        {
            _rfIndex = rfIndex;
            _connectionparameters = connectionparameters;
            _deviceparameters = deviceParameters ?? new RFParameters();
            IPAddress.TryParse(connectionparameters["IP"], out _acttargetip);
            // The factory block is read only for the factory user, as on the master.
            _factorymode = connectionparameters.ContainsKey("SNMPUSER") && connectionparameters["SNMPUSER"] == "bhe";

            _genprops = new RFGeneralProp(connectionparameters, rfIndex, _deviceparameters);
            _centeralarm = new RFCenterAlarms(connectionparameters, rfIndex, _deviceparameters, OIDPRETAG);
            _downlink = new RFDownlink(connectionparameters, rfIndex, _deviceparameters);
            _uplink = new RFUplink(connectionparameters, rfIndex, _deviceparameters);
            _factory = new RFFactory(connectionparameters, rfIndex, _deviceparameters);
            _communicationStats = new RFCommunicationStats(connectionparameters, rfIndex, _deviceparameters, OIDPRETAG);
            _commands = new RFCommands(connectionparameters, rfIndex, _deviceparameters);

            // Item1 is the read group; 100 is what the master reads of a lost module.
            _deviceblocks = new List<Tuple<int, DevParamBlock>>();
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(1, GenProps));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(3, CenterAlarm));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(10, Downlink));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(10, Uplink));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(11, Commands));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(20, Factory));
            _deviceblocks.Add(new Tuple<int, DevParamBlock>(100, CommunicationStats));

            _displayvalueindex = new CommandField("", "", "", "", null, "---", Visibility.Visible);
        }
        #endregion

        #region ISubModule
        public bool ReadAndSyncData(IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            return ReadAndSyncData(null, actchannel, refreshmodeauto, refreshnow);
        }

        /// <summary>
        /// Writes the pending commands and edits, reads the groups in readIDList (all groups when
        /// null) and syncs them. The master passes its refresh mode and requests.
        /// </summary>
        public bool ReadAndSyncData(List<int> readIDList, IConnection actchannel, bool refreshmodeauto = true, bool refreshnow = false)
        {
            if (actchannel == null)
                return false;

            SetFields(Commands.FieldList, _acttargetip);
            List<int> ids = readIDList ?? GetReadIDs();
            List<object> readfields = new List<object>();
            foreach (int id in ids)
            {
                _deviceblocks.Where(x => x.Item1 == id).ToList().ForEach(y => readfields.AddRange(y.Item2.GetSNMPFields()));
            }

            if (!actchannel.Read(readfields, out List<object> readout, _acttargetip))
                return false;

            foreach (int id in ids)
            {
                foreach (var block in _deviceblocks.Where(x => x.Item1 == id))
                {
                    SetFields(block.Item2.FieldList, _acttargetip);
                    block.Item2.SyncData(refreshmodeauto, refreshnow);
                }
            }

            // The alarm word marks the downlink and uplink measurements.
            List<bool> alarms = CenterAlarm.GetAlarmStateList();
            Downlink.RefreshAlarms(alarms);
            Uplink.RefreshAlarms(alarms);
            // The trap and dry masks fill the alarm rows on the first read of the alarms and on a
            // forced one; between them only the device's values (TrapEnableMom, DryEnableMom)
            // follow. A lost module's read leaves the alarms out.
            if (ids.Contains(3))
            {
                CenterAlarm.RefreshAlarmMask(!_masksLoaded || refreshnow);
                _masksLoaded = true;
            }
            return true;
        }

        /// <summary>
        /// An RF module is created by its master only, never picked by a host factory.
        /// </summary>
        public int GetCompatibility(Dictionary<string, string> parameters)
        {
            return 0;
        }

        public int GetModuleIndex()
        {
            return _rfIndex * 10;
        }

        public string GetModuleType()
        {
            return GenProps.DeviceType.FieldObject.MomText;
        }

        public string GetModuleSerial()
        {
            return GenProps.SerialNumber.FieldObject.MomText;
        }

        public string GetModuleIden()
        {
            return $"RF Module {_rfIndex}";
        }

        public UserControl GetSubControl()
        {
            return new UserControls.UC_RFModule();
        }

        public bool HasAnyError()
        {
            return CenterAlarm.GetAlarmStateList().Any(x => x);
        }

        public List<ISNMP> GetConfigList(bool bheuser = false, bool onlyconfig = false)
        {
            List<object> configlist = new List<object>();
            foreach (var block in _deviceblocks)
            {
                configlist.AddRange(block.Item2.GetFieldConfig(bheuser, onlyconfig));
            }
            return configlist.Cast<ISNMP>().ToList();
        }

        /// <summary>
        /// A CoreRF at the RFIndex given (1 when absent), with this module's connection and ranges.
        /// </summary>
        public ISubModule CreateSubModule(Dictionary<string, string> pluginParameters)
        {
            int rfIndex = 1;
            string value;
            if (pluginParameters != null && pluginParameters.TryGetValue("RFIndex", out value))
                int.TryParse(value, out rfIndex);
            return new CoreRF(_connectionparameters, rfIndex, _deviceparameters);
        }

        /// <summary>
        /// One shot of the main window for each display index 0 to 2, the RF view being shown.
        /// </summary>
        public List<string> GetScreenShots()
        {
            List<string> fileNames = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                ParseCommand(CommandCode.CHANGEDIPSLAY, i.ToString());
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        HelperClass.CreateScreenShot(Application.Current.MainWindow, out string fileName, "");
                        fileNames.Add(fileName);
                    }
                    catch { }
                });
            }
            return fileNames;
        }
        #endregion

        #region IModuleCore
        public bool HasAddress(out int rfIndex, out int SlaveIndex, out int ampIndex)
        {
            rfIndex = _rfIndex;
            SlaveIndex = 0;
            ampIndex = 0;
            return true;
        }

        /// <summary>
        /// The display index changes at once; the INI and factory commands are written by the next
        /// ReadAndSyncData. The configuration is saved by the master, whose list holds this
        /// module's fields (GetConfigList), so SAVEACTCONFIG has nothing more to do here.
        /// </summary>
        public bool ParseCommand(CommandCode command, string commandvalue1 = "", string commandvalue2 = "",
            Dictionary<CommandParameterID, Object> commandParameters = null)
        {
            switch (command)
            {
                case CommandCode.CHANGEDIPSLAY:
                    int newindex;
                    if (int.TryParse(commandvalue1, out newindex))
                    {
                        foreach (var block in _deviceblocks)
                        {
                            block.Item2.ChangeDisplayIndex(newindex);
                        }
                        DisplayValueIndex.SetMomValue(newindex.ToString(), false, false, true);
                    }
                    return false;
                case CommandCode.RECALLINI:
                    Commands.RecallINI.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.SAVEINI:
                    Commands.SaveINI.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.RECALLFACTORY:
                    Commands.RecallFactory.FieldObject.SetCommandValue("1");
                    return true;
                case CommandCode.SAVEACTCONFIG:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region help process
        /// <summary>
        /// One mismatching block clears ReadIniEqual or ReadSetEqual.
        /// </summary>
        private Dictionary<ParameterState, bool> ValidateParameters()
        {
            bool iniMismatch = false;
            bool setMismatch = false;
            foreach (var block in _deviceblocks)
            {
                iniMismatch |= block.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadIni);
                setMismatch |= block.Item2.IsParameterMismatch(DevParamBlock.CheckMode.ReadSet);
            }
            Dictionary<ParameterState, bool> pstate = new Dictionary<ParameterState, bool>();
            pstate.Add(ParameterState.ReadIniEqual, !iniMismatch);
            pstate.Add(ParameterState.ReadSetEqual, !setMismatch);
            return pstate;
        }

        private List<int> GetReadIDs()
        {
            List<int> idlist = new List<int>() { 1, 3, 10, 100 };
            if (_factorymode)
                idlist.Add(20);
            return idlist;
        }

        private int SetFields(List<SNMPCommandField> fieldstoset, IPAddress actip)
        {
            int replycount = 0;
            if (fieldstoset != null)
            {
                foreach (SNMPCommandField t in fieldstoset)
                {
                    if (t.SetField(actip))
                        replycount++;
                }
            }
            return replycount;
        }
        #endregion
    }
}
