/*
 * Runs an ISOL measurement over an uplink and a downlink ISOLData block, and turns their raw SNMP
 * table points into four result tables: two for the time domain and two for the frequency domain.
 * StartISOL only records a request. The start command goes out during the next SyncData, which
 * syncs its own fields and both links, runs RefreshISOLState, and only then issues the pending
 * start. RefreshISOLState combines both links into one status and one valid-sample count. In
 * time-domain mode it restarts the device measurement each time 70 common samples are reached,
 * without clearing the tables. StopISOL writes its stop command at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonHelpers;
using System.Globalization;
using MelveTro;

namespace DEVICE_BRTL44
{
    public class ISOLManager : DevParamBlock
    {
        /// <summary>
        /// Combined run state of both links, recomputed by RefreshISOLState on every sync.
        /// </summary>
        protected MeasurementState _measurementState;

        /// <summary>
        /// Set by StartISOL and consumed once by SyncData, which clears it before sending the start
        /// command.
        /// </summary>
        private bool _startrequest;
        private bool _stoprequest;

        /// <summary>
        /// Country code taken from the FREQCODE parameter; its BANDWIDTH value picks the
        /// frequency-domain point count, and it stays null when the key is absent.
        /// </summary>
        private string _freqcode;

        /// <summary>
        /// Display fields written by ModifySpectrumLimits; the frequency values are the inputs
        /// divided by 1000.
        /// </summary>
        private CommonHelpers.CommandField _samplecount;
        private CommonHelpers.CommandField _upstartfreq;
        private CommonHelpers.CommandField _upstartfreqmin;
        private CommonHelpers.CommandField _downstartfreq;
        private CommonHelpers.CommandField _downstartfreqmin;

        private Dictionary<int, double> _frequpdata;
        private Dictionary<int, double> _freqdowndata;
        private Dictionary<int, double> _timeupdata;
        private Dictionary<int, double> _timedowndata;

        /// <summary>
        /// Mode last requested or started; it decides which pair of tables RefreshISOLState fills,
        /// and IsolStop fills neither.
        /// </summary>
        private ISOLMode _actualmode;
        #region ISOL fields
        private ISOLData _uplinkisol;
        private ISOLData _downlinkisol;

        private CommonHelpers.CommandField _isolstatus;
        private CommonHelpers.CommandField _validcount;

        private CommonHelpers.CommandField _functionenabled;
        #endregion

        /// <summary>
        /// Result tables filled from the link ISOL tables; they are cleared only by a start with
        /// clearprev set.
        /// </summary>
        private DatatDictionarytable _upfreqtable;
        private DatatDictionarytable _downfreqtable;

        private DatatDictionarytable _uptimetable;
        private DatatDictionarytable _downtimetable;

        /// <summary>
        /// Both link blocks are built before InitFields, and FREQCODE is read here. The manager
        /// starts in IsolStop with no pending start or stop request.
        /// </summary>
        public ISOLManager(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null):base(parameters, deviceparameters)
        {
            _uplinkisol = new ISOLData(LinkID.UPLINK, parameters, deviceparameters);
            _downlinkisol = new ISOLData(LinkID.DOWNLINK, parameters, deviceparameters);


            _upfreqtable = new DatatDictionarytable();
            _downfreqtable = new DatatDictionarytable();

            _uptimetable = new DatatDictionarytable();
            _downtimetable = new DatatDictionarytable();

            parameters.TryGetValue("FREQCODE", out _freqcode);

            InitFields(parameters);

            _startrequest = false;
            _stoprequest = false;

            _actualmode = ISOLMode.IsolStop;
        }

        #region Properties
        public CommonHelpers.CommandField SampleCount
        {
            get { return _samplecount; }
        }
        public CommonHelpers.CommandField UpStartFreq
        {
            get { return _upstartfreq; }
        }
        public CommonHelpers.CommandField UpStartFreqMin
        {
            get { return _upstartfreqmin; }
        }
        public CommonHelpers.CommandField DownStartFreq
        {
            get { return _downstartfreq; }
        }
        public CommonHelpers.CommandField DownStartFreqMin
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



        public CommonHelpers.CommandField ISOLStatus
        {
            get { return _isolstatus; }
        }

        public CommonHelpers.CommandField ValidCount
        {
            get { return _validcount; }
        }

        public CommonHelpers.CommandField FunctionEnabled
        {
            get { return _functionenabled; }
        }


        public DatatDictionarytable UpFreqTable
        {
            get { return _upfreqtable; }
        }
        public DatatDictionarytable DownFreqTable
        {
            get { return _downfreqtable; }
        }
        public DatatDictionarytable UpTimeTable
        {
            get { return _uptimetable; }
        }
        public DatatDictionarytable DownTimeTable
        {
            get { return _downtimetable; }
        }
        #endregion

        /// <summary>
        /// Writes the minimum start frequencies from the arguments and the actual start frequencies
        /// from each link's displayed value, all divided by 1000. If a link's text does not parse
        /// with the invariant culture, the argument is used instead. Example: upstart 806000 gives
        /// UpStartFreqMin 806; a link display of 791000 gives UpStartFreq 791, and an unparseable
        /// display would give 806.
        /// </summary>
        public void ModifySpectrumLimits(double upstart, double downstart, int samplecount)
        {
            _upstartfreqmin.SetMomValue((upstart / 1000.0).ToString(), false, false, true);
            _downstartfreqmin.SetMomValue((downstart / 1000.0).ToString(), false, false, true);

            string upsfreq = this._uplinkisol.StartFreq.FieldObject.MomDisplayText;
            string downsfreq = this._downlinkisol.StartFreq.FieldObject.MomDisplayText;


            double us;
            if(Double.TryParse(upsfreq, NumberStyles.Number, CultureInfo.InvariantCulture, out us))
            {
                _upstartfreq.SetMomValue((us/1000.0).ToString(), false, false, true);
            }
            else
            {
                _upstartfreq.SetMomValue((upstart / 1000.0).ToString(), false, false, true);
            }

            double ds;
            if (Double.TryParse(downsfreq, NumberStyles.Number, CultureInfo.InvariantCulture, out ds))
            {
                _downstartfreq.SetMomValue((ds / 1000.0).ToString(), false, false, true);
            }
            else
            {
                _downstartfreq.SetMomValue((downstart / 1000.0).ToString(), false, false, true);
            }

            // Sample count is written unscaled, as plain text.
            _samplecount.MomText = samplecount.ToString();
        }
        /// <summary>
        /// Records only the request and the mode; the device command is sent by the next SyncData,
        /// after the state refresh.
        /// </summary>
        public void StartISOL(ISOLMode isolmode)
        {
            _startrequest = true;
            _actualmode = isolmode;
        }
        /// <summary>
        /// Clears all four result tables unless clearprev is false, then writes the numeric value
        /// of the mode as the start command to each link that exists. The time-domain restart in
        /// RefreshISOLState passes false so the collected data is kept.
        /// </summary>
        private void StartMeasure(ISOLMode isolmode, bool clearprev = true)
        {
            if(clearprev)
            {
                _uptimetable.ClearDictionary();
                _downtimetable.ClearDictionary();

                _upfreqtable.ClearDictionary();
                _downfreqtable.ClearDictionary();
            }

            _actualmode = isolmode;
            int isolstart = (int)isolmode;

            if(_uplinkisol!=null)
            {
                _uplinkisol.ISOLStart.FieldObject.SetCommandValue(isolstart.ToString());
            }
            if (_downlinkisol != null)
            {
                _downlinkisol.ISOLStart.FieldObject.SetCommandValue(isolstart.ToString());
            }
        }
        /// <summary>
        /// Unlike StartISOL, this writes 0 to both start commands at once instead of waiting for
        /// SyncData; the result tables are left as they are.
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
        /// Reads each link's state and valid count from their last synced text. Text that does not
        /// parse counts as 0, because int.TryParse sets the out value to 0 on failure.
        /// </summary>
        public void RefreshISOLState()
        {
            int upstate = 0;
            int downstate = 0;

            if (_uplinkisol != null)
            {
                int.TryParse(_uplinkisol.ISOLState.FieldObject.MomText, out upstate);
            }
            if (_downlinkisol != null)
            {
                int.TryParse(_downlinkisol.ISOLState.FieldObject.MomText, out downstate);
            }

            // Sum of both states: 0 means not running, 1 means one link runs (for example up 1,
            // down 0), 2 means both run. Any other sum, such as 3 or a negative value, is treated
            // as invalid.
            switch (upstate + downstate)
            {
                case 0:
                    _measurementState = MeasurementState.NotRunning;
                    this.ISOLStatus.SetMomValue("Not Running", false, false, true);
                    break;
                case 1:
                    _measurementState = MeasurementState.HalfRunning;
                    this.ISOLStatus.SetMomValue("Half Running", false, false, true);
                    break;
                case 2:
                    _measurementState = MeasurementState.Running;
                    this.ISOLStatus.SetMomValue("Running", false, false, true);
                    break;
                default:
                    _measurementState = MeasurementState.Invalid;
                    this.ISOLStatus.SetMomValue("Invalid", false, false, true);
                    break;
            }



            int upvalid = 0;
            int downvalid = 0;

            if (_uplinkisol != null)
            {
                int.TryParse(this._uplinkisol.ISOLValidCount.FieldObject.MomText, out upvalid);
            }
            if (_downlinkisol != null)
            {
                int.TryParse(this._downlinkisol.ISOLValidCount.FieldObject.MomText, out downvalid);
            }

            // Only samples present on both links count; for example, up 40 and down 38 give 38.
            int validcommon = Math.Min(upvalid, downvalid);

            switch(this._actualmode)
            {
                case ISOLMode.IsolTimeDomain:

                    // Time tables are refreshed only once at least 2 common samples exist; the
                    // flag passed is true when the batch of 70 is complete.
                    if(validcommon >= 2)
                    {
                        _uptimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { this._uplinkisol.ISOLTable.TablePoints },
                            (validcommon < 2) ? 1 : validcommon, (validcommon == 70), 69.0, 106.0);

                        _downtimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { this._downlinkisol.ISOLTable.TablePoints },
                            (validcommon < 2) ? 1 : validcommon, (validcommon == 70), 69.0, 106.0);
                    }

                    // A full batch of 70 restarts the device measurement with the tables kept, so
                    // collection continues into the next batch.
                    if (validcommon == 70)
                    {
                        StartMeasure(ISOLMode.IsolTimeDomain, clearprev: false);
                    }

                    // The displayed total is the current batch plus 70 for each stored batch,
                    // using the smaller StaticCount of the two tables. For example, 12 current
                    // samples and 3 stored batches give 12 + 210 = 222. It is updated only while
                    // both links run.
                    int veff = Math.Min(_uptimetable.StaticCount, _downtimetable.StaticCount);

                    if(_measurementState==MeasurementState.Running)
                    {
                        this.ValidCount.SetMomValue((validcommon + veff*70).ToString(),false,false,true);
                    }
                    break;
                case ISOLMode.IsolFreqDomain:

                    // A BANDWIDTH above 7 gives 181 points; anything else gives 66.
                    bool ishbcodes = CommonHelpers.HelperClass.ProcessCountryCode(_freqcode)["BANDWIDTH"]>7;
                    int pointcount = ishbcodes ? 181 : 66;

                    _upfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { this._uplinkisol.ISOLTable.TablePoints },
                        pointcount, 69.0, 106.0);
                    _downfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { this._downlinkisol.ISOLTable.TablePoints },
                        pointcount, 69.0, 106.0);

                    // In frequency mode the count is just the current common count, with no batch
                    // accumulation.
                    this.ValidCount.SetMomValue(validcommon.ToString(),false,false,true);
                    break;
            }

            
        }



        /// <summary>
        /// Creates the four data dictionaries, an empty field list and eight display-only
        /// CommandFields, each starting with the text ---. These fields are not added to
        /// _fieldlist, so this class's SNMP lists and sync loop leave them out.
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _frequpdata = new Dictionary<int, double>();
            _freqdowndata = new Dictionary<int, double>();
            _timeupdata = new Dictionary<int, double>();
            _timedowndata = new Dictionary<int, double>();

            _fieldlist = new List<SNMPCommandField>();

            CommandFieldConfig cmdconfig = null;


            SNMPConfig snmpconfig = SNMPConfig.GetConfig(actparameters);

            cmdconfig = new CommandFieldConfig().SetDisplayName("ISOL SUM State");
            _isolstatus = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("Valid Samples");
            _validcount = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("Function Enabled");
            _functionenabled = new CommandField(cmdconfig, _deviceparameters, "---");


            cmdconfig = new CommandFieldConfig().SetDisplayName("UpFreqStart");
            _upstartfreq = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("UpFreqStartMin");
            _upstartfreqmin = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("DownFreqStart");
            _downstartfreq = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("DownFreqStartMin");
            _downstartfreqmin = new CommandField(cmdconfig, _deviceparameters, "---");

            cmdconfig = new CommandFieldConfig().SetDisplayName("SampleCount");
            _samplecount = new CommandField(cmdconfig, _deviceparameters, "---");

        }

        /// <summary>
        /// Flattens each own field into its main SNMP object plus its ini and factory objects when
        /// present, then appends the uplink objects and then the downlink objects.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in _fieldlist)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }

            }

            snmpfields.AddRange(_uplinkisol.GetSNMPFields());
            snmpfields.AddRange(_downlinkisol.GetSNMPFields());

            return snmpfields;
        }
        /// <summary>
        /// Own fields and both links are synced first so that RefreshISOLState reads fresh values,
        /// and a pending start is sent last, with the tables cleared. Always returns true.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField snmpfield in _fieldlist)
            {
                snmpfield.SyncValues(autorefresh, forcerefresh);
            }

            _uplinkisol.SyncData(autorefresh, forcerefresh);
            _downlinkisol.SyncData(autorefresh, forcerefresh);

            RefreshISOLState();

            if (_startrequest)
            {
                _startrequest = false;
                StartMeasure(_actualmode);
            }
            return true;
        }

        private void TimeDomainHandler()
        {

            var us = _uptimetable.DataPoints;
            var ds = _downtimetable.DataPoints;

        }

        /// <summary>
        /// Own fields come first, then uplink, then downlink.
        /// </summary>
        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> fields = new List<SNMPCommandField>();
            fields.AddRange(FieldList);
            fields.AddRange(_uplinkisol.GetFields());
            fields.AddRange(_downlinkisol.GetFields());

            return fields;
        }
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            List<object> result = new List<object>();
            return result;
        }

        /// <summary>
        /// Works like the parameterless overload, but ini and factory objects are added only when
        /// their flags are set. The main object is always included, and the flags are passed on to
        /// both links.
        /// </summary>
        public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
        {
            List<object> snmpfields = new List<object>();

            foreach (SNMPCommandField field in _fieldlist)
            {
                snmpfields.Add(field.SNMPObject);
                if (field.SNMPObjectIni != null && IsIni)
                {
                    snmpfields.Add(field.SNMPObjectIni);
                }

                if (field.SNMPObjectFac != null && IsFactory)
                {
                    snmpfields.Add(field.SNMPObjectFac);
                }

            }

            snmpfields.AddRange(this._uplinkisol.GetSNMPFields(IsFactory, IsIni));
            snmpfields.AddRange(this._downlinkisol.GetSNMPFields(IsFactory, IsIni));

            return snmpfields;
        }
    }
}
