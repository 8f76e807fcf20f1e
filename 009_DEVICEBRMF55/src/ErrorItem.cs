using CommonHelpers;
using CommonDeviceModules.Views;
using static CommonDeviceModules.AlarmMask;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace DEVICE_BRMF55
{
    /// <summary>
    /// Fault record with one named alarm list for the main unit and, for each RF module 1 to 8, an
    /// alarm list, a second two-item list and a connected item. Every setter raises a change
    /// notification using the property name as a string literal, so renaming a property means
    /// changing that string too.
    /// </summary>
    public class ErrorItem : NormalNotify, IErrorItem
    {
        private List<AlarmItem> _masteralarmvalues;
        private List<AlarmItem> _rf1alarmvalues;
        private List<AlarmItem> _rf2alarmvalues;
        private List<AlarmItem> _rf3alarmvalues;
        private List<AlarmItem> _rf4alarmvalues;
        private List<AlarmItem> _rf5alarmvalues;
        private List<AlarmItem> _rf6alarmvalues;
        private List<AlarmItem> _rf7alarmvalues;
        private List<AlarmItem> _rf8alarmvalues;

        private List<AlarmItem> _rf1values;
        private List<AlarmItem> _rf2values;
        private List<AlarmItem> _rf3values;
        private List<AlarmItem> _rf4values;
        private List<AlarmItem> _rf5values;
        private List<AlarmItem> _rf6values;
        private List<AlarmItem> _rf7values;
        private List<AlarmItem> _rf8values;
        private List<AlarmItem> _rfModulesStatus;
        private AlarmItem _rf1State, _rf2State, _rf3State, _rf4State, _rf5State, _rf6State, _rf7State, _rf8State;

        protected string _id, _timestamp, _type;

        [XmlIgnore]
        protected Func<string, bool> _isParameterSupported;
        [XmlIgnore]
        private List<List<AlarmItem>> _alarmListCollection = new List<List<AlarmItem>>();

        /// <summary>
        /// Every list, state item and the predicate stay null, and _alarmListCollection stays
        /// empty. The getters then return null.
        /// </summary>
        public ErrorItem()
        {
        }

        /// <summary>
        /// Fields are set directly, so no change notifications are raised for ID, Type or Timestamp
        /// here.
        /// </summary>
        public ErrorItem(string id, string type, string timestamp, Func<string, bool> isParameterSupported)
        {
            _id = id;
            _type = type;
            _timestamp = timestamp;
            // FillAlarmMask does not read _isParameterSupported, so it can run before the delegate
            // is stored.
            FillAlarmMask();
            // A null predicate is replaced by one that marks every alarm as supported.
            _isParameterSupported = isParameterSupported ?? (x => true);
        }

        /// <summary>
        /// The setter replaces only the property value. _alarmListCollection still holds the list
        /// built in FillAlarmMask, so ValidateAlarmsList keeps updating that list and not one
        /// assigned here. The same holds for every list property below.
        /// </summary>
        public List<AlarmItem> MasterAlarmValues
        {
            get
            {
                return _masteralarmvalues;
            }
            set
            {
                _masteralarmvalues = value;
                OnPropertyChanged("MasterAlarmValues");
            }
        }

        public List<AlarmItem> RF1AlarmValues
        {
            get
            {
                return _rf1alarmvalues;
            }
            set
            {
                _rf1alarmvalues = value;
                OnPropertyChanged("RF1AlarmValues");
            }
        }

        public List<AlarmItem> RF2AlarmValues
        {
            get
            {
                return _rf2alarmvalues;
            }
            set
            {
                _rf2alarmvalues = value;
                OnPropertyChanged("RF2AlarmValues");
            }
        }

        public List<AlarmItem> RF3AlarmValues
        {
            get
            {
                return _rf3alarmvalues;
            }
            set
            {
                _rf3alarmvalues = value;
                OnPropertyChanged("RF3AlarmValues");
            }
        }

        public List<AlarmItem> RF4AlarmValues
        {
            get
            {
                return _rf4alarmvalues;
            }
            set
            {
                _rf4alarmvalues = value;
                OnPropertyChanged("RF4AlarmValues");
            }
        }

        public List<AlarmItem> RF5AlarmValues
        {
            get
            {
                return _rf5alarmvalues;
            }
            set
            {
                _rf5alarmvalues = value;
                OnPropertyChanged("RF5AlarmValues");
            }
        }

        public List<AlarmItem> RF6AlarmValues
        {
            get
            {
                return _rf6alarmvalues;
            }
            set
            {
                _rf6alarmvalues = value;
                OnPropertyChanged("RF6AlarmValues");
            }
        }

        public List<AlarmItem> RF7AlarmValues
        {
            get
            {
                return _rf7alarmvalues;
            }
            set
            {
                _rf7alarmvalues = value;
                OnPropertyChanged("RF7AlarmValues");
            }
        }

        public List<AlarmItem> RF8AlarmValues
        {
            get
            {
                return _rf8alarmvalues;
            }
            set
            {
                _rf8alarmvalues = value;
                OnPropertyChanged("RF8AlarmValues");
            }
        }

        public List<AlarmItem> RF1Values
        {
            get
            {
                return _rf1values;
            }
            set
            {
                _rf1values = value;
                OnPropertyChanged("RF1Values");
            }
        }

        public List<AlarmItem> RF2Values
        {
            get
            {
                return _rf2values;
            }
            set
            {
                _rf2values = value;
                OnPropertyChanged("RF2Values");
            }
        }

        public List<AlarmItem> RF3Values
        {
            get
            {
                return _rf3values;
            }
            set
            {
                _rf3values = value;
                OnPropertyChanged("RF3Values");
            }
        }

        public List<AlarmItem> RF4Values
        {
            get
            {
                return _rf4values;
            }
            set
            {
                _rf4values = value;
                OnPropertyChanged("RF4Values");
            }
        }

        public List<AlarmItem> RF5Values
        {
            get
            {
                return _rf5values;
            }
            set
            {
                _rf5values = value;
                OnPropertyChanged("RF5Values");
            }
        }

        public List<AlarmItem> RF6Values
        {
            get
            {
                return _rf6values;
            }
            set
            {
                _rf6values = value;
                OnPropertyChanged("RF6Values");
            }
        }

        public List<AlarmItem> RF7Values
        {
            get
            {
                return _rf7values;
            }
            set
            {
                _rf7values = value;
                OnPropertyChanged("RF7Values");
            }
        }

        public List<AlarmItem> RF8Values
        {
            get
            {
                return _rf8values;
            }
            set
            {
                _rf8values = value;
                OnPropertyChanged("RF8Values");
            }
        }

        public List<AlarmItem> RFModulesStatus
        {
            get
            {
                return _rfModulesStatus;
            }
            set
            {
                _rfModulesStatus = value;
                OnPropertyChanged("RFModulesStatus");
            }
        }

        public AlarmItem RF1State
        {
            get
            {
                return _rf1State;
            }
            set
            {
                _rf1State = value;
                OnPropertyChanged("RF1State");
            }
        }

        public AlarmItem RF2State
        {
            get
            {
                return _rf2State;
            }
            set
            {
                _rf2State = value;
                OnPropertyChanged("RF2State");
            }
        }

        public AlarmItem RF3State
        {
            get
            {
                return _rf3State;
            }
            set
            {
                _rf3State = value;
                OnPropertyChanged("RF3State");
            }
        }

        public AlarmItem RF4State
        {
            get
            {
                return _rf4State;
            }
            set
            {
                _rf4State = value;
                OnPropertyChanged("RF4State");
            }
        }

        public AlarmItem RF5State
        {
            get
            {
                return _rf5State;
            }
            set
            {
                _rf5State = value;
                OnPropertyChanged("RF5State");
            }
        }

        public AlarmItem RF6State
        {
            get
            {
                return _rf6State;
            }
            set
            {
                _rf6State = value;
                OnPropertyChanged("RF6State");
            }
        }

        public AlarmItem RF7State
        {
            get
            {
                return _rf7State;
            }
            set
            {
                _rf7State = value;
                OnPropertyChanged("RF7State");
            }
        }

        public AlarmItem RF8State
        {
            get
            {
                return _rf8State;
            }
            set
            {
                _rf8State = value;
                OnPropertyChanged("RF8State");
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }
        public string Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
                OnPropertyChanged("Timestamp");
            }
        }
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Builds the fixed alarm layout and registers each list in _alarmListCollection, which is
        /// the only thing ValidateAlarmsList walks. Fields are assigned directly, so no change
        /// notifications fire during construction. Module n uses indexes 4(n-1) to 4(n-1)+3 for its
        /// alarm list, the first two of those for its second list, and 16+(n-1) for its connected
        /// item. For RF3 that gives 8-11, 8-9 and 18. The same numbers recur across lists, for
        /// example 16 in RF5 and in RF1 Connected, so an index has meaning only together with its
        /// list.
        /// </summary>
        private void FillAlarmMask()
        {
            //Master Alarm( index from 0 to 3,5,7,10)
            this._masteralarmvalues = new List<AlarmItem>();
            // The master indexes skip 4, 6, 8 and 9, so this list has seven items, not eleven.
            this._masteralarmvalues.Add(new AlarmItem("External Alarm 1",0));
            this._masteralarmvalues.Add(new AlarmItem("External Alarm 2",1));
            this._masteralarmvalues.Add(new AlarmItem("External Alarm 3",2));
            this._masteralarmvalues.Add(new AlarmItem("External Alarm 4",3));
            this._masteralarmvalues.Add(new AlarmItem("Supply Voltage",5));
            this._masteralarmvalues.Add(new AlarmItem("System Config Error",7));
            this._masteralarmvalues.Add(new AlarmItem("Supply Voltage B",10));

            _alarmListCollection.Add(_masteralarmvalues);
            //----------------------------Error Alarm
            //RF1 (index 0-3)
            this._rf1alarmvalues = new List<AlarmItem>();
            this._rf1alarmvalues.Add(new AlarmItem("Temperature",0));
            this._rf1alarmvalues.Add(new AlarmItem("LD Alarm",1));
            this._rf1alarmvalues.Add(new AlarmItem("PD Alarm",2));
            this._rf1alarmvalues.Add(new AlarmItem("Forward Power",3));
            _alarmListCollection.Add(_rf1alarmvalues);
            //RF1 (index 0-1)
            this._rf1values = new List<AlarmItem>();
            this._rf1values.Add(new AlarmItem("Optical Modem",0));
            this._rf1values.Add(new AlarmItem("AGC State",1));
            _alarmListCollection.Add(_rf1values);
            //---------------------------------------------
            //RF2 (index 4-7)
            this._rf2alarmvalues = new List<AlarmItem>();
            this._rf2alarmvalues.Add(new AlarmItem("Temperature",4));
            this._rf2alarmvalues.Add(new AlarmItem("LD Alarm",5));
            this._rf2alarmvalues.Add(new AlarmItem("PD Alarm",6));
            this._rf2alarmvalues.Add(new AlarmItem("Forward Power",7));
            _alarmListCollection.Add(_rf2alarmvalues);
            //RF2 (index 4-5)
            this._rf2values = new List<AlarmItem>();
            this._rf2values.Add(new AlarmItem("Optical Modem",4));
            this._rf2values.Add(new AlarmItem("AGC State",5));
            _alarmListCollection.Add(_rf2values);
            //------------------------------------
            //RF3 (index 8-11)
            this._rf3alarmvalues = new List<AlarmItem>();
            this._rf3alarmvalues.Add(new AlarmItem("Temperature" , 8));
            this._rf3alarmvalues.Add(new AlarmItem("LD Alarm" , 9));
            this._rf3alarmvalues.Add(new AlarmItem("PD Alarm" , 10));
            this._rf3alarmvalues.Add(new AlarmItem("Forward Power" , 11));
            _alarmListCollection.Add(_rf3alarmvalues);
            //RF3 (index 8-9)
            this._rf3values = new List<AlarmItem>();
            this._rf3values.Add(new AlarmItem("Optical Modem" , 8));
            this._rf3values.Add(new AlarmItem("AGC State" , 9));
            _alarmListCollection.Add(_rf3values);
            //------------------------------
            //RF4 (index 12-15)
            this._rf4alarmvalues = new List<AlarmItem>();
            this._rf4alarmvalues.Add(new AlarmItem("Temperature" , 12));
            this._rf4alarmvalues.Add(new AlarmItem("LD Alarm" , 13));
            this._rf4alarmvalues.Add(new AlarmItem("PD Alarm" , 14));
            this._rf4alarmvalues.Add(new AlarmItem("Forward Power" , 15));
            _alarmListCollection.Add(_rf4alarmvalues);
            //RF4 (index 12-13)
            this._rf4values = new List<AlarmItem>();
            this._rf4values.Add(new AlarmItem("Optical Modem",12));
            this._rf4values.Add(new AlarmItem("AGC State",13));
            _alarmListCollection.Add(_rf4values);
            //---------------------------------
            //RF5 (index 16-19)
            this._rf5alarmvalues = new List<AlarmItem>();
            this._rf5alarmvalues.Add(new AlarmItem("Temperature" ,16));
            this._rf5alarmvalues.Add(new AlarmItem("LD Alarm" ,17));
            this._rf5alarmvalues.Add(new AlarmItem("PD Alarm" ,18));
            this._rf5alarmvalues.Add(new AlarmItem("Forward Power" ,19));
            _alarmListCollection.Add(_rf5alarmvalues);
            //RF5 (index 16-17)
            this._rf5values = new List<AlarmItem>();
            this._rf5values.Add(new AlarmItem("Optical Modem" , 16));
            this._rf5values.Add(new AlarmItem("AGC State" , 17));
            _alarmListCollection.Add(_rf5values);
            //---------------------------------
            //RF6 (index 20-23)
            this._rf6alarmvalues = new List<AlarmItem>();
            this._rf6alarmvalues.Add(new AlarmItem("Temperature" , 20));
            this._rf6alarmvalues.Add(new AlarmItem("LD Alarm" , 21));
            this._rf6alarmvalues.Add(new AlarmItem("PD Alarm" , 22));
            this._rf6alarmvalues.Add(new AlarmItem("Forward Power" ,23));
            _alarmListCollection.Add(_rf6alarmvalues);

            //RF6 (index 20-21)
            this._rf6values = new List<AlarmItem>();
            this._rf6values.Add(new AlarmItem("Optical Modem" , 20));
            this._rf6values.Add(new AlarmItem("AGC State",21));
            _alarmListCollection.Add(_rf6values);
            //---------------------------------
            //RF7 (index 24-27)
            this._rf7alarmvalues = new List<AlarmItem>();
            this._rf7alarmvalues.Add(new AlarmItem("Temperature" , 24));
            this._rf7alarmvalues.Add(new AlarmItem("LD Alarm" , 25));
            this._rf7alarmvalues.Add(new AlarmItem("PD Alarm" , 26));
            this._rf7alarmvalues.Add(new AlarmItem("Forward Power" , 27));
            _alarmListCollection.Add(_rf7alarmvalues);
            //RF7 (index 24-25)
            this._rf7values = new List<AlarmItem>();
            this._rf7values.Add(new AlarmItem("Optical Modem" , 24));
            this._rf7values.Add(new AlarmItem("AGC State" , 25));
            _alarmListCollection.Add(_rf7values);
            //---------------------------------
            //RF8 (index 28-31)
            this._rf8alarmvalues = new List<AlarmItem>();
            this._rf8alarmvalues.Add(new AlarmItem("Temperature" ,28));
            this._rf8alarmvalues.Add(new AlarmItem("LD Alarm" ,29));
            this._rf8alarmvalues.Add(new AlarmItem("PD Alarm" ,30));
            this._rf8alarmvalues.Add(new AlarmItem("Forward Power" ,31));
            _alarmListCollection.Add(_rf8alarmvalues);
            //RF8 (index 28-29)
            this._rf8values = new List<AlarmItem>();
            this._rf8values.Add(new AlarmItem("Optical Modem",28));
            this._rf8values.Add(new AlarmItem("AGC State" ,29));
            _alarmListCollection.Add(_rf8values);
            //-------------------------------
            //Connected Module( index from 16 to 23)
            _rfModulesStatus = new List<AlarmItem>();
            // The next line reads this field back through RF1State, so the same instance sits in
            // RF1State and in RFModulesStatus. Assigning RF1State later does not change the list,
            // and the same holds for RF2 to RF8.
            this._rf1State = new AlarmItem("RF1 Connected", 16);
            _rfModulesStatus.Add(RF1State);
            this._rf2State = new AlarmItem("RF2 Connected", 17);
            _rfModulesStatus.Add(RF2State);
            this._rf3State = new AlarmItem("RF3 Connected", 18);
            _rfModulesStatus.Add(RF3State);
            this._rf4State = new AlarmItem("RF4 Connected", 19);
            _rfModulesStatus.Add(RF4State);
            this._rf5State = new AlarmItem("RF5 Connected", 20);
            _rfModulesStatus.Add(RF5State);
            this._rf6State = new AlarmItem("RF6 Connected", 21);
            _rfModulesStatus.Add(RF6State);
            this._rf7State = new AlarmItem("RF7 Connected", 22);
            _rfModulesStatus.Add(RF7State);
            this._rf8State = new AlarmItem("RF8 Connected", 23);
            _rfModulesStatus.Add(RF8State);
        }
        /// <summary>
        /// Sets IsSupported on every item of the master list and of both lists of each RF module.
        /// The connected items in RFModulesStatus are not in _alarmListCollection and are never
        /// touched here. After the parameterless constructor the collection is empty, so nothing
        /// happens.
        /// </summary>
        public void ValidateAlarmsList()
        {
            // This is queued on the WPF dispatcher and runs later on the UI thread, so IsSupported
            // has not been updated yet when this method returns. Application.Current must be set,
            // which is the case only inside a running WPF application.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The predicate gets only AlarmName, never the index. A name shared by several
                // modules, such as "Temperature" in RF1 to RF8, therefore gets one answer for all
                // of them. The outer list is copied with ToList before it is walked, but the inner
                // lists are walked directly.
                _alarmListCollection.ToList().ForEach(x => x.ForEach(y => { y.IsSupported = _isParameterSupported.Invoke(y.AlarmName); }));
            }));
        }
    }
}
