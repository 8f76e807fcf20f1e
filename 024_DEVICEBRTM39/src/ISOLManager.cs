/*
 * Runs an isolation measurement on a device's uplink and downlink together and turns the raw
 * per-link results into combined status, valid-sample counts and four data tables for display. A
 * start is only requested by StartISOL and is sent during the next SyncData, after the link blocks
 * have been polled and RefreshISOLState has run on the fresh values. RefreshISOLState adds the two
 * link states into one summary text and fills either the frequency tables or the time tables
 * according to the current mode. In time-domain mode the measurement is restarted without clearing
 * the tables once a link reports 70 valid samples, so results build up across restarts.
 */
using MelveTro;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonDeviceModules.SDR;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace DEVICE_BRTM39
{
    public class ISOLManager : DevParamBlock
    {
        #region variables
        /// <summary>
        /// Set by StartISOL and cleared by SyncData once the start command has been sent, so a
        /// start takes effect on the next sync cycle.
        /// </summary>
        private bool _startrequest;
        private bool _stoprequest;

        #region FieldsInfo
        private CommandField _samplecount;
        private CommandField _upstartfreq;
        private CommandField _upstartfreqmin;
        private CommandField _downstartfreq;
        private CommandField _downstartfreqmin;
        private Dictionary<int, double> _frequpdata;
        private Dictionary<int, double> _freqdowndata;
        private Dictionary<int, double> _timeupdata;
        private Dictionary<int, double> _timedowndata;

        #endregion
        /// <summary>
        /// Mode that RefreshISOLState uses to choose between the frequency tables and the time
        /// tables; StopISOL sets it back to IsolStop.
        /// </summary>
        private ISOLMode _actualmode;
        private ISOLData _uplinkisol;
        private ISOLData _downlinkisol;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private CommandField _isolstatus;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private CommandField _validcount;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private CommandField _functionenabled;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private DatatDictionarytable _upfreqtable;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private DatatDictionarytable _downfreqtable;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private DatatDictionarytable _uptimetable;
        /// <summary>
        /// type of the snmp field
        /// </summary>
        private DatatDictionarytable _downtimetable;
        #endregion

        #region construction
        /// <summary>
        /// Standard constructer of an DevParamBlock
        /// </summary>
        /// <param name="parameters">the loaded of unloaded parameters from the project file</param>
        /// <param name="deviceparameters">the device parameters</param>
        public ISOLManager(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) : base(parameters,deviceparameters)
        {
            // One ISOLData block per link, built from the same parameters; every start, stop and
            // state read goes to both.
            _uplinkisol = new ISOLData(LinkID.UPLINK, parameters, deviceparameters);
            _downlinkisol = new ISOLData(LinkID.DOWNLINK, parameters, deviceparameters);
            // The four display tables start empty and are filled only by RefreshISOLState and
            // emptied only by StartMeasure.
            _upfreqtable = new DatatDictionarytable();
            _downfreqtable = new DatatDictionarytable();
            _uptimetable = new DatatDictionarytable();
            _downtimetable = new DatatDictionarytable();

            // Called after the link blocks exist; it creates the local display fields and the four
            // data dictionaries.
            InitFields(parameters);

            // A new manager is idle, with no start pending.
            _startrequest = false;
            _stoprequest = false;
            _actualmode = ISOLMode.IsolStop;
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets the sample count
        /// </summary>
        public CommandField SampleCount
        {
            get { return _samplecount; }
        }

        public CommandField UpStartFreq
        {
            get { return _upstartfreq; }
        }

        public CommandField UpStartFreqMin
        {
            get { return _upstartfreqmin; }
        }
        
        public CommandField DownStartFreq
        {
            get { return _downstartfreq; }
        }

        public CommandField DownStartFreqMin
        {
            get { return _downstartfreqmin; }
        }

        public Dictionary<int, double> FreqUpData
        {
            get { return _frequpdata; }
            set { _frequpdata = value; }
        }

        public Dictionary<int, double> FreqDownData
        {
            get { return _freqdowndata; }
            set { _freqdowndata = value; }
        }

        public Dictionary<int, double> TimeUpData
        {
            get { return _timeupdata; }
            set { _timeupdata = value; }
        }

        public Dictionary<int, double> TimeDownData
        {
            get { return _timedowndata; }
            set { _timedowndata = value; }
        }        

        public ISOLData UplinkISOL
        {
            get { return _uplinkisol; }
        }

        public ISOLData DownlinkISOL
        {
            get { return _downlinkisol; }
        }

        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public CommandField ISOLStatus
        {
            get { return _isolstatus; }
        }

        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public CommandField ValidCount
        {
            get { return _validcount; }
        }

        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public CommandField FunctionEnabled
        {
            get { return _functionenabled; }
        }

        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public DatatDictionarytable UpFreqTable
        {
            get { return _upfreqtable; }
        }
        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public DatatDictionarytable DownFreqTable
        {
            get { return _downfreqtable; }
        }
        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public DatatDictionarytable UpTimeTable
        {
            get { return _uptimetable; }
        }
        /// <summary>
        /// Gets the snmp field type
        /// </summary>
        public DatatDictionarytable DownTimeTable
        {
            get { return _downtimetable; }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Sets the lower limits from the given start values divided by 1000, and the start fields
        /// from the user's entry if there is one, e.g. upstart 806000 gives UpStartFreqMin "806".
        /// </summary>
        public void ModifySpectrumLimits(double upstart, double downstart, int samplecount)
        {
            _upstartfreqmin.SetMomValue(((double)upstart / 1000).ToString(), false);
            _downstartfreqmin.SetMomValue(((double)downstart / 1000).ToString(), false);

            // Reads the text the user entered for each link's start frequency, so a valid user
            // value takes priority over the passed default.
            var upuserdefined = _uplinkisol.StartFreq.FieldObject.MomDisplayText;
            var downuserdefined = _downlinkisol.StartFreq.FieldObject.MomDisplayText;

            // The text is parsed with the invariant culture, so "806.5" is read the same on any
            // machine; text that fails to parse, such as an empty entry, falls back to upstart.
            if(double.TryParse(upuserdefined, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double res))
            {
                _upstartfreq.SetMomValue(res.ToString(), false);
            }
            else
            {
                _upstartfreq.SetMomValue(upstart.ToString(), false);
            }

            if (double.TryParse(downuserdefined, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out double res2))
            {
                _downstartfreq.SetMomValue(res2.ToString(), false);
            }
            else
            {
                _downstartfreq.SetMomValue(downstart.ToString(), false);
            }

            // Unlike the fields above, the sample count is written straight to MomText rather than
            // through SetMomValue.
            _samplecount.MomText = samplecount.ToString();
        }

        /// <summary>
        /// Only records the request and mode; no command reaches the device until SyncData runs
        /// StartMeasure.
        /// </summary>
        public void StartISOL(ISOLMode isolmode)
        {
            _startrequest = true;
            _actualmode = isolmode;
        }

        /// <summary>
        /// Writes the mode's integer value to both links' start fields; clearprev false keeps
        /// earlier time-domain data so the next block of samples is added to it.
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

            // The enum value itself is the command sent to the device, so the ISOLMode numbers
            // must match what the device expects.
            int measmode = (int)isolmode;
            if (_uplinkisol != null) _uplinkisol.ISOLStart.FieldObject.SetCommandValue(measmode.ToString());
            if (_downlinkisol != null) _downlinkisol.ISOLStart.FieldObject.SetCommandValue(measmode.ToString());
        }

        /// <summary>
        /// Stops at once, not on the next sync, by writing "0" to both links and resetting the
        /// mode.
        /// </summary>
        public void StopISOL()
        {
            _actualmode = ISOLMode.IsolStop;
            if (_uplinkisol != null) _uplinkisol.ISOLStart.FieldObject.SetCommandValue("0");
            if (_downlinkisol != null) _downlinkisol.ISOLStart.FieldObject.SetCommandValue("0");
        }

        /// <summary>
        /// Derives the number of frequency points from the widest of the uplink and downlink
        /// ranges, after dividing each span by 1000 twice.
        /// </summary>
        private int GetSampleCount()
        {
            // Treats two widths as equal when they differ by at most the offset, so 5.2 still
            // counts as 5.0.
            bool IsSame(double val1, double val2, double offset)
            {
                return Math.Abs(val1 - val2) <= offset;
            }

            Double downmax = _deviceparameters.GetMax("FREQDOWN", "DOWN", string.Empty);
            Double downmin = _deviceparameters.GetMin("FREQDOWN", "DOWN", string.Empty);
            Double downspec = (double)((downmax - downmin) / 1000) / 1000;


            Double upmax = _deviceparameters.GetMax("FREQUP", "UP", string.Empty);
            Double upmin = _deviceparameters.GetMin("FREQUP", "UP", string.Empty);          
            Double upspec = (double)((upmax - upmin) / 1000) / 1000;

            // The wider link decides, e.g. a down span of 5.0 and an up span of 7.0 give 7.0.
            double specwidth = Math.Max(downspec, upspec);

            // Three known widths map to fixed counts before the general formula is tried.
            if(IsSame(specwidth, 5.0d, 0.25d))
            {
                return 51;
            }

            if (IsSame(specwidth, 6.5d, 0.25d))
            {
                return 66;
            }

            if (IsSame(specwidth, 7.0d, 0.25d))
            {
                return 70;
            }

            // Ten points per unit of width plus one, reduced modulo 100 and capped at 70, e.g. 3.2
            // gives 33, 8.0 gives 81 and then 70, and 12.0 gives 121 and then 21.
            int count = (int)(Math.Round(specwidth * 10) + 1);
            if(count % 100 > 70)
            {
                return 70;
            }
            return count % 100;
        }

        /// <summary>
        /// Reads the latest polled values, so it needs SyncData on both link blocks to have run
        /// first.
        /// </summary>
        public void RefreshISOLState()
        {
            // A link that is missing, or whose state text is not a number, counts as 0.
            int valuef = 0;
            int valuet = 0;
            if (_uplinkisol != null)
            {
                Int32.TryParse(_uplinkisol.ISOLState.FieldObject.MomText, out valuef);
            }

            if (_downlinkisol != null)
            {
                Int32.TryParse(_downlinkisol.ISOLState.FieldObject.MomText, out valuet);
            }

            // Each link adds its state to the sum, so 0 means neither is running, 1 means one is
            // and 2 means both; any other total, e.g. a link reporting 3, shows "Invalid".
            switch (valuef+valuet)
            {
                case 0:
                    {
                        ISOLStatus.SetMomValue("Not Running", false);
                        break;
                    }
                case 1:
                    {
                        ISOLStatus.SetMomValue("Half Running", false);
                        break;
                    }
                case 2:
                    {
                        ISOLStatus.SetMomValue("Running", false);
                        break;
                    }
                default:
                    {
                        ISOLStatus.SetMomValue("Invalid", false);
                        break;
                    }
            }

            {
                int uplinkvalidcount = 0;
                int downlinkvalidcount = 0;
                if (_uplinkisol != null) Int32.TryParse(_uplinkisol.ISOLValidCount.FieldObject.MomText, out uplinkvalidcount);
                if (_downlinkisol != null) Int32.TryParse(_downlinkisol.ISOLValidCount.FieldObject.MomText, out downlinkvalidcount);
                // The smaller of the two counts is used so the display never claims more samples
                // than the slower link has, e.g. up 40 and down 38 give 38.
                int linkvalidcount = Math.Min(uplinkvalidcount, downlinkvalidcount);

                int samplecount = GetSampleCount();

                switch (_actualmode)
                {
                    case ISOLMode.IsolFreqDomain:
                        {
                            // Each table is refreshed from its own link's raw points, with the
                            // sample count derived from the device's frequency range.
                            _upfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { _uplinkisol.ISOLTable.TablePoints }, samplecount, 69, 106);
                            _downfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, samplecount, 69, 106);
                            ValidCount.SetMomValue(linkvalidcount.ToString(), false);
                            break;
                        }
                    case ISOLMode.IsolTimeDomain:
                        {
                            // Time-domain data is taken only once both links have at least two
                            // valid samples.
                            int actvalidcount = linkvalidcount;

                            if (actvalidcount >= 2)
                            {
                                // The flag is true when the link buffer is full at 70 samples.
                                _uptimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _uplinkisol.ISOLTable.TablePoints }, actvalidcount < 2? 1: actvalidcount, actvalidcount == 70, 69, 106);
                                _downtimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, actvalidcount < 2? 1 : actvalidcount, actvalidcount == 70, 69, 106);
                            }

                            // At 70 samples the measurement is restarted without clearing, so the
                            // next samples extend the tables instead of replacing them.
                            if (actvalidcount == 70)
                            {
                                this.StartMeasure(ISOLMode.IsolTimeDomain, false);
                            }

                            // The total counts full blocks of 70 from the smaller table plus the
                            // current samples, e.g. 2 blocks and 15 current give 155.
                            int timevalidcount = Math.Min(_uptimetable.StaticCount, _downtimetable.StaticCount);
                            ValidCount.SetMomValue((actvalidcount+ timevalidcount*70).ToString(), false);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Creates the four data dictionaries and the display-only command fields; none of them is
        /// added to _fieldlist, so they are not polled over SNMP.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _frequpdata = new Dictionary<int, double>();
            _freqdowndata = new Dictionary<int, double>();
            _timeupdata = new Dictionary<int, double>();
            _timedowndata = new Dictionary<int, double>();

            _fieldlist = new List<SNMPCommandField>();
            SNMPConfig genericconfig = null;
            CommandFieldConfig fieldconfig = null;

            genericconfig = SNMPConfig.GetConfig(actparameters);

            // Each field gets only a display name and the device parameters; their values are set
            // locally by ModifySpectrumLimits and RefreshISOLState.
            fieldconfig = new CommandFieldConfig().SetDisplayName("ISOL SUM State");
            _isolstatus = new CommandField(fieldconfig, _deviceparameters);
            
            fieldconfig = new CommandFieldConfig().SetDisplayName("Valid Samples");
            _validcount = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("Function Enabled");
            _functionenabled = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("UpFreqStart");
            _upstartfreq = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("UpFreqStartMin");
            _upstartfreqmin = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("DownFreqStart");
            _downstartfreq = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("DownFreqStartMin");
            _downstartfreqmin = new CommandField(fieldconfig, _deviceparameters);

            fieldconfig = new CommandFieldConfig().SetDisplayName("SampleCount");
            _samplecount = new CommandField(fieldconfig, _deviceparameters);
        }

        /// <summary>
        /// Flattens this block's SNMP objects, adding the initial and factory objects when present,
        /// then appends those of both link blocks, so one list covers the whole measurement.
        /// </summary>
        public override List<Object> GetSNMPFields()
        {
            List<Object> outputlist = new List<Object>();

            foreach (SNMPCommandField snmpitem in FieldList)
            {
                outputlist.Add(snmpitem.SNMPObject);
                if (snmpitem.SNMPObjectIni != null) outputlist.Add(snmpitem.SNMPObjectIni);
                if (snmpitem.SNMPObjectFac != null) outputlist.Add(snmpitem.SNMPObjectFac);
            }

            outputlist.AddRange((List<Object>)_uplinkisol.GetSNMPFields());
            outputlist.AddRange((List<Object>)_downlinkisol.GetSNMPFields());

            return outputlist;
        }

        /// <summary>
        /// Order matters: own fields first, then both links, then RefreshISOLState on the new
        /// values, and only then any pending start, so a start never reads stale state; it returns
        /// true in every case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField item in FieldList)
            {
                item.SyncValues(autorefresh, forcerefresh);
            }

            _uplinkisol.SyncData(autorefresh, forcerefresh);
            _downlinkisol.SyncData(autorefresh, forcerefresh);
            this.RefreshISOLState();
            // The flag is cleared before StartMeasure, so one StartISOL call gives one start with
            // the tables cleared.
            if (_startrequest)
            {
                _startrequest = false;
                StartMeasure(_actualmode);
            }

            return true;
        }

        private void TimeDomainHandler()
        {
            var uptable = _uptimetable.DataPoints;
            var downtable = _downtimetable.DataPoints;
        }
        #endregion

        #region IDeviceParameterBlock
        /// <summary>
        /// Combines this block's fields with both links' fields so one list holds every field for
        /// the measurement.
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
        /// Returns a new empty list whatever the flags, so this block adds no configuration
        /// entries.
        /// </summary>
        public override List<Object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }
        #endregion
    }
}
