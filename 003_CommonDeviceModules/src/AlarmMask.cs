using System;
using CommonHelpers;

namespace CommonDeviceModules
{
    /// <summary>
    /// Alarm mask rows of a device: AlarmItem, and the alarm classes written into AlarmState.
    /// </summary>
    public class AlarmMask
    {
        public enum AlarmClass
        {
            None = 0,
            Alarm = 2
        }

        /// <summary>
        /// Display model for one alarm, with its trap and dry-contact options. Every setter notifies
        /// with the property's own name. Renaming a property needs that string changed too, or bound
        /// views stop updating.
        /// </summary>
        public class AlarmItem : NormalNotify
        {
            private int _alarmindex = 0;
            private String _nameID = "";
            private String _alarmname = "";
            private int _alarmstate = 0;
            private bool _trapenable = false;
            private bool _trapenablemom = false;
            private bool _trapSupported;
            private bool _dryenable = false;
            private bool _dryenablemom = false;
            private bool _drySupported;
            private bool _isSupported;
            private string _trapDisplay;
            private string _dryDisplay;
            private string _trapID;
            private string _dryID;

            /// <summary>
            /// Leaves the index at 0, the name empty and every flag false, including IsSupported.
            /// </summary>
            public AlarmItem()
            {
            }

            public AlarmItem(string name, int index, bool isSupported) : this(name, index)
            {
                IsSupported = false;
            }

            public AlarmItem(String name, int index, String nameID = "", string trapDisplay = "Trap", string dryDisplay="Dry Contact", string trapID = "Trap", string dryID = "DryContact")
            {
                _alarmname = name;
                _alarmindex = index;
                _nameID = nameID;
                // New alarms start as supported for trap and dry contact, with both options disabled.
                IsSupported = true;
                TrapSupported = true;
                DrySupported = true;
                _trapDisplay = trapDisplay;
                _dryDisplay = dryDisplay;
                _trapID = trapID;
                _dryID = dryID;
            }
            /// <summary>
            /// Fixed at construction; there is no setter.
            /// </summary>
            public int AlarmIndex { get { return _alarmindex; } }

            public String NameID
            {
                get { return _nameID; }
                set
                {
                    _nameID = value;
                    OnPropertyChanged("NameID");
                }
            }
            public String AlarmName
            {
                get { return _alarmname; }
                set
                {
                    _alarmname = value;
                    OnPropertyChanged("AlarmName");
                }
            }
            public int AlarmState
            {
                get { return _alarmstate; }
                set
                {
                    // Notification is raised on every assignment, even when the value is unchanged.
                    _alarmstate = value;
                    OnPropertyChanged("AlarmState");
                }
            }
            public bool TrapEnable
            {
                get { return _trapenable; }
                set
                {
                    _trapenable = value;
                    OnPropertyChanged("TrapEnable");
                }
            }

            /// <summary>
            /// The trap flag as read from the device (momentary value); TrapEnable is the value to set.
            /// </summary>
            public bool TrapEnableMom
            {
                get { return _trapenablemom; }
                set
                {
                    _trapenablemom = value;
                    OnPropertyChanged("TrapEnableMom");
                }
            }

            public bool TrapSupported
            {
                get { return _trapSupported; }
                set
                {
                    _trapSupported = value;
                    OnPropertyChanged("TrapSupported");
                }
            }
            public bool DryEnable
            {
                get { return _dryenable; }
                set
                {
                    _dryenable = value;
                    OnPropertyChanged("DryEnable");
                }
            }
            /// <summary>
            /// The dry-contact flag as read from the device (momentary value); DryEnable is the value to set.
            /// </summary>
            public bool DryEnableMom
            {
                get { return _dryenablemom; }
                set
                {
                    _dryenablemom = value;
                    OnPropertyChanged("DryEnableMom");
                }
            }
            public bool DrySupported
            {
                get { return _drySupported; }
                set
                {
                    _drySupported = value;
                    OnPropertyChanged("DrySupported");
                }
            }

            public bool IsSupported
            {
                get { return _isSupported; }
                set { _isSupported = value; OnPropertyChanged("IsSupported"); }
            }

            /// <summary>
            /// Display strings are the shown labels and ID strings are identifiers. The dry-contact
            /// defaults differ: "Dry Contact" and "DryContact".
            /// </summary>
            public string TrapDisplay {
                get { return _trapDisplay; }
                set { _trapDisplay = value; OnPropertyChanged("TrapDisplay"); }
            }

            public string DryDisplay {
                get { return _dryDisplay; }
                set { _dryDisplay = value; OnPropertyChanged("DryDisplay"); }
            }

            public string TrapID {
                get { return _trapID; }
                set { _trapID = value; OnPropertyChanged("TrapID"); }
            }

            public string DryID
            {
                get { return _dryID; }
                set { _dryID = value; OnPropertyChanged("DryID"); }
            }
        }

        /// <summary>
        /// An AlarmItem with a second dry contact: SecondDryEnable is the value to set,
        /// SecondDryEnableMom the value read from the device.
        /// </summary>
        public class AlarmItemExtended : AlarmItem
        {
            private bool _seconddryenable = false;
            private bool _seconddryenablemom = false;
            private bool _seconddrySupported;

            public AlarmItemExtended(String name, int index) : base(name, index)
            {
                SecondDrySupported = true;
            }

            public bool SecondDryEnable
            {
                get { return _seconddryenable; }
                set
                {
                    _seconddryenable = value;
                    OnPropertyChanged("SecondDryEnable");
                }
            }
            public bool SecondDryEnableMom
            {
                get { return _seconddryenablemom; }
                set
                {
                    _seconddryenablemom = value;
                    OnPropertyChanged("SecondDryEnableMom");
                }
            }
            public bool SecondDrySupported
            {
                get { return _seconddrySupported; }
                set
                {
                    _seconddrySupported = value;
                    OnPropertyChanged("SecondDrySupported");
                }
            }
        }
    }
}
