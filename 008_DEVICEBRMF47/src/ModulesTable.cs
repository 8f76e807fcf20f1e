/*
 * Models 40 module slots: eight RF positions, each with one main module in column 0 and four
 * slaves in columns 1 to 4. Each slot is read over SNMP through an actual-state integer, an
 * install-state integer and optional extra watched fields. InitFields builds every ModuleInfo,
 * wires its two events to the table's forwarding handlers and gathers all their fields into
 * FieldList. SyncData first pulls fresh values into the fields, then asks each module to
 * RefreshState, which derives its ModuleInstallState and checks extra fields for changed text.
 * Changes reach consumers through OnModuleStateChanged and OnModuleParameterChanged, with the
 * originating ModuleInfo as sender.
 */
using System;
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonHelpers;
using MelveTro.SNMPChannel;

namespace DEVICE_BRMF47
{
    public class ModulesTable : DevParamBlock
    {
        /// <summary>
        /// Derived state of one module slot. NotPresent is the enum's default value, so a new
        /// ModuleInfo holds it before any refresh.
        /// </summary>
        public enum ModuleInstallState
        {
            NotPresent,
            Ok,
            Lost,
            New
        }

        /// <summary>
        /// Payload for a watched extra field whose text changed. Tag carries the module key
        /// rfIndex*10+slaveIndex as a boxed int, e.g. 32 for RF 3, slave 2.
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
        /// Payload for a state transition. RFIndex counts from 1, and SlaveIndex is 0 for the main
        /// module and 1 to 4 for slaves.
        /// </summary>
        public class ModuleStateChangedArgs : EventArgs
        {
            public ModuleStateChangedArgs(ModuleInstallState previousState, ModuleInstallState actualState, int rFIndex, int slaveIndex )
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
            /// Extra fields watched by this module, and the last text seen for each, keyed by field
            /// OID. Both exist only when extraParameters was supplied.
            /// </summary>
            protected List<SNMPCommandField> _watchList;
            protected Dictionary<string, string> _watchValues;

            public event EventHandler<ModuleStateChangedArgs> OnStatusChanged = null;
            public event EventHandler<ParameterValueChanged> OnParameterValueChanged = null;

            /// <summary>
            /// Both state fields are Integer32 SNMP fields sharing one SNMPConfig built from
            /// actparameters. Each extra SNMPField is wrapped in its own command field and added to
            /// the watch list.
            /// </summary>
            public ModuleInfo(string actualOID, string installOID, Dictionary<string, string> actparameters, IParam deviceparameters, int rfIndex, int slaveIndex, List<SNMPField> extraParameters = null)
            {
                Rfindex = rfIndex;
                SlaveIndex = slaveIndex;

                SNMPConfig snmpcfg = null;
                CommandField cmdfield = null;
                SNMPField snmpfield = null;

                snmpcfg = SNMPConfig.GetConfig(actparameters);

                cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Actual State"), deviceparameters, "---");
                snmpfield = new SNMPField(actualOID, (byte)SnmpType.Integer32, snmpcfg, cmdfield.DisplayName, -1);
                ActualState = new SNMPCommandField(cmdfield, snmpfield, null, null, null);


                cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Install State"), deviceparameters, "---");
                snmpfield = new SNMPField(installOID, (byte)SnmpType.Integer32, snmpcfg, cmdfield.DisplayName, -1);
                InstallState = new SNMPCommandField(cmdfield, snmpfield, null, null, null);

                // With a null extraParameters both watch collections stay null and
                // CheckExtraParameters skips its loop. InitFields always passes a list, though it
                // may be empty.
                if (extraParameters != null)
                {
                    _watchList = new List<SNMPCommandField>();
                    _watchValues = new Dictionary<string, string>();
                    foreach (SNMPField snmp in extraParameters)
                    {
                        cmdfield = new CommandField(new CommandFieldConfig().SetDisplayName("Install State"), deviceparameters, "---");
                        SNMPCommandField scmdfield = new SNMPCommandField(cmdfield, snmp, null, null, null);
                        _watchList.Add(scmdfield);
                    }
                }
            }

            /// <summary>
            /// Builds a new list on each call, with watched extras first and then the actual and
            /// install fields. Callers can change the list without affecting the module.
            /// </summary>
            public List<SNMPCommandField> GetFields()
            {
                List<SNMPCommandField> fields = new List<SNMPCommandField>();
                if ((_watchList != null) && (_watchList.Count > 0))
                    fields.AddRange(_watchList);

                fields.Add(ActualState);
                fields.Add(InstallState);

                return fields;
            }

            public int Rfindex { get; protected set; }
            public int SlaveIndex { get; protected set; }
            public ModuleInstallState ModuleState { get; protected set; }
            public SNMPCommandField ActualState { get; protected set; }
            public SNMPCommandField InstallState { get; protected set; }

            /// <summary>
            /// Reads the current text of both fields. Text that does not parse counts as 0, because
            /// TryParse sets the out value to 0 on failure.
            /// </summary>
            public void RefreshState()
            {
                string act = ActualState.FieldObject.MomText;
                string ini = InstallState.FieldObject.MomText;
                int a;
                int.TryParse(act, out a);
                int i;
                int.TryParse(ini, out i);

                ModuleInstallState prev = ModuleState;
                // Combines the two values into one code, with actual as tens and install as units.
                // Actual 1 with install 0 gives 10, which is New; actual 0 with install 1 gives 1,
                // which is Lost. A code matching no case, such as 21 from actual 2 and install 1,
                // leaves the previous state in place.
                switch (a * 10 + i)
                {
                    case 0:
                        ModuleState = ModuleInstallState.NotPresent;
                        break;
                    case 1:
                        ModuleState = ModuleInstallState.Lost;
                        break;
                    case 10:
                        ModuleState = ModuleInstallState.New;
                        break;
                    case 11:
                        ModuleState = ModuleInstallState.Ok;
                        break;
                }
                // Raised only on a real transition, so repeated refreshes with the same values
                // stay silent. A first refresh reading 0 and 0 raises nothing, because NotPresent
                // is already the default.
                if (prev != ModuleState)
                    if (OnStatusChanged != null)
                        OnStatusChanged(this, new ModuleStateChangedArgs(prev, ModuleState, Rfindex, SlaveIndex));

                // Runs on every refresh, whether or not the state changed.
                CheckExtraParameters();
            }

            /// <summary>
            /// Events for extra fields begin on the second refresh. Text is compared with
            /// string.Equals, which is exact and case-sensitive.
            /// </summary>
            protected void CheckExtraParameters()
            {
                // recorrer los parámetros extra y ver si ha habido cambios
                if (_watchList != null)
                    foreach (var snmp in _watchList)
                    {
                        string fieldOID = snmp.SNMPObject.FieldOID;
                        string actualvalue = snmp.FieldObject.MomText;

                        // si no está en la lista lo guardamos sin comparar
                        if (_watchValues.ContainsKey(fieldOID))
                        {
                            string oldvalue;
                            _watchValues.TryGetValue(fieldOID, out oldvalue);
                            // The stored value is replaced on every pass, so each event reports
                            // only the change since the previous refresh.
                            _watchValues[fieldOID] = actualvalue;

                            if (!oldvalue.Equals(actualvalue))
                            {
                                if (OnParameterValueChanged != null)
                                    OnParameterValueChanged(this, new ParameterValueChanged(oldvalue, actualvalue, Rfindex * 10 + SlaveIndex));
                            }
                        }
                        else
                            _watchValues.Add(fieldOID, actualvalue);



                    }

            }

            /// <summary>
            /// Writes "1" or "0" as the install-state command value, the same encoding RefreshState
            /// reads in the units digit. ModuleState is not touched here; only RefreshState
            /// recomputes it.
            /// </summary>
            public void ChangeInstallState(bool isInstalled)
            {
                InstallState.FieldObject.SetCommandValue(isInstalled ? "1" : "0");
            }
        }

        /// <summary>
        /// Extra SNMP fields keyed by rfIndex*10+slaveIndex. When this is null, no module receives
        /// extras.
        /// </summary>
        protected Dictionary<int, SNMPField> _subModuleparameters;

        public ModulesTable(Dictionary<string, string> parameters, IParam deviceparameters = null, Dictionary<int, SNMPField> subModuleparameters = null) : base(parameters, deviceparameters)
        {
            // Must be assigned before InitFields, because GetRelatedFields reads it while the
            // modules are built.
            _subModuleparameters = subModuleparameters;
            InitFields(parameters);
        }

        public event EventHandler<ModuleStateChangedArgs> OnModuleStateChanged = null;
        public event EventHandler<ParameterValueChanged> OnModuleParameterChanged = null;

        public ModuleInfo[,] SubModules { get { return _subModules; } }
        /// <summary>
        /// rfIndex counts from 1 to 8 and slaveIndex from 0 (main) to 4. Values outside those
        /// ranges throw IndexOutOfRangeException from the array access.
        /// </summary>
        public ModuleInstallState GetModuleInstallState(int rfIndex, int slaveIndex = 0)
        {
            return _subModules[rfIndex - 1, slaveIndex].ModuleState;
        }

        private ModuleInfo[,] _subModules;
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Finds at most one extra field per module, e.g. key 23 for RF 2, slave 3. It always
            // returns a list, empty when nothing matches, so every ModuleInfo gets its watch
            // collections.
            List<SNMPField> GetRelatedFields(int rfIndex, int slaveIndex)
            {
                List<SNMPField> relFields = new List<SNMPField>();
                if (_subModuleparameters != null)
                {
                    int key = (rfIndex * 10) + slaveIndex;
                    SNMPField snmpfield;
                    if (_subModuleparameters.TryGetValue(key, out snmpfield))
                        relFields.Add(snmpfield);

                }

                return relFields;
            }

            // The row index is the RF position minus one. Column 0 holds the main module and
            // columns 1 to 4 hold the slaves.
            _subModules = new ModuleInfo[8, 5];
            _fieldlist = new List<SNMPCommandField>();

            // Main-module OIDs end in the RF position. For example, RF 1 gives ...15.3.1.2.1 for
            // actual and ...15.3.1.3.1 for install.
            string actualMain = ".1.3.6.1.4.1.38142.5.1.1.2.15.3.1.2.{0}";
            string installMain = ".1.3.6.1.4.1.38142.5.1.1.2.15.3.1.3.{0}";
            string actualSlave = ".1.3.6.1.4.1.38142.5.1.1.2.15.3.1.{0}.{1}";
            string installSlave = ".1.3.6.1.4.1.38142.5.1.1.2.15.3.1.{0}.{1}";

            for (int i = 0; i < 8; i++)
            {

                // ----------------- Modulos principales

                string actual = string.Format(actualMain, i + 1);
                string install = string.Format(installMain, i + 1);

                List<SNMPField> relatedFields = GetRelatedFields(i + 1, 0);

                _subModules[i, 0] = new ModuleInfo(actual, install, actparameters, _deviceparameters, i + 1, 0, relatedFields);
                // Both handlers relay to the table's public events, so consumers subscribe once
                // instead of once per module.
                _subModules[i, 0].OnStatusChanged += ModulesTable_OnStatusChanged;
                _subModules[i, 0].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;

                // ------------------ Modulos esclavos

                for (int j = 1; j < 5; j++)
                {
                    // For slaves, the first placeholder picks the column and the second the RF
                    // position. Slave j reads actual under column 4+j and install under 8+j, so RF
                    // 1, slave 1 gives ...15.3.1.5.1 and ...15.3.1.9.1.
                    actual = string.Format(actualSlave, 5 + (j - 1) , i + 1);
                    install = string.Format(installSlave, 9 + (j - 1) , i + 1);

                    List<SNMPField> relSlaveFields = GetRelatedFields(i + 1, j);

                    _subModules[i, j] = new ModuleInfo(actual, install, actparameters, _deviceparameters, i + 1, j, relSlaveFields);
                    _subModules[i, j].OnStatusChanged += ModulesTable_OnStatusChanged;
                    _subModules[i, j].OnParameterValueChanged += ModulesTable_OnParameterValueChanged;
                }




            }

            // foreach over a two-dimensional array walks row by row. FieldList therefore holds RF
            // 1's main module, then RF 1's slaves 1 to 4, then RF 2, and so on.
            foreach (ModuleInfo item in this.SubModules)
            {
                FieldList.AddRange(item.GetFields());
            }


        }

        /// <summary>
        /// Forwards with the original sender, which is the ModuleInfo rather than this table.
        /// </summary>
        private void ModulesTable_OnParameterValueChanged(object sender, ParameterValueChanged e)
        {
            if (OnModuleParameterChanged != null)
                OnModuleParameterChanged(sender, e);
        }

        private void ModulesTable_OnStatusChanged(object sender, ModuleStateChangedArgs e)
        {
            if (OnModuleStateChanged != null)
                OnModuleStateChanged(sender, e);
        }

        public ModuleInfo GetModule(int rfIndex, int slaveIndex)
        {
            return _subModules[rfIndex - 1, slaveIndex];
        }

        /// <summary>
        /// Sets the same display index on every field of every module.
        /// </summary>
        public override void ChangeDisplayIndex(int newindex)
        {
            if (_fieldlist != null)
                foreach (var field in _fieldlist)
                {
                    field.FieldObject.DisplayIndex = newindex;
                }
        }

        /// <summary>
        /// Always reports no error for this block, whatever the module states are.
        /// </summary>
        public override bool IsBlockError()
        {
            return false;
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }
        /// <summary>
        /// For each field, adds the main SNMP object plus its Ini and Fac objects when they exist,
        /// so the result can be longer than FieldList.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null
                    )
                    snmpfields.Add(field.SNMPObjectIni);
                if (field.SNMPObjectFac != null)
                    snmpfields.Add(field.SNMPObjectFac);
            }
            return snmpfields;
        }

        /// <summary>
        /// Fields are synced before any state refresh, so each module derives its state from
        /// freshly synced text rather than values from the previous cycle. The method always
        /// returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            // refrescar estados de los módulos
            for (int i = 0; i <= _subModules.GetUpperBound(0); i++)
            {
                for (int j = 0; j <= _subModules.GetUpperBound(1); j++)
                {
                    if (_subModules[i, j] != null)
                        _subModules[i, j].RefreshState();
                }
            }
            return true;
        }


        /// <summary>
        /// With onlyconfig set, returns the 40 install-state SNMP objects in row order. Otherwise
        /// it returns an empty list.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfields = new List<object>();
            if (onlyconfig)
            {
                for (int i = 0; i <= _subModules.GetUpperBound(0); i++)
                {
                    for (int j = 0; j <= _subModules.GetUpperBound(1); j++)
                    {
                        ModuleInfo module = _subModules[i, j];
                        snmpfields.Add(module.InstallState.SNMPObject);
                    }
                }
            }

            return snmpfields;
        }


    }

}
