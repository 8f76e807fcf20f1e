/*
 * Holds one alarm row: a fixed index, a name, a state value and separate enable and supported
 * flags for trap and dry. Every setter raises a property-change notification through NormalNotify,
 * so bound views refresh.
 */
using CommonHelpers;

namespace DEVICE_BRTL44
{
    public class AlarmItem : NormalNotify
    {
        /// <summary>
        /// Has no setter, so only the constructors assign it.
        /// </summary>
        private int _alarmindex;
        private string _alarmname;
        private int _alarmstate;
        private bool _trapenable;
        private bool _trapSupported;
        private bool _dryenable;
        private bool _drySupported;
        private bool _isSupported;
        private CommandField _controlvisible;
        private string _link = string.Empty;

        /// <summary>
        /// Leaves the index at 0, the name null and every flag false, including IsSupported.
        /// </summary>
        public AlarmItem()
        {

        }


        /// <summary>
        /// Sets the three supported flags through their properties, so each raises a notification.
        /// TrapEnable and DryEnable stay false.
        /// </summary>
        public AlarmItem(string name, int index)
        {
            _alarmname = name;
            _alarmindex = index;
            IsSupported = true;
            TrapSupported = true;
            DrySupported = true;
        }

        /// <summary>
        /// The chained constructor runs first and sets IsSupported to true, then this line
        /// overwrites it. That raises two notifications for the same property.
        /// </summary>
        public AlarmItem(string name, int index, bool isSupported) : this (name, index)
        {
            IsSupported = isSupported;
        }
        public int AlarmIndex
        {
            get { return _alarmindex; }
        }

        /// <summary>
        /// These setters do not compare the old and new values, so assigning the same value still
        /// notifies.
        /// </summary>
        public string AlarmName { get { return _alarmname; } set { _alarmname = value; OnPropertyChanged("AlarmName"); } }
        public int AlarmState { get { return _alarmstate; } set { _alarmstate = value; OnPropertyChanged("AlarmState"); } }
        public bool TrapEnable { get { return _trapenable; } set { _trapenable = value; OnPropertyChanged("TrapEnable"); } }
        public bool TrapSupported { get { return _trapSupported; } set { _trapSupported = value; OnPropertyChanged("TrapSupported"); } }
        public bool DryEnable { get { return _dryenable; } set { _dryenable = value; OnPropertyChanged("DryEnable"); } }
        public bool DrySupported { get { return _drySupported; } set { _drySupported = value; OnPropertyChanged("DrySupported"); } }

        public bool IsSupported { get { return _isSupported; } set { _isSupported = value; OnPropertyChanged(nameof(IsSupported)); } }

        /// <summary>
        /// Whether the report document shows the row ("1") or hides it ("0"), made when the
        /// document first asks, and the link module the row belongs to (none set here).
        /// </summary>
        public CommandField ControlVisible { get { return _controlvisible ?? (_controlvisible = new CommandField(new CommandFieldConfig().SetDisplayName("Visible"), null, "1")); } }
        public string Link { get { return _link; } set { _link = value; OnPropertyChanged(nameof(Link)); } }
    }
}
