/*
 * Runs an isolation measurement on an uplink and a downlink pair of ISOLData blocks and turns
 * their polled SNMP values into display fields and four result tables, split by link and by time
 * or frequency domain. Callers ask for a start through StartISOL, but the start command is only
 * written during the next SyncData, after all fields have been synced and RefreshISOLState has
 * rebuilt the status. RefreshISOLState reads both links' state and valid-sample counts and picks
 * the table update from the current mode. SNMPDataTable builds a fixed run of SNMP fields under
 * one start OID and hands them out keyed by an offset index, which the link blocks'
 * ISOLTable.TablePoints appear to supply.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using DEVICE_DDAS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using DEVICE_DDAS.DDAS.ParameterBlocks;

namespace DEVICE_DDAS
{
    /// <summary>
    /// Holds the pending start flag and the current mode, which decides how RefreshISOLState fills
    /// the tables; the two links are driven and read together.
    /// </summary>
    public class ISOLManager : DevParamBlock
    {
        /// <summary>
        /// Set by StartISOL and cleared by SyncData when the start command is sent, so a start
        /// takes effect only on the next sync cycle.
        /// </summary>
        private bool _startrequest;
        private bool _stoprequest;
        private CommandField _samplecount;
        private CommandField _upstartfreq;
        private CommandField _upstartfreqmin;
        private CommandField _downstartfreq;
        private CommandField _downstartfreqmin;
        private Dictionary<int, double> _frequpdata;
        private Dictionary<int, double> _freqdowndata;

        private Dictionary<int, double> _timeupdata;
        private Dictionary<int, double> _timedowndata;

        /// <summary>
        /// Starts as IsolStop, which makes RefreshISOLState update only the status and not the
        /// tables or ValidCount.
        /// </summary>
        private ISOLMode _actualmode;

        private ISOLData _uplinkisol;
        private ISOLData _downlinkisol;

        private CommandField _isolstatus;
        private CommandField _validcount;
        private CommandField _functionenabled;

        /// <summary>
        /// The four tables are created in the constructor and are filled only by RefreshISOLState,
        /// through RefreshDynamic for time domain and RefreshData for frequency domain.
        /// </summary>
        private DatatDictionarytable _upfreqtable;
        private DatatDictionarytable _downfreqtable;
        private DatatDictionarytable _uptimetable;
        private DatatDictionarytable _downtimetable;
        

        public ISOLManager(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
        {
            // The link blocks and tables are created before InitFields, so they exist when the
            // display fields are set up.
            _uplinkisol = new ISOLData(LinkID.UPLINK, parameters, deviceparameters);
            _downlinkisol = new ISOLData(LinkID.DOWNLINK, parameters, deviceparameters);
            _upfreqtable = new DatatDictionarytable();
            _downfreqtable = new DatatDictionarytable();
            _uptimetable = new DatatDictionarytable();
            _downtimetable = new DatatDictionarytable();
            InitFields(parameters);

            _startrequest = false;
            _stoprequest = false;

            _actualmode = ISOLMode.IsolStop;
        }

        public CommandField SampleCount { get { return _samplecount; } }
        public CommandField UpStartFreq { get { return _upstartfreq;} }
        public CommandField UpStartFreqMin { get { return _upstartfreqmin; } }
        public CommandField DownStartFreq { get { return _downstartfreq; } }
        public CommandField DownStartFreqMin { get { return _downstartfreqmin; } }

        public Dictionary<int, double> FreqUpData { get { return _frequpdata; } set { _frequpdata = value; } }
        public Dictionary<int, double> FreqDownData { get { return _freqdowndata; } set { _freqdowndata = value; } }
        public Dictionary<int, double> TimeUpData { get { return _timeupdata; } set { _timeupdata = value; } }
        public Dictionary<int, double> TimeDownData { get { return _timedowndata; } set { _timedowndata = value; } }

        public ISOLData UplinkISOL { get { return _uplinkisol; } }
        public ISOLData DownlinkISOL { get { return _downlinkisol; } }

        public CommandField ISOLStatus {  get { return _isolstatus; } }
        public CommandField ValidCount {  get { return _validcount; } }
        public CommandField FunctionEnabled {  get { return _functionenabled; } }

        public DatatDictionarytable UpFreqTable  { get { return _upfreqtable; } }
        public DatatDictionarytable DownFreqTable { get { return _downfreqtable; } }
        public DatatDictionarytable UpTimeTable { get {  return _uptimetable; } }
        public DatatDictionarytable DownTimeTable { get {  return _downtimetable; } }


        /// <summary>
        /// Inputs are divided by 1000 before display, so an upstart of 1850000 is shown as 1850.
        /// The Min fields always take the given limits, while the start fields prefer the link's
        /// own start frequency and only fall back to the given value when that text does not parse.
        /// </summary>
        public void ModifySpectrumLimits(double upstart, double downstart, int samplecount)
        {
            _upstartfreqmin.SetMomValue((upstart / 1000.0).ToString(), false, false ,true);
            _downstartfreqmin.SetMomValue((downstart/1000.0).ToString(), false, false ,true);

            string upbpulse = _uplinkisol.StartFreq.FieldObject.MomDisplayText;
            string downbpulse = _downlinkisol.StartFreq.FieldObject.MomDisplayText;

            double upfrequ;
            // Parsing uses the invariant culture, so the link text must use a dot as decimal
            // separator, or the fallback value is used instead.
            if(double.TryParse(upbpulse, NumberStyles.Number,CultureInfo.InvariantCulture, out upfrequ))
            {
                _upstartfreq.SetMomValue((upfrequ / 1000.0).ToString(), false, false, true);
            }
            else
            {
                _upstartfreq.SetMomValue((upstart / 1000.0).ToString(), false, false, true);
            }
            double downfrequ;
            if(double.TryParse(downbpulse, NumberStyles.Number, CultureInfo.InvariantCulture, out downfrequ))
            {
                _downstartfreq.SetMomValue((downfrequ / 1000.0).ToString(), false, false, true);
            }
            else
            {
                _downstartfreq.SetMomValue((downstart / 1000.0).ToString(), false, false, true);
            }
            // Sample count is stored as raw text without scaling, unlike the frequencies.
            _samplecount.MomText = samplecount.ToString();
        }

        /// <summary>
        /// Only records the request and mode; nothing is sent to the device until SyncData runs.
        /// </summary>
        public void StartISOL(ISOLMode isolmode)
        {
            _startrequest = true;
            _actualmode = isolmode;
        }

        /// <summary>
        /// With clearprev true all four tables are emptied before the mode value is written as the
        /// start command to both links; the time-domain restart passes false to keep what was
        /// gathered.
        /// </summary>
        private void StartMeasure(ISOLMode isolmode, bool clearprev = true)
        {
            if (clearprev)
            {
                _uptimetable.ClearDictionary();
                _downtimetable.ClearDictionary();
                _upfreqtable.ClearDictionary();
                _downfreqtable.ClearDictionary();
            }
            _actualmode = isolmode;
            // The enum value itself is the command sent, so the ISOLMode numbering must match what
            // the device expects.
            int modebit = (int)isolmode;

            if (_uplinkisol != null)
            {
                _uplinkisol.ISOLStart.FieldObject.SetCommandValue(modebit.ToString());
            }
            if(_downlinkisol != null)
            {
                _downlinkisol.ISOLStart.FieldObject.SetCommandValue(modebit.ToString());
            }
        }

        /// <summary>
        /// Unlike StartISOL this acts at once, writing 0 to both links' start command and setting
        /// the mode back to IsolStop.
        /// </summary>
        public void StopISOL()
        {
            _actualmode = ISOLMode.IsolStop;
            if (_uplinkisol != null)
            {
                _uplinkisol.ISOLStart.FieldObject.SetCommandValue("0");
            }
            if (_downlinkisol != null)
            {
                _downlinkisol.ISOLStart.FieldObject.SetCommandValue("0");
            }
        }

        /// <summary>
        /// Status is chosen from the sum of both link states: 0 is Not Running, 1 is Half Running,
        /// 2 is Running, and any other sum, such as 3, is Invalid. Text that does not parse counts
        /// as 0.
        /// </summary>
        public void RefreshISOLState()
        {
            int upstate=0, downstate=0;
            if (_uplinkisol != null)
            {
                int.TryParse(_uplinkisol.ISOLState.FieldObject.MomText,out upstate);
            }
            if (_downlinkisol != null)
            {
                int.TryParse(_downlinkisol.ISOLState.FieldObject.MomText, out downstate);
            }
            switch (upstate+downstate)
            {
                case 0:
                    ISOLStatus.SetMomValue("Not Running", false, false, true);
                    break;
                case 1:
                    ISOLStatus.SetMomValue("Half Running", false, false, true);
                    break;
                case 2:
                    ISOLStatus.SetMomValue("Running", false, false, true);
                    break;
                default:
                    ISOLStatus.SetMomValue("Invalid", false, false, true);
                    break;
            }
            int upcount=0, downcount=0;
            if (_uplinkisol != null)
            {
                int.TryParse(_uplinkisol.ISOLValidCount.FieldObject.MomText, out upcount);
            }
            if (_downlinkisol != null)
            {
                int.TryParse(_downlinkisol.ISOLValidCount.FieldObject.MomText, out downcount);
            }
            // Using the smaller count keeps both tables at the number of samples that both links
            // have delivered.
            int minvalid = Math.Min(upcount, downcount);

            switch (_actualmode)
            {
                case ISOLMode.IsolTimeDomain:
                    // Within this guard the conditional count always equals minvalid; the last
                    // flag is true only when minvalid reaches 70.
                    if (minvalid >= 2)
                    {
                        _uptimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _uplinkisol.ISOLTable.TablePoints },
                           ((minvalid >= 2) ? minvalid : 1), (minvalid == 70), 69, 106);
                        _downtimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, 
                            ((minvalid >= 2) ? minvalid : 1), (minvalid == 70), 69, 106);
                    }
                    // At 70 valid samples the measurement is restarted without clearing the
                    // tables, so sampling keeps going in blocks of 70.
                    if (minvalid == 70)
                    {
                        StartMeasure(ISOLMode.IsolTimeDomain, false);
                    }
                    int minstaticcount = Math.Min(_uptimetable.StaticCount, _downtimetable.StaticCount);
                    // The shown count adds 70 for each finished block, taking the fewer of the two
                    // tables; with minvalid 5 and static counts 2 and 3 it shows 5 + 2 × 70 = 145.
                    ValidCount.SetMomValue((minvalid + minstaticcount * 70).ToString(), false, false, true);
                    break;
                case ISOLMode.IsolFreqDomain:
                    // Frequency data is refreshed on every call regardless of the valid count, and
                    // ValidCount then shows the plain minimum.
                    _upfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { _uplinkisol.ISOLTable.TablePoints }, 66, 69, 106);
                    _downfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, 66, 69, 106);
                    ValidCount.SetMomValue(minvalid.ToString(), false, false, true);
                    break;
            }
        }


        /// <summary>
        /// Creates empty result dictionaries and the display-only CommandFields, each showing "---"
        /// until a value is set; the field list is new and empty here, and none of these
        /// CommandFields is added to it.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _frequpdata = new Dictionary<int, double>();
            _freqdowndata = new Dictionary<int, double>();
            _timeupdata = new Dictionary<int, double>();
            _timedowndata = new Dictionary<int, double>();

            _fieldlist = new List<SNMPCommandField>();
            CommandFieldConfig cfconfig = null;
            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

            cfconfig = new CommandFieldConfig().SetDisplayName("ISOL SUM State");
            _isolstatus = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("Valid Samples");
            _validcount = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("Function Enabled");
            _functionenabled = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("UpFreqStart");
            _upstartfreq = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("UpFreqStartMin");
            _upstartfreqmin = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("DownFreqStart");
            _downstartfreq = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("DownFreqStartMin");
            _downstartfreqmin = new CommandField(cfconfig, _deviceparameters, "---");

            cfconfig = new CommandFieldConfig().SetDisplayName("SampleCount");
            _samplecount = new CommandField(cfconfig, _deviceparameters, "---");

        }

        /// <summary>
        /// Collects this block's own SNMP objects, adding the Ini and Fac objects only when they
        /// are present, then adds the uplink objects and then the downlink objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> outputlist = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                outputlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    outputlist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    outputlist.Add(field.SNMPObjectFac);
                }
            }

            outputlist.AddRange(_uplinkisol.GetSNMPFields());
            outputlist.AddRange(_downlinkisol.GetSNMPFields());
            return outputlist;
        }

        /// <summary>
        /// The order matters: fields and both link blocks are synced first so RefreshISOLState
        /// reads fresh values, and only then is a pending start sent, which also clears the tables.
        /// Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            _uplinkisol.SyncData(autorefresh, forcerefresh);
            _downlinkisol.SyncData(autorefresh, forcerefresh);

            RefreshISOLState();

            // The flag is cleared before StartMeasure so the start command is written once per
            // request.
            if (_startrequest)
            {
                _startrequest = false;
                StartMeasure(_actualmode);
            }
            return true;
        }

        

        private void TimeDomainHandler()
        {
            int upcount = _uptimetable.DataPoints.Count;
            int downcount = _downtimetable.DataPoints.Count;
        }

        /// <summary>
        /// Returns this block's fields followed by the uplink and then the downlink fields.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> outputlist = new List<SNMPCommandField>();
            outputlist.AddRange(FieldList);

            outputlist.AddRange(_uplinkisol.GetFields());
            outputlist.AddRange(_downlinkisol.GetFields());

            return outputlist;
        }

        /// <summary>
        /// Builds and returns an empty list whatever flags are given.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> outputlist = new List<object>();

            return outputlist;
        }
    }

    /// <summary>
    /// Creates one SNMP field for each point, under OIDs built by joining the start OID with the
    /// 1-based point number, and keys them by point position plus an index offset.
    /// </summary>
    public class SNMPDataTable : DevParamBlock
    {
        private int _pointcount;
        private int _indexoffset;
        private string _startoid;
        private Dictionary<int, SNMPCommandField> _tablepoints;
        /// <summary>
        /// Point count, start OID and offset are stored before InitFields because the field loop
        /// reads them.
        /// </summary>
        public SNMPDataTable(string startoid, int pointcount, int indexoffset, Dictionary<string, string> parameters, IParam deviceparameters = null)
            : base(parameters, deviceparameters)
        {
            _pointcount = pointcount;
            _startoid = startoid;
            _indexoffset = indexoffset;
            InitFields(parameters);
        }

        /// <summary>
        /// Keys run from the index offset upward; with offset 10 and three points they are 10, 11
        /// and 12.
        /// </summary>
        public Dictionary<int, SNMPCommandField> TablePoints {  get { return _tablepoints; } }

        /// <summary>
        /// Returns the live field list rather than a copy.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            return FieldList;
        }

        public override List<object> GetSNMPFields()
        {
            List<object> outputlist = new List<object>();
            foreach (SNMPCommandField field in FieldList)
            {
                outputlist.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    outputlist.Add(field.SNMPObjectIni);
                }
                if (field.SNMPObjectFac != null)
                {
                    outputlist.Add(field.SNMPObjectFac);
                }
            }
            return outputlist;
        }

        /// <summary>
        /// Syncs every point field; it always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in FieldList)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }
            return true;
        }
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _fieldlist = new List<SNMPCommandField>();
            _tablepoints = new Dictionary<int, SNMPCommandField>();
            SNMPConfig snmpconfig = null;
            CommandField cf = null;
            SNMPChannel.SNMPField snmpfield = null;
            snmpconfig = SNMPConfig.GetConfig(actparameters);
            // A point count of zero or less leaves both the list and the table empty. Each key is
            // unique because i differs on every pass, so Add cannot throw on a duplicate key.
            for (int i = 0; i < _pointcount; i++)
            {
                // The OID suffix starts at 1 while the key starts at the offset, so point i has
                // suffix i+1 and key i+offset.
                string fulloid = MelveTro.SNMPByteChannel.ChannelSNMPByte.ConcatOids(_startoid, (i+1).ToString());
                cf = new CommandField(new CommandFieldConfig().SetDisplayName("Device Type"), _deviceparameters,"---");
                snmpfield = new SNMPChannel.SNMPField(fulloid, (byte)4, snmpconfig, cf.DisplayName);
                // Each field goes both into the field list for syncing and into the keyed table
                // for lookups, so both collections share the same objects.
                SNMPCommandField field = new SNMPCommandField(cf, snmpfield, null, null, null, null, null);
                _fieldlist.Add(field);
                _tablepoints.Add(i+_indexoffset, field);
            }
        }
    }
}
