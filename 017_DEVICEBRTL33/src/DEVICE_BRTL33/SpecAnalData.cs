/*
 * Reads spectrum analyzer data for one link over SNMP: a state field, a start/stop field and three
 * data tables, all under a base OID chosen by the link. SyncData syncs the fields and the tables,
 * merges the table points into SpectrumPoints using the current sample count, then runs
 * HandleInternalStates. That step may write the start field and updates the max-hold points.
 * AutoRefresh, MaxHold and the start frequency are local command fields with no SNMP object.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MelveTro;
using EllaNix;
using CommonHelpers;
using Xceed.Wpf.Toolkit;
using CommonDeviceModules;
using System.Xml.Serialization;
using System.ComponentModel;
using DEVICE_BRTL44.BRTL44.Views;
namespace DEVICE_BRTL33
{
    public class SpecAnalData : DevParamBlock
    {
        #region private fields

        /// <summary>
        /// Chooses the base OID for every field and table.
        /// </summary>
        LinkID _link;
        /// <summary>
        /// Number of points passed to SpectrumPoints.RefreshData; 200 until ModifySpectrumLimits
        /// changes it.
        /// </summary>
        private int _samplecount = 200;
        /// <summary>
        /// Local switches with no SNMP object and not in FieldList; both start disabled and are
        /// read only by HandleInternalStates.
        /// </summary>
        CommandField _autorefresh;
        CommandField _maxhold;
        private SNMPCommandField _specanalstate;
        private CommandField _spectrumstartfreq;
        private SNMPCommandField _specanalstart;
        private SNMPDataTable _block1;
        private SNMPDataTable _block2;
        private SNMPDataTable _block3;
        /// <summary>
        /// SpectrumPoints is rebuilt on every SyncData; HoldPoints keeps the larger entry for each
        /// key while MaxHold is enabled.
        /// </summary>
        DatatDictionarytable _spectrumpoints;
        DatatDictionarytable _holdpoints;
        BindSimpleType<bool> _useAsUplink = new BindSimpleType<bool>(true);
        #endregion
        #region ctor

        public SpecAnalData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            // _link has to be assigned before InitFields, since every OID built there comes from
            // GetBaseOid(_link).
            _link = link;
            InitFields(parameters);

        }
        #endregion
        #region public property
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


        #endregion
        #region private methods

        /// <summary>
        /// Runs at the end of each SyncData, after RefreshData, so it acts on freshly synced state
        /// and points.
        /// </summary>
        private void HandleInternalStates()
        {
            //after autorefresh, specanalstarts has to be set to 1 in case of the state was set to 2
            if (_autorefresh.IsEnabled == true)
            {
                // Any state text other than "1" leads to writing "1" to the start field, on each
                // sync while AutoRefresh is enabled.
                if (_specanalstate.FieldObject.MomText != "1")
                {
                    _specanalstart.FieldObject.SetCommandValue("1");
                }
            }
            HandleMaxHold(SpectrumPoints.DataPoints, _maxhold.IsEnabled);
        }


        /// <summary>
        /// Merges actdata into HoldPoints key by key, keeping the entry with the larger Value and
        /// adding new keys as they are. Example: a hold value of -40 and a new value of -35 at key
        /// 12 keep the new entry, while -50 would leave -40. With maxholdmode false nothing
        /// changes, so earlier hold points remain.
        /// </summary>
        public void HandleMaxHold(Dictionary<int, DataStruct> actdata, bool maxholdmode)
        {
            if (maxholdmode == true)
            {
                if (actdata != null)
                {
                    //adding required elements
                    foreach (var item in actdata)
                    {
                        if (HoldPoints.DataPoints.ContainsKey(item.Key))
                        {
                            HoldPoints.DataPoints[item.Key] = actdata[item.Key].Value > HoldPoints.DataPoints[item.Key].Value ? actdata[item.Key] : HoldPoints.DataPoints[item.Key];
                        }
                        else
                        {
                            HoldPoints.DataPoints.Add(item.Key, item.Value);
                        }
                    }
                }
                HoldPoints.DataPoints = HoldPoints.DataPoints;
            }
        }

        #endregion
        #region Public Utilities


        /// <summary>
        /// Divides the start frequency by 1000 before storing it as text, so 450000 becomes "450".
        /// The new sample count takes effect at the next SyncData.
        /// </summary>
        public void ModifySpectrumLimits(double frequencystart, int samplecount, bool handleAsUplink)
        {
            _useAsUplink.Value = handleAsUplink;
            _spectrumstartfreq.SetMomValue((frequencystart / 1000).ToString(), false, false, true);
            _samplecount =samplecount;

        }

        #endregion
        #region protected
        /// <summary>
        /// The UPLINK and DOWNLINK base OIDs differ in a single component. Any other LinkID yields
        /// an empty base, so the OIDs become the bare suffixes.
        /// </summary>
        private string GetBaseOid(LinkID actlink)
        {
            var res = string.Empty;

            switch (actlink)
            {
                case LinkID.UPLINK:
                    res = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.80";
                    break;
                case LinkID.DOWNLINK:
                    res = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.80";
                    break;
                default:
                    break;
            }

            return res;
        }
        /// <summary>
        /// Builds the two SNMP fields, which are the only FieldList entries. It then builds the
        /// three data tables, whose third arguments step by 128 (0, 128, 256), the two point tables
        /// and the local command fields.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            //the associated command
            SNMPConfig actconfig = null;
            CommandField actcommand = null;
            SNMPChannel.SNMPField actsnmpfield = null;
            actconfig = SNMPConfig.GetConfig(actparameters);

            CommandFieldConfig actconfiig = null;

            actconfiig = new CommandFieldConfig().SetDisplayName("Spectrum State");
            actcommand = new CommandField(actconfiig, _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".8.0", (byte)2, actconfig, actcommand.DisplayName);
            _specanalstate = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(SpecAnalState);

            actconfiig = new CommandFieldConfig().SetDisplayName("Spectrum StartStop");
            actcommand = new CommandField(actconfiig, _deviceparameters);
            actsnmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".5.0", (byte)2, actconfig, actcommand.DisplayName);
            _specanalstart = new SNMPCommandField(actcommand, actsnmpfield, null, null, null, null, null);
            _fieldlist.Add(SpecAnalStart);

            _block1 = new SNMPDataTable(GetBaseOid(_link)+".10.1.2", 128, 0, actparameters, _deviceparameters);
            _block2 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.3", 128, 128, actparameters, _deviceparameters);
            _block3 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.4", 128, 256, actparameters, _deviceparameters);
            _spectrumpoints = new DatatDictionarytable();
            _holdpoints = new DatatDictionarytable();
            // HoldPoints gets an empty dictionary here so HandleMaxHold can add to it;
            // SpectrumPoints gets its data from RefreshData.
            _holdpoints.DataPoints = new Dictionary<int, DataStruct>();
            actconfiig = new CommandFieldConfig().SetDisplayName("Spectrum Start Freq");
            _spectrumstartfreq = new CommandField(actconfiig, _deviceparameters);
            actconfiig = new CommandFieldConfig().SetDisplayName("AutoRefresh");
            _autorefresh = new CommandField(actconfiig, _deviceparameters);
            _autorefresh.IsEnabled = false;
            actconfiig = new CommandFieldConfig().SetDisplayName("MaxHold");
            _maxhold = new CommandField(actconfiig, _deviceparameters);
            _maxhold.IsEnabled = false;
        }


        /// <summary>
        /// The order matters: tables are synced before their TablePoints are gathered, and
        /// HandleInternalStates must run after RefreshData because max-hold reads the new
        /// SpectrumPoints. The tables always sync with true whatever autorefresh is, and the method
        /// returns true on every call.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh=false)
        {
            foreach (var item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            _block1.SyncData(true);
            _block2.SyncData(true);
            _block3.SyncData(true);
            // Blocks are listed in OID order, so their points are passed to RefreshData as block1,
            // block2, block3.
            List<Dictionary<int, SNMPCommandField>> block = new List<Dictionary<int, SNMPCommandField>>();
            block.Add(_block1.TablePoints);
            block.Add(_block2.TablePoints);
            block.Add(_block3.TablePoints);
            _spectrumpoints.RefreshData(block, _samplecount);
            HandleInternalStates();
            return true;
        }

        /// <summary>
        /// Unlike FieldList, the result also contains every field of the three tables.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> res = new List<SNMPCommandField>();
            res.AddRange(FieldList);
            res.AddRange(_block1.GetFields());
            res.AddRange(_block2.GetFields());
            res.AddRange(_block3.GetFields());
            return res;
        }

        public override List<object> GetSNMPFields()
        {
            var res = new List<object>();

            foreach (var item in FieldList)
            {
                res.Add(item.SNMPObject);

                if (item.SNMPObjectIni != null)
                {
                    res.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    res.Add(item.SNMPObjectFac);
                }
            }
            res.AddRange(_block1.GetSNMPFields());
            res.AddRange(_block2.GetSNMPFields());
            res.AddRange(_block3.GetSNMPFields());
            return res;
        }


        /// <summary>
        /// The flags only filter this object's own Ini and Fac objects; the tables contribute
        /// everything their parameterless GetSNMPFields returns.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory=true, bool isIni=true)
        {
            List<object> res = new List<object>();
            foreach (var item in FieldList)
            {
                if (item.SNMPObject != null)
                {
                    res.Add(item.SNMPObject);
                }
                if (item.SNMPObjectIni != null & isIni == true)
                {
                    res.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null & isFactory == true)
                {
                    res.Add(item.SNMPObjectFac);
                }
            }
            res.AddRange(_block1.GetSNMPFields());
            res.AddRange(_block2.GetSNMPFields());
            res.AddRange(_block3.GetSNMPFields());
            return res;
        }
        #endregion
    }




}
