/*
 * Holds first-time setup values for the device: minimum SNMP and trap versions, read and write
 * community strings, and a setup state text. Each public setter stores its value and then raises a
 * property-changed notification under the property's name, so bound views refresh.
 */
using MelveTro;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows;
using System.Runtime.CompilerServices;


namespace DEVICE_BRVF12
{
    public class FirstTimeSetup : NormalNotify
    {
        public FirstTimeSetup()
        {

        }

        int _minsnmpversion;
        /// <summary>
        /// The setter raises the notification even when the new value equals the old one.
        /// </summary>
        public int MinSNMPVersion
        {
            get
            {
                return _minsnmpversion;
            }
            set
            {
                _minsnmpversion = value;
                // The name passed here must match the property name exactly, or bindings will not
                // refresh. The same applies to every setter below.
                this.OnPropertyChanged("MinSNMPVersion");
            }
        }
        int _mintrapversion;
        public int MinTrapVersion
        {
            get
            {
                return _mintrapversion;
            }
            set
            {
                _mintrapversion = value;
                this.OnPropertyChanged("MinTrapVersion");
            }
        }
        string _readcommunity;
        public string ReadCommunity
        {
            get
            {
                return _readcommunity;
            }
            set
            {
                _readcommunity = value;
                this.OnPropertyChanged("ReadCommunity");
            }
        }
        string _writecommunity;
        public string WriteCommunity
        {
            get
            {
                return _writecommunity;
            }
            set
            {
                _writecommunity = value;
                this.OnPropertyChanged("WriteCommunity");
            }
        }
        string _newprivkey;
        string _newauthkey;
        string _setupstate;
        /// <summary>
        /// Like the other setters, this notifies on every assignment, whether or not the value
        /// changed.
        /// </summary>
        public string SetupState
        {
            get { return _setupstate; }
            set
            {
                _setupstate = value;
                this.OnPropertyChanged("SetupState");
            }
        }
    }
}
