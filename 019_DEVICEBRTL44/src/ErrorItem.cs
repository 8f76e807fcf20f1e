/*
 * Holds one error log entry for display: its ID, timestamp, type and DKF mode as strings, plus six
 * lists of named AlarmItem entries. Every setter calls OnPropertyChanged from NormalNotify with
 * the property name, so bound views see replaced values. The three-argument constructor fills the
 * lists through FillAlarmMask, which also records each list in _allAlarmList. ValidateAlarmsList
 * later walks that collection to mark channel-numbered alarms as supported or not for a given
 * channel count.
 */
using CommonHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DEVICE_BRTL44
{
    public class ErrorItem : NormalNotify
    {
        protected string _id;
        protected string _timestamp;
        protected string _type;
        protected string _dkfmode;

        /// <summary>
        /// Holds the lists FillAlarmMask created, in creation order. ValidateAlarmsList walks this
        /// collection, not the properties, so a list assigned later through a setter is not
        /// validated.
        /// </summary>
        [XmlIgnore] private List<List<AlarmItem>> _allAlarmList = new List<List<AlarmItem>>();

        private List<AlarmItem> _alarmvalues;
        private List<AlarmItem> _dkfupvalues;
        private List<AlarmItem> _dkfdownvalues;
        private List<AlarmItem> _dkfvalues1;
        private List<AlarmItem> _dkfvalues2;
        private List<AlarmItem> _dkfvalues3;


        /// <summary>
        /// Leaves every alarm list null and _allAlarmList empty, so ValidateAlarmsList changes
        /// nothing on an instance built this way.
        /// </summary>
        public ErrorItem()
        {

        }


        /// <summary>
        /// DKFMode is not set here and stays null until assigned. FillAlarmMask runs after the
        /// strings are stored, so this constructor always yields all six lists.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            FillAlarmMask();
        }

        /// <summary>
        /// The setters call OnPropertyChanged without comparing the new value with the old one.
        /// </summary>
        public string ID
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("ID"); }
        }

        public string Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; OnPropertyChanged("Timestamp"); }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("Type"); }
        }

        public string DKFMode
        {
            get { return _dkfmode; }
            set { _dkfmode = value; OnPropertyChanged("DKFMode"); }
        }

        /// <summary>
        /// The setter swaps only this reference; _allAlarmList keeps the list that FillAlarmMask
        /// built.
        /// </summary>
        public List<AlarmItem> AlarmValues
        {
            get { return _alarmvalues; }
            set { _alarmvalues = value; OnPropertyChanged("AlarmValues"); }
        }

        public List<AlarmItem> DKFUpValues
        {
            get { return _dkfupvalues; }
            set { _dkfupvalues = value; OnPropertyChanged("DKFUpValues"); }
        }

        public List<AlarmItem> DKFDownValues
        {
            get { return _dkfdownvalues; }
            set { _dkfdownvalues = value; OnPropertyChanged("DKFDownValues"); }
        }

        public List<AlarmItem> DKFValues1
        {
            get { return _dkfvalues1; }
            set { _dkfvalues1 = value; OnPropertyChanged("DKFValues1"); }
        }

        public List<AlarmItem> DKFValues2
        {
            get { return _dkfvalues2; }
            set { _dkfvalues2 = value; OnPropertyChanged("DKFValues2"); }
        }

        public List<AlarmItem> DKFValues3
        {
            get { return _dkfvalues3; }
            set { _dkfvalues3 = value; OnPropertyChanged("DKFValues3"); }
        }

        /// <summary>
        /// Builds the six alarm masks as name and number pairs. Each list is added to _allAlarmList
        /// in this order: general alarms, DKF lists 1 to 3, downlink, uplink. Within a list the
        /// numbers are distinct but not always contiguous or ascending.
        /// </summary>
        private void FillAlarmMask()
        {
            // General alarms use each number from 0 to 31 once, 32 entries in total.
            _alarmvalues = new List<AlarmItem>();
            _alarmvalues.Add(new AlarmItem("External Alarm 1", 0));
            _alarmvalues.Add(new AlarmItem("External Alarm 2", 1));
            _alarmvalues.Add(new AlarmItem("External Alarm 3", 2));
            _alarmvalues.Add(new AlarmItem("External Alarm 4", 3));
            _alarmvalues.Add(new AlarmItem("Tamper", 4));
            _alarmvalues.Add(new AlarmItem("Center Supply Voltage", 5));
            _alarmvalues.Add(new AlarmItem("Center Supply Current", 6));
            _alarmvalues.Add(new AlarmItem("Fan Error", 7));
            _alarmvalues.Add(new AlarmItem("Modem", 8));
            _alarmvalues.Add(new AlarmItem("Downlink Low Power", 9));
            _alarmvalues.Add(new AlarmItem("Uplink Supply Voltage", 10));
            _alarmvalues.Add(new AlarmItem("Downlink Supply Voltage", 11));
            _alarmvalues.Add(new AlarmItem("Uplink SAW Current", 12));
            _alarmvalues.Add(new AlarmItem("Downlink SAW Current", 13));
            _alarmvalues.Add(new AlarmItem("Uplink Module PAM Current", 14));
            _alarmvalues.Add(new AlarmItem("Downlink Module PAM Current", 15));
            _alarmvalues.Add(new AlarmItem("Uplink Overdrive (over 30 min)", 16));
            _alarmvalues.Add(new AlarmItem("Downlink Overdrive (over 30 min)", 17));
            _alarmvalues.Add(new AlarmItem("Uplink Overpower", 18));
            _alarmvalues.Add(new AlarmItem("Downlink Overpower", 19));
            _alarmvalues.Add(new AlarmItem("Uplink VSWR", 20));
            _alarmvalues.Add(new AlarmItem("Downlink VSWR", 21));
            _alarmvalues.Add(new AlarmItem("Uplink Temperature", 22));
            _alarmvalues.Add(new AlarmItem("Downlink Temperature", 23));
            _alarmvalues.Add(new AlarmItem("Uplink Synthesizer", 24));
            _alarmvalues.Add(new AlarmItem("Downlink Synthesizer", 25));
            _alarmvalues.Add(new AlarmItem("Uplink RF Stage Overdrive", 26));
            _alarmvalues.Add(new AlarmItem("Downlink RF Stage Overdrive", 27));
            _alarmvalues.Add(new AlarmItem("Low Battery Voltage", 28));
            _alarmvalues.Add(new AlarmItem("Low Main Supply Voltage", 29));
            _alarmvalues.Add(new AlarmItem("Error Log Full", 30));
            _alarmvalues.Add(new AlarmItem("Supply Voltage (B)", 31));
            _allAlarmList.Add(_alarmvalues);

            // Skips the numbers 4 to 9 and 21 to 25. Its mute entries stop at CH05 Uplink, and the
            // next two lists continue the channel sequence.
            _dkfvalues1 = new List<AlarmItem>();
            _dkfvalues1.Add(new AlarmItem("RF State", 0));
            _dkfvalues1.Add(new AlarmItem("PAM state UL", 1));
            _dkfvalues1.Add(new AlarmItem("PAM state DL", 2));
            _dkfvalues1.Add(new AlarmItem("Adaptive Gain", 3));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable BAND", 10));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH01", 11));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH02", 12));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH03", 13));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH04", 14));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH05", 15));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH06", 16));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH07", 17));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH08", 18));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH09", 19));
            _dkfvalues1.Add(new AlarmItem("SDR Filter Enable CH10", 20));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State BAND Uplink", 26));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State CH01 Uplink", 27));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State CH02 Uplink", 28));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State CH03 Uplink", 29));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State CH04 Uplink", 30));
            _dkfvalues1.Add(new AlarmItem("SDR Mute State CH05 Uplink", 31));
            _allAlarmList.Add(_dkfvalues1);

            // Continues with uplink mute for CH06 to CH10 at 20 to 24, and downlink band and CH01
            // at 30 and 31.
            _dkfvalues2 = new List<AlarmItem>();
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH06 Uplink", 20));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH07 Uplink", 21));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH08 Uplink", 22));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH09 Uplink", 23));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH10 Uplink", 24));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State BAND Downlink", 30));
            _dkfvalues2.Add(new AlarmItem("SDR Mute State CH01 Downlink", 31));
            _allAlarmList.Add(_dkfvalues2);

            // Downlink mute for CH02 to CH10 uses the numbers 0 to 8.
            _dkfvalues3 = new List<AlarmItem>();
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH02 Downlink", 0));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH03 Downlink", 1));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH04 Downlink", 2));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH05 Downlink", 3));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH06 Downlink", 4));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH07 Downlink", 5));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH08 Downlink", 6));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH09 Downlink", 7));
            _dkfvalues3.Add(new AlarmItem("SDR Mute State CH10 Downlink", 8));
            _allAlarmList.Add(_dkfvalues3);

            // Channel09 and Channel10 take 13 and 14, while Band Low Power, added last, takes 12.
            // Here list order and number order differ.
            _dkfdownvalues = new List<AlarmItem>();
            _dkfdownvalues.Add(new AlarmItem("Downlink SDR Current", 0));
            _dkfdownvalues.Add(new AlarmItem("Downlink SDR Temperature", 1));
            _dkfdownvalues.Add(new AlarmItem("Downlink SDR Overdrive", 2));
            _dkfdownvalues.Add(new AlarmItem("Downlink SDR FPGA Error", 3));
            _dkfdownvalues.Add(new AlarmItem("Channel01 Low Power", 4));
            _dkfdownvalues.Add(new AlarmItem("Channel02 Low Power", 5));
            _dkfdownvalues.Add(new AlarmItem("Channel03 Low Power", 6));
            _dkfdownvalues.Add(new AlarmItem("Channel04 Low Power", 7));
            _dkfdownvalues.Add(new AlarmItem("Channel05 Low Power", 8));
            _dkfdownvalues.Add(new AlarmItem("Channel06 Low Power", 9));
            _dkfdownvalues.Add(new AlarmItem("Channel07 Low Power", 10));
            _dkfdownvalues.Add(new AlarmItem("Channel08 Low Power", 11));
            _dkfdownvalues.Add(new AlarmItem("Channel09 Low Power", 13));
            _dkfdownvalues.Add(new AlarmItem("Channel10 Low Power", 14));
            _dkfdownvalues.Add(new AlarmItem("Band Low Power", 12));
            _allAlarmList.Add(_dkfdownvalues);

            // Uplink SDR entries use 16 to 19 and carry no channel name, so ValidateAlarmsList
            // leaves them as they are.
            _dkfupvalues = new List<AlarmItem>();
            _dkfupvalues.Add(new AlarmItem("Uplink SDR Current", 16));
            _dkfupvalues.Add(new AlarmItem("Uplink SDR Temperature", 17));
            _dkfupvalues.Add(new AlarmItem("Uplink SDR Overdrive", 18));
            _dkfupvalues.Add(new AlarmItem("Uplink SDR FPGA Error", 19));
            _allAlarmList.Add(_dkfupvalues);
        }






        /// <summary>
        /// Builds the tokens CHnn and Channelnn for 1 up to maxchannel; for 3 that gives CH01,
        /// Channel01, CH02, Channel02, CH03 and Channel03. Every alarm whose name contains CH or
        /// Channel gets IsSupported set to whether it contains one of these tokens, and all others
        /// keep their value. With 3, SDR Mute State CH04 Uplink and Channel04 Low Power become
        /// unsupported. For maxchannel 0 or less no tokens exist, so every channel-named alarm is
        /// marked unsupported.
        /// </summary>
        public void ValidateAlarmsList(int maxchannel)
        {
            List<string> activechname = new List<string>();
            for (int i = 1; i < maxchannel + 1; i++)
            {
                // The two-digit padding matters: a token CH1 would also match CH10, whereas CH01
                // does not.
                activechname.Add("CH" + i.ToString("00"));
                activechname.Add("Channel" + i.ToString("00"));
            }
            foreach (var list in _allAlarmList)
            {
                // String.Contains compares ordinally and case-sensitively, so BAND and Band
                // entries and words such as Current never count as channel names.
                list.Where(x => (x.AlarmName.Contains("CH") || x.AlarmName.Contains("Channel")))
               .ToList().ForEach(x => x.IsSupported = IsContainsCh(x.AlarmName, activechname));
            }
        }

        /// <summary>
        /// Returns true at the first token found anywhere in the name. Returns false when the token
        /// list is empty or nothing matches.
        /// </summary>
        private bool IsContainsCh(string alarmname, List<string> activechname)
        {
            foreach (var chname in activechname)
            {
                if (alarmname.Contains(chname))
                    return true;
            }
            return false;
        }
    }
}
