/*
 * Models one link's spectrum analyzer on the device over SNMP. Two command fields read the
 * analyzer state and write start/stop, and three SNMP data tables read separate blocks of spectrum
 * samples. SyncData runs the cycle: it syncs the fields and tables, merges the three tables into
 * SpectrumPoints unless a clear is pending, then reacts to the state, restarting the analyzer
 * under auto refresh and folding the new points into HoldPoints under max hold. The link given to
 * the constructor selects the OID base for every SNMP object.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR;
using CommonHelpers;
using DEVICE_BRTM39.BRTM39.Views;
using System;
using System.Collections.Generic;

namespace DEVICE_BRTM39
{
    public class SpecAnalData : DevParamBlock
    {
        /// <summary>
        /// Access mode passed to each SNMPField built in InitFields.
        /// </summary>
        const byte SnmpAccessMode = 2;

        LinkID _link;
        CommandField _autorefresh;
        CommandField _maxhold;
        SNMPCommandField _specanalstate;
        CommandField _spectrumstartfreq;
        SNMPCommandField _specanalstart;
        SNMPDataTable _block1;
        SNMPDataTable _block2;
        SNMPDataTable _block3;
        DatatDictionarytable _spectrumpoints;
        DatatDictionarytable _holdpoints;
        /// <summary>
        /// Set by ClearData; while true, SyncData leaves SpectrumPoints untouched. Start, an
        /// enabled AutoRefresh or a device state of "1" resets it.
        /// </summary>
        protected bool _clear;
        /// <summary>
        /// Sample count handed to RefreshData on each sync; 200 until ModifySpectrumLimits changes
        /// it.
        /// </summary>
        int _samplecount = 200;
        /// <summary>
        /// Written by ModifySpectrumLimits and exposed through UseAsUplink; nothing in this class
        /// reads it.
        /// </summary>
        BindSimpleType<bool> _useAsUplink = new BindSimpleType<bool>(true);

        public SpecAnalData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // Must be assigned before InitFields, because GetBaseOid reads it to build every OID.
            _link = link;
            InitFields(parameters);
            _clear = false;
        }

        public BindSimpleType<bool> UseAsUplink { get { return _useAsUplink; } }
        public CommandField AutoRefresh { get { return _autorefresh; } }
        public CommandField MaxHold { get { return _maxhold; } }
        public SNMPCommandField SpecAnalState { get { return _specanalstate; } }
        public CommandField SpectrumStartFreq { get { return _spectrumstartfreq; } }
        public SNMPCommandField SpecAnalStart { get { return _specanalstart; } }
        public SNMPDataTable Block1 { get { return _block1; } }
        public SNMPDataTable Block2 { get { return _block2; } }
        public SNMPDataTable Block3 { get { return _block3; } }
        public DatatDictionarytable SpectrumPoints { get { return _spectrumpoints; } }
        public DatatDictionarytable HoldPoints { get { return _holdpoints; } }

        private void HandleInternalStates()
        {
            // Under auto refresh, writes "1" to the start field on each sync while the state field
            // reads anything other than "1", so the analyzer keeps running.
            if (_autorefresh.IsEnabled)
            {
                if (_specanalstate.FieldObject.MomText != "1")
                {
                    _specanalstart.FieldObject.SetCommandValue("1");
                }
                _clear = false;
            }
            // A reported state of "1" also ends a pending clear, so the next sync refreshes points
            // even without auto refresh.
            if (_specanalstate.FieldObject.MomText.Equals("1"))
            {
                _clear = false;
            }
            // Runs on every sync; HandleMaxHold does nothing unless max hold is enabled.
            HandleMaxHold(this.SpectrumPoints.DataPoints, _maxhold.IsEnabled);
        }

        public void Start()
        {
            _clear = false;
            SpecAnalStart.FieldObject.SetCommandValue("1");
        }

        public void ClearData()
        {
            _clear = true;
            _spectrumpoints.ClearDictionary();
        }

        /// <summary>
        /// Keeps, per point key, the entry with the larger Value. For example, hold 7 and current 5
        /// keeps the hold entry; current 9 replaces it with the current entry. Ties keep the hold
        /// entry, and keys not yet held are added. A null actdata skips the merge.
        /// </summary>
        public void HandleMaxHold(Dictionary<int, DataStruct> actdata, bool maxholdmode)
        {
            if (maxholdmode)
            {
                if (actdata != null)
                {
                    foreach (KeyValuePair<int, DataStruct> d in actdata)
                    {
                        if (this.HoldPoints.DataPoints.ContainsKey(d.Key))
                        {
                            this.HoldPoints.DataPoints[d.Key] = actdata[d.Key].Value > HoldPoints.DataPoints[d.Key].Value ? actdata[d.Key] : HoldPoints.DataPoints[d.Key];
                        }
                        else
                        {
                            this.HoldPoints.DataPoints.Add(d.Key, d.Value);
                        }
                    }
                }
                HoldPoints.DataPoints = HoldPoints.DataPoints;
            }
        }

        public void ModifySpectrumLimits(double frequencystart, int samplecount, bool handleAsUplink)
        {
            // Only stored; nothing here reads it back.
            _useAsUplink.Value = handleAsUplink;
            // The oids exposed by the BRTM expeect in kHz values
            _spectrumstartfreq.SetMomValue((frequencystart/1000).ToString(), false, false, true);
            // Takes effect on the next SyncData that is not suppressed by a pending clear.
            _samplecount = samplecount;
        }

        /// <summary>
        /// UPLINK and DOWNLINK each have their own base; any other value gives an empty string, so
        /// the OIDs built from it are only their suffixes.
        /// </summary>
        private string GetBaseOid(LinkID actlink)
        {
            string oid = string.Empty;
            switch (actlink)
            {
                case LinkID.UPLINK:
                    oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.80";
                    break;
                case LinkID.DOWNLINK:
                    oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.80";
                    break;
            }
            return oid;
        }

        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // Only the state and start fields go into this list, so they are the only command
            // fields synced and exported by the FieldList loops.
            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig config = SNMPConfig.GetConfig(actparameters);
            CommandFieldConfig commandfieldconfig = null;

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("Spectrum State");
            CommandField commandfield = new CommandField(commandfieldconfig, _deviceparameters);
            SNMPChannel.SNMPField snfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".8.0", SnmpAccessMode, config, commandfield.DisplayName);
            _specanalstate = new SNMPCommandField(commandfield, snfield);
            _fieldlist.Add(SpecAnalState);

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("Spectrum StartStop");
            commandfield = new CommandField(commandfieldconfig, _deviceparameters);
            snfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".5.0", SnmpAccessMode, config, commandfield.DisplayName);
            _specanalstart = new SNMPCommandField(commandfield, snfield);
            _fieldlist.Add(SpecAnalStart);

            // The three tables differ only in OID suffix and in the last numeric argument, which
            // steps 0, 128, 256; their order here is the order SyncData merges them in.
            _block1 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", 128, 0, actparameters, _deviceparameters);
            _block2 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.3", 128, 128, actparameters, _deviceparameters);
            _block3 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.4", 128, 256, actparameters, _deviceparameters);

            _spectrumpoints = new DatatDictionarytable();
            _holdpoints = new DatatDictionarytable();
            // HoldPoints starts with an empty dictionary, so HandleMaxHold can look up and add
            // keys on the first sync.
            _holdpoints.DataPoints = new Dictionary<int, DataStruct>();

            // Start frequency, AutoRefresh and MaxHold are local fields, never added to
            // _fieldlist, so SyncData does not send them over SNMP.
            commandfieldconfig = new CommandFieldConfig().SetDisplayName("Spectrum Start Freq");
            _spectrumstartfreq = new CommandField(commandfieldconfig, _deviceparameters);

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("AutoRefresh");
            _autorefresh = new CommandField(commandfieldconfig, _deviceparameters);
            _autorefresh.IsEnabled = false;

            commandfieldconfig = new CommandFieldConfig().SetDisplayName("MaxHold");
            _maxhold = new CommandField(commandfieldconfig, _deviceparameters);
            _maxhold.IsEnabled = false;

        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            // Order matters: the fields and tables are synced first, so the merge and state
            // handling below see this cycle's values.
            foreach (SNMPCommandField c in FieldList)
            {
                c.SyncValues(autorefresh, forcerefresh);
            }
            _block1.SyncData();
            _block2.SyncData();
            _block3.SyncData();
            // Listed in block order, 1 to 3, for RefreshData.
            List<Dictionary<int, SNMPCommandField>> tablecfs = new List<Dictionary<int, SNMPCommandField>>();
            tablecfs.Add(_block1.TablePoints);
            tablecfs.Add(_block2.TablePoints);
            tablecfs.Add(_block3.TablePoints);
            if (!_clear)
            {
                _spectrumpoints.RefreshData(tablecfs, _samplecount);
            }
            HandleInternalStates();
            // Always reports success.
            return true;
        }

        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> returnvalues = new List<SNMPCommandField>();
            returnvalues.AddRange(FieldList);
            returnvalues.AddRange(_block1.GetFields());
            returnvalues.AddRange(_block2.GetFields());
            returnvalues.AddRange(_block3.GetFields());
            return returnvalues;
        }

        /// <summary>
        /// Collects each field's SNMP object and its Ini and Fac objects when they exist, then the
        /// objects of the three tables.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> elems = new List<object>();
            foreach (SNMPCommandField cf in FieldList)
            {
                elems.Add(cf.SNMPObject);
                if (cf.SNMPObjectIni != null) elems.Add(cf.SNMPObjectIni);
                if (cf.SNMPObjectFac != null) elems.Add(cf.SNMPObjectFac);
            }
            elems.AddRange(_block1.GetSNMPFields());
            elems.AddRange(_block2.GetSNMPFields());
            elems.AddRange(_block3.GetSNMPFields());
            return elems;
        }
    }
}
