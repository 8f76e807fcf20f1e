/*
 * Builds an 8 by 5 grid of modules: each RF index 1–8 has an RF-level slot 0 and slave slots 1–4,
 * and each module holds an actual-state field and an install-state field, plus at most one
 * optional watched field. InitFields creates the grid, wires each module's events to the table's
 * forwarding handlers and gathers every module's fields into FieldList. SyncData first refreshes
 * all those fields and then has each module work out its ModuleInstallState from the two values it
 * just read. When a state or a watched value changes, the module raises an event and the table
 * re-raises it, so outside code subscribes only to the table.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using EllaNix;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System;
using System.Collections.Generic;
using static CommonDeviceModules.ParameterBlock.DevParamBlock;

namespace DEVICE_BRMF55
{
    public class ModulesTable : DevParamBlock
    {
        /// <summary>
        /// Optional extra field per module, keyed by rfIndex*10+slaveIndex. GetExtraParameters
        /// reads it during InitFields.
        /// </summary>
        protected Dictionary<int, SNMPField> _subModuleparameters;

        /// <summary>
        /// Enum values differ from the two-digit code that RefreshState builds. For example, code 1
        /// maps to Lost (2), not to Ok.
        /// </summary>
        public enum ModuleInstallState : int
        {
            NotPresent = 0,
            Ok = 1,
            Lost = 2,
            New = 3,
        }

        /// <summary>
        /// Tag carries the module key as a boxed int, rfIndex*10+slaveIndex, as set by
        /// CheckExtraParameters.
        /// </summary>
        public class ParameterValueChanged : EventArgs
        {
            public ParameterValueChanged(string previousValue, string newValue, object tag)
            {
                PreviousValue = previousValue;
                NewValue = newValue;
                Tag = tag;
            }

            public string PreviousValue { get; protected set; }
            public string NewValue { get; protected set; }
            public object Tag { get; protected set; }
        }

        /// <summary>
        /// RFIndex is 1-based and SlaveIndex is 0-based, where 0 means the RF-level module.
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

            public ModuleInstallState PreviousState { get; protected set; }
            public ModuleInstallState ActualState { get; protected set; }
            public int RFIndex { get; protected set; }
            public int SlaveIndex { get; protected set; }
        }

        public class ModuleInfo
        {
            /// <summary>
            /// Created only when extraParameters is non-null. _watchValues stores the last seen
            /// value for each OID.
            /// </summary>
            protected List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal> _watchList;
            protected Dictionary<string, string> _watchValues;

            public ModuleInfo(string actualOID, string installOID,
                Dictionary<string, string> actparameters, IParam deviceparameters, int rfIndex, int slaveIndex, List<SNMPField> extraParameters = null)
            {
                Rfindex = rfIndex;
                SlaveIndex = slaveIndex;

                // Display names show the slave as 1-based, while Rfindex is already 1-based as
                // passed in.
                int slavedisplaynumber = SlaveIndex + 1;
                SNMPConfig cfg = null;
                BRMF55.ParameterBlocks.SNMPCommandFieldLocal scf;

                CommandField cmdfield = null;
                SNMPField snmpfield = null;
                CommandFieldConfig config = null;

                // The actual-state and install-state fields share one SNMPConfig built from the
                // block's parameters.
                cfg = SNMPConfig.GetConfig(actparameters);

                config = new CommandFieldConfig()
                    .SetDisplayName(string.Format("Actual State RF{0}-Slave{1}", Rfindex, slavedisplaynumber));
                cmdfield = new CommandField(config, deviceparameters, "---");

                snmpfield = new SNMPField(actualOID, (byte)2, cfg, cmdfield.DisplayName, -1);
                ActualState = new BRMF55.ParameterBlocks.SNMPCommandFieldLocal(cmdfield, snmpfield);

                config = new CommandFieldConfig()
                    .SetDisplayName(string.Format("Install State RF{0}-Slave{1}", Rfindex, slavedisplaynumber));
                cmdfield = new CommandField(config, deviceparameters, "---");

                snmpfield = new SNMPField(installOID, (byte)2, cfg, cmdfield.DisplayName, -1);
                InstallState = new BRMF55.ParameterBlocks.SNMPCommandFieldLocal(cmdfield, snmpfield);

                if (extraParameters != null)
                {
                    _watchList = new List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal>();
                    _watchValues = new Dictionary<string, string>();
                    foreach (SNMPField field in extraParameters)
                    {
                        config = new CommandFieldConfig()
                            .SetDisplayName(string.Format("Install State RF{0}-Slave{1}", Rfindex, slavedisplaynumber));
                        cmdfield = new CommandField(config, deviceparameters, "---");
                        scf = new BRMF55.ParameterBlocks.SNMPCommandFieldLocal(cmdfield, field);
                        _watchList.Add(scf);
                    }
                }
            }

            /// <summary>
            /// Watched fields come first, then ActualState and InstallState. The result always
            /// holds at least the two state fields.
            /// </summary>
            public List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal> GetFields()
            {
                List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal> ret = new List<BRMF55.ParameterBlocks.SNMPCommandFieldLocal>();
                if (_watchList != null
                    && _watchList.Count > 0)
                {
                    ret.AddRange(_watchList);
                }
                ret.Add(ActualState);
                ret.Add(InstallState);
                return ret;
            }

            public int Rfindex { get; protected set; }
            public int SlaveIndex { get; protected set; }
            public ModuleInstallState ModuleState { get; protected set; }

            public BRMF55.ParameterBlocks.SNMPCommandFieldLocal ActualState { get; protected set; }

            public BRMF55.ParameterBlocks.SNMPCommandFieldLocal InstallState { get; protected set; }

            public event EventHandler<ModuleStateChangedArgs> OnStatusChanged;
            public event EventHandler<ParameterValueChanged> OnParameterValueChanged;

            /// <summary>
            /// Reads MomText, so the fields must already be synced; SyncData does that before
            /// calling this. Text that is empty or not numeric leaves the number at 0 through
            /// TryParse.
            /// </summary>
            public void RefreshState()
            {
                string actualstate = ActualState.FieldObject.MomText;
                string installstate = InstallState.FieldObject.MomText;
                int actualstatenum;
                int installstatenum;
                int.TryParse(actualstate, out actualstatenum);
                int.TryParse(installstate, out installstatenum);

                ModuleInstallState oldmodulestate = ModuleState;

                // Combines both values into one two-digit code. For example, actual "1" and
                // install "0" give 1*10+0 = 10, which means New. Actual "0" and install "1" give
                // 1, which means Lost.
                int num = actualstatenum * 10 + installstatenum;
                // Any other code, such as 21 or 12, matches no case and keeps the previous
                // ModuleState. Before the first change that is the default NotPresent.
                switch (num)
                {
                    case 0: //NotPresent
                        ModuleState = ModuleInstallState.NotPresent;
                        break;
                    case 1://Lost
                        ModuleState = ModuleInstallState.Lost;
                        break;
                    case 10://New
                        ModuleState = ModuleInstallState.New;
                        break;
                    case 11: //Ok
                        ModuleState = ModuleInstallState.Ok;
                        break;
                }

                // An event fires only on a real transition. A first refresh that yields NotPresent
                // raises nothing, because that is already the starting value.
                if (oldmodulestate != ModuleState)
                {
                    OnStatusChanged?.Invoke(this, new ModuleStateChangedArgs(oldmodulestate, ModuleState, Rfindex, SlaveIndex));
                }
                CheckExtraParameters();
            }

            /// <summary>
            /// The first time an OID is seen, its value is only recorded and no event fires. After
            /// that, a differing value fires an event with tag Rfindex*10+SlaveIndex; for RF 3
            /// slave 2 that tag is 32.
            /// </summary>
            protected void CheckExtraParameters()
            {
                if (_watchList != null)
                {
                    foreach (BRMF55.ParameterBlocks.SNMPCommandFieldLocal scf in _watchList)
                    {
                        string snmpoid = scf.SNMPObject.FieldOID;
                        string newvalue = scf.FieldObject.MomText;
                        if (_watchValues.ContainsKey(snmpoid))
                        {
                            string oldvalue;
                            _watchValues.TryGetValue(snmpoid, out oldvalue);
                            // The stored value is updated before the comparison, so each change is
                            // reported exactly once.
                            _watchValues[snmpoid] = newvalue;

                            if (!oldvalue.Equals(newvalue))
                            {
                                OnParameterValueChanged?.Invoke(this, new ParameterValueChanged(oldvalue, newvalue, (Rfindex * 10 + SlaveIndex)));
                            }
                        }
                        else
                        {
                            _watchValues.Add(snmpoid, newvalue);
                        }
                    }
                }
            }

            /// <summary>
            /// Writes a command value only. ModuleState changes when a later RefreshState reads the
            /// new install value.
            /// </summary>
            public void ChangeInstallState(bool isInstalled)
            {
                InstallState.FieldObject.SetCommandValue(isInstalled ? "1" : "0");
            }
        }

        /// <summary>
        /// Indexed as [rfIndex-1, slaveIndex], giving 8 RF rows and 5 columns (slot 0 plus slaves
        /// 1–4).
        /// </summary>
        private ModuleInfo[,] _subModules;

        public ModulesTable(Dictionary<string, string> parameters, IParam deviceparameters = null, Dictionary<int, SNMPField> subModuleparameters = null)
            : base(parameters, deviceparameters)
        {
            // Assigned before InitFields because GetExtraParameters reads this field while the
            // grid is being built.
            _subModuleparameters = subModuleparameters;
            InitFields(parameters);
        }

        public event EventHandler<ModuleStateChangedArgs> OnModuleStateChanged;
        public event EventHandler<ParameterValueChanged> OnModuleParameterChanged;

        public ModuleInfo[,] SubModules
        {
            get { return _subModules; }
        }

        /// <summary>
        /// rfIndex is 1-based and slaveIndex is 0-based. Values outside 1–8 or 0–4 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public ModuleInstallState GetModuleInstallState(int rfIndex, int slaveIndex = 0)
        {
            return _subModules[rfIndex - 1, slaveIndex].ModuleState;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _subModules = new ModuleInfo[8, 5];

            _fieldlist = new List<CommonDeviceModules.SNMPCommandField>();
            // The {0} placeholder in both RF-level OIDs takes the 1-based RF index.
            string stateoid = ".1.3.6.1.4.1.38142.5.1.1.1.10.3.1.2.{0}"; //indice rf
            string serveroid = ".1.3.6.1.4.1.38142.5.1.1.1.10.3.1.3.{0}"; //indice rf
            string rfslaveparameteroid = ".1.3.6.1.4.1.38142.5.1.1.1.10.3.1.{0}.{1}"; //indice rf.indice slave
            string rfslaveparameteroffset = ".1.3.6.1.4.1.38142.5.1.1.1.10.3.1.{0}.{1}"; //indice rf.indice slave

            for (int i = 0; i < 8; i++) //bucle para el rf 1 a 8
            {
                string st;
                st = string.Format(stateoid, i + 1);
                string sv = string.Format(serveroid, i + 1);
                List<SNMPField> exp = GetExtraParameters(i + 1, 0);
                _subModules[i, 0] = new ModuleInfo(st, sv, actparameters, _deviceparameters, i + 1, 0, exp);
                _subModules[i, 0].OnStatusChanged += ModulesTable_OnStatusChanged;
                _subModules[i, 0].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;

                for (int l = 1; l < 5; l++) //bucle para el slave 1 a 4
                {
                    // Slave columns are offset: slave l takes its actual state from column 4+l
                    // (5–8) and its install state from column 8+l (9–12), both indexed by RF. For
                    // RF 2 slave 3, that gives columns 7 and 11 with index 2.
                    st = string.Format(rfslaveparameteroid, 5 + l - 1, i + 1);
                    sv = string.Format(rfslaveparameteroffset, 9 + l - 1, i + 1);
                    // GetExtraParameters always returns a list, possibly empty, so each module
                    // here gets a non-null watch list.
                    exp = GetExtraParameters(i + 1, l);
                    _subModules[i, l] = new ModuleInfo(st, sv, actparameters, _deviceparameters, i + 1, l, exp);
                    _subModules[i, l].OnStatusChanged += ModulesTable_OnStatusChanged;
                    _subModules[i, l].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;
                }
            }

            // The grid is fully populated by this point, so every slot contributes its fields.
            // That gives at least 80 fields: 40 modules with 2 each.
            foreach (var module in this.SubModules)
            {
                FieldList.AddRange(module.GetFields());
            }
        }

        /// <summary>
        /// Forwards with the original sender, so handlers receive the ModuleInfo rather than the
        /// table.
        /// </summary>
        private void ModulesTable_OnParameterValueChanged(object sender, ParameterValueChanged e)
        {
            OnModuleParameterChanged?.Invoke(sender, e);
        }

        private void ModulesTable_OnStatusChanged(object sender, ModuleStateChangedArgs e)
        {
            OnModuleStateChanged?.Invoke(sender, e);
        }

        public ModuleInfo GetModule(int rfIndex, int slaveIndex)
        {
            // Uses the same index convention as GetModuleInstallState: 1-based RF index and
            // 0-based slave slot.
            return _subModules[rfIndex - 1, slaveIndex];
        }

        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
            {
                // Each entry is cast to SNMPCommandFieldLocal, which InitFields guarantees since
                // it adds only that type.
                foreach (BRMF55.ParameterBlocks.SNMPCommandFieldLocal scf in _fieldlist)
                {
                    scf.FieldObject.DisplayIndex = newindex;
                }
            }
        }

        /// <summary>
        /// Module tables never report a mismatch or a block error, whatever the field values are.
        /// </summary>
        public override bool IsParameterMismatch(CheckMode checkMode)
        {
            return false;
        }

        public override bool IsBlockError()
        {
            return false;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> ret = new List<object>();

            // Adds each field's main SNMP object, then its Ini and Fac objects only when they are
            // present.
            foreach (BRMF55.ParameterBlocks.SNMPCommandFieldLocal cf in FieldList)
            {
                ret.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null)
                {
                    ret.Add(cf.SNMPObjectIni);
                }
                if (cf.SNMPObjectFac != null)
                {
                    ret.Add(cf.SNMPObjectFac);
                }
            }
            return ret;
        }

        /// <summary>
        /// The order matters: syncing the fields before calling RefreshState makes each module
        /// derive its state from fresh values. This always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (BRMF55.ParameterBlocks.SNMPCommandFieldLocal cf in FieldList)
            {
                cf.SyncValues(autorefresh, forcerefresh);
            }
            foreach (ModuleInfo module in SubModules)
            {
                if (module == null)
                {
                    continue;
                }
                module.RefreshState();
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> ret = new List<object>();

            // When onlyconfig is false, an empty list is returned.
            if (!onlyconfig)
            {
                //nothing
            }
            else
            {
                //stored fields......
                foreach (ModuleInfo module in SubModules)
                {
                    // Only install states count as stored configuration, one for each of the 40
                    // modules.
                    ret.Add(module.InstallState.SNMPObject);
                }
            }
            return ret;
        }

        private List<SNMPField> GetExtraParameters(int rfIndex, int slaveIndex)
        {
            List<SNMPField> ret = new List<SNMPField>();
            if (_subModuleparameters != null)
            {
                // The key follows the same scheme as the event tag, so RF 8 slave 4 looks up 84.
                // At most one extra field is returned.
                int key = (rfIndex * 10) + slaveIndex;
                SNMPField snmp;
                if (_subModuleparameters.TryGetValue(key, out snmp))
                {
                    ret.Add(snmp);
                }
            }
            return ret;
        }
    }
}
