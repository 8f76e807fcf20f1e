/*
 * Holds the values gathered during first-time device setup as bindable properties: minimum SNMP
 * and trap versions, the read and write community strings, and a setup state text. Each setter
 * stores the value and then raises OnPropertyChanged from NormalNotify with the property's name as
 * a string literal, so renaming a property means updating that string to keep bindings refreshing.
 * Setters raise the notification even when the new value equals the old one.
 */
using CommonHelpers;

namespace DEVICE_BRMF38.BRTS28.FirstTimeSetup
{
    public class FirstTimeSetup : NormalNotify
    {
        #region privates
        private int _minsnmpversion;
        private int _mintrapversion;
        private string _readcommunity;
        private string _writecommunity;
        private string _newprivkey;
        private string _newauthkey;
        private string _setupstate;
        #endregion

        #region constructor
        public FirstTimeSetup()
        {

        }
        #endregion

        #region public members

        public int MinSNMPVersion
        {
            get { return this._minsnmpversion; }
            set { this._minsnmpversion = value; this.OnPropertyChanged("MinSNMPVersion"); }
        }
        public int MinTrapVersion
        {
            get { return this._mintrapversion; }
            set { this._mintrapversion = value; this.OnPropertyChanged("MinTrapVersion"); }
        }
        public string ReadCommunity
        {
            get { return this._readcommunity; }
            set { this._readcommunity = value; this.OnPropertyChanged("ReadCommunity"); }
        }
        public string WriteCommunity
        {
            get { return this._writecommunity; }
            set { this._writecommunity = value; this.OnPropertyChanged("WriteCommunity"); }
        }
        public string SetupState
        {
            get { return this._setupstate; }
            set { this._setupstate = value; this.OnPropertyChanged("SetupState"); }
        }
       
        #endregion
    }
}
