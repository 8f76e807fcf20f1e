using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;


namespace DEVICE_BRTF22.BRTF22.ConfigManagement
{

    /// <summary>
    /// Saves device settings to XML, loads them back and uploads them. Each step runs as a queued
    /// ManagementAction when ExecuteAction is called.
    /// </summary>
    public class DeviceConfigData
    {
        public enum ActionID
        {
            SAVECONFIGTOFILE,
            LOADCONFIGFROMFILE,
            APPLYCONFIGTODEVICE
        }

        public enum InfoID
        {
            LASTSAVE,
            LASTLOAD,
            LASTAPPLY
        }
        /// <summary>
        /// Receives the last saved, loaded and applied file names.
        /// </summary>
        public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);
        public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);

        private ParametersChanged _paramchange;
        private List<object> _devicefields;
        private GetDeviceFields _getfields;
        private ConcurrentQueue<ManagementAction> _actionlist;
        private List<SNMPConfigParameter> _userparameters;
        private List<SNMPConfigParameter> _factoryparameters;

        private string _selectedfilename;
        private string _savedfilename;
        private string _appliedfilename;
        /// <summary>
        /// Both callbacks are optional. Without getfields, a save writes an empty list.
        /// </summary>
        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
        {
            _userparameters = new List<SNMPConfigParameter>();
            _factoryparameters = new List<SNMPConfigParameter>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _paramchange = paramchange;
            _getfields = getfields;
        }

        public ConcurrentQueue<ManagementAction> ActionList
        {
            get { return _actionlist; }
        }

        public List<MelveTro.SNMPChannel.SNMPConfigParameter> UserParameters
        {
            get { return _userparameters; }
        }

        public List<MelveTro.SNMPChannel.SNMPConfigParameter> FactoryParameters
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
        /// parameters[0] is the file path. If the file yields null, the previous name and
        /// parameters stay in place, but the method still returns true.
        /// </summary>
        private bool ReadSettings( params object[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                List<MelveTro.SNMPChannel.SNMPConfigParameter> actsettings = HelperClass.ReadFromXmlFile<List<MelveTro.SNMPChannel.SNMPConfigParameter>>((string)parameters[0]);
                if (actsettings != null)
                {
                    _selectedfilename = (string)parameters[0];
                    _userparameters = actsettings;
           
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects the file name followed by two flags. Flags whose text does not parse count as
        /// false. The saved name and the info event change only when the write succeeds.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length > 1)
                {
                    string filename = (string)parameters[0];
                    bool isbheuser = false;
                    bool isconfig = false;
                    bool.TryParse(parameters[1].ToString(), out isbheuser);
                    bool.TryParse(parameters[2].ToString(), out isconfig);
                    List<object> snmpfields = _getfields == null ? null : _getfields.Invoke(isbheuser, isconfig);
                    List<SNMPConfigParameter> actlist;
                    FillConfig(snmpfields, out actlist, isconfig);
                    if (actlist!= null && HelperClass.WriteToXmlFile<List<MelveTro.SNMPChannel.SNMPConfigParameter>>(filename, actlist, false))
                    {
                        _savedfilename = filename;
                        SendInfo();
                    }

                }
            }
            return true;

        }

        /// <summary>
        /// Expects the parameter list and the connection, and sends only entries marked as set
        /// fields. An empty selection records "Not a Config File". A missing argument or a failed
        /// send records "Upload Error". On success, the applied name becomes the loaded file's
        /// name.
        /// </summary>
        public bool ApplyConfig (params object[] parameters)
        {
            if (parameters != null && parameters.Length > 1)
            {
                List<SNMPConfigParameter> snmpparams = parameters[0] as List<SNMPConfigParameter>;
                IConnection deviceconnection= parameters[1] as IConnection;
                if (snmpparams != null && deviceconnection != null)
                {
                    List<object> snmpconfigfields = new List<object>();
                    snmpconfigfields.AddRange(snmpparams.Where(item => { return item.IsSetField; }));
                    if (snmpconfigfields.Count > 0 )
                    {
                        if (deviceconnection.Send(snmpconfigfields, null))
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
        /// Null entries are skipped. Every non-null entry must implement ISNMP, otherwise the
        /// foreach cast throws.
        /// </summary>
        private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPConfigParameter>();
            actlist.Clear();
            if (fields != null)
            {
                foreach (ISNMP item in fields)
                {
                    if (item != null)
                    {
                        // For "ALC Level" fields, the value saved is the one returned by
                        // BRTF22Parameters.TruncConverter, and the last flag is always false for
                        // them.
                        if (item.GetFieldDescription().Contains("ALC Level"))
                        {
                            actlist.Add(new SNMPConfigParameter(item.GetOid(), BRTF22Parameters.TruncConverter(item.GetFieldValue(), new object[] { }), item.GetFieldType(), item.GetFieldDescription(), isconfig, false));
                        }
                        else
                        {
                            // The field described exactly "SAVEINI" is stored with value "1" in
                            // place of its current value, and its last flag is set.
                            bool issaveini = item.GetFieldDescription() == "SAVEINI";
                            actlist.Add(new SNMPConfigParameter(item.GetOid(), issaveini ? "1" : item.GetFieldValue(), item.GetFieldType(), item.GetFieldDescription(), isconfig, issaveini));
                        }
                    }
                }
            }
            return true;
        }
        public bool SaveFile(params object[] parameters)
        {
            bool success = false;
 


            // parameters[2] prefills the file name. parameters[0] and [1] are passed on as the two
            // save flags.
            var dialog = new SaveFileDialog
            {
                Filter = "XML|*.xml",
                CheckPathExists = true,
                AddExtension = true,
                FileName = parameters[2].ToString() != "" ? parameters[2].ToString() : ""

            };

            if (dialog.ShowDialog() == true)
            {
 
                try
                {
                    // This only queues the save; ExecuteAction writes the file later.
                    Addaction(ActionID.SAVECONFIGTOFILE, dialog.FileName, parameters[0], parameters[1]);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    success = false;
                }
            }
            return success;
        }

        public bool OpenFile(params object[] parameters)
        {
            bool success = false;
            var dialog = new OpenFileDialog
            {
                Filter = "XML|*.xml",
                CheckFileExists = true,
                CheckPathExists = true,                 
                Multiselect = false
            };

            if (dialog.ShowDialog() == true)
            {

                try
                {
                    // The file is read at once, without queueing. Read errors are shown in a
                    // message box and the method returns false.
                    success = ReadSettings(new object[] { dialog.FileName });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    success = false;
                }
            }
            return success;
        }


        /// <summary>
        /// SAVECONFIGTOFILE needs three arguments and APPLYCONFIGTODEVICE needs two, otherwise
        /// indexing throws. LOADCONFIGFROMFILE ignores its arguments.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (_actionlist != null )
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, OpenFile));
                        return true;
                    }
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, SaveSettings, actionparameters[0], actionparameters[1], actionparameters[2]));
                        return true;
                    }
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (_actionlist != null )
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, ApplyConfig, actionparameters[0], actionparameters[1]));
                        return true;
                    }
                    break;


            }
            return false;
        }

        public bool ExecuteAction()
        {
            if (_actionlist != null )
            {
                // Runs at most ten actions per call. With 13 queued, 10 run now and 3 run on the
                // next call.
                for (int l = 0; _actionlist.Count > 0 & l < 10; l++)
                {
                    ManagementAction action = null;
                    if (_actionlist.TryDequeue(out action) && action != null)
                    {
                        action.ExecuteAction();
                        // File names are reported after every action, whatever its result.
                        SendInfo();
                        Thread.Sleep(10);
                    }
                }
            }
            return true;
        }

        private void SendInfo()
        {
            if (_paramchange != null)
            {
                // Entries are null until something has been saved, loaded or applied.
                Dictionary<InfoID, string> infos = new Dictionary<InfoID, string>();
                infos.Add(InfoID.LASTSAVE, _savedfilename);
                infos.Add(InfoID.LASTLOAD, _selectedfilename);
                infos.Add(InfoID.LASTAPPLY, _appliedfilename);
                _paramchange(infos);
            }
        }


    }

}
