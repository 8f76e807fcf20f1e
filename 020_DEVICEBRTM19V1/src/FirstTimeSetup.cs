/*
 * Holds first-time SNMP setup values for binding: each public property setter stores the value and
 * raises OnPropertyChanged with that property's name.
 */
using CommonHelpers;

namespace DEVICE_BRTM19V1
{
    public class FirstTimeSetup : NormalNotify
    {
        int _minsnmpversion;
        int _mintrapversion;       
        string _readcommunity;
        string _writecommunity;     
        string _newprivkey;
        string _newauthkey;      
        string _setupstate;

        public FirstTimeSetup()
        {            
        }

        /// <summary>
        /// The change notification fires on every assignment, even when the new value equals the
        /// old one.
        /// </summary>
        public int MinSNMPVersion { get { return _minsnmpversion; } set { _minsnmpversion = value; OnPropertyChanged("MinSNMPVersion"); } }
        public int MinTrapVersion { get { return _mintrapversion; } set { _mintrapversion = value; OnPropertyChanged("MinTrapVersion"); } }        
        public string ReadCommunity { get { return _readcommunity; } set { _readcommunity = value; OnPropertyChanged("ReadCommunity"); } }
        public string WriteCommunity { get { return _writecommunity; } set { _writecommunity = value; OnPropertyChanged("WriteCommunity"); } }        
        public string SetupState { get { return _setupstate; } set { _setupstate = value; OnPropertyChanged("SetupState"); } }
    }
}
