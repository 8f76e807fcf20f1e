/*
 * Reads the connection state of amplifiers 1 and 2 over SNMP and turns each reading into a module
 * install state. InitFields builds one Integer32 field per amplifier, with OIDs generated from
 * templates, a prefix and the instance's RF and slave indexes. It then attaches an
 * AmpConnectionMonitor to each field's command object. When a field's displayed value changes, its
 * monitor recomputes the state and raises an event, which the table re-raises through
 * OnStatusChanged. SyncData refreshes the fields, and CheckModuleState reads each monitor's
 * current state.
 */
using Lextm.SharpSnmpLib;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.SubModules;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media.Media3D;

namespace DEVICE_BRVF12.BRVF12.ParameterBlocks
{
    public class AmplifiersTable : DevParamBlock
    {
        public AmplifiersTable(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
            : base(parameters, deviceparameters)
        {
            // The indexes are set before InitFields because the OIDs generated there are built
            // from them.
            RfIndex = rfIndex;
            SlaveIndex = slaveIndex;
            InitFields(parameters);
        }

        public event EventHandler<ModuleStateChangedArgs> OnStatusChanged;
        public event EventHandler<ParameterValueChangedArgs> OnParameterValueChanged;

        public int RfIndex { get; protected set; }

        public int SlaveIndex { get; protected set; }

        public SNMPCommandField Amp1ConnectionState => _amp1ConnectionState;

        public SNMPCommandField Amp2ConnectionState => _amp2ConnectionState;

        public SNMPCommandField Amp3ConnectionState => _amp3ConnectionState;

        public SNMPCommandField Amp4ConnectionState => _amp4ConnectionState;

        public ModuleInstallState CheckModuleState(int amplifierIndex)
        {
            // Only amplifiers 1 and 2 get monitors, so any other index, such as 3 or 4, reports
            // NotPresent.
            if (_ampMonitor.ContainsKey(amplifierIndex))
                return _ampMonitor[amplifierIndex].GetModuleState;
            else
                return ModuleInstallState.NotPresent;
        }
                       

        /// <summary>
        /// Stored and connected gives Ok, stored but disconnected gives Lost, connected but not
        /// stored gives New, and neither gives NotPresent.
        /// </summary>
        protected static ModuleInstallState CalculateState(bool isStored, bool isConnected)
        {
            if (isStored)
            {
                if (isConnected)
                    return ModuleInstallState.Ok;
                return ModuleInstallState.Lost;
            }
            else
            {
                if (!isConnected)
                    return ModuleInstallState.NotPresent;
                return ModuleInstallState.New;
            }
        }

        #region data table

        protected Dictionary<int, AmpConnectionMonitor> _ampMonitor;

        private SNMPCommandField _amp1ConnectionState;

        private SNMPCommandField _amp2ConnectionState;

        private SNMPCommandField _amp3ConnectionState;

        private SNMPCommandField _amp4ConnectionState;

        /// <summary>
        /// Prefix passed to GenerateOid together with each OID template, RfIndex and SlaveIndex.
        /// </summary>
        protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = null;
            CommandField normalField = null;
            SNMPChannel.SNMPField cfgfield = null;
            string strOidWrite = string.Empty;
            string snmpOidTemp = string.Empty;
            // A single SNMP configuration, taken from the connection parameters, is shared by
            // every field built below.
            config = SNMPConfig.GetConfig(actparameters);

            normalField = new CommandField(new CommandFieldConfig().SetDisplayName("Amp 1 Connection"), _deviceparameters, "---");
            cfgfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.6.5.0", _oidPreTag, this.RfIndex, this.SlaveIndex), (byte)SnmpType.Integer32, config, normalField.DisplayName);
            _amp1ConnectionState = new SNMPCommandField(normalField, cfgfield, null, null);
            _fieldlist.Add(Amp1ConnectionState);

            normalField = new CommandField(new CommandFieldConfig().SetDisplayName("Amp 2 Connection"), _deviceparameters, "---");
            cfgfield = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.7.5.0", _oidPreTag, this.RfIndex, this.SlaveIndex), (byte)SnmpType.Integer32, config, normalField.DisplayName);
            _amp2ConnectionState = new SNMPCommandField(normalField, cfgfield, null, null);
            _fieldlist.Add(Amp2ConnectionState);

            // Monitors are created after the fields because each one subscribes to its field's
            // command object. Every amplifier is marked as stored, so a dropped connection reads
            // as Lost rather than NotPresent.
            _ampMonitor = new Dictionary<int, AmpConnectionMonitor>();
            AmpConnectionMonitor monitor = new AmpConnectionMonitor(1, true, _amp1ConnectionState.FieldObject);
            monitor.OnAmpStatusChanged += AmpMonitor_OnAmpStatusChanged;
            _ampMonitor.Add(1,monitor);
            monitor = new AmpConnectionMonitor(2, true, _amp2ConnectionState.FieldObject);
            monitor.OnAmpStatusChanged += AmpMonitor_OnAmpStatusChanged;
            _ampMonitor.Add(2, monitor);
        }

        private void AmpMonitor_OnAmpStatusChanged(object sender, ModuleStateChangedArgs e)
        { 
            // The monitor, not the table, is passed on as sender.
            OnStatusChanged?.Invoke(sender, e);
        }

        private void AmpMonitor_OnParameterValueChanged(object sender, ParameterValueChangedArgs e)
        {
            OnParameterValueChanged?.Invoke(sender, e);
        }

        public override List<SNMPCommandField> GetFields() { return FieldList; }

        /// <summary>
        /// Each field contributes its main SNMP object, followed by its SNMPObjectIni and
        /// SNMPObjectFac objects when present, in field order; two fields therefore yield between
        /// two and six entries.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> list = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                list.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                    list.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    list.Add(field.SNMPObjectFac);
            }
            return list;
        }

        /// <summary>
        /// Refreshes every field with the given flags; the result is true whatever the fields do.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
                field.SyncValues(autorefresh, forcerefresh);
            return true;
        }

        /// <summary>
        /// Collects the main SNMP object of each field whose command object has a non-empty ID;
        /// superuser and onlyconfig do not change the result.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> config = new List<object>();
            foreach (SNMPCommandField field in FieldList)
                if (field.FieldObject.ID != string.Empty)
                    config.Add(field.SNMPObject);
            return config;
        }

        #endregion
        /// <summary>
        /// Follows one amplifier's connection field and raises OnAmpStatusChanged whenever the
        /// computed install state differs from the one at the previous reading.
        /// </summary>
        public class AmpConnectionMonitor
        {
            protected int _ampIndex;
            protected ModuleInstallState _installState;
            protected bool? _ampPrevConnected;
            protected bool _ampConnected;
            protected bool? _ampPrevStored;
            protected CommandField _connectionField;
            protected int _notConnectedValue;

            public AmpConnectionMonitor(int ampIndex, bool ampStored, CommandField connectionField)
            {
                _ampIndex = ampIndex;
                _ampStored = ampStored;
                _connectionField = connectionField;
                _connectionField.PropertyChanged += _connectionField_PropertyChanged;
            }

            public event EventHandler<ModuleStateChangedArgs> OnAmpStatusChanged;
                
            private void _connectionField_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only MomText changes matter; text that is null or not an integer is ignored and
                // leaves all state as it was.
                if (e.PropertyName.Equals("MomText"))
                {
                    int value;
                    if (int.TryParse(_connectionField.MomText ?? "", out value))
                    {
                        // Any value other than _notConnectedValue counts as connected.
                        _ampConnected = !(value == _notConnectedValue);
                        ModuleInstallState newState = CalculateState(_ampStored, _ampConnected);
                        // On the first reading both previous values are null and default to false,
                        // so the old state is NotPresent. For a stored amplifier the first reading
                        // therefore always raises an event, either NotPresent to Ok or NotPresent
                        // to Lost.
                        ModuleInstallState oldState = CalculateState(_ampPrevStored.GetValueOrDefault(), _ampPrevConnected.GetValueOrDefault());
                        if (newState != oldState)
                            OnAmpStatusChanged?.Invoke(this, new ModuleStateChangedArgs(oldState, newState, 0, 0, _ampIndex));
                        // Saving the current values means a repeated identical reading computes
                        // equal states and raises nothing.
                        _ampPrevConnected = _ampConnected;
                        _ampPrevStored = _ampStored;
                    }
                }
            }

            protected bool _ampStored { get; set; }

            /// <summary>
            /// Before any reading, _ampConnected is false, so a stored amplifier reports Lost.
            /// </summary>
            public ModuleInstallState GetModuleState => CalculateState(_ampStored, _ampConnected);
        }
    }
}
