/*
 * Queues and runs configuration actions for the device: writing current field values to an XML
 * file, loading a parameter list from an XML file, and sending loaded parameters to a connection.
 * Addaction wraps each request as a ManagementAction bound to one handler and its arguments, and
 * enqueues it. ExecuteAction later drains the queue. After each action it reports the last saved,
 * loaded and applied file names through the ParametersChanged callback. Field values for saving
 * come from the GetDeviceFields callback given at construction, and a successful load replaces
 * UserParameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

using MelveTro.SNMPChannel;
using MelveTro;
using CommonHelpers;
using System.IO;
using Microsoft.Win32;
using System.Windows;

namespace DEVICE_BRTS28.BRTS28.ConfigManagement
{
    public class DeviceConfigData
    {

        /// <summary>
        /// The first argument is the ixvefen-user flag and the second the only-config flag, in the
        /// order SaveSettings passes them.
        /// </summary>
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);

        public enum ActionID
        {
            SAVECONFIGTOFILE = 0,
            LOADCONFIGFROMFILE,
            APPLYCONFIGTODEVICE
        }

        public enum InfoID
        {
            LASTSAVE = 0,
            LASTLOAD,
            LASTAPPLY
        }

        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);

        private GetDeviceFields _getfields;
        private ParametersChanged _paramchange;

        private List<object> _devicefields;

        /// <summary>
        /// Filled by Addaction and drained by ExecuteAction. A ConcurrentQueue lets these run on
        /// different threads.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist;

        private List<SNMPConfigParameter> _userparameters;
        private List<SNMPConfigParameter> _factoryparameters;
        /// <summary>
        /// The three names feed SendInfo. The selected name is set on a successful load, the saved
        /// name on a successful write, and the applied name by every ApplyConfig call.
        /// </summary>
        private string _selectedfilename;
        private string _savedfilename;
        private string _appliedfilename;

        #region Property Definitions: ActionList
        public ConcurrentQueue<ManagementAction> ActionList
        {
            get { return _actionlist; }
        }
        #endregion

        #region Property Definitions: Config Parameters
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
            get {return _selectedfilename;}
        }

        public string SavedFileName
        {
            get { return _savedfilename; }
        }

        public string AppliedFileName
        {
            get { return _appliedfilename; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Both callbacks are optional. Without getfields a save writes an empty parameter list,
        /// and without paramchange SendInfo does nothing.
        /// </summary>
        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
        {
            _userparameters = new List<SNMPConfigParameter>();
            _factoryparameters = new List<SNMPConfigParameter>();

            _getfields = getfields;

            _actionlist = new ConcurrentQueue<ManagementAction>();

            _paramchange = paramchange;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// parameters[0] is the file path. If the XML read yields null, the previous list and file
        /// name stay. The method still returns true whenever a path was given.
        /// </summary>
        private bool ReadSettings(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                List<SNMPConfigParameter> loadedParams = null;
                loadedParams = HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>((string)parameters[0]);
                if (loadedParams != null)
                {
                    _selectedfilename = (string)parameters[0];
                    _userparameters = loadedParams;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects the file name, then the ixvefen-user flag, then the only-config flag. Both flags
        /// are parsed from ToString, so bools or "True"/"False" strings work, and unparseable text
        /// leaves false.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                string filename = (string)parameters[0];
                bool ixvefenUser = false;
                bool onlyconfig = false;
                bool.TryParse(parameters[1].ToString(), out ixvefenUser);
                bool.TryParse(parameters[2].ToString(), out onlyconfig);

                List<object> fields = _getfields == null ? null : _getfields.Invoke(ixvefenUser, onlyconfig);

                List<SNMPConfigParameter> savelist = null;
                FillConfig(fields, out savelist, onlyconfig);

                // The saved name changes and listeners are told only when the write succeeds.
                // ExecuteAction then notifies them a second time.
                if (savelist != null && HelperClass.WriteToXmlFile(filename, savelist, false))
                {
                    _savedfilename = filename;
                    SendInfo();
                }

            }
            return true;
        }

        /// <summary>
        /// Expects the parameter list, then an IConnection. Only items with IsSetField are sent.
        /// Success sets the applied name to the loaded file's name. A list with no set fields
        /// yields "Not a Config File", and bad arguments or a failed Send yield "Upload Error".
        /// Only success returns true.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                List<SNMPConfigParameter> tosend = parameters[0] as List<SNMPConfigParameter>;
                IConnection connection = parameters[1] as IConnection;

                if (tosend != null && connection != null)
                {
                    List<object> tosendtest = new List<object>();
                    tosendtest.AddRange(tosend.Where(item => item.IsSetField));
                    if (tosendtest.Count > 0)
                    {
                        if (connection.Send(tosendtest, null))
                        {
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
            _appliedfilename = "Upload Error";
            return false;
        }

        /// <summary>
        /// Each element is cast to ISNMP by the foreach, and null elements are skipped. actlist is
        /// never null on return.
        /// </summary>
        private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPConfigParameter>();
            actlist.Clear();

            if (fields != null)
            {
                foreach (ISNMP getfield in fields)
                {
                    if (getfield != null)
                    {
                        // "ALC Level" fields have their value passed through TruncConverter. Their
                        // last constructor flag is false.
                        if (getfield.GetFieldDescription().Contains("ALC Level"))
                        {
                            actlist.Add(new SNMPConfigParameter(getfield.GetOid(), BRTS28Parameters.TruncConverter(getfield.GetFieldValue()), getfield.GetFieldType(), getfield.GetFieldDescription(), isconfig, false));
                        }
                        else
                        {
                            // A field described exactly "SAVEINI" is stored with value "1" and its
                            // last flag true. Every other field keeps its own value with the flag
                            // false.
                            actlist.Add(new SNMPConfigParameter(getfield.GetOid(), getfield.GetFieldDescription() == "SAVEINI" ? "1" : getfield.GetFieldValue(), getfield.GetFieldType(), getfield.GetFieldDescription(), isconfig, (getfield.GetFieldDescription() == "SAVEINI")));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Path.Combine resolves a relative name against the current directory and keeps a rooted
        /// name unchanged. The file is only queued here and is written when ExecuteAction runs the
        /// action.
        /// </summary>
        internal bool SaveConfigFile(string fileName)
        {
            fileName = Path.Combine(Directory.GetCurrentDirectory(), fileName);

            bool ixvefenUser = true;
            bool onlyconfig = true;

            Addaction(ActionID.SAVECONFIGTOFILE, fileName, ixvefenUser, onlyconfig);
            return true;
        }

        /// <summary>
        /// Same as SaveConfigFile, except only-config is false, so the getfields callback is asked
        /// for the full field set.
        /// </summary>
        internal bool SaveReportFile(string fileName)
        {
            fileName = Path.Combine(Directory.GetCurrentDirectory(), fileName);

            bool ixvefenUser = true;
            bool onlyconfig = false;
            Addaction(ActionID.SAVECONFIGTOFILE, fileName, ixvefenUser, onlyconfig);
            return true;
        }

        /// <summary>
        /// parameters[0] and [1] are forwarded as the two save flags, and parameters[2] is the
        /// suggested file name. A confirmed dialog only queues the save. The catch covers
        /// exceptions thrown while queueing.
        /// </summary>
        public bool SaveFile(params object[] parameters)
        {
            bool savefile = false;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML|*.xml";
            sfd.CheckPathExists = true;
            sfd.AddExtension = true;
            sfd.FileName = (parameters[2].ToString() != "") ? parameters[2].ToString() : "";
            
            if (sfd.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    Addaction(ActionID.SAVECONFIGTOFILE, sfd.FileName, parameters[0], parameters[1]);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error" , MessageBoxButton.OK, MessageBoxImage.Hand);
                    savefile = false;
                }
                
            }
            return savefile;
        }

        /// <summary>
        /// Unlike SaveFile, the chosen file is read at once rather than queued. A cancel or an
        /// exception, whose message is shown in a box, returns false.
        /// </summary>
        public bool OpenFile(params object[] parameters)
        {
            bool openfile = false;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "XML|*.xml";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Multiselect = false;
            
            if (ofd.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    openfile = ReadSettings(ofd.FileName);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error" , MessageBoxButton.OK, MessageBoxImage.Hand);
                    openfile = false;
                }
            }

            return openfile;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Saving needs three action parameters and applying needs two. Fewer throws an
        /// IndexOutOfRangeException, while loading ignores them. An unknown ActionID returns false.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(OpenFile), new object[0]));
                        return true;
                    }
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(SaveSettings), new object[] { actionparameters[0], actionparameters[1], actionparameters[2] }));
                        return true;
                    }
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, new ActionDelegate(ApplyConfig ), new object[] { actionparameters[0], actionparameters[1] }));
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Runs at most ten loop passes per call, and a failed dequeue still uses a pass. With 13
        /// actions queued, 10 run now and 3 wait for the next call. Each run action triggers
        /// SendInfo and a 10 ms pause.
        /// </summary>
        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                int act=0;
                while (_actionlist.Count > 0 & act < 10)
                {
                    ManagementAction myact = null;
                    if (_actionlist.TryDequeue(out myact) && myact != null)
                    {

                        myact.ExecuteAction();
                        SendInfo();
                        Thread.Sleep(10);
                    }
                    act++;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a new dictionary holding all three keys each time. Values are null until the
        /// matching save, load or apply has set them.
        /// </summary>
        private void SendInfo()
        {
            if (_paramchange != null)
            {
                Dictionary<InfoID, string> transvalue = new Dictionary<InfoID, string>();
                transvalue.Add(InfoID.LASTSAVE, _savedfilename);
                transvalue.Add(InfoID.LASTLOAD, _selectedfilename);
                transvalue.Add(InfoID.LASTAPPLY, _appliedfilename);
                _paramchange(transvalue);
            }
        }

        #endregion

    }
}
