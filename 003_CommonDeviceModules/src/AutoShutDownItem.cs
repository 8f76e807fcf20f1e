using CommonHelpers;

namespace CommonDeviceModules
{
    /// <summary>
    /// One row of an auto shutdown mask: the bit it sits on (MaskIndex), the flag being edited,
    /// the flags read from the device's current, initial and factory masks, and its alarm state.
    /// </summary>
    public class AutoShutDownItem : NormalNotify
    {
        private string _maskname;
        private int _maskindex;
        private bool _maskenabled;
        private bool _maskenabledmom;
        private bool _maskenabledini;
        private bool _maskenabledfactory;
        private int _alarmstate;
        private int _displayindex;

        public AutoShutDownItem(string name, int maskIndex)
        {
            _maskname = name;
            _maskindex = maskIndex;
        }

        public int MaskIndex { get { return _maskindex; } }

        public string MaskName { get { return _maskname; } set { _maskname = value; OnPropertyChanged("MaskName"); } }
        public bool MaskEnabled { get { return _maskenabled; } set { _maskenabled = value; OnPropertyChanged("MaskEnabled"); } }
        public bool MaskEnabledMom { get { return _maskenabledmom; } set { _maskenabledmom = value; OnPropertyChanged("MaskEnabledMom"); } }
        public bool MaskEnabledIni { get { return _maskenabledini; } set { _maskenabledini = value; OnPropertyChanged("MaskEnabledIni"); } }
        public bool MaskEnabledFactory { get { return _maskenabledfactory; } set { _maskenabledfactory = value; OnPropertyChanged("MaskEnabledFactory"); } }
        public int AlarmState { get { return _alarmstate; } set { _alarmstate = value; OnPropertyChanged("AlarmState"); } }
        public int DisplayIndex { get { return _displayindex; } set { _displayindex = value; OnPropertyChanged("DisplayIndex"); } }
    }
}
