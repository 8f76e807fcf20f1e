/*
 * Keeps a device's user configuration as a list of SNMP parameters and moves it between XML files
 * and the device through a queue of deferred actions. Addaction, or SaveFile for a save, puts a
 * ManagementAction on the queue. ExecuteAction later drains the queue and runs
 * ReadSettings/OpenFile, SaveSettings or ApplyConfig. Saving pulls the device's field objects
 * through the GetDeviceFields callback and converts them with FillConfig. After each executed
 * action, the last saved, loaded and applied file names are reported through the ParametersChanged
 * callback.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;


namespace DEVICE_BRTS31.BRTS31.ConfigManagement
{
    public class DeviceConfigData
    {

        /// <summary>
        /// SAVECONFIGTOFILE = 0,
        /// LOADCONFIGFROMFILE,
        /// APPLYCONFIGTODEVICE,
        /// </summary>
        public enum ActionID
        {
            SAVECONFIGTOFILE = 0,
            LOADCONFIGFROMFILE = 1,
            APPLYCONFIGTODEVICE = 2,
        }

        /// <summary>
        /// Keys of the dictionary that SendInfo builds, one per tracked file name.
        /// </summary>
        public enum InfoID
        {
            LASTSAVE = 0,
            LASTLOAD = 1,
            LASTAPPLY = 2,
        }

        /// <summary>
        /// Called by SaveSettings with the user and config flags parsed from the queued action; its
        /// result is what gets written to the file.
        /// </summary>
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);
        /// <summary>
        /// Receives the three file names after every executed action and after each successful
        /// save.
        /// </summary>
        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);

        private GetDeviceFields _getfields;
        private ParametersChanged _paramchange;
        private List<object> _devicefields;
        /// <summary>
        /// A ConcurrentQueue allows actions to be enqueued on one thread while ExecuteAction
        /// dequeues them on another.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist;
        private List<SNMPConfigParameter> _userparameters;
        private List<SNMPConfigParameter> _factoryparameters;
        private string _selectedfilename;
        private string _savedfilename;
        /// <summary>
        /// Besides a path, this can hold the status texts "Not a Config File" or "Upload Error" set
        /// by ApplyConfig.
        /// </summary>
        private string _appliedfilename;


        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
        {
            _userparameters = new List<SNMPConfigParameter>();
            _factoryparameters = new List<SNMPConfigParameter>();
            _actionlist = new ConcurrentQueue<ManagementAction> ();
            _paramchange = paramchange;
            _getfields = getfields;
        }

        /// <summary>
        /// Exposes the queue object itself, so callers can inspect it or enqueue actions directly.
        /// </summary>
        public ConcurrentQueue<ManagementAction> ActionList
        {
            get
            {
                return _actionlist;
            }
        }

        /// <summary>
        /// ReadSettings replaces this list rather than filling it, so a reference taken before a
        /// load still points at the old list.
        /// </summary>
        public List<SNMPConfigParameter> UserParameters
        {
            get { return _userparameters; }
        }
        public List<SNMPConfigParameter> FactoryParameters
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

        /// <summary>
        /// Expects the XML path as the first argument. It returns true whenever a path was given,
        /// even if the file yielded no list.
        /// </summary>
        private bool ReadSettings(params object[] parameters)
        {
            if(parameters != null && parameters.Length>0)
            {
                List<SNMPConfigParameter> temppars =
                    HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>((string)parameters[0]);
                // A failed or empty read leaves both the previous file name and the previous list
                // unchanged.
                if(temppars != null)
                {
                    _selectedfilename = (string)parameters[0];
                    _userparameters = temppars;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Expects [path, user flag, config flag] as queued by Addaction for SAVECONFIGTOFILE.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                string settingsfile = (string)parameters[0];
                bool isuser = false;
                bool isconfig = false;
                // The flags go through ToString, so a bool true or the text "True" both parse;
                // anything else leaves the flag false.
                bool.TryParse(parameters[1].ToString(), out isuser);
                bool.TryParse(parameters[2].ToString(), out isconfig);
                // Without a getter, fields stays null and FillConfig yields an empty list, which
                // is still written to the file.
                List<object> fields = _getfields==null?null:_getfields(isuser,isconfig);
                List<SNMPConfigParameter> paramlist = null;
                FillConfig(fields, out paramlist, isconfig);
                if (paramlist != null && 
                    HelperClass.WriteToXmlFile<List<SNMPConfigParameter>>(settingsfile, paramlist, false))
                {
                    // The saved name is recorded and reported only when the XML write reports
                    // success.
                    _savedfilename = settingsfile;
                    SendInfo();
                }
            }
            return true;
        }

        /// <summary>
        /// Expects [parameter list, IConnection]. It returns true only when at least one parameter
        /// was sent and Send succeeded.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                List<SNMPConfigParameter> parameterlist = parameters[0] as List<SNMPConfigParameter>;
                IConnection iface = parameters[1] as IConnection;
                if(parameterlist != null && iface != null)
                {
                    List<object> paramobjects = new List<object>();
                    // Only parameters marked IsSetField are sent; for example, 5 parameters with 2
                    // marked produce a send of 2 objects.
                    paramobjects.AddRange(parameterlist.Where(item => item.IsSetField));
                    if(paramobjects.Count > 0)
                    {
                        if (iface.Send(paramobjects))
                        {
                            // The applied name is taken from the last loaded file, not from the
                            // list that was passed in.
                            _appliedfilename = _selectedfilename;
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
            // Reached on missing or wrong-typed arguments and also when Send returns false.
            _appliedfilename = "Upload Error";
            return false;
        }

        /// <summary>
        /// Always creates a new list and always returns true. Null entries are skipped, and entries
        /// that are not ISNMP throw from the foreach cast.
        /// </summary>
        private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPConfigParameter>();
            actlist.Clear();
            if(fields != null)
            {
                foreach (ISNMP commandfield in fields)
                {
                    if(commandfield != null)
                    {
                        // Values of fields whose description contains "ALC Level" pass through
                        // TruncConverter before they are stored.
                        if (commandfield.GetFieldDescription().Contains("ALC Level"))
                        {
                            actlist.Add(new SNMPConfigParameter(commandfield.GetOid(),
                                BRTS31Parameters.TruncConverter(commandfield.GetFieldValue()),
                                commandfield.GetFieldType(),
                                commandfield.GetFieldDescription(),
                                isconfig));
                        }
                        else
                        {
                            // A field described exactly "SAVEINI" is stored with value "1" and the
                            // extra flag set, regardless of its current value.
                            actlist.Add(new SNMPConfigParameter(commandfield.GetOid(), 
                                ((commandfield.GetFieldDescription() == "SAVEINI") ? "1" : commandfield.GetFieldValue()),
                                commandfield.GetFieldType(),
                                commandfield.GetFieldDescription(),
                                isconfig,
                                (commandfield.GetFieldDescription() == "SAVEINI")));
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Expects [user flag, config flag, default file name]. It only queues the save, which is
        /// written on the next ExecuteAction, and it returns false in every path.
        /// </summary>
        public bool SaveFile(params object[] parameters)
        {
            bool outval = false;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML|*.xml";
            sfd.CheckPathExists = true;
            sfd.AddExtension = true;
            // Reading parameters[2] means a call with fewer than three arguments throws before the
            // dialog opens.
            sfd.FileName = ((parameters[2].ToString() != "")? parameters[2].ToString():"" );
            if (sfd.ShowDialog() == true)
            {
                try
                {
                    this.Addaction(ActionID.SAVECONFIGTOFILE, sfd.FileName, parameters[0], parameters[1]);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message,"Error",MessageBoxButton.OK,MessageBoxImage.Error);
                    outval = false;
                }
            }
            return outval;
        }

        /// <summary>
        /// Unlike SaveFile, this reads the chosen file immediately. It is also the delegate queued
        /// for LOADCONFIGFROMFILE, so the dialog then opens on the thread running ExecuteAction.
        /// </summary>
        public bool OpenFile(params object[] parameters)
        {
            bool outval = false;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "XML|*.xml";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    outval = ReadSettings(ofd.FileName);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message,"Error",MessageBoxButton.OK,MessageBoxImage.Error);
                    outval = false;
                }
            }
            return outval;
        }

        /// <summary>
        /// Returns true when an action was queued and false for an unhandled ID. Actions run in the
        /// order they were enqueued.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch(actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if(_actionlist !=null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(OpenFile)));
                        return true;
                    }
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (_actionlist != null)
                    {
                        // The three actionparameters become SaveSettings' path, user flag and
                        // config flag.
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(SaveSettings),
                            actionparameters[0], actionparameters[1], actionparameters[2]));
                        return true;
                    }
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(ApplyConfig),
                            actionparameters[0], actionparameters[1]));
                        return true;
                    }
                    break;
                default:break;
            }
            return false;
        }

        /// <summary>
        /// Runs at most 10 queued actions per call; for example, with 13 queued, 10 run now and 3
        /// wait for the next call.
        /// </summary>
        public bool ExecuteAction()
        {
            if(_actionlist != null)
            {
                for(int index = 0; ((_actionlist.Count > 0) & (index < 10)); index++)
                {
                    ManagementAction act = null;
                    if(_actionlist.TryDequeue(out act))
                    {
                        if(act != null)
                        {
                            act.ExecuteAction();
                            // Reports the file names after every action, including loads and
                            // applies that change no save state.
                            SendInfo();
                            Thread.Sleep(10);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Values may be null when no save, load or apply has happened yet.
        /// </summary>
        private void SendInfo()
        {
            if(_paramchange != null)
            {
                Dictionary<InfoID, string> dict = new Dictionary<InfoID, string>();
                dict.Add(InfoID.LASTSAVE, _savedfilename);
                dict.Add(InfoID.LASTLOAD, _selectedfilename);
                dict.Add(InfoID.LASTAPPLY, _appliedfilename);
                _paramchange(dict);
            }
        }
    }
}
