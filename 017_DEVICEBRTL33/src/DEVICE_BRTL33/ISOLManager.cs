/*
 * Runs an ISOL measurement across an uplink and a downlink ISOLData block and publishes a combined
 * status, a valid-sample count, start-frequency limits and four result tables (time and frequency,
 * per link). StartISOL only records the mode and a pending request. The next SyncData syncs the
 * links, recomputes state through RefreshISOLState, and only then calls StartMeasure, which writes
 * the mode number to both links. RefreshISOLState reads both links' state and valid counts and,
 * depending on the current mode, copies each link's table points into the time or frequency
 * tables. StopISOL writes "0" to both links at once, without waiting for a sync.
 */
using MelveTro;
using EllaNix;
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DEVICE_BRTL33
{
    public class ISOLManager : DevParamBlock
    {
        /// <summary>
        /// Set by StartISOL, then read and cleared by SyncData, which starts the measurement only
        /// after both links have been synced and the state refreshed.
        /// </summary>
        bool _startrequest;
        bool _stoprequest;

        CommandField _samplecount;
        CommandField _upstartfreq;
        CommandField _upstartfreqmin;

        CommandField _downstartfreq;
        CommandField _downstartfreqmin;

        Dictionary<int, double> _frequpdata;
        Dictionary<int, double> _freqdowndata;
        Dictionary<int, double> _timeupdata;
        Dictionary<int, double> _timedowndata;

        /// <summary>
        /// Chooses which table branch RefreshISOLState runs. It starts as IsolStop, and in that
        /// mode neither branch fills any table.
        /// </summary>
        ISOLMode _actualmode;

        ISOLData _uplinkisol;
        ISOLData _downlinkisol;

        CommandField _isolstatus;
        CommandField _validcount;
        CommandField _functionenabled;

        /// <summary>
        /// Result tables. StartMeasure clears all four when asked to; RefreshISOLState fills the
        /// time pair or the frequency pair, depending on the mode.
        /// </summary>
        DatatDictionarytable _upfreqtable;
        DatatDictionarytable _downfreqtable;
        DatatDictionarytable _uptimetable;
        DatatDictionarytable _downtimetable;

        /// <summary>
        /// Both link blocks are created before InitFields, and both request flags start false, so
        /// no measurement command is sent until StartISOL is followed by a SyncData.
        /// </summary>
        public ISOLManager(Dictionary<string,string> parameters,IParam deviceparameters = null)
            :base(parameters,deviceparameters)
        {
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
        public CommandField UpStartFreq { get { return _upstartfreq; } }
        public CommandField UpStartFreqMin { get { return _upstartfreqmin; } }
        public CommandField DownStartFreq { get { return _downstartfreq; } }
        public CommandField DownStartFreqMin { get { return _downstartfreqmin; } }
        public Dictionary<int, double> FreqUpData { get { return _frequpdata; } set { _frequpdata = value; } }
        public Dictionary<int, double> FreqDownData { get { return _freqdowndata; } set { _freqdowndata = value; } }
        public Dictionary<int, double> TimeUpData { get { return _timeupdata; } set { _timeupdata = value; } }
        public Dictionary<int, double> TimeDownData { get { return _timedowndata; } set { _timedowndata = value; } }

        public ISOLData UplinkISOL { get { return _uplinkisol; } }
        public ISOLData DownlinkISOL { get { return _downlinkisol; } }

        public CommandField ISOLStatus { get{ return _isolstatus;} }
        public CommandField ValidCount { get { return _validcount; } }
        public CommandField FunctionEnabled { get { return _functionenabled; } }

        public DatatDictionarytable UpFreqTable { get{return _upfreqtable;} }
        public DatatDictionarytable DownFreqTable { get { return _downfreqtable; } }

        public DatatDictionarytable UpTimeTable { get { return _uptimetable; } }
        public DatatDictionarytable DownTimeTable { get { return _downtimetable; } }

        /// <summary>
        /// Each frequency passed in is divided by 1000 before display, e.g. upstart 1850000 becomes
        /// "1850". The "Min" fields always take the passed values. The plain start fields prefer
        /// the link's StartFreq display text, parsed with the invariant culture; they fall back to
        /// the passed value only when that text is not a number.
        /// </summary>
        public void ModifySpectrumLimits(double upstart,double downstart,int samplecount)
        {
            _upstartfreqmin.SetMomValue((upstart / 1000).ToString());
            _downstartfreqmin.SetMomValue((downstart / 1000).ToString());

            string usmaxval = _uplinkisol.StartFreq.FieldObject.MomDisplayText;
            string dsmaxval = _downlinkisol.StartFreq.FieldObject.MomDisplayText;
            double tmpd;

            // Example: a display text of "1900000" gives "1900", whatever upstart was.
            if (double.TryParse(usmaxval, System.Globalization.NumberStyles.Number,
                  System.Globalization.CultureInfo.InvariantCulture, out tmpd))
            {
                _upstartfreq.SetMomValue((tmpd / 1000).ToString());
            }
            else
            {
                _upstartfreq.SetMomValue((upstart / 1000).ToString());
            }

            if (double.TryParse(dsmaxval, System.Globalization.NumberStyles.Number,
                  System.Globalization.CultureInfo.InvariantCulture, out tmpd))
            {
                _downstartfreq.SetMomValue((tmpd / 1000).ToString());
            }
            else
            {
                _downstartfreq.SetMomValue((downstart / 1000).ToString());
            }

            // The sample count goes through MomText, unlike the other fields here, which use
            // SetMomValue.
            _samplecount.MomText = samplecount.ToString();
        }

        /// <summary>
        /// Nothing is sent here. The request is carried out at the end of the next SyncData, and
        /// StartMeasure then clears all four tables.
        /// </summary>
        public void StartISOL(ISOLMode isolmode)
        {
            _startrequest = true;
            _actualmode = isolmode;
        }

        /// <summary>
        /// When clearprev is false the tables keep their contents. RefreshISOLState uses this when
        /// restarting after a full time-domain batch. The mode's integer value is sent as the start
        /// command to each link that exists.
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

            int tmpisol = (int)isolmode;

            if (_uplinkisol != null)
            {
                _uplinkisol.ISOLStart.FieldObject.SetCommandValue(tmpisol.ToString());
            }

            if (_downlinkisol != null)
            {
                _downlinkisol.ISOLStart.FieldObject.SetCommandValue(tmpisol.ToString());
            }
        }

        /// <summary>
        /// Acts at once and sets the mode to IsolStop, so later refreshes stop filling tables. A
        /// start requested earlier but not yet handled by SyncData stays pending.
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

        public void RefreshISOLState()
        {
            // int.TryParse leaves 0 when parsing fails, so unreadable link state counts as not
            // running.
            int uiso = 0;
            int diso = 0;

            if (_uplinkisol != null)
            {
                int.TryParse(_uplinkisol.ISOLState.FieldObject.MomText, out uiso);
            }

            if (_downlinkisol != null)
            {
                int.TryParse(_downlinkisol.ISOLState.FieldObject.MomText, out diso);
            }

            // The two link states are added together. For example, uplink 1 and downlink 0 give 1,
            // shown as "Half Running". Any sum other than 0, 1 or 2 is shown as invalid.
            switch (uiso+diso)
            {
                case 0:
                    {
                        ISOLStatus.SetMomValue(CoreBRTL33.CurrentLanguage == Language.Hungarian ? "Készenlét" : "Not Running");
                        break;
                    }
                case 1:
                    {
                        ISOLStatus.SetMomValue(CoreBRTL33.CurrentLanguage == Language.Hungarian ? "Félig folyamatban" : "Half Running");
                        break;
                    }
                case 2:
                    {
                        ISOLStatus.SetMomValue(CoreBRTL33.CurrentLanguage == Language.Hungarian ? "Folyamatban" : "Running");
                        break;
                    }
                default:
                    {
                        ISOLStatus.SetMomValue(CoreBRTL33.CurrentLanguage == Language.Hungarian ? "Helytelen" : "Invalid");
                        break;
                    }
            }

            int uivc = 0;
            int divc = 0;

            if (_uplinkisol != null)
            {
                int.TryParse(_uplinkisol.ISOLValidCount.FieldObject.MomText, out uivc);
            }

            if (_downlinkisol != null)
            {
                int.TryParse(_downlinkisol.ISOLValidCount.FieldObject.MomText, out divc);
            }

            // Only samples that both links have reported count; e.g. 40 uplink and 38 downlink
            // give 38.
            int tmpsv = Math.Min(uivc, divc);
     
            switch (_actualmode)
            {
                case ISOLMode.IsolTimeDomain:
                    {

                        // Tables are refreshed only once at least two common samples exist. The
                        // third argument is true exactly when the batch has reached 70 samples.
                        if (tmpsv>=2)
                        {
                            _uptimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _uplinkisol.ISOLTable.TablePoints }, tmpsv < 2 ? 1 : tmpsv, tmpsv == 70, 69, 106);
                            _downtimetable.RefreshDynamic(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, tmpsv < 2 ? 1 : tmpsv, tmpsv == 70, 69, 106);
                        }

                        // A full batch of 70 restarts the time-domain measurement without clearing
                        // the tables, so results build up across batches.
                        if (tmpsv == 70)
                        {
                            StartMeasure(ISOLMode.IsolTimeDomain,false);
                        }

                        int tmpstaticvalidcount = Math.Min(_uptimetable.StaticCount, _downtimetable.StaticCount);
                        // The total is the current batch plus 70 for each completed batch that
                        // both tables hold. For example, 2 completed batches with 15 current
                        // samples give 15 + 140 = 155.
                        int tmpvc = tmpsv + (tmpstaticvalidcount*70);
                        ValidCount.SetMomValue(tmpvc.ToString());

                        break;
                    }
                case ISOLMode.IsolFreqDomain:
                    {

                        // In frequency mode each table is refreshed on every call, whatever the
                        // sample count, and the displayed count is just the common minimum.
                        _upfreqtable.RefreshData(new List<Dictionary<int,SNMPCommandField>>(){_uplinkisol.ISOLTable.TablePoints},66,69,106);
                        _downfreqtable.RefreshData(new List<Dictionary<int, SNMPCommandField>>() { _downlinkisol.ISOLTable.TablePoints }, 66, 69, 106);
 
                        ValidCount.SetMomValue(tmpsv.ToString());
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a new, empty _fieldlist and does not add the summary fields to it, so this
        /// block's own sync and field lists cover only what is added to that list. Every summary
        /// field starts with the text "---".
        /// </summary>
        protected override void InitFields(Dictionary<string, string> actparameters)
        {
            _frequpdata = new Dictionary<int, double>();
            _freqdowndata = new Dictionary<int, double>();
            _timeupdata = new Dictionary<int, double>();
            _timedowndata = new Dictionary<int, double>();

            _fieldlist = new List<SNMPCommandField>();

            CommandFieldConfig tmpcfg = null;
            SNMPConfig snmpcfg = null;

            snmpcfg = SNMPConfig.GetConfig(actparameters);

            tmpcfg = new CommandFieldConfig().SetDisplayName("ISOL SUM State").SetNameID("IsolStatus");
            _isolstatus = new CommandField(tmpcfg, _deviceparameters, "---");

            tmpcfg = new CommandFieldConfig().SetDisplayName("Valid Samples").SetNameID("ValidCount");
            _validcount = new CommandField(tmpcfg, _deviceparameters, "---");

            tmpcfg = new CommandFieldConfig().SetDisplayName("Function Enabled").SetNameID("FunctionEnabled");
            _functionenabled = new CommandField(tmpcfg, _deviceparameters, "---");

            tmpcfg = new CommandFieldConfig().SetDisplayName("UpFreqStart").SetNameID("UpFreqStart");
            _upstartfreq = new CommandField(tmpcfg, _deviceparameters, "---");
            tmpcfg = new CommandFieldConfig().SetDisplayName("UpFreqStartMin").SetNameID("UpFreqStartMin");
            _upstartfreqmin = new CommandField(tmpcfg, _deviceparameters, "---");

            tmpcfg = new CommandFieldConfig().SetDisplayName("DownFreqStart").SetNameID("DownFreqStart");
            _downstartfreq = new CommandField(tmpcfg, _deviceparameters, "---");
            tmpcfg = new CommandFieldConfig().SetDisplayName("DownFreqStartMin").SetNameID("DownFreqStartMin");
            _downstartfreqmin = new CommandField(tmpcfg, _deviceparameters, "---");

            tmpcfg = new CommandFieldConfig().SetDisplayName("SampleCount").SetNameID("SampleCount");
            _samplecount = new CommandField(tmpcfg, _deviceparameters, "---");
        }

        /// <summary>
        /// Gathers the main, Ini and Fac SNMP objects of this block's fields, followed by those of
        /// the uplink and then the downlink block.
        /// </summary>
        public override List<object> GetSNMPFields()
        {
            List<object> toret = new List<object>();

            foreach (SNMPCommandField cmdfield in FieldList)
            {
                toret.Add(cmdfield.SNMPObject);
                if (cmdfield.SNMPObjectIni != null)
                    toret.Add(cmdfield.SNMPObjectIni);
                if (cmdfield.SNMPObjectFac != null)
                    toret.Add(cmdfield.SNMPObjectFac);
            }

            toret.AddRange(_uplinkisol.GetSNMPFields());
            toret.AddRange(_downlinkisol.GetSNMPFields());

            return toret;
        }

        /// <summary>
        /// The order matters. Own fields and both links are synced first, then state and tables are
        /// recomputed from the fresh values, and only then is a pending start sent. The method
        /// returns true in every case.
        /// </summary>
        public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
        {
            foreach (SNMPCommandField field in this._fieldlist)
            {
                field.SyncValues(autorefresh, forcerefresh);
            }


            this._uplinkisol.SyncData(autorefresh,forcerefresh);
            this._downlinkisol.SyncData(autorefresh, forcerefresh);

            RefreshISOLState();

            if (_startrequest)
            {
                _startrequest = false;
                StartMeasure(_actualmode, true);
            }

            return true;
        }

        private void TimeDomainHandler()
        {
            var actuppoints = _uptimetable.DataPoints;
            var actdownpoints = _downtimetable.DataPoints;
        }

        public override List<SNMPCommandField> GetFields()
        {
            List<SNMPCommandField> toret = new List<SNMPCommandField>();
            toret.AddRange(this.FieldList);
            toret.AddRange(_uplinkisol.GetFields());
            toret.AddRange(_downlinkisol.GetFields());

            return toret;
        }

        /// <summary>
        /// Returns a new empty list, whatever the flags.
        /// </summary>
        public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
        {
            return new List<object>();
        }

        /// <summary>
        /// Unlike the parameterless overload, this one skips null main objects and adds the Ini and
        /// Fac objects only when their flags are set; the link blocks get the same flags.
        /// </summary>
        public override List<object> GetSNMPFields(bool isFactory = true, bool isIni = true)
        {
            List<object> toret = new List<object>();

            foreach (SNMPCommandField cmdfield in FieldList)
            {
                if (cmdfield.SNMPObject != null)
                    toret.Add(cmdfield.SNMPObject);

                if (cmdfield.SNMPObjectIni != null & isIni)
                    toret.Add(cmdfield.SNMPObjectIni);
                if (cmdfield.SNMPObjectFac != null & isFactory)
                    toret.Add(cmdfield.SNMPObjectFac);
            }

            toret.AddRange(_uplinkisol.GetSNMPFields(isFactory, isIni));
            toret.AddRange(_downlinkisol.GetSNMPFields(isFactory, isIni));

            return toret;
        }
    }
}
