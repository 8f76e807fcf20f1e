using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonDeviceModules
{
    /// <summary>
    /// Display side of configuration handling. InfoChanged takes the same InfoID dictionary that
    /// DeviceConfigData builds in SendInfo.
    /// </summary>
    public class DevConfigDisplay : NormalNotify
    {
        private string _selectedfile;
        private string _lastsavedfile;
        private string _lastloadfile;
        private int _progress;
        private int _progressmax;

        public DevConfigDisplay()
        {
            _selectedfile = "N/A";
            _lastloadfile = "N/A";
            _lastsavedfile = "N/A";
        }

        public string SelectedFile { get { return _selectedfile; } set { _selectedfile = value; OnPropertyChanged("SelectedFile"); } }

        public string LastSavedFile { get { return _lastsavedfile; } set { _lastsavedfile = value; OnPropertyChanged("LastSavedFile"); } }

        public string LastLoadFile { get { return _lastloadfile; } set { _lastloadfile = value; OnPropertyChanged("LastLoadFile"); } }


        public int Progress { get { return _progress; } set { _progress = value; OnPropertyChanged("Progress"); } }
        public int ProgressMax { get { return _progressmax; } set { _progressmax = value; OnPropertyChanged("ProgressMax"); } }

        /// <summary>
        /// Key and property names differ: LASTAPPLY fills LastLoadFile and LASTLOAD fills
        /// SelectedFile. Missing keys leave their property unchanged, and a progress value that
        /// does not parse becomes 0. A null dictionary is ignored. Each device has its own InfoID
        /// enum, so entries are matched by the name of their key.
        /// </summary>
        public void InfoChanged<T>(Dictionary<T, string> DevConfInfoByID) where T : Enum
        {
            if (DevConfInfoByID != null)
            {
                Dictionary<string, string> DevConfInfo = DevConfInfoByID.ToDictionary(x => x.Key.ToString(), x => x.Value);
                if (DevConfInfo.ContainsKey("LASTAPPLY")) { LastLoadFile = DevConfInfo["LASTAPPLY"]; }
                if (DevConfInfo.ContainsKey("LASTLOAD")) { SelectedFile = DevConfInfo["LASTLOAD"]; }
                if (DevConfInfo.ContainsKey("LASTSAVE")) { LastSavedFile = DevConfInfo["LASTSAVE"]; }
                if (DevConfInfo.ContainsKey("PROGRESSACT"))
                {
                    int actvalue = 0;
                    int.TryParse(DevConfInfo["PROGRESSACT"], out actvalue);
                    Progress = actvalue;
                }
                if (DevConfInfo.ContainsKey("PROGRESSMAX"))
                {
                    int maxvalue = 0;
                    int.TryParse(DevConfInfo["PROGRESSMAX"], out maxvalue);
                    ProgressMax = maxvalue;
                }
            }
        }
    }
}
