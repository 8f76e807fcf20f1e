/*
 * Defines a change-notifying error record and the fixed text used to label its alarm and state
 * entries. An ErrorItem created with an ID, type and timestamp fills six AlarmItem lists: a
 * general alarm list, three DKF state lists, and separate down and up DKF lists. Each entry pairs
 * a label from ErrorItemNames with a number between 0 and 31. Every property setter stores its
 * value and then raises a change notification through the NormalNotify base, so listeners learn
 * when a value or a whole list is replaced.
 */
using CommonHelpers;
using System.Collections.Generic;

namespace DEVICE_BRTM39
{
    public class ErrorItem : NormalNotify
    {
        /// <summary>
        /// These string fields are protected while the lists are private. A derived class can
        /// therefore write ID, Timestamp, Type and DKFMode directly, which skips the notification
        /// the setters raise.
        /// </summary>
        protected string _id;
        protected string _timestamp;
        protected string _type;
        protected string _dkfmode;
        private List<AlarmItem> _alarmvalues;
        private List<AlarmItem> _dkfupvalues;
        private List<AlarmItem> _dkfdownvalues;
        private List<AlarmItem> _dkfvalues1;
        private List<AlarmItem> _dkfvalues2;
        private List<AlarmItem> _dkfvalues3;

        /// <summary>
        /// Leaves every field null, including the six lists. Code that reads AlarmValues or the DKF
        /// lists after this constructor must assign them first or handle null.
        /// </summary>
        public ErrorItem()
        {

        }

        /// <summary>
        /// Values are written to the fields rather than through the properties, so no change
        /// notification is raised during construction.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            // Only this constructor calls FillAlarmMask, so it is the only path that gives a new
            // ErrorItem its six label lists.
            FillAlarmMask();
        }

        /// <summary>
        /// Each setter below raises the change event even when the new value equals the old one. It
        /// passes its property name as a literal string, so renaming a property means changing that
        /// string too.
        /// </summary>
        public string ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                OnPropertyChanged("ID");
            }
        }

        public string Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
                OnPropertyChanged("Timestamp");
            }
        }

        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Neither constructor assigns DKFMode, so it stays null until a caller sets it.
        /// </summary>
        public string DKFMode
        {
            get
            {
                return this._dkfmode;
            }

            set
            {
                this._dkfmode = value;
                OnPropertyChanged("DKFMode");
            }
        }

        /// <summary>
        /// Replacing the list through this setter raises a notification, but adding to or removing
        /// from the existing List&lt;AlarmItem&gt; does not, since List&lt;T&gt; raises no change
        /// events.
        /// </summary>
        public List<AlarmItem> AlarmValues
        {
            get
            {
                return this._alarmvalues;
            }
            set
            {
                this._alarmvalues = value;
                OnPropertyChanged("AlarmValues");
            }
        }

        public List<AlarmItem> DKFUpValues
        {
            get
            {
                return this._dkfupvalues;
            }
            set
            {
                this._dkfupvalues = value;
                OnPropertyChanged("DKFUpValues");
            }
        }

        public List<AlarmItem> DKFDownValues
        {
            get
            {
                return this._dkfdownvalues;
            }
            set
            {
                this._dkfdownvalues = value;
                OnPropertyChanged("DKFDownValues");
            }
        }

        public List<AlarmItem> DKFValues1
        {
            get
            {
                return this._dkfvalues1;
            }
            set
            {
                this._dkfvalues1 = value;
                OnPropertyChanged("DKFValues1");
            }
        }
        public List<AlarmItem> DKFValues2
        {
            get
            {
                return this._dkfvalues2;
            }
            set
            {
                this._dkfvalues2 = value;
                OnPropertyChanged("DKFValues2");
            }
        }
        public List<AlarmItem> DKFValues3
        {
            get
            {
                return this._dkfvalues3;
            }
            set
            {
                this._dkfvalues3 = value;
                OnPropertyChanged("DKFValues3");
            }
        }

        /// <summary>
        /// Rebuilds all six lists from scratch and discards any previous ones. Within one list
        /// every number is unique and entries are added in ascending order. The same number can
        /// appear in several lists, and gaps are left where no entry is defined.
        /// </summary>
        private void FillAlarmMask()
        {
            _alarmvalues = new List<AlarmItem>();
            // The general alarm list has 25 entries. Numbers 0–6 run in sequence, then 9–17, 19,
            // 21–25, 28, 29 and 31. Numbers 7, 8, 18, 20, 26, 27 and 30 have no entry in this
            // list.
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.Ext1, 0));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.Ext2, 1));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.Ext3, 2));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.Ext4, 3));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.Tamper, 4));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.SupplyV, 5));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.SupplyC, 6));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLLowPwr, 9));

            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULSupplyV, 10));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLSupplyV, 11));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULSawC, 12));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLSawC, 13));

            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULPamC, 14));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLPamC, 15));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULOverdrive, 16));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLOverdrive, 17));

            // Numbers 18 and 20 are skipped on either side of this entry, so a new entry for
            // either belongs here to keep the ascending order.
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLOverpwr, 19));            
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.VSWR, 21));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULTemp, 22));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLTemp, 23));

            _alarmvalues.Add(new AlarmItem(ErrorItemNames.ULSynt, 24));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.DLSynt, 25));
            // After 25 the numbers skip 26 and 27.
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.LowBatteryV, 28));
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.LowSupplyV, 29));

            // 31 is the highest number used in any list, and 30 has no entry before it.
            _alarmvalues.Add(new AlarmItem(ErrorItemNames.SupplyVB, 31));

            // The first DKF state list has 19 entries at 0–3, 10–18 and 26–31. They cover the RF,
            // PAM and adaptive-gain states, the SDR filter band and channels 1–8, and the uplink
            // SDR mute band with channels 1–5.
            _dkfvalues1 = new List<AlarmItem>();
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.RFState, 0));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULPamState, 1));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.DLPamState, 2));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.AdapGain, 3));

            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterBand, 10));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH1, 11));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH2, 12));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH3, 13));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH4, 14));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH5, 15));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH6, 16));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH7, 17));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.SDRFilterCH8, 18));

            // The uplink mute group fills 26 through 31 of this list, so channels 6–8 of the same
            // group continue in the next list.
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteBand, 26));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH1, 27));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH2, 28));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH3, 29));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH4, 30));
            _dkfvalues1.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH5, 31));

            // The second DKF state list holds only five entries. Uplink mute channels 6–8 take
            // 20–22, then the downlink mute band and channel 1 take 30 and 31; numbers 0–19 and
            // 23–29 have no entry.
            _dkfvalues2 = new List<AlarmItem>();
            _dkfvalues2.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH6, 20));
            _dkfvalues2.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH7, 21));
            _dkfvalues2.Add(new AlarmItem(ErrorItemNames.ULSDRMuteCH8, 22));

            // This entry uses the DLDRMuteBand label; channels 2–8 of the downlink mute group
            // continue in the third list.
            _dkfvalues2.Add(new AlarmItem(ErrorItemNames.DLDRMuteBand, 30));
            _dkfvalues2.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH1, 31));

            // The third DKF state list holds downlink mute channels 2–8 at 0–6, completing the
            // group begun at 30–31 of the second list.
            _dkfvalues3 = new List<AlarmItem>();

            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH2, 0));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH3, 1));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH4, 2));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH5, 3));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH6, 4));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH7, 5));
            _dkfvalues3.Add(new AlarmItem(ErrorItemNames.DLSDRMuteCH8, 6));

            //DKF Down
            _dkfdownvalues = new List<AlarmItem>();
            // The down list has 13 entries numbered 0–12 without gaps. The first four are downlink
            // SDR entries (current, temperature, overdrive, FPGA), followed by low-power entries
            // for channels 1–8 and the band.
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.DLSDRCurrent, 0));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.DLSDRTemp, 1));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.DLSDROverdrive, 2));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.DLSDRFPGA, 3));

            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH1, 4));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH2, 5));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH3, 6));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH4, 7));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH5, 8));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH6, 9));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH7, 10));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrCH8, 11));
            _dkfdownvalues.Add(new AlarmItem(ErrorItemNames.LowPwrBand, 12));

            //DKF Up
            _dkfupvalues = new List<AlarmItem>();
            // The up list holds only four uplink SDR entries, numbered 16–19 rather than from 0,
            // so 0–15 have no entry here.
            _dkfupvalues.Add(new AlarmItem(ErrorItemNames.ULSDRCurrent, 16));
            _dkfupvalues.Add(new AlarmItem(ErrorItemNames.ULSDRTemp, 17));
            _dkfupvalues.Add(new AlarmItem(ErrorItemNames.ULSDROverdrive, 18));
            _dkfupvalues.Add(new AlarmItem(ErrorItemNames.ULSDRFPGA, 19));

        }
    }

    /// <summary>
    /// Holds the display text used as labels for AlarmItem entries. The members are public static
    /// fields, not const or readonly, so any code can reassign them. FillAlarmMask reads their
    /// current values each time it builds the lists.
    /// </summary>
    public static class ErrorItemNames
    {
        public static string Ext1 = "External Alarm 1";
        public static string Ext2 = "External Alarm 2";
        public static string Ext3 = "External Alarm 3";
        public static string Ext4 = "External Alarm 4";
        public static string Tamper = "Tamper";
        public static string SupplyV = "Center Supply Voltage";
        public static string Fan = "Fan Error";
        public static string Modem = "Modem";
        public static string SupplyC = "Center Supply Current";
        public static string DLLowPwr = "Downlink Low Power";

        public static string ULSupplyV = "Uplink Supply Voltage";
        public static string DLSupplyV = "Downlink Supply Voltage";
        public static string ULSawC = "Uplink SAW Current";
        public static string DLSawC = "Downlink SAW Current";

        public static string ULPamC = "Uplink Module PAM Current";
        public static string DLPamC = "Downlink Module PAM Current";
        public static string ULOverdrive = "Uplink Overdrive (over 30 min)";
        public static string DLOverdrive = "Downlink Overdrive (over 30 min)";

        public static string DLOverpwr = "Downlink Overpower";
        public static string VSWR = "Downlink VSWR";
        public static string ULTemp = "Uplink Temperature";
        public static string DLTemp = "Downlink Temperature";
        public static string ULSynt = "Uplink Synthesizer";
        public static string DLSynt = "Downlink Synthesizer";
        public static string LowBatteryV = "Low Battery Voltage";
        public static string LowSupplyV = "Low Main Supply Voltage";

        /// <summary>
        /// SupplyVB is the entry at number 31 of the general alarm list.
        /// </summary>
        public static string SupplyVB = "Supply Voltage (B)";

        //DKF
        public static string RFState = "RF State";
        public static string ULPamState = "PAM state UL";
        public static string DLPamState = "PAM state DL";
        public static string AdapGain = "Adaptive Gain";

        public static string SDRFilterBand = "SDR Filter Enable BAND";
        public static string SDRFilterCH1 = "SDR Filter Enable CH1";
        public static string SDRFilterCH2 = "SDR Filter Enable CH2";
        public static string SDRFilterCH3 = "SDR Filter Enable CH3";
        public static string SDRFilterCH4 = "SDR Filter Enable CH4";
        public static string SDRFilterCH5 = "SDR Filter Enable CH5";
        public static string SDRFilterCH6 = "SDR Filter Enable CH6";
        public static string SDRFilterCH7 = "SDR Filter Enable CH7";
        public static string SDRFilterCH8 = "SDR Filter Enable CH8";
        public static string SDRFilterCH9 = "SDR Filter Enable CH9";
        public static string SDRFilterCH10 = "SDR Filter Enable CH10";
        public static string SDRFilterCH11 = "SDR Filter Enable CH11";
        public static string SDRFilterCH12 = "SDR Filter Enable CH12";
        public static string SDRFilterCH13 = "SDR Filter Enable CH13";
        public static string SDRFilterCH14 = "SDR Filter Enable CH14";
        public static string SDRFilterCH15 = "SDR Filter Enable CH15";

        public static string ULSDRMuteBand = "SDR Mute State BAND Uplink";
        public static string ULSDRMuteCH1 = "SDR Mute State CH1 Uplink";
        public static string ULSDRMuteCH2 = "SDR Mute State CH2 Uplink";
        public static string ULSDRMuteCH3 = "SDR Mute State CH3 Uplink";
        public static string ULSDRMuteCH4 = "SDR Mute State CH4 Uplink";
        public static string ULSDRMuteCH5 = "SDR Mute State CH5 Uplink";
        public static string ULSDRMuteCH6 = "SDR Mute State CH6 Uplink";
        public static string ULSDRMuteCH7 = "SDR Mute State CH7 Uplink";
        public static string ULSDRMuteCH8 = "SDR Mute State CH8 Uplink";
        public static string ULSDRMuteCH9 = "SDR Mute State CH9 Uplink";
        public static string ULSDRMuteCH10 = "SDR Mute State CH10 Uplink";
        public static string ULSDRMuteCH11 = "SDR Mute State CH11 Uplink";
        public static string ULSDRMuteCH12 = "SDR Mute State CH12 Uplink";
        public static string ULSDRMuteCH13 = "SDR Mute State CH13 Uplink";
        public static string ULSDRMuteCH14 = "SDR Mute State CH14 Uplink";
        public static string ULSDRMuteCH15 = "SDR Mute State CH15 Uplink";

        public static string DLDRMuteBand = "SDR Mute State BAND Downlink";
        public static string DLSDRMuteCH1 = "SDR Mute State CH1 Downlink";
        public static string DLSDRMuteCH2 = "SDR Mute State CH2 Downlink";
        public static string DLSDRMuteCH3 = "SDR Mute State CH3 Downlink";
        public static string DLSDRMuteCH4 = "SDR Mute State CH4 Downlink";
        public static string DLSDRMuteCH5 = "SDR Mute State CH5 Downlink";
        public static string DLSDRMuteCH6 = "SDR Mute State CH6 Downlink";
        public static string DLSDRMuteCH7 = "SDR Mute State CH7 Downlink";
        public static string DLSDRMuteCH8 = "SDR Mute State CH8 Downlink";
        public static string DLSDRMuteCH9 = "SDR Mute State CH9 Downlink";
        public static string DLSDRMuteCH10 = "SDR Mute State CH10 Downlink";
        public static string DLSDRMuteCH11 = "SDR Mute State CH11 Downlink";
        public static string DLSDRMuteCH12 = "SDR Mute State CH12 Downlink";
        public static string DLSDRMuteCH13 = "SDR Mute State CH13 Downlink";
        public static string DLSDRMuteCH14 = "SDR Mute State CH14 Downlink";
        public static string DLSDRMuteCH15 = "SDR Mute State CH15 Downlink";

        /// <summary>
        /// The downlink and uplink SDR labels pair up one to one. The four downlink labels sit at
        /// 0–3 of the down list, and the four uplink labels at 16–19 of the up list.
        /// </summary>
        public static string DLSDRCurrent = "Downlink SDR Current";
        public static string DLSDRTemp = "Downlink SDR Temperature";
        public static string DLSDROverdrive = "Downlink SDR Overdrive";
        public static string DLSDRFPGA = "Downlink SDR FPGA Error";

        public static string ULSDRCurrent = "Uplink SDR Current";
        public static string ULSDRTemp = "Uplink SDR Temperature";
        public static string ULSDROverdrive = "Uplink SDR Overdrive";
        public static string ULSDRFPGA = "Uplink SDR FPGA Error";

        public static string LowPwrCH1 = "Channel1 Low Power";
        public static string LowPwrCH2 = "Channel2 Low Power";
        public static string LowPwrCH3 = "Channel3 Low Power";
        public static string LowPwrCH4 = "Channel4 Low Power";
        public static string LowPwrCH5 = "Channel5 Low Power";
        public static string LowPwrCH6 = "Channel6 Low Power";
        public static string LowPwrCH7 = "Channel7 Low Power";
        public static string LowPwrCH8 = "Channel8 Low Power";
        public static string LowPwrCH9 = "Channel9 Low Power";
        public static string LowPwrCH10 = "Channel10 Low Power";

        public static string LowPwrBand = "Band Low Power";

    }
}
