/*
 * Holds first-time setup values: the minimum SNMP and trap versions, the read and write community
 * strings, and a setup state. Each exposed property raises a change notification through
 * NormalNotify whenever it is set, even when the new value equals the old one.
 */
using CommonHelpers;

namespace DEVICE_BRMF47
{
    public class FirstTimeSetup: NormalNotify
    {
        private int _minsnmpversion;
        private int _mintrapversion;
        private string _readcommunity;
        private string _writecommunity;
        private string? _newprivkey;
        private string? _newauthkey;
        private string _setupstate;

        public FirstTimeSetup()
        {

        }

        public int MinSNMPVersion { get { return _minsnmpversion; } set { _minsnmpversion = value; OnPropertyChanged(nameof(MinSNMPVersion)); } }
        public int MinTrapVersion { get { return _mintrapversion; } set { _mintrapversion = value; OnPropertyChanged(nameof(MinTrapVersion)); } }
        public string ReadCommunity
        {
            get { return _readcommunity; }
            set
            {
                _readcommunity = value;
                OnPropertyChanged(nameof(ReadCommunity));
            }
        }
        public string WriteCommunity
        {
            get { return _writecommunity; }
            set
            {
                _writecommunity = value;
                OnPropertyChanged(nameof(WriteCommunity));
            }
        }
        public string SetupState
        {
            get { return _setupstate; }
            set
            {
                _setupstate = value;
                OnPropertyChanged(nameof(SetupState));
            }
        }
    }
}
