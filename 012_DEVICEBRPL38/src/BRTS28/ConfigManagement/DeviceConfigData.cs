/*
 * Keeps a device configuration as a list of SNMP parameters and moves it between XML files and the
 * device through a queue of deferred actions. Callers queue save, load or apply work with
 * Addaction, and a later ExecuteAction call drains the queue, running each action and then
 * reporting the last saved, loaded and applied names to the ParametersChanged callback through
 * SendInfo. Saving asks the GetDeviceFields callback for the current fields and turns them into
 * SNMPConfigParameter entries in FillConfig. Loading replaces UserParameters with the file's list,
 * and applying sends the set-able entries over an IConnection.
 */
using MelveTro;
using MelveTro.SNMPChannel;
using CommonHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DEVICE_BRPL38.BRTS28.ConfigManagement
{
    public class DeviceConfigData
    {
        /// <summary>
        /// Callback that supplies the field objects to save. SaveSettings passes its user-level and
        /// only-config flags through, and FillConfig casts each returned item to ISNMP.
        /// </summary>
        public delegate System.Collections.Generic.List<object> GetDeviceFields(bool bheuser, bool onlyconfig);
        /// <summary>
        /// Callback that receives the last save, load and apply names each time SendInfo runs.
        /// </summary>
        public delegate void ParametersChanged(Dictionary<InfoID, string>  infodict);

        /// <summary>
        /// Kinds of work Addaction can queue; the int value is handed to ManagementAction as the
        /// action's code.
        /// </summary>
        public enum ActionID : int
        {
            SAVECONFIGTOFILE = 0,
            LOADCONFIGFROMFILE = 1,
            APPLYCONFIGTODEVICE = 2,
        }

        /// <summary>
        /// Keys of the dictionary that SendInfo builds for the ParametersChanged callback.
        /// </summary>
        public enum InfoID : int
        {
            LASTSAVE ,
            LASTLOAD ,
            LASTAPPLY ,
        }

        private GetDeviceFields _getfields = null;
        private ParametersChanged _paramchange = null;
        private List<object> _devicefields = null;

        /// <summary>
        /// Pending actions: Addaction enqueues and ExecuteAction dequeues, and a ConcurrentQueue
        /// lets these run on different threads.
        /// </summary>
        private ConcurrentQueue<ManagementAction> _actionlist = null;
        /// <summary>
        /// Replaced as a whole by ReadSettings when a file loads; FactoryParameters is created here
        /// and not written anywhere else in this class.
        /// </summary>
        private List<SNMPConfigParameter> _userparameters;
        private List<SNMPConfigParameter> _factoryparameters;
        /// <summary>
        /// File last read by ReadSettings; ApplyConfig copies it into _appliedfilename after a
        /// successful send.
        /// </summary>
        private string _selectedfilename = null;
        private string _savedfilename = null;
        /// <summary>
        /// Holds either a file name or a status text such as "Upload Error" set by ApplyConfig.
        /// </summary>
        private string _appliedfilename = null;

        /// <summary>
        /// Both callbacks are optional: without getfields, saving writes an empty list, and without
        /// paramchange, SendInfo does nothing.
        /// </summary>
        public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
        {
            _userparameters = new List<SNMPConfigParameter>();
            _factoryparameters = new List<SNMPConfigParameter>();
            _actionlist = new ConcurrentQueue<ManagementAction>();
            _paramchange = paramchange;
            _getfields = getfields;
        }

        public ConcurrentQueue<ManagementAction> ActionList { get => _actionlist; }
        public List<SNMPConfigParameter> UserParameters { get => _userparameters; }
        public List<SNMPConfigParameter> FactoryParameters { get => _factoryparameters; }
        public string SelectedFileName { get => _selectedfilename; }
        public string SavedFileName { get => _savedfilename; }
        public string AppliedFileName { get => _appliedfilename; }

        /// <summary>
        /// Expects the file path as the first parameter. Returns false only when no parameter is
        /// given, and returns true even if the file yields no list, in which case the current
        /// parameters and name are kept. Read or cast exceptions propagate; OpenFile catches them
        /// and shows a message box.
        /// </summary>
        private bool ReadSettings(params object[] parameters)
        {
            if ((parameters != null) && (parameters.Length > 0))
            {
                List<SNMPConfigParameter> cfgdata = HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>((string)parameters[0]);
                if (cfgdata != null)
                {
                    // The name is recorded only after the read produced a list, so a load that
                    // yields nothing leaves the previous name in place.
                    _selectedfilename = (string)parameters[0];
                    _userparameters = cfgdata;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Parameters are the target file name, then the user-level flag, then the only-config
        /// flag, each flag given as a value whose text parses as a bool. Text that fails to parse
        /// leaves the flag false.
        /// </summary>
        private bool SaveSettings(params object[] parameters)
        {
            if ((parameters != null) && (parameters.Length > 1))
            {
                string filename = (string)parameters[0];
                bool userlevel = false;
                bool onlyconfig = false;
                // bool.TryParse accepts "True" or "false" in any case, so a boxed bool passed
                // through Addaction round-trips through ToString.
                bool.TryParse(parameters[1].ToString(), out userlevel);
                bool.TryParse(parameters[2].ToString(), out onlyconfig);
                List<object> DeviceFields = _getfields==null?null:_getfields(userlevel, onlyconfig);
                List<SNMPConfigParameter> actlist = null;

                FillConfig(DeviceFields, out actlist, onlyconfig);

                // The saved name is stored and SendInfo notifies only when the XML write reports
                // success.
                if ((actlist!=null) &&
                    (HelperClass.WriteToXmlFile(filename, actlist, false)))
                {
                    _savedfilename = filename;
                    SendInfo();
                }
            }
            return true;
        }

        /// <summary>
        /// Parameters are the SNMPConfigParameter list and the IConnection to send it on. Only
        /// entries with IsSetField are sent, in one Send call; for example, a file with 5 entries
        /// of which 2 are set fields sends those 2. On success the applied name becomes the
        /// selected file. With no set fields it becomes "Not a Config File". Missing or wrong-typed
        /// parameters, or a failed send, give "Upload Error". Returns true only on a successful
        /// send.
        /// </summary>
        public bool ApplyConfig(params object[] parameters)
        {
            if ((parameters != null) && ((parameters.Length) > 1))
            {
                List<SNMPConfigParameter> cfglist = parameters[0] as List<SNMPConfigParameter>;
                IConnection conn = parameters[1] as IConnection;
                if ((cfglist != null) && (conn != null))
                {
                    List<Object> fieldslisttmp = new List<Object>();
                    fieldslisttmp.AddRange(cfglist.Where(item => item.IsSetField));

                    if (fieldslisttmp.Count >0 )
                    {
                        if (conn.Send(fieldslisttmp, null))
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
        /// Turns each non-null field into an SNMPConfigParameter carrying its OID, value, type and
        /// description, with isconfig copied into every entry. A null list gives an empty actlist,
        /// and the method returns true in every case. An item that is not ISNMP makes the foreach
        /// cast throw.
        /// </summary>
        private bool FillConfig(List<Object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
        {
            actlist = new List<SNMPConfigParameter>();
            actlist.Clear();
            if (fields != null)
            {
                foreach (ISNMP fieldsnmp in fields)
                {
                    if (fieldsnmp!=null)
                    {
                        // Fields whose description contains "ALC Level" have their value passed
                        // through BRPL38Parameters.TruncConverter, and their last flag is false.
                        if (fieldsnmp.GetFieldDescription().Contains(@"ALC Level"))
                        {
                            actlist.Add(new SNMPConfigParameter(fieldsnmp.GetOid()
                                ,BRPL38Parameters.TruncConverter(fieldsnmp.GetFieldValue())
                                , fieldsnmp.GetFieldType()
                                ,fieldsnmp.GetFieldDescription()
                                ,isconfig
                                ,false));
                        }
                        else
                        {
                            // Any other field keeps its value, except SAVEINI, which is stored as
                            // "1" and is the only entry whose last flag is true.
                            actlist.Add(new SNMPConfigParameter(fieldsnmp.GetOid()
                                ,(fieldsnmp.GetFieldDescription()=="SAVEINI")?"1": fieldsnmp.GetFieldValue() //保存処理はやりにくいので、SAVEINIの場合は出力ではコマンドを送る
                                ,fieldsnmp.GetFieldType()
                                ,fieldsnmp.GetFieldDescription()
                                ,isconfig
                                ,fieldsnmp.GetFieldDescription()=="SAVEINI"));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a save dialog and, if it is confirmed, queues a SAVECONFIGTOFILE action instead of
        /// writing at once; the write happens on the next ExecuteAction. parameters[0] and
        /// parameters[1] are the user-level and only-config flags, and parameters[2] is the
        /// suggested file name. Returns false when the dialog is cancelled.
        /// </summary>
        public bool SaveFile(params object[] parameters)
        {
            bool result = false;
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = @"XML|*.xml";
            dlg.CheckPathExists = true;
            dlg.AddExtension = true;
            dlg.FileName = (parameters[2].ToString() != @"") ? (parameters[2].ToString()) : (@"");
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    // The chosen path goes first to match the order SaveSettings reads: name, user
                    // level, only config.
                    Addaction(ActionID.SAVECONFIGTOFILE, dlg.FileName,parameters[0],parameters[1]);
                    result = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the chosen file at once rather than through the queue. It is itself the handler
        /// for LOADCONFIGFROMFILE, so when queued, the dialog opens during ExecuteAction. Its
        /// parameters are not used, and any exception is shown in a message box and gives false.
        /// </summary>
        public bool OpenFile(params object[] parameters)
        {
            bool result = false;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = @"XML|*.xml";
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    result = ReadSettings(dlg.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps the handler for each ActionID in a ManagementAction and enqueues it.
        /// LOADCONFIGFROMFILE takes no parameters, SAVECONFIGTOFILE reads three (name, user level,
        /// only config) and APPLYCONFIGTODEVICE reads two (parameter list, connection). Returns
        /// false if the queue is null or the id matches no case. Fewer parameters than a case reads
        /// throw IndexOutOfRangeException.
        /// </summary>
        public bool Addaction(ActionID actaction, params object[] actionparameters)
        {
            switch (actaction)
            {
                case ActionID.LOADCONFIGFROMFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, OpenFile));
                        return true;
                    }
                    break;
                case ActionID.SAVECONFIGTOFILE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, SaveSettings, actionparameters[0],actionparameters[1],actionparameters[2]));
                        return true;
                    }
                    break;
                case ActionID.APPLYCONFIGTODEVICE:
                    if (_actionlist != null)
                    {
                        _actionlist.Enqueue(new ManagementAction((int)actaction, ApplyConfig,actionparameters[0],actionparameters[1]));
                        return true;
                    }
                    break;
            }

            return false;
        }

        public bool ExecuteAction()
        {
            if (_actionlist != null)
            {
                // At most 10 actions run per call, so 14 queued actions finish over two calls (10,
                // then 4). Each action is followed by SendInfo, so listeners see the names right
                // after it, and then a 10 ms pause.
                for (int i = 0; (_actionlist.Count > 0) & (i < 10); i++)
                {
                    ManagementAction actact = null;
                    if (_actionlist.TryDequeue(out actact))
                    {
                        if (actact != null)
                        {
                           actact.ExecuteAction();
                            SendInfo();
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh dictionary with all three InfoID keys on every call. A value is null
        /// until something has been saved, loaded or applied.
        /// </summary>
        private void SendInfo()
        {
            if (_paramchange != null)
            {
                Dictionary<InfoID, string> infodict = new Dictionary<InfoID, string>();
                infodict.Add(InfoID.LASTSAVE, _savedfilename);
                infodict.Add(InfoID.LASTLOAD, _selectedfilename);
                infodict.Add(InfoID.LASTAPPLY, _appliedfilename);
                _paramchange(infodict);
            }
        }
    }
}
