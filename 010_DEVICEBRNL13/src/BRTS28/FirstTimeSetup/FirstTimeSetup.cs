/*
 * Bindable model for first-time SNMP setup values: minimum SNMP and trap versions, read and write
 * community strings, and a state text. Each setter stores its value and raises OnPropertyChanged
 * with the property's name, so bound views refresh; it notifies even when the new value equals the
 * old one.
 */
using CommonHelpers;



namespace DEVICE_BRNL13.BRTS28.FirstTimeSetup
{
    public class FirstTimeSetup : NormalNotify
    {

        private int _minsnmpversion;
        private int _mintrapversion;
        private string _readcommunity;
        private string _writecommunity;
        private string _newprivkey;
        private string _newauthkey;
        /// <summary>
        /// Any string is accepted; the class defines no set of states.
        /// </summary>
        private string _setupstate;

        public FirstTimeSetup()
        {

        }
        public int MinSNMPVersion
        {
            get { return _minsnmpversion; }
            set
            {
                _minsnmpversion = value;
                // The string passed must match the property name exactly, or bindings miss the
                // change.
                OnPropertyChanged("MinSNMPVersion");
            }
        }
        public int MinTrapVersion
        {
            get { return _mintrapversion; }
            set
            {
                _mintrapversion = value;
                OnPropertyChanged("MinTrapVersion");
            }
        }

        public string ReadCommunity
        {
            get { return _readcommunity; }
            set
            {
                _readcommunity = value;
                OnPropertyChanged("ReadCommunity");
            }
        }
        public string WriteCommunity
        {
            get { return _writecommunity; }
            set
            {
                _writecommunity = value;
                OnPropertyChanged("WriteCommunity");
            }
        }

        public string SetupState
        {
            get { return _setupstate; }
            set
            {
                _setupstate = value;
                OnPropertyChanged("SetupState");
            }
        }
    }
}
