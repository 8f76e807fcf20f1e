/*
 * Tracks installation state for a grid of 8 RF positions, each with a master in column 0 and four
 * slave slots in columns 1 to 4, for 40 ModuleInfo entries in all. InitFields builds each entry
 * with an actual-state OID, an install-state OID and optional extra watched fields looked up by
 * the key rfIndex * 10 + slaveIndex, then collects every entry's fields into FieldList. SyncData
 * polls those fields and then asks each entry to decode its state, which raises per-module events
 * that ModulesTable re-raises unchanged. The public accessors take a one-based rfIndex and a
 * zero-based slaveIndex.
 */
namespace DEVICE_BRMF38
{
    using MelveTro;
    using MelveTro.SNMPChannel;
    using EllaNix;
    using CommonDeviceModules;
    using CommonHelpers;
    using System;
    using System.Collections.Generic;

    public class ModulesTable : DevParamBlock
    {
        #region Fields

        /// <summary>
        /// Extra SNMP fields per module, keyed by rfIndex * 10 + slaveIndex; when this is null, no
        /// module gets extra fields.
        /// </summary>
        protected Dictionary<int, SNMPField> _subModuleparameters;
        /// <summary>
        /// Indexed [rfIndex - 1, slaveIndex], where slaveIndex 0 is the master.
        /// </summary>
        private ModuleInfo[,] _subModules;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// subModuleparameters is stored before InitFields runs because InitFields reads it to
        /// attach the extra fields to each module.
        /// </summary>
        public ModulesTable(Dictionary<string, string> parameters, IParam deviceparameters = null, Dictionary<int, SNMPField> subModuleparameters = null)
            : base(parameters, deviceparameters)
        {
            _subModuleparameters = subModuleparameters;
            InitFields(parameters);
        }

        #endregion Constructors

        #region Delegates and Events

        /// <summary>
        /// Re-raised from a ModuleInfo with that module as the sender, so handlers can take its
        /// indices from the args or from the sender.
        /// </summary>
        public event EventHandler<ModuleStateChangedArgs> OnModuleStateChanged;

        public event EventHandler<ParameterValueChanged> OnModuleParameterChanged;

        #endregion Delegates and Events

        #region Properties

        public ModuleInfo[,] SubModules => _subModules;

        #endregion Properties

        #region Methods

        /// <summary>
        /// rfIndex is one-based (1 to 8) and slaveIndex zero-based (0 to 4); values outside these
        /// ranges throw IndexOutOfRangeException from the array access.
        /// </summary>
        public ModuleInstallState GetModuleInstallState(int rfIndex, int slaveIndex = 0) => _subModules[rfIndex - 1, slaveIndex].ModuleState;

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Returns an empty list, not null, when there is no dictionary or no matching entry,
            // so every ModuleInfo still creates its watch list. Example: rfIndex 3 with slaveIndex
            // 2 gives key 32; slave indices stay below 10, so no two slots share a key.
            List<SNMPField> GetRelatedFields(int rfIndex, int slaveIndex) // für die Subteile wird die Liste mit den extraParameters erzeugt
            {
                List<SNMPField> subFields = new List<SNMPField>();

                if (_subModuleparameters != null)
                {
                    // calculate they key for the dictionary
                    int key = rfIndex * 10 + slaveIndex;
                    SNMPField fld;
                    if (_subModuleparameters.TryGetValue(key, out fld))
                    {
                        subFields.Add(fld);
                    }
                }

                return subFields;
            }

            // The loops below fill every cell of this grid, so no entry is null after InitFields.
            _subModules = new ModuleInfo[8, 5]; // 8 mal MF-38; entweder nur das Master oder 4 Slaves
            _fieldlist = new List<SNMPCommandField>();

            // For the master the one-based RF index is the last arc: RF 3 reads ...103.3.1.2.3 for
            // actual and ...103.3.1.3.3 for install.
            string actualOID = "1.3.6.1.4.1.38142.5.1.1.2.103.3.1.2.{0}"; // subAssemblerAvailDevStatItem
            string installOID = ".1.3.6.1.4.1.38142.5.1.1.2.103.3.1.3.{0}"; // subAssemblerSetInclStatItem

            // For slaves the first placeholder picks the column and the second the RF index: slave
            // s uses column 4 + s for actual and 8 + s for install, so RF 3 slave 2 reads
            // ...103.3.1.6.3 and ...103.3.1.10.3.
            string actualSubInfoOID = ".1.3.6.1.4.1.38142.5.1.1.2.103.3.1.{0}.{1}"; // subAssemblerAvailDevStatItem
            string installSubInfoOID = ".1.3.6.1.4.1.38142.5.1.1.2.103.3.1.{0}.{1}";

            for (int index = 0; index < 8; index++)
            {
                // master
                string actOID = string.Format(actualOID, index + 1);
                string instOID = string.Format(installOID, index + 1);
                List<SNMPField> fields = GetRelatedFields(index + 1, 0);
                _subModules[index, 0] = new ModuleInfo(actOID, instOID, actparameters, _deviceparameters, index + 1, 0, fields);
                // Both handlers are attached to master and slaves alike, so all 40 entries forward
                // their events.
                _subModules[index, 0].OnStatusChanged += ModulesTable_OnStatusChanged;
                _subModules[index, 0].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;

                // subModules
                for (int subIndex = 1; subIndex < 5; subIndex++)
                {
                    int idx = subIndex - 1;
                    actOID = string.Format(actualSubInfoOID, 5 + idx, index + 1);
                    instOID = string.Format(installSubInfoOID, 9 + idx, index + 1);

                    List<SNMPField> subFields = GetRelatedFields(index + 1, subIndex);

                    _subModules[index, subIndex] = new ModuleInfo(actOID, instOID, actparameters, _deviceparameters, index + 1, subIndex, subFields);
                    _subModules[index, subIndex].OnStatusChanged += ModulesTable_OnStatusChanged;
                    _subModules[index, subIndex].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;
                }
            }

            // foreach over a 2-D array runs row by row ([0,0], [0,1] … [7,4]), so FieldList holds
            // each module's fields grouped in that order.
            foreach (ModuleInfo fld in SubModules)
            {
                FieldList.AddRange(fld.GetFields());
            }
        }

        private void ModulesTable_OnParameterValueChanged(object sender, ParameterValueChanged e) => OnModuleParameterChanged?.Invoke(sender, e);

        private void ModulesTable_OnStatusChanged(object sender, ModuleStateChangedArgs e) => OnModuleStateChanged?.Invoke(sender, e);

        public ModuleInfo GetModule(int rfIndex, int slaveIndex) => _subModules[rfIndex - 1, slaveIndex];

        /// <summary>
        /// Gives every field in the block the same display index.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                foreach (SNMPCommandField fld in _fieldlist)
                {
                    fld.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        public override bool IsParameterMismatch(CheckMode checkMode) => false;

        /// <summary>
        /// The block never reports an error.
        /// </summary>
        public override bool IsBlockError() => false;

        /// <summary>
        /// The same flattening as in the general block: main object, then Ini and Fac objects where
        /// present, for each field across all modules.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();

            foreach (SNMPCommandField fld in FieldList)
            {
                ret.Add(fld.SNMPObject);

                if (fld.SNMPObjectIni != null)
                {
                    ret.Add(fld.SNMPObjectIni);
                }

                if (fld.SNMPObjectFac != null)
                {
                    ret.Add(fld.SNMPObjectFac);
                }
            }

            return ret;
        }

        /// <summary>
        /// Fields are synced before RefreshState because RefreshState decodes the current MomText
        /// of each module's state fields. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField fld in FieldList)
            {
                fld.SyncValues(autorefresh, forcerefresh);
            }
            foreach (ModuleInfo subModule in _subModules)
            {
                subModule?.RefreshState();
            }
            return true;
        }

        /// <summary>
        /// superuser is ignored. With onlyconfig the install-state objects of all 40 modules are
        /// returned in row order; otherwise the list is empty.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            if (onlyconfig)
            {
                foreach (ModuleInfo info in _subModules)
                {
                    ret.Add(info.InstallState.SNMPObject);
                }
            }

            return ret;
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// When raised by ModuleInfo, Tag carries the module key rfIndex * 10 + slaveIndex as a
        /// boxed int.
        /// </summary>
        public class ParameterValueChanged : EventArgs
        {
            public ParameterValueChanged(string previousValue, string newValue, object tag)
            {
                PreviousValue = previousValue;
                NewValue = newValue;

                Tag = tag;
            }

            #region Properties

            public string PreviousValue { get; protected set; }

            public string NewValue { get; protected set; }

            public object Tag { get; protected set; }

            #endregion Properties
        }

        /// <summary>
        /// Carries the old and new ModuleInstallState with the one-based RF index and the
        /// zero-based slave index.
        /// </summary>
        public class ModuleStateChangedArgs : EventArgs
        {
            public ModuleStateChangedArgs(ModuleInstallState previousState, ModuleInstallState actualState, int rFIndex, int slaveIndex)
            {
                PreviousState = previousState;
                ActualState = actualState;
                RFIndex = rFIndex;
                SlaveIndex = slaveIndex;
            }

            #region Properties

            public ModuleInstallState PreviousState { get; protected set; }

            public ModuleInstallState ActualState { get; protected set; }

            public int RFIndex { get; protected set; }

            public int SlaveIndex { get; protected set; }

            #endregion Properties
        }

        /// <summary>
        /// One module slot: an actual-state and an install-state Integer32 field, plus optional
        /// watched fields whose value changes are reported.
        /// </summary>
        public class ModuleInfo
        {
            /// <summary>
            /// _watchList holds the extra fields and _watchValues the last text seen per OID; both
            /// exist only when extraParameters is not null.
            /// </summary>
            protected List<SNMPCommandField> _watchList;
            protected Dictionary<string, string> _watchValues;
            public ModuleInfo(string actualOID, string installOID, Dictionary<string, string> actparameters, IParam deviceparameters,
                                int rfIndex, int slaveIndex, List<SNMPField> extraParameters = null)
            {
                Rfindex = rfIndex;
                SlaveIndex = slaveIndex;

                SNMPConfig snmpconfig = null;
                CommandField cmdfield = null;
                SNMPField snmpfield = null;

                snmpconfig = SNMPConfig.GetConfig(actparameters);

                cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Actual State"), deviceparameters, "---");
                snmpfield = new SNMPField(actualOID, SnmpType.Integer32, snmpconfig, cmdfield.DisplayName);
                ActualState = new SNMPCommandField(cmdfield, snmpfield);

                cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Install State"), deviceparameters, "---");
                snmpfield = new SNMPField(installOID, SnmpType.Integer32, snmpconfig, cmdfield.DisplayName);
                InstallState = new SNMPCommandField(cmdfield, snmpfield);

                if (extraParameters != null)
                {
                    _watchList = new List<SNMPCommandField>();
                    _watchValues = new Dictionary<string, string>();

                    foreach (SNMPField fld in extraParameters)
                    {
                        // Each extra field gets its own CommandField, carrying the same "Install
                        // State" display name as the install field.
                        cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Install State"), deviceparameters, "---");
                        SNMPCommandField newfld = new SNMPCommandField(cmdfield, fld);
                        _watchList.Add(newfld);
                    }
                }
            }

            #region Events

            public event EventHandler<ModuleStateChangedArgs> OnStatusChanged;

            public event EventHandler<ParameterValueChanged> OnParameterValueChanged;

            #endregion Events

            #region Methods

            /// <summary>
            /// Watched fields come first, then ActualState and InstallState; each call builds a new
            /// list.
            /// </summary>
            public List<SNMPCommandField> GetFields()
            {
                List<SNMPCommandField> res = new List<SNMPCommandField>();

                if (_watchList != null && _watchList.Count > 0)
                {
                    res.AddRange(_watchList);
                }

                res.Add(ActualState);
                res.Add(InstallState);

                return res;
            }

            /// <summary>
            /// Both MomText values are parsed as integers, and text that is not a number yields 0.
            /// They are combined as actual * 10 + install, so actual 1 with install 0 gives 10
            /// (New) and 1 with 1 gives 11 (Ok).
            /// </summary>
            public void RefreshState()
            {
                string actstate = ActualState.FieldObject.MomText;
                string instate = InstallState.FieldObject.MomText;
                int actValue = 0, inValue = 0;

                int.TryParse(actstate, out actValue);
                int.TryParse(instate, out inValue);

                // ModuleState starts at its default, NotPresent, so a first refresh that reads 0
                // and 0 raises no event.
                ModuleInstallState lastState = ModuleState;

                // Any other combination, such as a value of 2, matches no case and keeps the
                // previous state.
                switch (actValue * 10 + inValue)
                {
                    case 0:
                        {
                            ModuleState = ModuleInstallState.NotPresent;
                            break;
                        }
                    case 1:
                        {
                            ModuleState = ModuleInstallState.Lost;
                            break;
                        }
                    case 10:
                        {
                            ModuleState = ModuleInstallState.New;
                            break;
                        }
                    case 11:
                        {
                            ModuleState = ModuleInstallState.Ok;
                            break;
                        }
                }

                // fire the event
                if (lastState != ModuleState)
                    OnStatusChanged?.Invoke(this, new ModuleStateChangedArgs(lastState, ModuleState, Rfindex, SlaveIndex));

                // Runs on every refresh, whether or not the state changed.
                CheckExtraParameters();
            }

            /// <summary>
            /// The first value seen for an OID is only stored; later calls raise
            /// OnParameterValueChanged when the text differs from the stored one, then keep the new
            /// text. Entries are keyed by OID, so two watched fields with the same OID share one
            /// stored value.
            /// </summary>
            protected void CheckExtraParameters()
            {
                if (_watchList != null)
                {
                    foreach (SNMPCommandField fld in _watchList)
                    {
                        string oid = fld.SNMPObject.FieldOID;
                        string actVal = fld.FieldObject.MomText;

                        if (_watchValues.ContainsKey(oid))
                        {
                            string prevVal;
                            _watchValues.TryGetValue(oid, out prevVal);
                            _watchValues[oid] = actVal;

                            if (!prevVal.Equals(actVal))
                                OnParameterValueChanged?.Invoke(this, new ParameterValueChanged(prevVal, actVal, (Rfindex * 10 + SlaveIndex)));
                        }
                        else
                            _watchValues.Add(oid, actVal);
                    }
                }
            }

            /// <summary>
            /// Writes "1" or "0" as the install command value, the same numbers RefreshState reads
            /// as installed or not installed.
            /// </summary>
            public void ChangeInstallState(bool isInstalled) => InstallState.FieldObject.SetCommandValue(isInstalled ? "1" : "0");

            #endregion Methods

            public int Rfindex { get; protected set; }

            public int SlaveIndex { get; protected set; }

            public ModuleInstallState ModuleState { get; protected set; }

            public SNMPCommandField ActualState { get; protected set; }

            public SNMPCommandField InstallState { get; protected set; }
        }

        /// <summary>
        /// These values name the decoded state and differ from the combined code in RefreshState:
        /// code 1 maps to Lost, whose value is 2.
        /// </summary>
        public enum ModuleInstallState : int
        {
            NotPresent = 0,
            Ok = 1,
            Lost = 2,
            New = 3,
        }

        #endregion Nested Types
    }
}
