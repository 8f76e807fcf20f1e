using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using DEVICE_BRTL44.BRTL44.ParameterBlocks;
using CommonDeviceModules.ParameterDecriptors.TetraDigitOffAir;


namespace DEVICE_BRTL44
{
#if LOCAL_COPY // built once, in CommonDeviceModules (003)
    //#########################################################################
    public class TrapTableRowData : DevParamBlock
    {
        //=====================================================================
        private enum RowFields
        {
            ENABLE, COMMUNITY, TARGET
        }

        //#########################################################################
        //* local variables
         private int _row;
         private System.Collections.ObjectModel.ObservableCollection<string> _v3usernames;
         private Dictionary<string, string> _userdic;

        //* command fields
        //* ----------------------------
        private SNMPCommandField _trapenable;
        private SNMPCommandField _trapcommunity;
        private SNMPCommandField _traptarget;

        public TrapTableRowData(Dictionary<string, string> parameters, int row) 
        : base(parameters)
        {
            // _row must be set before InitFields, because GetOid reads it to build the row OIDs.
            // Called earlier, every field would address row 0.
            _row = row;
            InitFields(parameters);

            _v3usernames = new System.Collections.ObjectModel.ObservableCollection<string>();
            _userdic = new Dictionary<string, string>();
        }


        public System.Collections.ObjectModel.ObservableCollection<string> V3userNames
        {
            get
            {
                return _v3usernames;
            }
        }

        public Dictionary<string, string> UserDic
        {
            get
            {
                return _userdic;
            }
        }

        //#########################################################################
        //* properties
        //* ----------
        public SNMPCommandField TrapEnable
        {
            get
            {
                return _trapenable;
            }
        }

        public SNMPCommandField TrapCommunity
        {
            get
            {
                return _trapcommunity;
            }
        }

        public SNMPCommandField TrapTarget
        {
            get
            {
                return _traptarget;
            }
        }

        /// <summary>
        /// The row number is the last sub-identifier. Example: row 3 and TARGET give
        /// "1.3.6.1.4.1.38142.2.1.6.4.1.4.3". Only the RowFields values have an OID.
        /// </summary>
        private string GetOid(int rownum, RowFields rowfield)
        {
            switch (rowfield)
            {
                case RowFields.ENABLE:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.2." + rownum;
                case RowFields.COMMUNITY:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.3." + rownum;
                case RowFields.TARGET:
                    return "1.3.6.1.4.1.38142.2.1.6.4.1.4." + rownum;
            }
            return "";
        }
        //--------------------------------------------------------------------------
        public void RefreshUserNames(List<string> actusernames)
        {
            // A null list is ignored, and the current user names are kept.
            if (actusernames != null)
            {
                RefresUsers(actusernames);
            }
        }
        //-------------------------------------------------------------------------
        private void RefresUsers(List<string> actusers)
        {
            List<string> newusers = new List<string>();
            List<string> removedusers = new List<string>();

            //* gen list of new users and insert them in a union dictionary
            //**************************************************************** 
            if (actusers != null)
            {
                foreach (string newitem in actusers)
                {
                    if (_userdic.ContainsKey(newitem) == false)
                    {
                        _userdic.Add(newitem, newitem);
                        newusers.Add(newitem);
                    }
                }
                // Every name in actusers is now a key, so equal counts mean the dictionary holds
                // exactly that set and nothing needs removing. Example: keys {a,b,c} and actusers
                // [a,b] give 3 != 2, so c is removed.
                if (_userdic.Count != actusers.Count)
                {
                    Dictionary<string, string> localuserdic = new Dictionary<string, string>();
                    foreach (string newitem in actusers)
                    {
                        // Names in actusers are expected to be distinct; Dictionary.Add throws
                        // ArgumentException on a repeated key, and a repeated name also makes the
                        // counts above differ, so this loop is reached.
                        localuserdic.Add(newitem, newitem);
                    }
                    List<string> actkeys = _userdic.Keys.ToList<string>();
                    foreach (string item in actkeys)
                    {
                        if (localuserdic.ContainsKey(item) == false)
                        {
                            removedusers.Add(item);
                            _userdic.Remove(item);
                        }
                    }
                }
            }
             // Both lists are filled only above, so on null input nothing is queued.
             foreach (string newitem in newusers)
             {
                 // V3userNames is an ObservableCollection a view can bind to, so it is changed on
                 // the UI dispatcher. BeginInvoke only queues the change, so the collection lags
                 // _userdic until the dispatcher runs. Additions are queued before removals.
                 // Application.Current must exist.
                 Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                 {
                     {
                         V3userNames.Add(newitem);
                     }
                 }));
             }
             foreach (string newitem in removedusers)
             {
                 Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                 {
                     {
                         V3userNames.Remove(newitem);
                     }
                 }));
             }            
        }


        //#########################################################################
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cmd = null;
            SNMPChannel.SNMPField snmp = null;

            // Define SNMP Config
            //--------------------
            snmpconfig = SNMPConfig.GetConfig(actparameters);

            //* define commands and shared snmp fields
            //*****************************************
            //---------------------------------------------
            cmd = new CommandField(
                   new CommandFieldConfig()
                    .SetDisplayName("Trap Enable")
                    .SetID("TEN")
                    .SetFieldValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter)
                    .SetSendValueConverter(TetraDigitOffAirParameterBase.InEnabledDisabledConverter),
                   _deviceparameters);

            snmp = new SNMPChannel.SNMPField(GetOid(_row, RowFields.ENABLE), Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmd.DisplayName);

            _trapenable = new SNMPCommandField(cmd, snmp);

            _fieldlist.Add(TrapEnable);

            //---------------------------------------------
            cmd = new CommandField("Trap Community", string.Empty, "TCO", string.Empty, _deviceparameters, "---", Visibility.Visible);
            snmp = new SNMPChannel.SNMPField(GetOid(_row, RowFields.COMMUNITY), Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, cmd.DisplayName);
            _trapcommunity = new SNMPCommandField(cmd, snmp);

            _fieldlist.Add(TrapCommunity);

            //---------------------------------------------
            cmd = new CommandField("Trap Target", string.Empty, "TTA", string.Empty, _deviceparameters, "---", Visibility.Visible);
            snmp = new SNMPChannel.SNMPField(GetOid(_row, RowFields.TARGET), Lextm.SharpSnmpLib.SnmpType.IPAddress, snmpconfig, cmd.DisplayName);
            _traptarget = new SNMPCommandField(cmd, snmp);

            _fieldlist.Add(TrapTarget);
        }


        //*********************************************************************
        public  void ApplyChanges()
        {
            string momvalue = TrapTarget.FieldObject.MomText;
            string actvalue = TrapTarget.FieldObject.MomDisplayText;

            // Only a value edited away from the device value is sent; an unchanged row writes
            // nothing.
            if (momvalue != actvalue)
            {
                System.Net.IPAddress ipaddress;
                // The target is sent only when it parses as an IP address. Otherwise an empty
                // value is sent, so any edit that does not parse empties the target.
                if (CommonHelpers.HelperClass.IpParser(actvalue, out ipaddress))
                {
                    TrapTarget.FieldObject.SetCommandValue(actvalue);
                }
                else
                {
                    TrapTarget.FieldObject.SetCommandValue(string.Empty);
                }
            }

            momvalue = TrapCommunity.FieldObject.MomText;
            actvalue = TrapCommunity.FieldObject.MomDisplayText;
            if (momvalue != actvalue)
            {
                // The community is sent as typed, with no check on its content.
                TrapCommunity.FieldObject.SetCommandValue(actvalue);
            }
        }

        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            return snmpfields;
        }

        public  override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }

        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig) 
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                // Fields with an empty ID are left out of the configuration list. All three row
                // fields have IDs (TEN, TCO, TTA), so all are listed.
                if (item.FieldObject.ID != string.Empty)
                {
                    snmpfields.Add(item.SNMPObject);
                }
            }
            return snmpfields;
         }

        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                // The primary SNMP object is always included; the initial and factory objects only
                // when they exist and their flag is set. The non-short-circuit & gives the same
                // result as && for these bools.
                if ((item.SNMPObjectIni != null) & IsIni)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if ((item.SNMPObjectFac != null) & IsFactory)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            return snmpfields;
        }
    }
#endif


    //#########################################################################
    public class SpecAnalData :  DevParamBlock
    {

        //* local variables
        private LinkID _link;

        private BRTL44.Views.BindSimpleType<bool> _useAsUplink = new BRTL44.Views.BindSimpleType<bool>(true);
        /// <summary>
        /// Number of points RefreshData takes from the blocks. It stays 200 until
        /// ModifySpectrumLimits sets a new value.
        /// </summary>
        private int _samplecount=200;
        protected bool _clear;

        //* command fields
        //***************** 
        private CommandField _autorefresh;
        private CommandField _maxhold;

        private SNMPCommandField _specanalstate;
        private CommandField _spectrumstartfreq;
        private SNMPCommandField _specanalstart;

        private  SNMPDataTable _block1;
        private  SNMPDataTable _block2;
        private  SNMPDataTable _block3;
        private DatatDictionarytable _spectrumpoints;
        private DatatDictionarytable _holdpoints;

        public SpecAnalData(LinkID link, Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _link = link;
            InitFields(parameters);
            // Runs after InitFields, so a new instance starts with refreshing enabled.
            _clear = false;
        }


        //* properties
        //*********** 
        public BRTL44.Views.BindSimpleType<bool> UseAsUplink
        {
            get
            {
                return _useAsUplink;
            }
        }


        public CommonHelpers.CommandField AutoRefresh
        {
            get
            {
                return _autorefresh;
            }
        }

        public CommonHelpers.CommandField MaxHold
        {
            get
            {
                return _maxhold;
            }
        }

        //* commands
        //*********** 
        public SNMPCommandField SpecAnalState
        {
            get
            {
                return _specanalstate;
            }
        }
        public CommandField SpectrumStartFreq
        {
            get
            {
                return _spectrumstartfreq;
            }
        }
        public SNMPCommandField SpecAnalStart
        {
            get
            {
                return _specanalstart;
            }
        }


        public SNMPDataTable Block1
        {
            get
            {
                return _block1;
            }
        }

        public SNMPDataTable Block2
        {
            get
            {
                return _block2;
            }
        }

        public SNMPDataTable Block3
        {
            get
            {
                return _block3;
            }
        }

        public DatatDictionarytable SpectrumPoints
        {
            get
            {
                return _spectrumpoints;
            }
        }

        public DatatDictionarytable HoldPoints
        {
            get
            {
                return _holdpoints;
            }
        }

        //*********************************************************************
        private void HandleInternalStates()
        {
            //* autorefresh handler
            //********************
            if (_autorefresh.IsEnabled == true)
            {
                // While auto refresh is on, a start is requested on every sync in which the device
                // does not report "1", so the sweep keeps being restarted.
                if (_specanalstate.FieldObject.MomText != "1")
                {
                    _specanalstart.FieldObject.SetCommandValue("1");
                }
                _clear = false;
            }

            //* maxhold handler
            //****************
            if (_specanalstate.FieldObject.MomText.Equals("1"))
            {
                // A state of "1" ends a pending clear, so data shown after ClearData resumes by
                // itself once the sweep runs.
                _clear = false;
            }

            // SpectrumPoints.DataPoints may still be null before the first refresh; HandleMaxHold
            // accepts a null actdata and then only reassigns HoldPoints.DataPoints.
            HandleMaxHold(SpectrumPoints.DataPoints, _maxhold.IsEnabled);
        }



        //*********************************************************************
        public void Start()
        {
            // Resetting _clear here lets the next sync refill the plot without waiting for the
            // state to reach "1".
            _clear = false;
            SpecAnalStart.FieldObject.SetCommandValue("1");
        }

        //---------------------------------------------------------------------
        public void ClearData()
        {
            // Only the live spectrum is emptied; SyncData stops refilling it until _clear is
            // reset.
            _clear = true;
            _spectrumpoints.ClearDictionary();
        }

        //--------------------------------------------------------------------------
        public void HandleMaxHold(Dictionary<int, DataStruct> actdata, bool maxholdmode)
        {
            // With max hold off, HoldPoints is left as it is and is neither updated nor cleared.
            // ClearData does not clear it either.
            if (maxholdmode == true)
            {
                //* refresh/generate max values
                //**************************************************************** 
                if (actdata != null)
                {
                     foreach (KeyValuePair<int, DataStruct> pair in actdata)
                     {
                         if (HoldPoints.DataPoints.ContainsKey(pair.Key) == true)
                         {
                             // Keeps the larger value per point index. Example: held -80 with new
                             // -72 keeps -72; held -80 with new -90 keeps -80. On a tie the held
                             // entry stays.
                             HoldPoints.DataPoints[pair.Key] = (actdata[pair.Key].Value > HoldPoints.DataPoints[pair.Key].Value) ? actdata[pair.Key] : HoldPoints.DataPoints[pair.Key];
                         }
                         else
                         {
                             // Indexes seen for the first time are taken as they are, so the held
                             // trace grows to cover every index ever received.
                             HoldPoints.DataPoints.Add(pair.Key, pair.Value);
                         }
                     }
                }
                // The merge above changes the dictionary in place; assigning it through the
                // property again runs the setter for the updated data.
                HoldPoints.DataPoints = HoldPoints.DataPoints;
            }
        }

        //---------------------------------------------------------------------
        public void ModifySpectrumLimits(double frequencystart, int samplecount, bool handleAsUplink)
        {
            // Selects whether the plot is treated as uplink. The link that builds the OIDs is
            // fixed in the constructor and does not change.
            _useAsUplink.Value = handleAsUplink;
            // The start frequency is shown divided by 1000. Example: 415250 becomes "415.25".
            // ToString uses the current culture, so the decimal separator follows the machine
            // locale.
            _spectrumstartfreq.SetMomValue((frequencystart/1000).ToString(), false, false, true);
            _samplecount = samplecount;
        }

        //*********************************************************************
        private string GetBaseOid(LinkID actlink)
        {
            string baseoid = string.Empty;
            // Only UPLINK and DOWNLINK have a base OID. The state, start and block OIDs are this
            // base plus a suffix, e.g. ".8.0" for the state.
            switch (actlink)
            {
                case LinkID.UPLINK:
                    baseoid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.80";
                    break;
                case LinkID.DOWNLINK:
                    baseoid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.80";
                    break;
            }
            return baseoid;
        }

        //#########################################################################
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();

            SNMPConfig snmpconfig = null;
            CommandField cmd = null;
            SNMPChannel.SNMPField snmp = null;
            CommandFieldConfig cfg = null;

            // Define SNMP Config
            //--------------------
            snmpconfig = SNMPConfig.GetConfig(actparameters);


            //* define commands and shared snmp fields
            //*****************************************
            //---------------------------------------------
            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("Spectrum State");
            cmd = new CommandField(cfg, _deviceparameters);
            snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".8.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmd.DisplayName);
            _specanalstate = new SNMPCommandField(cmd, snmp);

            _fieldlist.Add(SpecAnalState);

            //---------------------------------------------
            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("Spectrum StartStop");
            cmd = new CommandField(cfg, _deviceparameters);
            snmp = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".5.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, cmd.DisplayName);
            _specanalstart = new SNMPCommandField(cmd, snmp);

            _fieldlist.Add(SpecAnalStart);



            //* create data blocks
            //*********************************** 
            _block1 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", 128, 0, actparameters, _deviceparameters);

            // The three tables take 128 and a third argument of 0, 128 and 256, so they cover
            // three consecutive 128-entry slices, 384 in all. SyncData passes them to RefreshData
            // in this order.
            _block2 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.3", 128, 128, actparameters, _deviceparameters);

            _block3 = new SNMPDataTable(GetBaseOid(_link) + ".10.1.4", 128, 256, actparameters, _deviceparameters);

            _spectrumpoints = new DatatDictionarytable();

            _holdpoints = new DatatDictionarytable();
            // HoldPoints gets an empty dictionary up front because HandleMaxHold reads and indexes
            // HoldPoints.DataPoints directly.
            _holdpoints.DataPoints = new Dictionary<int, DataStruct>();
            //-----------------------------------------------------------------------------
            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("Spectrum Start Freq");
            _spectrumstartfreq = new CommandField(cfg, _deviceparameters);
           
            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("AutoRefresh");
            _autorefresh = new CommandField(cfg, _deviceparameters);
            _autorefresh.IsEnabled = false;

            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("MaxHold");
            _maxhold = new CommandField(cfg, _deviceparameters);
            _maxhold.IsEnabled = false;
        }

        public  override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // The blocks are always read with refresh on, whatever autorefresh the caller passed.
            _block1.SyncData(true);
            _block2.SyncData(true);
            _block3.SyncData(true);

            List<Dictionary<int, SNMPCommandField>> block = new List<Dictionary<int, SNMPCommandField>>();
            block.Add(_block1.TablePoints);
            block.Add(_block2.TablePoints);
            block.Add(_block3.TablePoints);
            // After ClearData the refresh is skipped so the cleared plot stays empty. Other blocks
            // are still read above, so the cached table values stay current.
            if (_clear == false)
            {
                _spectrumpoints.RefreshData(block, _samplecount, double.NegativeInfinity, double.PositiveInfinity);
            }
            // This runs after the refresh. A sync that first sees the state at "1" resets _clear
            // only here, so the plot starts filling on the following sync.
            HandleInternalStates();

            return true;
        }

        //********************************************************
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> snmpfields = new List<SNMPCommandField>();
            snmpfields.AddRange(FieldList);
            snmpfields.AddRange(_block1.GetFields());
            snmpfields.AddRange(_block2.GetFields());
            snmpfields.AddRange(_block3.GetFields());
            return  snmpfields;
        }


        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                if(item.SNMPObjectIni != null)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            snmpfields.AddRange(_block1.GetSNMPFields());
            snmpfields.AddRange(_block2.GetSNMPFields());
            snmpfields.AddRange(_block3.GetSNMPFields());
            return snmpfields;
        }

 
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)

        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                if ((item.SNMPObjectIni != null) & IsIni)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if ((item.SNMPObjectFac != null) & IsFactory)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            snmpfields.AddRange(_block1.GetSNMPFields(IsFactory, IsIni));
            snmpfields.AddRange(_block2.GetSNMPFields(IsFactory, IsIni));
            snmpfields.AddRange(_block3.GetSNMPFields(IsFactory, IsIni));
            return snmpfields;
        }
    }


    //#########################################################################
    public class SpecAnalManager : DevParamBlock
    {

        //* local variables
        //***************** 
        private SpecAnalData _uplinkspec;
        private SpecAnalData _downlinkspec;


        public SpecAnalManager(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            InitFields(parameters);
        }


        //* properties
        //*********** 
        public SpecAnalData UplinkSpec
        {
            get
            {
                return _uplinkspec;
            }
        }
        public SpecAnalData DownlinkSpec
        {
            get
            {
                return _downlinkspec;
            }
        }

        //* commands
        //*********** 
        private CommandField _functionenabled;
        public CommandField FunctionEnabled
        {
            get
            {
                return _functionenabled;
            }
        }


        //#########################################################################
        public void StartSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    // Unlike SpecAnalData.Start, this leaves _clear untouched. A cleared plot
                    // stays empty until a sync reads the state as "1" or auto refresh is enabled.
                    _uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("1");
                    break;
            }
        }



        //---------------------------------------------------------------------
        public void StopSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    _uplinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    // Auto refresh is switched off as well. Otherwise the next SyncData would see
                    // the state not at "1" and send start again through HandleInternalStates.
                    _uplinkspec.AutoRefresh.IsEnabled = false;
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.SpecAnalStart.FieldObject.SetCommandValue("0");
                    _downlinkspec.AutoRefresh.IsEnabled = false;
                  break;
            }
        }

        //---------------------------------------------------------------------
        public void ClearSpecAnal(LinkID link)
        {
            switch (link)
            {
                case LinkID.UPLINK:
                    _uplinkspec.ClearData();
                    break;
                case LinkID.DOWNLINK:
                    _downlinkspec.ClearData();
                    break;
            }
        }
        //---------------------------------------------------------------------
        public void SetAutoRefresh(LinkID link, bool automode)
        {
        }
        //---------------------------------------------------------------------
        public void SetMaxHold(LinkID link, bool maxholdmode)
        {
        }

        //#########################################################################
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                if (item.SNMPObjectIni != null)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if (item.SNMPObjectFac != null)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            snmpfields.AddRange(_uplinkspec.GetSNMPFields());
            snmpfields.AddRange(_downlinkspec.GetSNMPFields());
            return snmpfields;
        }

        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false) 
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            // Uplink is synced before downlink, each with the caller's flags.
            _uplinkspec.SyncData(autorefresh, forcerefresh);
            _downlinkspec.SyncData(autorefresh, forcerefresh);
            return true;
        }

        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> snmpfields = new List<SNMPCommandField>();
            snmpfields.AddRange(FieldList);
            snmpfields.AddRange(_uplinkspec.GetFields());
            snmpfields.AddRange(_downlinkspec.GetFields());
            return snmpfields;
        }

        //#########################################################################
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            // The manager holds no SNMP fields of its own, so its field lists come only from the
            // two links.
            _fieldlist = new List<SNMPCommandField>();

            CommandFieldConfig cfg = null;
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

            _uplinkspec = new SpecAnalData(LinkID.UPLINK, actparameters, _deviceparameters);
            _downlinkspec = new SpecAnalData(LinkID.DOWNLINK, actparameters, _deviceparameters);

            cfg = new CommonHelpers.CommandFieldConfig().SetDisplayName("Function Enabled");
            // FunctionEnabled is not added to _fieldlist, so it is never synced or sent from here.
            _functionenabled = new CommonHelpers.CommandField(cfg, _deviceparameters);
        }

        /// <summary>
        /// This returns an empty list; neither link adds configuration fields here.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> snmpfields = new List<object>();

            return snmpfields;
        }


        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)

        {
            List<object> snmpfields = new List<object>();
            foreach (SNMPCommandField item in FieldList)
            {
                snmpfields.Add(item.SNMPObject);
                if ((item.SNMPObjectIni != null) & IsIni)
                {
                    snmpfields.Add(item.SNMPObjectIni);
                }
                if ((item.SNMPObjectFac != null) & IsFactory)
                {
                    snmpfields.Add(item.SNMPObjectFac);
                }
            }
            snmpfields.AddRange(_uplinkspec.GetSNMPFields(IsFactory, IsIni));
            snmpfields.AddRange(_downlinkspec.GetSNMPFields(IsFactory, IsIni));
            return snmpfields;
        }
    }

    //#########################################################################
    public class UserDisplay : NormalNotify   
    {
        private SNMPv3User _sourceuser;
        private Dictionary<int, UserParameterInfo> _userparameters;

        // Data to be displayed
        //**********************
        private string _username;
        private string _authprotocol;
        private string _privprotocol;
        private string _storage;
        private string _status;
        private string _userbhepriv;
        private string _userbheprivoid;

        public UserDisplay(SNMPv3User usertodisplay)
        {
            _userparameters = usertodisplay.UserSettings;
            _sourceuser = usertodisplay;

            _username = string.Empty;
            _authprotocol = string.Empty;
            _privprotocol = string.Empty;
            _storage = string.Empty;
            _status = string.Empty;
            _userbhepriv = string.Empty;
            _userbheprivoid = string.Empty;

            ProcessUserInfo(_userparameters);
        }

        public SNMPv3User SourceUser
        {
            get
            {
                return _sourceuser;
            }
        }
        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged("UserName");
            }
        }
        public string AuthProtocol
        {
            get
            {
                return _authprotocol;
            }
            set
            {
                _authprotocol = value;
                OnPropertyChanged("AuthProtocol");
            }
        }
        public string PrivProtocol
        {
            get
            {
                return _privprotocol;
            }
            set
            {
                _privprotocol = value;
                OnPropertyChanged("PrivProtocol");
            }
        }
        public string Storage
        {
            get
            {
                return _storage;
            }
            set
            {
                _storage = value;
                OnPropertyChanged("Storage");
            }
        }
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }
        
        public string UserBHEPriv
        {
            get
            {
                // The field holds the raw code and the getter returns a label, e.g. "3" gives
                // "readwrite(3)". An empty or unlisted code gives "unknown", and writing a label
                // back through the setter also reads as "unknown".
                return BHEPrivDisplay(_userbhepriv);
            }
            set
            {
                _userbhepriv = value;
                OnPropertyChanged("UserBHEPriv");
            }
        }

        public string UserBHEPrivOid
        {
            get
            {
                return _userbheprivoid;
            }
        }

        private string BHEPrivDisplay(string actpriv)
        {
            switch (actpriv)
            {
                case "0":
                    return "none(0)";
                case "1":
                    return "readonly(1)";
                case "2":
                    return "writeonly(2)";
                case "3":
                    return "readwrite(3)";
                case "4":
                    return "admin(4)";
            }
            return "unknown";
        }
        //---------------------------------------------------------------------
        public void SetBHEPriv(string oid, string actpriv)
        {
            // The fields are set directly, so no PropertyChanged is raised. A bound view updates
            // only after a later change notification.
            _userbheprivoid = oid;
            _userbhepriv = actpriv;
        }


        //#########################################################################
        private bool ProcessUserInfo(Dictionary<int, UserParameterInfo> actuserparameters)
        {
            // Fewer than 11 parameters leave every display value empty. At 11 or more, each value
            // is set only if its key exists, so a missing key leaves that value empty.
            if ((actuserparameters != null) && (actuserparameters.Count >= 11))
            {
                // Keys 3, 5, 8, 12 and 13 hold name, auth protocol, priv protocol, storage and
                // status. The last four are turned into text by SNMPv3UserManagement.
                if (actuserparameters.ContainsKey(3)) { UserName = actuserparameters[3].PValue; };
                if (actuserparameters.ContainsKey(5)) { AuthProtocol = SNMPv3UserManagement.GetAuthMode(actuserparameters[5].PValue); };
                if (actuserparameters.ContainsKey(8)) { PrivProtocol = SNMPv3UserManagement.GetPrivMode(actuserparameters[8].PValue); };
                if (actuserparameters.ContainsKey(12)) { Storage = SNMPv3UserManagement.GetStorageType(actuserparameters[12].PValue); };
                if (actuserparameters.ContainsKey(13)) { Status = SNMPv3UserManagement.GetUserStatus(actuserparameters[13].PValue); };
                return true;
            }
            return false;
        }
    }

    //#########################################################################
    public class ManagementAction
    {
        private int _actaction;
        private object[] _actionparameters;
        private ActionDelegate _todo;
        /// <summary>
        /// actaction is stored only as a tag read through ActAction; it is not used to run
        /// anything.
        /// </summary>
        public ManagementAction(int actaction, ActionDelegate todo, params object[] actionparameters)
        {
            _actaction = actaction;
            _actionparameters = actionparameters;
            _todo = todo;
        }

        public int ActAction
        {
            get
            {
                return _actaction;
            }
        }
        public bool ExecuteAction()
        {
            // Without a delegate the action reports failure and does nothing. Otherwise the
            // delegate's result is returned, and the parameter array is passed exactly as stored,
            // null included.
            if (_todo != null)
            {
                return _todo(_actionparameters);
            }
            return false;
        }
    }
}
