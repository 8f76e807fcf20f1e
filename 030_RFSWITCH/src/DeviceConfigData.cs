/*
 * Keeps a set of device configuration parameters and a queue of pending management actions: save
 * the device's fields to an XML file, load a parameter list from XML, and write a list to a device
 * over a connection. The public entry points only enqueue a ManagementAction that wraps one of the
 * private handlers. ExecuteAction later drains the queue and runs those handlers. The handlers
 * update the shared file-name and progress fields. SendInfo pushes a snapshot of those fields
 * through the ParametersChanged callback after each step.
 */
using CommonHelpers;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using MelveTro;

namespace RF_SWITCH
{
    /*This class models the UI interface data and actions*/

    public class DeviceConfigData
    {
        /// <summary>
        /// Each value is cast to int and handed to ManagementAction when Addaction enqueues it.
        /// </summary>
        public enum ActionID
        {
            SAVECONFIGTOFILE = 0,
            LOADCONFIGFROMFILE = 1,
            APPLYCONFIGTODEVICE = 2
        }

        /// <summary>
        /// Keys of the dictionary that SendInfo builds for the ParametersChanged callback.
        /// </summary>
        public enum InfoID
        {
            LASTSAVE = 0,
            LASTLOAD,
            LASTAPPLY,
            PROGRESSACT,
            PROGRESSMAX
        }

        /// <summary>
        /// The returned objects are cast to ISNMP in FillConfig. The two flags come straight from
        /// the third and fourth values given to SaveSettings.
        /// </summary>
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);//list of IField 
        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);
        public delegate string ConvertOid(string oid);
        public delegate bool OidValidForDevice(string oid);
        public delegate bool IsSubDevice();

        /// <summary>
        /// These three are never null after construction, because the constructor substitutes
        /// defaults. _getfields and _paramchange may stay null and are checked before each use.
        /// </summary>
        private IsSubDevice _isSubDevice;
        private OidValidForDevice _isOidValid;
        private ConvertOid _convertOid;
        private GetDeviceFields _getfields;
        private ParametersChanged _paramchange;
        /// <summary>
        /// Filled by Addaction and drained by ExecuteAction.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist;
        /// <summary>
        /// ReadSettings replaces this list as a whole. _factoryparameters is only initialised in
        /// the code here.
        /// </summary>
        private List<SNMPChannel.SNMPConfigParameter> _userparameters;
        private List<SNMPChannel.SNMPConfigParameter> _factoryparameters;
        /// <summary>
        /// Name of the last file that ReadSettings loaded. ApplyConfig shows it as the applied name
        /// on success.
        /// </summary>
        private string _selectedfilename;
        private string _savedfilename;
        /// <summary>
        /// Holds either a status text ("Uploading...", "Upload Error", "Not a Config File") or the
        /// selected file name.
        /// </summary>
        private string _appliedfilename;
        /// <summary>
        /// Count of items sent so far and the total count. After each apply they go back to 0 of 1.
        /// </summary>
        private int _progress;
        private int _progressmax;

        /// <summary>
        /// Every argument is optional. A missing converter keeps OIDs unchanged, a missing
        /// validator accepts every OID, and a missing sub-device check answers false.
        /// </summary>
        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null, ConvertOid convertOid = null, OidValidForDevice oidValidator = null, IsSubDevice isSubDevice = null)
        {
            _userparameters = new List<SNMPChannel.SNMPConfigParameter>();
            _factoryparameters = new List<SNMPChannel.SNMPConfigParameter>();
            this._actionlist = new ConcurrentQueue<ManagementAction>();
            this._paramchange = paramchange;
            this._getfields = getfields;
            this._convertOid = convertOid == null ? new ConvertOid((string x) => { return x; }) : convertOid;
            this._isOidValid = oidValidator == null ? new OidValidForDevice((x) => { return true; }) : oidValidator;
            this._isSubDevice = isSubDevice == null ? new IsSubDevice(() => { return false; }) : isSubDevice;
            this._progress = 0;
            this._progressmax = 1;
        }

        public ConcurrentQueue<ManagementAction> ActionList { get { return this._actionlist; } }
        public List<SNMPChannel.SNMPConfigParameter> UserParameters { get { return this._userparameters; } }
        public List<SNMPChannel.SNMPConfigParameter> FactoryParameters { get { return this._factoryparameters; } }
        public string SelectedFileName { get { return this._selectedfilename; } }
        public string SavedFileName { get { return this._savedfilename; } }
        public string AppliedFileName { get { return this._appliedfilename; } }
        public int Progress => _progress;
        public int ProgressMax => _progressmax;

        /// <summary>
        /// The first parameter is the XML path. If the read yields null, the previous list and name
        /// are kept but true is still returned. It returns false only when no path is given.
        /// </summary>
        private bool ReadSettings(params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
                return false;
            List<SNMPChannel.SNMPConfigParameter> readparameters = HelperClass.ReadFromXmlFile<List<SNMPChannel.SNMPConfigParameter>>((string)parameters[0]);
            if (readparameters != null)
            {
                this._selectedfilename = (string)parameters[0];
                this._userparameters = readparameters;
            }
            return true;
        }

        /// <summary>
        /// Expects a path and two flags. Each flag's ToString is parsed as a bool, so a bool or the
        /// text "true" or "false" both work, and a failed parse leaves false. It returns true
        /// whatever happens to the write.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0 || parameters.Length == 1)
                return true;
            List<object> flist;
            List<SNMPChannel.SNMPConfigParameter> actionlist = null;
            string fn = (string)parameters[0];
            bool bheuser = false;
            bool Onlyconfig = false;
            bool.TryParse(parameters[1].ToString(), out bheuser);
            bool.TryParse(parameters[2].ToString(), out Onlyconfig);
            // With no field source, flist is null and FillConfig yields an empty but non-null
            // list, so an empty list is still written.
            flist = this._getfields == null ? null : this._getfields(bheuser, Onlyconfig);
            FillConfig(flist, out actionlist, Onlyconfig);
            if (actionlist != null)
            {
                // The saved name changes and an update is sent only when the XML write reports
                // success.
                if (HelperClass.WriteToXmlFile<List<SNMPChannel.SNMPConfigParameter>>(fn, actionlist, false))
                {
                    this._savedfilename = fn;
                    SendInfo();
                }
            }
            return true;
        }

        /// <summary>
        /// parameters[0] must be a List&lt;SNMPChannel.SNMPConfigParameter&gt; and parameters[1] an
        /// IConnection. Only entries flagged IsSetField are written, each under its converted OID.
        /// A trailing SAVEINI entry is sent last.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            // Waits 300 ms, then polls the device until the read-back value equals the value just
            // written. There are at most 121 reads with 100 ms pauses between them, roughly 12.3 s
            // plus read time. It returns true even on mismatch, so the apply never fails here.
            bool ReadBack(IConnection connection, List<object> readbackList)
            {
                System.Threading.Thread.Sleep(300);
                // The items passed in come from writelist, which holds SNMPConfigParameter
                // objects, so both casts apply to the same object.
                string fieldcompare = ((ISNMP)readbackList[0]).GetFieldValue();
                bool retry = true;
                int timeout = 0;
                while (retry)
                {
                    List<object> rl;
                    connection.Read(readbackList, out rl);
                    string fieldback = ((SNMPChannel.SNMPConfigParameter)readbackList[0]).FieldReadbackValue;
                    timeout++;
                    if (timeout > 120)
                    {
                        return true;
                    }
                    retry = (fieldcompare != fieldback);
                    if (retry)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                return true;
            }

            // These early exits set the status text but do not call SendInfo. The status reaches
            // the UI when ExecuteAction calls SendInfo after the action.
            if (parameters == null || parameters.Length <= 1)
            {
                this._appliedfilename = "Upload Error";
                return false;
            }
            List<SNMPChannel.SNMPConfigParameter> sourcelist = parameters[0] as List<SNMPChannel.SNMPConfigParameter>;
            IConnection commconn = parameters[1] as IConnection;
            if (sourcelist == null || commconn == null)
            {
                this._appliedfilename = "Upload Error";
                return false;
            }
            List<object> writelist = new List<object>();
            // Picks set fields whose value is null or empty and whose description contains both
            // "External Alarm" and "Name". They are sent as empty strings so such names can be
            // cleared on the device, while other empty values are skipped.
            List<SNMPChannel.SNMPConfigParameter> emptylist = sourcelist.FindAll(item => { return item.IsSetField && string.IsNullOrEmpty(item.FieldValue) && (item.GetFieldDescription().Contains("External Alarm") && item.GetFieldDescription().Contains("Name")); });
            emptylist.ForEach(x => { x.FieldValue = x.FieldValue == null ? string.Empty : x.FieldValue; });//replace null virtual file contents with empty strings for external alarm names
            // Empty values are excluded here, so the entries in emptylist are not added twice.
            List<SNMPChannel.SNMPConfigParameter> actionlist = sourcelist.Where(item => { return item.IsSetField && !string.IsNullOrEmpty(item.FieldValue); }).ToList(); //select all non null and not empty parameters to be written
            actionlist.AddRange(emptylist);
            // New parameter objects are built with the converted OID, so the entries in sourcelist
            // keep their original OIDs.
            foreach (SNMPChannel.SNMPConfigParameter parameter in actionlist)//ignore unsupported oids
            {
                if (_isOidValid(parameter.FieldOid))
                    writelist.Add(new SNMPChannel.SNMPConfigParameter(_convertOid(parameter.FieldOid), parameter.FieldValue, parameter.FieldType, parameter.FieldDescription, parameter.IsSetField, parameter.IsDoCommand));
            }
            this._appliedfilename = "Uploading...";
            SendInfo();
            // Only the first entry described exactly as "SAVEINI" is taken. It is appended
            // unconverted and is not subject to the IsSetField or OID checks.
            SNMPChannel.SNMPConfigParameter saveini = sourcelist.Find(item => { return item.GetFieldDescription().Equals("SAVEINI"); });
            if (saveini != null)
                writelist.Add(saveini);
            // Example: four writable entries plus SAVEINI give a progress maximum of 5, and the
            // counter steps from 0 to 5 as each item is sent.
            if (writelist.Count() > 0)
            {
                this._progressmax = writelist.Count();
                this._progress = 0;
                bool result = false;
                foreach (object osnmp in writelist)
                {
                    // Items are sent one at a time. result becomes true if any single send
                    // succeeds. For sub-devices, each successful write is confirmed by ReadBack
                    // before the next one is sent.
                    if (commconn.Send(new List<object>() { osnmp }))
                    {
                        result = true;
                        if (_isSubDevice())
                            ReadBack(commconn, new List<object>() { osnmp });
                    }
                    this._progress++;
                    SendInfo();
                }
                // The whole list is sent once more in one call. Because that call sits on the left
                // of ||, it always runs, even when an earlier single send succeeded.
                result = (commconn.Send(writelist)) || result;
                this._appliedfilename = result ? this._selectedfilename : "Upload Error";
                this._progress = this.ProgressMax;
                SendInfo();
                // Keeps the full progress bar visible for 2 s, blocking the calling thread, before
                // resetting to 0 of 1.
                System.Threading.Thread.Sleep(2000);
                this._progress = 0;
                this._progressmax = 1;
                SendInfo();
                return result;
            }
            this._appliedfilename="Not a Config File";
            return false;
        }

        /// <summary>
        /// Always returns true and always produces a non-null list. Null entries are skipped.
        /// isconfig becomes each entry's IsSetField, so only saves made with the config-only flag
        /// produce entries that ApplyConfig will write.
        /// </summary>
        private bool FillConfig(List<object> fields, out List<SNMPChannel.SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPChannel.SNMPConfigParameter>();
            actlist.Clear();
            if (fields != null)
            {
                foreach (ISNMP i in fields)
                {
                    if (i == null)
                        continue;
                    // Values of "ALC Level" fields pass through
                    // SwitchBaseParameters.TruncConverter and are never marked as a do-command.
                    if (i.GetFieldDescription().Contains("ALC Level"))
                    {
                        actlist.Add(new SNMPChannel.SNMPConfigParameter(i.GetOid(), SwitchBaseParameters.TruncConverter(i.GetFieldValue()),i.GetFieldType(), i.GetFieldDescription(), isconfig,false));
                        continue;
                    }
                    // A "SAVEINI" field is stored with value "1" and the do-command flag set.
                    // Every other field keeps its own value.
                    actlist.Add(new SNMPChannel.SNMPConfigParameter(i.GetOid(), i.GetFieldDescription() == "SAVEINI" ? "1" : i.GetFieldValue(), i.GetFieldType(), i.GetFieldDescription(), isconfig, i.GetFieldDescription() == "SAVEINI"));
                }
            }
            return true;
        }

        /// <summary>
        /// The path is resolved against the current directory. Both flags are true, which yields a
        /// config file that ApplyConfig can use. The file is only written when the queue runs.
        /// </summary>
        internal bool SaveConfigFile(string fileName)
        {
            string fnn = Path.Combine(Directory.GetCurrentDirectory(), fileName);
            bool bheuser = true;
            bool Onlyconfig = true;
            this.Addaction(ActionID.SAVECONFIGTOFILE, fnn, bheuser, Onlyconfig);
            return true;
        }

        /// <summary>
        /// Config-only is false here, so every saved entry has IsSetField false. Applying such a
        /// report would send at most the SAVEINI entry.
        /// </summary>
        internal bool SaveReportFile(string fileName)
        {
            string fnn = Path.Combine(Directory.GetCurrentDirectory(), fileName);
            bool bheuser = true;//full report  
            bool Onlyconfig = false;
            this.Addaction(ActionID.SAVECONFIGTOFILE, fnn, bheuser, Onlyconfig);
            return true;
        }

        /// <summary>
        /// parameters[0] and parameters[1] are the two flags passed on to SaveSettings. Exceptions
        /// raised while enqueueing, such as too few parameters, are shown in a message box.
        /// </summary>
        public bool SaveFile(params object[] parameters)
        {
            bool result = false;
            SaveFileDialog savedialog = new Microsoft.Win32.SaveFileDialog();
            savedialog.Filter = "XML|*.xml";
            savedialog.CheckPathExists = true;
            savedialog.AddExtension = true;
            if (savedialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    this.Addaction(ActionID.SAVECONFIGTOFILE, savedialog.FileName, parameters[0], parameters[1]);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Directory.Exists returns false for an empty string, so with the default directory the
        /// dialog opens with fileName prefilled. Cancelling returns false. Given an existing
        /// directory, the file is enqueued there without asking.
        /// </summary>
        public bool SaveFile(string fileName, string defaultDirectory = "", params object[] parameters)
        {
            bool result = false;
            if (!Directory.Exists(defaultDirectory))
            {
                SaveFileDialog savedialog = new Microsoft.Win32.SaveFileDialog();
                savedialog.Filter = "XML|*.xml";
                savedialog.CheckPathExists = true;
                savedialog.AddExtension = true;
                savedialog.FileName = fileName;
                if (savedialog.ShowDialog().GetValueOrDefault())
                {
                    this.Addaction(ActionID.SAVECONFIGTOFILE, savedialog.FileName, parameters[0], parameters[1]);
                    result = true;
                }
                else
                    return false;
            }
            else
            {
                string fn = Path.Combine(defaultDirectory, fileName);
                try
                {
                    this.Addaction(ActionID.SAVECONFIGTOFILE, fn, parameters[0], parameters[1]);
                    result = true;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// The LOADCONFIGFROMFILE action enqueues this method, so the dialog appears when the queue
        /// runs, not when the action is added. Errors from reading the XML are shown in a message
        /// box and return false.
        /// </summary>
        public bool OpenFile(params object[] parameters)
        {
            bool result = false;
            OpenFileDialog opendialog = new Microsoft.Win32.OpenFileDialog();
            opendialog.Filter = "XML|*.xml";
            opendialog.CheckFileExists = true;
            opendialog.CheckPathExists = true;
            opendialog.Multiselect = false;
            if (opendialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    result = ReadSettings(opendialog.FileName);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// SAVECONFIGTOFILE reads three parameters (path and two flags), and APPLYCONFIGTODEVICE
        /// reads two (parameter list and connection). Passing fewer throws while enqueueing.
        /// LOADCONFIGFROMFILE ignores the parameters. Unknown IDs return false.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (this._actionlist != null)
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, OpenFile));
                    else
                        return false;
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (this._actionlist != null)
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, SaveSettings, actionparameters[0], actionparameters[1], actionparameters[2]));
                    else
                        return false;
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (this._actionlist != null)
                        this._actionlist.Enqueue(new ManagementAction((int)actaction, ApplyConfig, actionparameters[0], actionparameters[1]));
                    else
                        return false;
                    break;
                default:
                    return false;
            }
            return true;
        }

        public bool ExecuteAction()
        {
            if (this._actionlist != null)
            {
                // Runs at most ten queued actions per call, so any extra actions wait for the next
                // call. SendInfo follows each action, and it returns true whatever the actions do.
                for (int i = 0; this._actionlist.Count > 0 & i < 10; i++)
                {
                    ManagementAction actv = null;
                    if (this._actionlist.TryDequeue(out actv) && actv != null)
                    {
                        actv.ExecuteAction();
                        SendInfo();
                        Thread.Sleep(10);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The file names are null until the first save, load or apply sets them, and they are sent
        /// as they are.
        /// </summary>
        private void SendInfo()
        {
            if (_paramchange != null)
            {
                _paramchange(new Dictionary<InfoID, string>() {
                { InfoID.LASTSAVE, _savedfilename },
                { InfoID.LASTLOAD, _selectedfilename },
                { InfoID.LASTAPPLY, _appliedfilename },
                { InfoID.PROGRESSACT, _progress.ToString() },
                { InfoID.PROGRESSMAX, _progressmax.ToString() } });
            }

        }
    }
}
