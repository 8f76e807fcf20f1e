/*
 * Holds the values for a first-time device setup as bindable properties: two minimum version
 * numbers, the read and write community strings and a setup state text. Each setter first stores
 * the value and then calls OnPropertyChanged with the property's name, so bound views read the new
 * value when they refresh.
 */
using EllaNix;
using CommonHelpers;
using System;
using System.Windows;

namespace DEVICE_BRTS31.BRTS31.FirstTimeSetup
{
    public class FirstTimeSetup : NormalNotify
    {
        public FirstTimeSetup() { }

        private Int32 _minsnmpversion;
        public Int32 MinSNMPVersion
        {
            get { return _minsnmpversion; }
            set
            {
                _minsnmpversion = value;
                // The string passed must match the property name exactly, or bindings listening
                // for that name will not update. The same holds for every setter below.
                OnPropertyChanged("MinSNMPVersion");
            }
        }


        private Int32 _mintrapversion;
        public Int32 MinTrapVersion
        {
            get { return _mintrapversion; }
            set
            {
                _mintrapversion = value;
                OnPropertyChanged("MinTrapVersion");
            }
        }


        String _readcommunity;
        public String ReadCommunity
        {
            get { return _readcommunity; }
            set { _readcommunity = value; OnPropertyChanged("ReadCommunity"); }
        }

        String _writecommunity;
        public String WriteCommunity
        {
            get { return _writecommunity; }
            set { _writecommunity = value; OnPropertyChanged("WriteCommunity"); }
        }

        private string _newprivkey;
        private string _newauthkey;
        String _setupstate;
        public String SetupState
        {
            get { return _setupstate; }
            set { _setupstate = value; OnPropertyChanged("SetupState"); }
        }
    }
}
