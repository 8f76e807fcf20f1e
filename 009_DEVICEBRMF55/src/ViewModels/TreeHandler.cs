/*
 * Keeps the device tree for the view. The root is a master container with eight RF containers,
 * each of which has four slave containers, built once in the constructor. RefreshTree queues
 * HandleTree on the UI dispatcher. HandleTree reads each node's install state from the
 * ModulesTable to set its visibility and placeholder texts, and reads type, serial, identity and
 * error state from the sub-module dictionary. If the selected node is null or no longer visible,
 * the selection falls back to the master.
 */
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DEVICE_BRMF55.ViewModels
{
    public class TreeHandler : NormalNotify
    {
        /// <summary>
        /// May be null, which is read as "no error".
        /// </summary>
        protected Func<bool> _masterHasAnyError;
        private DeviceContainer _selectedModule;
        ObservableCollection<DeviceContainer> _masterCollection;
        DeviceContainer _master;
        /// <summary>
        /// Keyed by RF index times ten plus slave index. Slave index 0 is the RF module itself.
        /// </summary>
        Dictionary<int, ISubModule> _subModule;
        GeneralProperties _masterData;

        ModulesTable _table;

        public TreeHandler(ModulesTable table, Dictionary<int, ISubModule> subModules, GeneralProperties masterData, Func<bool> masterHasAnyError)
        {
            _masterHasAnyError = masterHasAnyError;

            _masterData = masterData;
            _table = table;
            _subModule = subModules;

            // The root has RF index 0 and slave index 0, and is always shown.
            _master = new DeviceContainer(new ObservableCollection<DeviceContainer>(), null, 0, 0);
            _master.ItemVisible = Visibility.Visible;

            // RF and slave indices are 1-based (RF 1–8, slave 1–4). Each RF parent uses slave
            // index 0, which matches the key scheme in _subModule.
            for (int rf = 0; rf < 8; rf++)
            {
                ObservableCollection<DeviceContainer> _slavecollection = new ObservableCollection<DeviceContainer>();
                for (int slave = 0; slave < 4; slave++)
                {
                    // Slave nodes get null children because they are leaves.
                    _slavecollection.Add(new DeviceContainer(null, null, rf + 1, slave + 1));
                }
                DeviceContainer rfparent = new DeviceContainer(_slavecollection, null, rf + 1, 0);
                _master.Children.Add(rfparent);
            }
            _masterCollection = new ObservableCollection<DeviceContainer>();
            _masterCollection.Add(_master);
        }
        public DeviceContainer SelectedModule
        {
            get
            {
                return _selectedModule;
            }
            set
            {
                _selectedModule = value;
                OnPropertyChanged(nameof(SelectedModule));
            }
        }
        public ObservableCollection<DeviceContainer> MasterCollection
        {
            get { return _masterCollection; }
        }
        public DeviceContainer Master
        {
            get { return _master; }
        }
        /// <summary>
        /// Returns before the tree changes, because BeginInvoke only queues the update on the UI
        /// thread. It needs Application.Current to be set.
        /// </summary>
        public void RefreshTree()
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                HandleTree();
            }));
        }

        protected void HandleTree()
        {
            _master.DeviceType = _masterData.DeviceType.FieldObject.MomText;
            _master.SerialNumber = _masterData.SerialNumber.FieldObject.MomText;
            _master.Iden = _masterData.Iden.FieldObject.MomText;
            // The master's install state is always treated as Ok.
            _master.HandleSystemState(ModulesTable.ModuleInstallState.Ok);
            _master.DevStatus = (_masterHasAnyError?.Invoke() ?? false) ? DeviceContainer.DeviceStatus.Error : DeviceContainer.DeviceStatus.Ok;

            foreach (DeviceContainer rf in _master.Children)
            {
                // The RF module itself is looked up with slave index 0.
                ModulesTable.ModuleInstallState rfstate = _table.GetModuleInstallState(rf.RFIndex, 0);
                rf.ItemVisible = ConvertStateToVisiblity(rfstate);
                // A lost module stays visible but shows placeholder text and Unknown status
                // instead of querying the sub-module.
                if (rfstate == ModulesTable.ModuleInstallState.Lost)
                {
                    rf.DeviceType = "Lost";
                    rf.SerialNumber = "Module";
                    rf.DevStatus = DeviceContainer.DeviceStatus.Unknown;
                }
                else
                {
                    // The sub-module key is RFIndex * 10 + slave index, e.g. RF 3 gives 30. Every
                    // RF slot holds an entry, an empty one too (InitSubmodules).
                    rf.DeviceType = _subModule[rf.RFIndex * 10].GetModuleType();
                    rf.SerialNumber = _subModule[rf.RFIndex * 10].GetModuleSerial();
                    rf.DevStatus = _subModule[rf.RFIndex * 10].HasAnyError() ? DeviceContainer.DeviceStatus.Error : DeviceContainer.DeviceStatus.Ok;
                }
                // The label is set for every RF node, whatever its state.
                rf.Iden = $"RF Module {rf.RFIndex}";
                rf.HandleSystemState(rfstate);

                foreach (DeviceContainer slave in rf.Children)
                {
                    ModulesTable.ModuleInstallState slavestate = _table.GetModuleInstallState(slave.RFIndex, slave.Slaveindex);
                    slave.ItemVisible = ConvertStateToVisiblity(slavestate);

                    // If the state is not Lost and the key is missing, the slave's text and status
                    // keep the values from the previous refresh.
                    if (slavestate == ModulesTable.ModuleInstallState.Lost)
                    {
                        slave.DeviceType = "Lost";
                        slave.SerialNumber = "Slave";
                        slave.Iden = $"Slave {slave.Slaveindex} on RF {slave.RFIndex}";
                        slave.DevStatus = DeviceContainer.DeviceStatus.Unknown;
                    }
                    else if (_subModule.ContainsKey(slave.RFIndex * 10 + slave.Slaveindex))
                    {
                        // For example, slave 2 on RF 3 gives key 32. An empty slot has no entry.
                        slave.DeviceType = _subModule[slave.RFIndex * 10 + slave.Slaveindex].GetModuleType();
                        slave.SerialNumber = _subModule[slave.RFIndex * 10 + slave.Slaveindex].GetModuleSerial();
                        slave.Iden = _subModule[slave.RFIndex * 10 + slave.Slaveindex].GetModuleIden();
                        // A blank identity from the sub-module is replaced with a generated label,
                        // e.g. "Slave 2 on RF 3".
                        if (string.IsNullOrWhiteSpace(slave.Iden))
                        {
                            slave.Iden = $"Slave {slave.Slaveindex} on RF {slave.RFIndex}";
                        }
                        slave.DevStatus = _subModule[slave.RFIndex * 10 + slave.Slaveindex].HasAnyError() ? DeviceContainer.DeviceStatus.Error : DeviceContainer.DeviceStatus.Ok;
                    }
                    // Expander visibility is updated for each slave before its RF node, and for
                    // all RF nodes before the master.
                    slave.HandleExpnaderVisibility();
                    slave.HandleSystemState(slavestate);
                }
                rf.HandleExpnaderVisibility();
            }
            _master.HandleExpnaderVisibility();
            // A node whose state became NotPresent is collapsed, so a selection on it moves back
            // to the master.
            if (_selectedModule is null || _selectedModule?.ItemVisible != Visibility.Visible)
            {
                SelectedModule = Master;
            }
        }

        /// <summary>
        /// NotPresent and any unlisted state map to Collapsed. Ok, Lost and New map to Visible.
        /// </summary>
        static internal Visibility ConvertStateToVisiblity(ModulesTable.ModuleInstallState state)
        {
            switch (state)
            {
                case ModulesTable.ModuleInstallState.NotPresent:
                    return Visibility.Collapsed;
                case ModulesTable.ModuleInstallState.Ok:
                    return Visibility.Visible;
                case ModulesTable.ModuleInstallState.Lost:
                    return Visibility.Visible;
                case ModulesTable.ModuleInstallState.New:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
