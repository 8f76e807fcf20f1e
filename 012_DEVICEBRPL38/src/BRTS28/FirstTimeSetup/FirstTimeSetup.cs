/*
 * Holds the first-time setup values for one device window: minimum SNMP and trap versions, read
 * and write community strings and a setup state text. Each setter raises OnPropertyChanged so
 * bound views refresh.
 */
using MelveTro;
using CommonHelpers;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_BRPL38.BRTS28.FirstTimeSetup
{
    /// <summary>
    /// FirstTimeSetupクラス
    /// DeviceWindowsごとのFirstTimeSetupをサポートするクラス
    /// </summary>
    public class FirstTimeSetup : NormalNotify
    {
        private int _minsnmpversion;
        private int _mintrapversion;
        private string _readcommunity;
        private string _writecommunity;
        private string _newprivkey;
        private string _newauthkey;
        private string _setupstate;

        /// <summary>
        /// FirstTimeSetupクラスのコンストラクタ
        /// </summary>
        public FirstTimeSetup()
        { 
        }

        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, or bindings
        /// will not see the change.
        /// </summary>
        public int MinSNMPVersion { get => _minsnmpversion; set { _minsnmpversion = value; OnPropertyChanged("MinSNMPVersion"); } }
        public int MinTrapVersion { get => _mintrapversion; set { _mintrapversion = value; OnPropertyChanged("MinTrapVersion"); } }
        public string ReadCommunity { get => _readcommunity; set { _readcommunity = value; OnPropertyChanged("ReadCommunity"); } }
        public string WriteCommunity { get => _writecommunity; set { _writecommunity = value; OnPropertyChanged("WriteCommunity"); } }
        public string SetupState { get => _setupstate; set { _setupstate = value; OnPropertyChanged("SetupState"); } }
    }
}
