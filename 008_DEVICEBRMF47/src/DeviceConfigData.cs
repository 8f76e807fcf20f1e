/*
 * Manages device configuration files and their upload to the device. Requests are queued as
 * ManagementAction entries and run later on the calling thread, up to ten per ExecuteAction call.
 * Saving pulls the current fields through the GetDeviceFields callback, turns them into
 * SNMPConfigParameter records and writes them as XML; opening reads such a list back into
 * UserParameters. Applying sends each parameter marked as a set field over an IConnection and
 * reads it back until the device reports the sent value. After each step, the file names and
 * progress counters are pushed to the ParametersChanged callback if one was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using System.Collections.Concurrent;
using System.Windows;
using EllaNix;

namespace DEVICE_BRMF47
{
    public class DeviceConfigData
    {
        #region privates

        /// <summary>
        /// Optional listener for status updates; when it is null, SendInfo does nothing.
        /// </summary>
        private ParametersChanged _paramchange;

        /// <summary>
        /// Optional source of the fields to save; when it is null, saving writes an empty list.
        /// </summary>
        private GetDeviceFields _getfields;
        private List<object> _devicefields;
        /// <summary>
        /// FIFO of pending actions, filled by Addaction and drained by ExecuteAction; the
        /// concurrent queue lets these two run on different threads.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist;

        private List<SNMPConfigParameter> _userparameters = new List<SNMPConfigParameter>();
        private List<SNMPConfigParameter> _factoryparameters = new List<SNMPConfigParameter>();
        private string _selectedfilename;
        private string _savedfilename;
        private string _appliedfilename;
        /// <summary>
        /// Current and maximum progress of an apply run; between runs they rest at 0 and 1.
        /// </summary>
        private int _progress;
        private int _progressmax;
        #endregion

        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields=null)
        {
            this._actionlist = new ConcurrentQueue<ManagementAction>();
            _paramchange = paramchange;
            _getfields = getfields;
            _progress = 0;
            _progressmax = 1;
        }

        #region properties
        public ConcurrentQueue<ManagementAction> ActionList { get { return _actionlist; } }
        public List<SNMPConfigParameter> UserParameters
        {
            get { return this._userparameters; }
        }
        public List<SNMPConfigParameter> FactoryParameters
        {
            get { return this._factoryparameters; }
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
        
        #endregion

        #region private members
        private bool ReadSettings(params object[] parameters)
        {
            bool result = false;
            if (parameters != null && parameters.Length>0)
            {
                // The first parameter is the file path; if the read yields null, UserParameters
                // and the selected file name stay unchanged, yet the method still returns true.
                List<SNMPConfigParameter> list = HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>((string)parameters[0]);
                if (list != null)
                {
                    _selectedfilename = (string)parameters[0];
                    this._userparameters = list;
                }
                result = true;
            }
            return result;
        }


        private bool SaveSettings(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                // Parameters are the file name followed by two flags parsed from their text; any
                // text other than true or false, in any letter case, leaves a flag false.
                string strFilename = (string)parameters[0];
                bool isCurrent = false;
                bool isExtended = false;
                bool.TryParse(parameters[1].ToString(), out isCurrent);
                bool.TryParse(parameters[2].ToString(), out isExtended);
                // The two flags go to the callback as its bheuser and onlyconfig arguments, in
                // that order.
                List<object> devicefieldlist = _getfields != null ? this._getfields(isCurrent, isExtended) : null;
                List<SNMPConfigParameter> configlist;
                // FillConfig always supplies a list, so a missing callback still writes an empty
                // XML list.
                FillConfig(devicefieldlist, out configlist, isExtended);
                if (configlist != null && HelperClass.WriteToXmlFile<List<SNMPConfigParameter>>(strFilename, configlist,false))
                {
                    // The saved name is recorded and broadcast only after the write reports
                    // success, but the method returns true either way.
                    _savedfilename = strFilename;
                    SendInfo();
                }

            }
            return true;
        }

        /// <summary>
        /// Expects the parameter list at index 0 and the connection at index 1. It returns true
        /// after every set field was sent and confirmed. It returns false with LASTAPPLY "Not a
        /// Config File" when no entry is marked as a set field, and false with "Upload Error" when
        /// arguments are missing or any field is not confirmed.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            // Confirms one sent object by polling the device: it waits 100 ms, then reads the
            // object back every 100 ms until the readback value equals the sent value. Save
            // Factory and SAVEINI triggers are not polled and count as confirmed at once. At most
            // 25 reads are compared; the 26th read returns false without a comparison.
            bool ReadBack(IConnection connection, List<object> readbackList)
            {
                System.Threading.Thread.Sleep(100);
                string sendvalue = (readbackList[0] as ISNMP).GetFieldValue();
                string readbackname = (readbackList[0] as ISNMP).GetFieldDescription();
                bool flag = true;
                int count=0;
                flag &= !readbackname.Equals("Save Factory");
                flag &= !readbackname.Equals("SAVEINI");
                while(flag)
                {
                    List<object> readbackSnmp;
                    connection.Read(readbackList,out readbackSnmp);
                    string readbackvalue = (readbackList[0] as SNMPConfigParameter).FieldReadbackValue;
                    count++;
                    if (count>25)
                    {
                        return false;
                    }
                    flag = sendvalue!=readbackvalue;
                    if (flag)
                        System.Threading.Thread.Sleep(100);
                }
                return true;
            }
            if (parameters != null && parameters.Length>1)
            {
                List<SNMPConfigParameter> configlist = parameters[0] as List<SNMPConfigParameter>;
                IConnection connection = parameters[1] as IConnection;
                if (configlist != null && connection != null)
                {
                    List<object> actionlist = new List<object>();
                    // Only entries flagged IsSetField are uploaded, in list order.
                    actionlist.AddRange(configlist.Where(item => item.IsSetField));

                    if (actionlist.Count>0)
                    {
                        _progressmax = actionlist.Count;
                        _progress = 0;
                        bool overallResult = true;
                        foreach (var snmpobj in actionlist)
                        {
                            // A failed first send skips readback entirely and marks this item, and
                            // therefore the run, as failed.
                            bool result = connection.Send(new List<object>() { snmpobj}, null);
                            if (result)
                            {
                                bool readbackResult = false;
                                int count=0;
                                // Up to five readback checks, with a resend and a 50 ms pause
                                // after each failure, then one last check without a resend: at
                                // worst six sends and six checks per item.
                                while (!readbackResult && count<5)
                                {
                                    count++;
                                    readbackResult = ReadBack(connection, new List<object>() { snmpobj });
                                    if (!readbackResult)
                                    {
                                        connection.Send(new List<object>() { snmpobj }, null);
                                        System.Threading.Thread.Sleep(50);
                                    }
                                }
                                if (!readbackResult)
                                {
                                    readbackResult = ReadBack(connection, new List<object>() { snmpobj });
                                }

                                result &= readbackResult;
                            }
                            // One failure makes the whole run fail but does not stop the remaining
                            // items from being sent.
                            overallResult &= result;
                            // Progress advances once per item, so with 4 set fields listeners see
                            // 1/4, 2/4, 3/4 and 4/4.
                            _progress++;
                            SendInfo();
                            System.Threading.Thread.Sleep(10);
                        }
                        if (overallResult)
                        {
                            // On success the applied name becomes the last loaded file, and
                            // progress shows as full for 2 seconds on the calling thread before it
                            // resets to 0 of 1.
                            _appliedfilename = _selectedfilename;
                            _progress = ProgressMax;
                            SendInfo();
                            System.Threading.Thread.Sleep(2000);
                            _progress = 0;
                            _progressmax = 1;
                            SendInfo();
                            return true;
                        }
                    }
                    else
                    {
                        _appliedfilename = "Not a Config File";
                        return false;
                    }
                }

            }
            // Also reached when any item failed, because the success branch is the only place that
            // returns true.
            _appliedfilename = "Upload Error";
            return false;
        }

        private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist,bool isconfig=false)
        {
            // Always a fresh list, so callers get a non-null result even when fields is null.
            actlist = new List<SNMPConfigParameter>();
            actlist.Clear();
            if (fields != null)
            {
                // The foreach casts each element to ISNMP, so a non-null element of another type
                // throws InvalidCastException; null elements pass the cast and are skipped.
                foreach (ISNMP snmp in fields)
                {
                    if (snmp != null)
                    {
                        // ALC Level values pass through TruncConverter. Save Factory, matched by
                        // substring, and SAVEINI, matched exactly, are stored with value 1 and the
                        // final flag set. Every other field keeps its current value with that flag
                        // clear.
                        if (snmp.GetFieldDescription().Contains("ALC Level"))
                            actlist.Add(new SNMPConfigParameter(snmp.GetOid(),  BRMF47Parameters.TruncConverter(snmp.GetFieldValue()), snmp.GetFieldType(), snmp.GetFieldDescription(),isconfig));
                        else if (snmp.GetFieldDescription().Contains("Save Factory"))
                            actlist.Add(new SNMPConfigParameter(snmp.GetOid(), "1", snmp.GetFieldType(), snmp.GetFieldDescription(), isconfig,true));
                        else 
                            actlist.Add(new SNMPConfigParameter(snmp.GetOid(), (snmp.GetFieldDescription() == "SAVEINI" ? "1" : snmp.GetFieldValue()), snmp.GetFieldType(), snmp.GetFieldDescription(), isconfig, (snmp.GetFieldDescription() == "SAVEINI") ));
                    }
                }
            }
            return true;
        }
        #endregion

        #region public memebers
        public bool SaveFile(params object[] parameters)
        {
            bool result = false;
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "XML|*.xml";
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    // Only queues the save; the file is written when ExecuteAction later runs
                    // SaveSettings with the chosen name and the caller's two flags.
                    this.Addaction(ActionID.SAVECONFIGTOFILE, saveFileDialog.FileName, parameters[0], parameters[1]);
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
        /// Suggests a dated default name and puts any label the user types in front of it. With
        /// defaultFileName Unit and a true flag in parameters[1], the suggestion is
        /// Unit_config_&lt;yyyy_MM_dd&gt;.xml, and typing site3 saves the file as
        /// site3_Unit_config_&lt;yyyy_MM_dd&gt;.xml.
        /// </summary>
        public bool SaveFile(string defaultFileName, out Dictionary<CommandParameterID, object> paramDictionary, params object[] parameters)
        {
            paramDictionary = new Dictionary<CommandParameterID, object>();
            string directoryName = string.Empty;
            string userInputFileName = string.Empty;
            bool result = false;
            bool.TryParse((parameters == null ?null : parameters[1]).ToString(), out bool isConfig);
            string finalFileName = $"{defaultFileName}_{(isConfig ? "config" : "report")}_{System.DateTime.Now.ToString("yyyy_MM_dd")}.xml";
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = finalFileName;
            saveFileDialog.Filter = "XML|*.xml";
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() == true)
            {
                directoryName = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                userInputFileName = System.IO.Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                // Keeping the suggested name unchanged counts as no label, so the default name is
                // not doubled.
                userInputFileName = $"{userInputFileName}.xml" == finalFileName ? string.Empty : userInputFileName;
                try
                {
                    string saveFileName = string.IsNullOrEmpty(userInputFileName) ? finalFileName : $"{userInputFileName}_{finalFileName}";
                    saveFileName = System.IO.Path.Combine(directoryName, saveFileName);
                    this.Addaction(ActionID.SAVECONFIGTOFILE, saveFileName, parameters[0], parameters[1]);
                    result = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    result = false;
                }
            }

            // Both entries are always added and hold empty strings when the dialog is cancelled.
            paramDictionary.Add(CommandParameterID.Directory, directoryName);
            paramDictionary.Add(CommandParameterID.FileLabel, userInputFileName);
            return result;
        }
        public bool OpenFile(params object[] parameters)
        {
            bool result = false;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "XML|*.xml";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    // Unlike saving, loading runs at once instead of going through the queue; read
                    // errors are shown in a message box, and the method returns false.
                    result = this.ReadSettings(openFileDialog.FileName);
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
        /// Returns true when the action was queued and false for an unknown action.
        /// SAVECONFIGTOFILE needs three action parameters (file name and two flags), and
        /// APPLYCONFIGTODEVICE needs two (parameter list and connection); fewer throw
        /// IndexOutOfRangeException. LOADCONFIGFROMFILE takes none and opens a file dialog when it
        /// runs.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            bool result = false;

            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (this._actionlist != null)
                    {
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, this.OpenFile));
                        result = true;
                    }
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (this._actionlist != null)
                    {
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, this.SaveSettings,new object[] { actionparameters[0], actionparameters[1], actionparameters[2] }));
                        result = true;
                    }
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (this._actionlist != null)
                    {
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, this.ApplyConfig, new object[] { actionparameters[0],actionparameters[1] }));
                        result = true;
                    }
                    break;
                default:
                    break;
            }
            
            return result;
        }

        public bool ExecuteAction()
        {
            if (this._actionlist != null)
            {
                // Runs at most ten actions per call, and the rest stay queued for the next call;
                // actions run synchronously, so an apply with its sleeps blocks the caller until
                // it finishes.
                for (int count = 0; _actionlist.Count > 0 & count < 10; count++)
                {
                    ManagementAction action=null;
                    if (this._actionlist.TryDequeue(out action))
                    {
                        if (action != null)
                        {
                            action.ExecuteAction();
                            // Listeners get a status update after every action, besides any
                            // updates sent inside it.
                            SendInfo();
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }

            }
            return true;
        }
        #endregion
        private void SendInfo()
        {
            if (this._paramchange!=null)
            {
                // Values are sent as text, and file names that were never set arrive as null.
                Dictionary<InfoID, string> argsDict = new Dictionary<InfoID, string>();
                argsDict.Add(InfoID.LASTSAVE, this._savedfilename);
                argsDict.Add(InfoID.LASTLOAD, this._selectedfilename);
                argsDict.Add(InfoID.LASTAPPLY, this._appliedfilename);
                argsDict.Add(InfoID.PROGRESSACT, this._progress.ToString());
                argsDict.Add(InfoID.PROGRESSMAX, this._progressmax.ToString());
                this._paramchange(argsDict);
            }
        }
        #region Helper Types
        public enum InfoID
        {
            LASTSAVE,
            LASTLOAD,
            LASTAPPLY,
            PROGRESSACT,
            PROGRESSMAX,
        }
        /// <summary>
        /// Values are cast to int when wrapped in a ManagementAction, so the declared order fixes
        /// the numeric IDs at 0, 1 and 2.
        /// </summary>
        public enum ActionID
        {
            SAVECONFIGTOFILE,
            LOADCONFIGFROMFILE,
            APPLYCONFIGTODEVICE,
        }
        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);

        /// <summary>
        /// Called by SaveSettings with the current and extended flags; the returned elements must
        /// implement ISNMP for FillConfig.
        /// </summary>
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);
        #endregion
        
    }
}
