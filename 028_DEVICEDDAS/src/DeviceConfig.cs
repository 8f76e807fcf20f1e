using MelveTro;
using CommonHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using static DEVICE_DDAS.DeviceConfigData;

namespace DEVICE_DDAS
{
#if LOCAL_COPY // built once, in CommonDeviceModules (003)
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
        /// does not parse becomes 0. A null dictionary is ignored.
        /// </summary>
        public void InfoChanged(Dictionary<InfoID, string> DevConfInfo)
        {
            if (DevConfInfo != null)
            {
                if (DevConfInfo.ContainsKey(InfoID.LASTAPPLY)) { LastLoadFile = DevConfInfo[InfoID.LASTAPPLY]; }
                if (DevConfInfo.ContainsKey(InfoID.LASTLOAD)) { SelectedFile = DevConfInfo[InfoID.LASTLOAD]; }
                if (DevConfInfo.ContainsKey(InfoID.LASTSAVE)) { LastSavedFile = DevConfInfo[InfoID.LASTSAVE]; }
                if (DevConfInfo.ContainsKey(InfoID.PROGRESSACT))
                {
                    int actvalue = 0;
                    int.TryParse(DevConfInfo[InfoID.PROGRESSACT], out actvalue);
                    Progress = actvalue;
                }
                if (DevConfInfo.ContainsKey(InfoID.PROGRESSMAX))
                {
                    int maxvalue = 0;
                    int.TryParse(DevConfInfo[InfoID.PROGRESSMAX], out maxvalue);
                    ProgressMax = maxvalue;
                }
            }
        }
    }
#endif

    /// <summary>
    /// Queues save and apply jobs (plus a file-dialog load) and runs them when ExecuteAction is
    /// called. It reports file names and progress through the ParametersChanged callback.
    /// </summary>
    public class DeviceConfigData
    {
        /// <summary>
        /// SendInfo builds a fresh dictionary for every call, so the receiver may keep it.
        /// </summary>
        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);

        private GetDeviceFields _getfields;
        private ParametersChanged _paramchange;
        private List<object> _devicefields;
        private ConcurrentQueue<ManagementAction> _actionlist;
        private List<SNMPChannel.SNMPConfigParameter> _userparameters;
        private List<SNMPChannel.SNMPConfigParameter> _factoryparameters;
        private string _selectedfilename;
        private string _savedfilename;
        private string _appliedfilename;
        private int _progress;
        private int _progressmax;

        public enum ActionID { SAVECONFIGTOFILE, LOADCONFIGFROMFILE, APPLYCONFIGTODEVICE }

        public enum InfoID { LASTSAVE, LASTLOAD, LASTAPPLY, PROGRESSACT, PROGRESSMAX }

        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
        {
            _userparameters = new List<SNMPChannel.SNMPConfigParameter>();
            _factoryparameters = new List<SNMPChannel.SNMPConfigParameter>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _paramchange = paramchange;
            _getfields = getfields;
            _progress = 0;
            _progressmax = 0;
        }

        public ConcurrentQueue<ManagementAction> ActionList
        {
            get { return _actionlist; }
        }

        public List<SNMPChannel.SNMPConfigParameter> UserParameters
        {
            get { return _userparameters; }
        }

        public List<SNMPChannel.SNMPConfigParameter> FactoryParameters
        {
            get { return _factoryparameters; }
        }

        public string SelectedFileName
        {
            get { return _selectedfilename; }
        }
        public string SavedFileName
        {
            get { return _savedfilename; }
        }
        public string AppliedFileName
        {
            get { return _appliedfilename; }
        }

        public int Progress
        {
            get { return _progress; }
        }

        public int ProgressMax
        {
            get { return _progressmax; }
        }

        /// <summary>
        /// parameters[0] is the file path. A file that reads as null leaves the previous user
        /// parameters and selected name in place, and the method still returns true.
        /// </summary>
        private bool ReadSettings(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                var actsettings = CommonHelpers.HelperClass.ReadFromXmlFile<List<SNMPChannel.SNMPConfigParameter>>((string)parameters[0]);
                if (actsettings != null) { _selectedfilename = (string)parameters[0]; _userparameters = actsettings; }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Expects a path, a user flag and an only-config flag. A flag that does not parse as bool
        /// counts as false. With no field getter the file holds an empty list. The saved name and
        /// the notification change only when the write succeeds.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {


            if (parameters != null && parameters.Length > 1)
            {
                var fileName = (string)parameters[0];
                bool isbheuser = false;
                bool onlyconfig = false;
                bool.TryParse(parameters[1].ToString(), out isbheuser);
                bool.TryParse(parameters[2].ToString(), out onlyconfig);

                var actfieldlist = _getfields == null ? null : _getfields(isbheuser, onlyconfig);
                List<SNMPChannel.SNMPConfigParameter> actoidlist = null;
                FillConfig(actfieldlist, out actoidlist, onlyconfig);
                if (actoidlist != null)
                {
                    if (CommonHelpers.HelperClass.WriteToXmlFile<List<SNMPChannel.SNMPConfigParameter>>(fileName,actoidlist))
                    {
                        _savedfilename = fileName;
                        SendInfo();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// parameters[0] is the parameter list and parameters[1] the connection. The sleeps below
        /// block the calling thread for more than a minute.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            // Reads the field back from the device and compares it with the value that was sent.
            // An item that is not ISNMP counts as matched.
            bool Readback(IConnection currentConnection, object fieldInfo)
            {
                var snmpfield = fieldInfo as ISNMP;
                if (snmpfield != null) //check if the uer config has valid values
                {
                    var myconfig = SNMPConfig.GetConfig(currentConnection.GetConnectionParameters());                    
                    snmpfield.GetFieldValue();
                    var readobject = new SNMPChannel.SNMPField(snmpfield.GetOid(), snmpfield.GetFieldType(), myconfig);
                    List<object> readlist;
                    currentConnection.Read(new List<object>() { readobject }, out readlist);
                    return readobject.FieldValue.Equals(snmpfield.GetFieldValue());
                }
                return true;
            }
            if (parameters != null && parameters.Length > 1)
            {
                var userlist = parameters[0] as List<SNMPChannel.SNMPConfigParameter>;
                var connection = parameters[1] as IConnection;
                if (userlist != null && connection != null)
                {
                    System.Collections.Generic.List<object> myconfigfields = new List<object>();                    
                    List<object> onlysetcfgs = new List<object>();
                    // Only entries marked as set and holding a non-empty value are sent. The rest
                    // of the file is ignored.
                    onlysetcfgs.AddRange(userlist.Where(item => item.IsSetField && !string.IsNullOrEmpty(item.FieldValue)));
                    myconfigfields = onlysetcfgs;
                    if (myconfigfields.Count > 0)
                    {
                        // Each item counts twice, once when sent and once when verified.
                        _progressmax = myconfigfields.Count * 2;
                        _progress = 0;                        
                        // The send phase sleeps about 160000 / (2 × count) ms per item, so roughly
                        // 80 s in total whatever the count. For example, 8 items give a max of 16
                        // and 10000 ms per send.
                        var calctime = (160000) / _progressmax;
                        foreach (var item in myconfigfields)
                        {
                            connection.Send(new List<object>() { item });
                            _progress++;
                            SendInfo();
                            System.Threading.Thread.Sleep(calctime);
                        }
                        foreach (var item in myconfigfields)
                        {
                            // Resends until the readback matches, at most 10 more times, with 25
                            // ms before and after each resend. Progress advances whether or not
                            // the value matched.
                            var maxretries = 10;
                            var retries =0;
                            while (!Readback(connection, item) && retries < maxretries)
                            {
                                retries++;
                                System.Threading.Thread.Sleep(25);
                                connection.Send(new List<object>() { item });
                                System.Threading.Thread.Sleep(25);
                            }
                            _progress++;
                            SendInfo();
                            System.Threading.Thread.Sleep(1);
                        }
                        _appliedfilename = _selectedfilename;
                        _progress = ProgressMax;
                        SendInfo();
                        // Holds the full bar for 2 s, then resets to 0 of 1, so the bar shows
                        // empty without a zero maximum.
                        System.Threading.Thread.Sleep(2000);
                        _progress = 0;
                        _progressmax = 1;
                        SendInfo();
                        return true;
                    }
                    else
                    {
                        // The list held no set entry with a value.
                        _appliedfilename = "Not a Config File";
                        return false;
                    }
                }
            }
            // Reached when fewer than two parameters arrive or either one has the wrong type.
            _appliedfilename = "Upload Error";
            return false;
        }

        /// <summary>
        /// The field described as SAVEINI is always stored with value "1" and true as the last
        /// argument, whatever its current value. Non-ISNMP fields are skipped. A null list gives an
        /// empty, non-null result, so this always returns true.
        /// </summary>
        private bool FillConfig(List<object> fields, out List<SNMPChannel.SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPChannel.SNMPConfigParameter>();
            actlist.Clear();
            if (fields != null)
            {
                foreach (var field in fields)
                {
                    var actsnmpfield = field as ISNMP;
                    if (actsnmpfield != null)
                    {                   
                        actlist.Add(new SNMPChannel.SNMPConfigParameter(actsnmpfield.GetOid(), 
                            actsnmpfield.GetFieldDescription() == "SAVEINI" ? "1" : actsnmpfield.GetFieldValue(), 
                            actsnmpfield.GetFieldType(), actsnmpfield.GetFieldDescription(),isconfig,
                            actsnmpfield.GetFieldDescription() == "SAVEINI" ? true: false));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The path is relative to the current working directory. The file is only written when the
        /// queued action runs, and only configuration fields go in.
        /// </summary>
        internal bool SaveConfigFile(string fileName)
        {
            var fullpath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
            var isbheuser = true;
            var onlyconfig = true;
            Addaction(ActionID.SAVECONFIGTOFILE, fullpath, isbheuser, onlyconfig);

            return true;
        }

        /// <summary>
        /// Same as SaveConfigFile but with onlyconfig false, so every field the getter returns is
        /// written.
        /// </summary>
        internal bool SaveReportFile(string fileName)
        {
            var fullpath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
            var isbheuser = true;
            var onlyconfig = false;
            Addaction(ActionID.SAVECONFIGTOFILE, fullpath, isbheuser, onlyconfig);

            return true;
        }

        /// <summary>
        /// parameters[0] and parameters[1] become the user and only-config flags, and parameters[2]
        /// is the suggested file name. Choosing a file only queues the save.
        /// </summary>
        public bool SaveFile(params object[] parameters)
        {
            var result = false;
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();


            saveFileDialog.Filter = "XML|*.xml";
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.FileName = parameters[2]?.ToString() != "" ? parameters[2]?.ToString() : "";

            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    Addaction(ActionID.SAVECONFIGTOFILE, saveFileDialog.FileName, parameters[0], parameters[1]);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the chosen file at once rather than queuing it. A read error shows a message box
        /// and returns false.
        /// </summary>
        public bool OpenFile(params object[] parameters)
        {
            var result = false;
            var saveFileDialog = new Microsoft.Win32.OpenFileDialog();
            saveFileDialog.Filter = "XML|*.xml";
            saveFileDialog.CheckFileExists = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.Multiselect = false;
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    result = ReadSettings(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Action parameters are read by index, so SAVECONFIGTOFILE needs three and
        /// APPLYCONFIGTODEVICE two, and fewer throws. LOADCONFIGFROMFILE ignores them and opens the
        /// file dialog when it runs.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, (config, p) => OpenFile(p), null));
                        return true;
                    }
                    break;

                case ActionID.SAVECONFIGTOFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, (config, p) => SaveSettings(p), null, actionparameters[0],actionparameters[1],actionparameters[2]));
                        return true;
                    }
                    break;


                case ActionID.APPLYCONFIGTODEVICE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, (config, p) => ApplyConfig(p), null, actionparameters[0],actionparameters[1]));
                        return true;
                    }
                    break;

            }
            return false;
        }

        /// <summary>
        /// Runs at most 10 queued actions per call, and the rest wait for the next call. Each
        /// action is followed by a notification and a 10 ms pause.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                for (int ix = 0; _actionlist.Count > 0 && ix < 10; ix++)
                {
                    ManagementAction actionitem = null;
                    if (_actionlist.TryDequeue(out actionitem))
                    {
                        if (actionitem != null)
                        {
                            actionitem.ExecuteAction();
                            SendInfo();
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Always sends all five keys, so any file name not yet set goes out as null.
        /// </summary>
        private void SendInfo()
        {
            if (_paramchange != null)
            {
                Dictionary<InfoID, string> myinfodict = new Dictionary<InfoID, string>();
                myinfodict.Add(InfoID.LASTSAVE, _savedfilename);
                myinfodict.Add(InfoID.LASTLOAD, _selectedfilename);
                myinfodict.Add(InfoID.LASTAPPLY, _appliedfilename);
                myinfodict.Add(InfoID.PROGRESSACT, _progress.ToString());
                myinfodict.Add(InfoID.PROGRESSMAX, _progressmax.ToString());
                _paramchange(myinfodict);
            }
        }
    }
}
