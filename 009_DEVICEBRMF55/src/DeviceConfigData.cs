/*
 * Handles a device's configuration files: it saves the current SNMP fields to XML, loads a saved
 * list of SNMPConfigParameter, and sends a loaded list to the device over an IConnection.
 * Addaction queues save, load and apply requests as ManagementAction items on a concurrent queue,
 * and ExecuteAction runs up to ten of them per call. The last saved, loaded and applied file names
 * and the apply progress are kept in shared fields. SendInfo pushes them together to the optional
 * ParametersChanged callback after each step. Saving pulls the fields through the optional
 * GetDeviceFields callback and converts them with FillConfig.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.Concurrent;
using MelveTro;
using MelveTro.SNMPChannel;

namespace DEVICE_BRMF55
{
  public class DeviceConfigData
  {
    public enum ActionID { SAVECONFIGTOFILE, LOADCONFIGFROMFILE, APPLYCONFIGTODEVICE }
    public enum InfoID { LASTSAVE, LASTLOAD, LASTAPPLY, PROGRESSACT, PROGRESSMAX }
    /// <summary>
    /// Returns the device's current fields for saving. SaveSettings passes its two flags through
    /// unchanged, and FillConfig casts each item to ISNMP, skipping nulls.
    /// </summary>
    public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);
    /// <summary>
    /// Receives a new dictionary holding all five InfoID entries on every SendInfo call. The
    /// file-name entries are null until the matching save, load or apply has set them.
    /// </summary>
    public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);
    private GetDeviceFields _getfields;
    private ParametersChanged _paramchange;

    private List<object> _devicefields;

    /// <summary>
    /// Addaction fills this queue and ExecuteAction drains it. Because it is a ConcurrentQueue,
    /// enqueueing and dequeueing may happen on different threads.
    /// </summary>
    private ConcurrentQueue<ManagementAction> _actionlist;

    public ConcurrentQueue<ManagementAction> ActionList { get { return _actionlist; } }

    private List<SNMPConfigParameter> _userparameters;
    /// <summary>
    /// ReadSettings replaces this list with a new instance instead of filling it, so a reference
    /// taken earlier keeps the old contents.
    /// </summary>
    public List<SNMPConfigParameter> UserParameters { get { return _userparameters; } }

    private List<SNMPConfigParameter> _factoryparameters;
    public List<SNMPConfigParameter> FactoryParameters { get { return _factoryparameters; } }

    /// <summary>
    /// A successful ReadSettings sets this name. ApplyConfig copies it into _appliedfilename when
    /// every send succeeds, whatever list was actually passed to it.
    /// </summary>
    private string _selectedfilename;
    private string _savedfilename;
    /// <summary>
    /// Besides a copied file name, ApplyConfig can also store the status texts "Not a Config File"
    /// or "Upload Error" here.
    /// </summary>
    private string _appliedfilename;
    public string SelectedFileName { get { return _selectedfilename; } }
    public string SavedFileName { get { return _savedfilename; } }
    public string AppliedFileName { get { return _appliedfilename; } }

    /// <summary>
    /// Apply progress, counted as sent parameters out of _progressmax. The idle state is 0 of 1,
    /// which is set here and restored after a successful apply.
    /// </summary>
    private int _progress;
    private int _progressmax;
    public int Progress { get { return _progress; } }
    public int ProgressMax { get { return _progressmax; } }

    public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null)
    {
      _userparameters = new List<SNMPConfigParameter>();
      _factoryparameters = new List<SNMPConfigParameter>();
      _actionlist = new ConcurrentQueue<ManagementAction>();
      _paramchange = paramchange;
      _getfields = getfields;
      _progress = 0;
      _progressmax = 1;
    }
    /// <summary>
    /// Expects the file path in parameters[0]. Returns true whenever a path is given, even if the
    /// XML read yields null; in that case the selected name and user parameters stay as they were.
    /// </summary>
    private bool ReadSettings(params object[] parameters)
    {
      if ((parameters != null) && (parameters.Length > 0))
      {
        List<MelveTro.SNMPChannel.SNMPConfigParameter> savelist = CommonHelpers.HelperClass.ReadFromXmlFile<List<MelveTro.SNMPChannel.SNMPConfigParameter>>((string)parameters[0]);
        if (savelist != null)
        {
          _selectedfilename = (string)parameters[0];
          _userparameters = savelist;
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Expects filename, forbhe and onlyconfig. The flags are parsed from their string form, so a
    /// value that does not parse stays false. Without a GetDeviceFields callback, FillConfig gets
    /// null and an empty list is written. The name is recorded and reported only when
    /// WriteToXmlFile reports success, but the method returns true either way.
    /// </summary>
    private bool SaveSettings(params object[] parameters)
    {
      if ((parameters != null) && (parameters.Length > 1))
      {
        string filename = (string)parameters[0];
        bool forbhe = false;
        bool onlyconfig = false;
        Boolean.TryParse(parameters[1].ToString(), out forbhe);
        Boolean.TryParse(parameters[2].ToString(), out onlyconfig);

        List<object> actionlist = (_getfields != null) ? _getfields(forbhe, onlyconfig) : null; 
        List<SNMPConfigParameter> savelist;
        FillConfig(actionlist, out savelist, onlyconfig);
        if (savelist != null)
          if (CommonHelpers.HelperClass.WriteToXmlFile<List<MelveTro.SNMPChannel.SNMPConfigParameter>>(filename, savelist, false))
          {
            _savedfilename = filename;
            SendInfo();
          }
      }
      return true;
    }
    /// <summary>
    /// parameters[0] must be a List of SNMPConfigParameter and parameters[1] an IConnection.
    /// Anything else, or fewer than two items, ends as "Upload Error".
    /// </summary>
    public bool ApplyConfig(params object[] parameters)
    {
      if ((parameters != null) && (parameters.Length > 1))
      {
        var tempparam = parameters[0] as List<SNMPConfigParameter>;
        var conn = parameters[1] as IConnection;
        if ((tempparam != null) && (conn != null))
        {
          List<object> list = new List<object>();
          // Only parameters with IsSetField and a value are sent, one per Send call (a field never
          // read is saved without one, and Send can't convert it), as 006's and 030's apply. An
          // empty result is treated as a file that holds no configuration.
          list.AddRange(tempparam.Where(item => (item.IsSetField == true) && !string.IsNullOrEmpty(item.FieldValue)));
          if (list.Count > 0)
          {
            _progressmax = list.Count;
            _progress = 0;
            bool ret = true;
            // Every item is sent even after an earlier one fails; ret only records whether all of
            // them succeeded. With three parameters, progress goes 1/3, 2/3, 3/3, and SendInfo
            // reports each step.
            foreach (var item in list)
            {
              bool retsend = conn.Send(new List<object>() { item }, null);
              ret &= retsend;
              _progress++;
              SendInfo();
              Thread.Sleep(10);
            }
            // If any send failed, the method falls through to "Upload Error". Progress is left at
            // its last count and the maximum at list.Count.
            if (ret)
            {
              _appliedfilename = _selectedfilename;
              _progress = ProgressMax;
              SendInfo();
              // The completed 3/3 state stays visible for two seconds before progress returns to
              // idle 0/1. The wait blocks the thread that runs the action.
              Thread.Sleep(2000);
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
      _appliedfilename = "Upload Error";
      return false;
    }
    /// <summary>
    /// Builds a new list from the given fields, skipping null entries; a null fields list gives an
    /// empty result. isconfig is stored on every entry.
    /// </summary>
    private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
    {
      actlist = new List<SNMPConfigParameter>();
      actlist.Clear();
      if (fields != null)
        foreach (ISNMP snmp in fields)
        {
          if (snmp != null)
          {
            // A field whose description contains "ALC Level" has its value passed through
            // BRMF55Parameters.TruncConverter. A field described exactly as "SAVEINI" is stored
            // with value "1" and true as its last constructor argument. Every other field keeps
            // its current value with false.
            if(snmp.GetFieldDescription().Contains("ALC Level"))
            {
              actlist.Add(new SNMPConfigParameter(snmp.GetOid(), BRMF55Parameters.TruncConverter(snmp.GetFieldValue()), snmp.GetFieldType(), snmp.GetFieldDescription(), isconfig, false));
            }
            else
              actlist.Add(new SNMPConfigParameter(snmp.GetOid(), (snmp.GetFieldDescription() == "SAVEINI")?"1":snmp.GetFieldValue(), snmp.GetFieldType(), snmp.GetFieldDescription(), isconfig, (snmp.GetFieldDescription() == "SAVEINI") ? true : false));
          }
        }
      return true;
    }
    /// <summary>
    /// Only queues the save; the file is written later, when ExecuteAction runs it. A relative name
    /// is placed under the current working directory. Both this and SaveReportFile pass true for
    /// forbhe and differ only in onlyconfig, which is true here.
    /// </summary>
    internal bool SaveConfigFile(string fileName)
    {
      string filename = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
      bool forbhe = true;
      bool onlyconfig = true;
      Addaction(ActionID.SAVECONFIGTOFILE, new object[] { filename, forbhe, onlyconfig });
      return true;
    }
    /// <summary>
    /// Same as SaveConfigFile but with onlyconfig false, so GetDeviceFields receives false and
    /// FillConfig stores false on every entry.
    /// </summary>
    internal bool SaveReportFile(string fileName)
    {
      string filename = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
      bool forbhe = true;
      bool onlyconfig = false;
      Addaction(ActionID.SAVECONFIGTOFILE, new object[] { filename, forbhe, onlyconfig });
      return true;
    }
    /// <summary>
    /// parameters[0] and parameters[1] become forbhe and onlyconfig of the queued save. If fewer
    /// are given, the exception thrown is caught, shown in a message box, and false is returned. A
    /// cancelled dialog also returns false.
    /// </summary>
    public bool SaveFile(params object[] parameters)
    {
      bool result = false;
      Microsoft.Win32.SaveFileDialog savefiledialog = new Microsoft.Win32.SaveFileDialog();
      savefiledialog.Filter = "XML|*.xml";
      savefiledialog.CheckPathExists = true;
      savefiledialog.AddExtension = true;
      if (savefiledialog.ShowDialog() == true)
      {
        try
        {
          Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { savefiledialog.FileName , parameters[0], parameters[1] });
          result = true;
        }
        catch (Exception except)
        {
          MessageBox.Show(except.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
          result = false;
        }
      }
      return result;
    }
    /// <summary>
    /// Works like the other overload, but opens the dialog at fileName and reports the chosen
    /// folder and the name without extension through paramDictionary. Both entries are added even
    /// on cancel, as empty strings.
    /// </summary>
    public bool SaveFile(string fileName, out Dictionary<EllaNix.CommandParameterID, object> paramDictionary, params object[] parameters)
    {
      paramDictionary = new Dictionary<EllaNix.CommandParameterID, object>();
      string directoryName = string.Empty;
      string filenamewithoutextension = string.Empty;
      bool result = false;

      Microsoft.Win32.SaveFileDialog savefiledialog = new Microsoft.Win32.SaveFileDialog();
      savefiledialog.FileName = fileName;
      savefiledialog.Filter = "XML|*.xml";
      savefiledialog.CheckPathExists = true;
      savefiledialog.AddExtension = true;
      if (savefiledialog.ShowDialog() == true)
      {
        directoryName = System.IO.Path.GetDirectoryName(savefiledialog.FileName);
        filenamewithoutextension = System.IO.Path.GetFileNameWithoutExtension(savefiledialog.FileName);

        try
        {
          Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { savefiledialog.FileName, parameters[0], parameters[1] });
          result = true;
        }
        catch (Exception except)
        {
          MessageBox.Show(except.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
          result = false;
        }
      }
      paramDictionary.Add(EllaNix.CommandParameterID.Directory, directoryName);
      paramDictionary.Add(EllaNix.CommandParameterID.FileLabel, filenamewithoutextension);
      return result;
    }
    /// <summary>
    /// Reads the chosen file at once instead of queuing it. Any exception from reading is shown in
    /// a message box and gives false.
    /// </summary>
    public bool OpenFile(params object[] parameters)
    {
      bool result = false;
      Microsoft.Win32.OpenFileDialog openfiledialog = new Microsoft.Win32.OpenFileDialog();
      openfiledialog.Filter = "XML|*.xml";
      openfiledialog.CheckFileExists = true;
      openfiledialog.CheckPathExists = true;
      openfiledialog.Multiselect = false;
      if (openfiledialog.ShowDialog() == true)
      {
        try
        {
          result = this.ReadSettings(new object[] { openfiledialog.FileName});
        }
        catch (Exception except)
        {
          MessageBox.Show(except.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
          result = false;
        }
      }
      return result;
    }
    /// <summary>
    /// SAVECONFIGTOFILE needs at least three parameters and APPLYCONFIGTODEVICE at least two,
    /// copied into a new array; extra ones are ignored and fewer throw here. LOADCONFIGFROMFILE
    /// takes none, since OpenFile asks the user for the file. Returns false only for an unlisted
    /// ID.
    /// </summary>
    public bool Addaction(ActionID actaction, params object[] actionparameters)
    {
      switch (actaction)
      {
        case ActionID.LOADCONFIGFROMFILE:
          if (_actionlist != null)
          {
            _actionlist.Enqueue(new ManagementAction((int)actaction, this.OpenFile, null));
            return true;
          }
          break;
        case ActionID.SAVECONFIGTOFILE:
          if (_actionlist != null)
          {
            _actionlist.Enqueue(new ManagementAction((int)actaction, this.SaveSettings, new object[] { actionparameters[0], actionparameters[1], actionparameters[2] } ));
            return true;
          }
          break;
        case ActionID.APPLYCONFIGTODEVICE:
          if (_actionlist != null)
          {
            _actionlist.Enqueue(new ManagementAction((int)actaction, this.ApplyConfig, new object[] { actionparameters[0], actionparameters[1] }));
            return true;
          }
          break;
        default:
          break;
      }
      return false;
    }
    /// <summary>
    /// Makes at most ten dequeue attempts per call and leaves the rest queued for the next call.
    /// Actions run on the calling thread, each followed by SendInfo and a 10 ms pause. Always
    /// returns true, whatever the actions return.
    /// </summary>
    public bool ExecuteAction()
    {
      if (_actionlist != null)
      {
        int cntr = 0;
        while ((_actionlist.Count > 0) && (cntr < 10))
        {
          ManagementAction mngact = null;
          if (_actionlist.TryDequeue(out mngact))
          {
            if (mngact != null)
            {
              mngact.ExecuteAction();
              SendInfo();
              Thread.Sleep(10);
            }
          }
          cntr++;
        }
      }
      return true;
    }
    /// <summary>
    /// Does nothing without a ParametersChanged callback. Progress values are sent as decimal
    /// strings.
    /// </summary>
    private void SendInfo()
    {
      if (_paramchange != null)
      {
        Dictionary<InfoID, string> infodict = new Dictionary<InfoID, string>();
        infodict.Add(InfoID.LASTSAVE, _savedfilename);
        infodict.Add(InfoID.LASTLOAD, _selectedfilename);
        infodict.Add(InfoID.LASTAPPLY, _appliedfilename);
        infodict.Add(InfoID.PROGRESSACT, _progress.ToString());
        infodict.Add(InfoID.PROGRESSMAX, _progressmax.ToString());
        _paramchange(infodict);
      }
    }
  }
}
