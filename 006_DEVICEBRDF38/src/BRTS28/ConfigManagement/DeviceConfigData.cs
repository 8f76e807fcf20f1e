/*
 * Manages saving, loading and applying device configuration as XML lists of SNMPConfigParameter.
 * Addaction puts requests in a ConcurrentQueue, and they run only when ExecuteAction drains it, on
 * that caller's thread. After each action and each applied item, SendInfo pushes the last saved,
 * loaded and applied names and the progress counters to the ParametersChanged callback. Optional
 * delegates supply the fields to save and filter or rewrite OIDs during apply.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using MelveTro;
using MelveTro.SNMPChannel;
using CommonDeviceModules;
using CommonHelpers;
using System.Windows;

namespace DEVICE_BRDF38.BRTS28.ConfigManagement
{
  public class DeviceConfigData
  {
    /// <summary>
    /// Each value is also passed as the ManagementAction id.
    /// </summary>
    public enum ActionID { SAVECONFIGTOFILE, LOADCONFIGFROMFILE, APPLYCONFIGTODEVICE }

    public enum InfoID { LASTSAVE, LASTLOAD, LASTAPPLY, PROGRESSACT, PROGRESSMAX }

    public delegate bool IsSubDevice();
    public delegate void ParametersChanged(Dictionary<InfoID, string> infodict);
    public delegate List<object> GetDeviceFields(bool bheuser, bool onlyconfig);

    public delegate bool OidValidForDevice(string oid);
    public delegate string ConvertOid(string oid);


    /// <summary>
    /// Optional hooks; the constructor replaces missing ones with defaults.
    /// </summary>
    private IsSubDevice _isSubDevice;
    private OidValidForDevice _isOidValid;
    private ConvertOid _convertOid;
    private GetDeviceFields _getfields;
    private ParametersChanged _paramchange;
    private ConcurrentQueue<ManagementAction> _actionlist;
    /// <summary>
    /// Holds the list last loaded by ReadSettings. ApplyConfig takes its list from its arguments
    /// instead.
    /// </summary>
    private List<SNMPConfigParameter> _userparameters;
    private List<SNMPConfigParameter> _factoryparameters;
    private string _selectedfilename;
    private string _savedfilename;
    /// <summary>
    /// Also holds status text while or after applying: "Uploading...", "Not a Config File" or
    /// "Upload Error".
    /// </summary>
    private string _appliedfilename;
    /// <summary>
    /// Counts items applied out of _progressmax.
    /// </summary>
    private int _progress;
    private int _progressmax;

    public DeviceConfigData(ParametersChanged paramchange = null, GetDeviceFields getfields = null,
                            ConvertOid convertOid = null, OidValidForDevice oidValidator = null,
                            IsSubDevice isSubDevice = null)
    {
      _userparameters = new List<SNMPConfigParameter>();
      _factoryparameters = new List<SNMPConfigParameter>();
      _actionlist = new ConcurrentQueue<ManagementAction>();
      _paramchange = paramchange;
      _getfields = getfields;
      // Defaults: OIDs pass through unchanged, every OID counts as valid, and the device is not a
      // sub-device.
      _convertOid = convertOid == null ? new ConvertOid((x) => { return x; }) : convertOid;
      _isOidValid = oidValidator == null ? new OidValidForDevice((x) => { return true; }) : oidValidator;
      _isSubDevice = isSubDevice == null ? new IsSubDevice(() => { return false; }) : isSubDevice;
      _progress = 0;
      // Starts at 1 and goes back to 1 after a successful apply; only ApplyConfig sets it to the
      // item count.
      _progressmax = 1;
    }


    public ConcurrentQueue<ManagementAction> ActionList { get { return _actionlist; } }
    public List<SNMPConfigParameter> UserParameters { get { return _userparameters; } }
    public List<SNMPConfigParameter> FactoryParameters { get { return _factoryparameters; } }
    public string SelectedFileName { get { return _selectedfilename; } }
    public string SavedFileName { get { return _savedfilename; } }
    public string AppliedFileName { get { return _appliedfilename; } }
    public int Progress { get { return _progress; } }
    public int ProgressMax { get { return _progressmax; } }

    /// <summary>
    /// Loads a list from the XML file named by parameters[0] and makes it the user parameters.
    /// Returns true whenever a name is given, even if the file gave null and nothing changed.
    /// </summary>
    private bool ReadSettings(params object[] parameters)
    {
      if (parameters != null && parameters.Length > 0)
      {
        var fieldlist = CommonHelpers.HelperClass.ReadFromXmlFile<List<SNMPConfigParameter>>((string)parameters[0]);
        if (fieldlist != null)
        {
          _selectedfilename = (string)parameters[0];
          _userparameters = fieldlist;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Expects a file name, a user flag and a config flag. Each flag is parsed from its ToString
    /// text, and anything other than true or false counts as false. Fields come from _getfields,
    /// FillConfig converts them, and the list is written as XML. Only a successful write updates
    /// SavedFileName and notifies. Always returns true.
    /// </summary>
    private bool SaveSettings(params object[] parameters)
    {
      if (parameters != null && parameters.Length > 1)
      {
        var filename = (string)parameters[0];
        var isuser = false;
        var isconfig = false;
        bool.TryParse(parameters[1].ToString(), out isuser);
        bool.TryParse(parameters[2].ToString(), out isconfig);
        // Without a GetDeviceFields delegate the fields are null and FillConfig gives an empty
        // list, which is still written.
        var netfields = _getfields == null ? null : _getfields(isuser, isconfig);
        List<SNMPConfigParameter> configlist = null;

        FillConfig(netfields, out configlist, isconfig);

        if (configlist != null && HelperClass.WriteToXmlFile<List<SNMPConfigParameter>>(filename, configlist, false))
        {
          _savedfilename = filename;
          this.SendInfo();
        }
      }
      return true;
    }
    //
    public bool ApplyConfig(params object[] parameters)
    {
      // Polls 100 ms apart until FieldReadbackValue equals the value sent. It stops after 50
      // reads, about 5 s. A command (SAVEINI) is taken as confirmed without a read.
      bool ReadBack(IConnection connection, List<object> readbackList)
      {
        // read back
        System.Threading.Thread.Sleep(100);      // give the device some time to react
        // A readback counts as confirmed when FieldReadbackValue equals this value.
        var sendvalue = (readbackList[0] as ISNMP).GetFieldValue();
        var repeat = !(readbackList[0] as SNMPConfigParameter).IsDoCommand;
        int cnt = 0;
        while (repeat)
        {
          // responseList is not used; the check reads FieldReadbackValue on the item that was
          // passed in.
          connection.Read(readbackList, out var responseList);
          var readbackvalue = (readbackList[0] as SNMPConfigParameter).FieldReadbackValue;
          cnt++;
          // The count is checked before the compare, so the 51st read ends the loop before its
          // value is compared.
          if (cnt > 50)
            return false;
          repeat = (sendvalue != readbackvalue);
          if (repeat)
            System.Threading.Thread.Sleep(100);      // give the device some time to react
        }
        return true;
      }


      //
      if (parameters != null && parameters.Length > 1)
      {
        // parameters[0] must be the list to apply and parameters[1] the IConnection. If either is
        // missing or of another type, the result is "Upload Error".
        var fieldlist = parameters[0] as List<SNMPConfigParameter>;
        var connection = parameters[1] as IConnection;
        if (fieldlist != null && connection != null)
        {
          var sendlist = new List<object>();
          // Only set fields with a non-empty value are sent. Report files, saved with the config
          // flag false, carry IsSetField false and so end as "Not a Config File".
          foreach (SNMPConfigParameter item in fieldlist.Where((item) => { return item.IsSetField && !String.IsNullOrEmpty(item.FieldValue); }).ToList())
          {
            if (_isOidValid(item.FieldOid))
            {
              // Each kept item is copied with its OID passed through _convertOid, so the caller's
              // list is not changed.
              sendlist.Add(new SNMPConfigParameter(_convertOid(item.FieldOid), item.FieldValue, item.FieldType,
                                                   item.FieldDescription, item.IsSetField, item.IsDoCommand));
            }
          }
          _appliedfilename = "Uploading...";
          this.SendInfo();
          if (sendlist.Count > 0)
          {
            _progressmax = sendlist.Count;
            _progress = 0;
            bool error = false;
            foreach (var item in sendlist)
            {
              bool sendresult = connection.Send(new List<object> { item });
              if (sendresult)
              {
                bool readbackresult = false;
                int maxReads = 0;
                // Up to five readback rounds; each failed round resends the item and waits 50 ms.
                // One last readback follows, so an item gets at most six sends and six readbacks.
                while (!readbackresult && maxReads < 5)
                {
                  ++maxReads;
                  readbackresult = ReadBack(connection, new List<object> { item });
                  if (!readbackresult)
                  {
                    connection.Send(new List<object> { item });
                    System.Threading.Thread.Sleep(50);
                  }
                }
                if (!readbackresult)
                  readbackresult = ReadBack(connection, new List<object> { item });
                // An item that fails to send or to confirm marks the whole apply as failed, but
                // the loop still moves on to the next item.
                sendresult &= readbackresult;
              }
              error |= !sendresult;
              // Progress counts items attempted, not items confirmed.
              _progress++;
              this.SendInfo();
              System.Threading.Thread.Sleep(10);      // give the device some time to react
            }
            // After the per-item pass the whole list is sent again in one request. The single &
            // evaluates both sides, so this send always runs.
            if (connection.Send(sendlist) & !error)
            {
              // On success the applied name becomes the loaded file name. Progress shows full for
              // 2 s, then resets to 0 of 1.
              _appliedfilename = _selectedfilename;
              _progress = ProgressMax;
              this.SendInfo();
              System.Threading.Thread.Sleep(2000);      // give the device some time to react
              _progress = 0;
              _progressmax = 1;
              this.SendInfo();
              return true;
            }
          }
          else
          {
            // Reached when no item passed the filters.
            _appliedfilename = "Not a Config File";
            return false;
          }
        }
      }
      // Also reached when the final send or any item failed. The progress counters stay where the
      // loop stopped.
      _appliedfilename = "Upload Error";
      return false;
    }

    /// <summary>
    /// Converts ISNMP fields to SNMPConfigParameter, storing isconfig as the set-field flag that
    /// ApplyConfig filters on. A "SAVEINI" field is stored with value "1" as a do-command, which
    /// ReadBack does not poll. Fields whose description contains "ALC Level" have their value
    /// passed through TruncConverter. Null entries are skipped, and the method returns true.
    /// </summary>
    private bool FillConfig(List<object> fields, out List<SNMPConfigParameter> actlist, bool isconfig = false)
    {
      actlist = new List<SNMPConfigParameter>();
      actlist.Clear();
      if (fields != null)
      {
        foreach (ISNMP field in fields)
        {
          if (field != null)
          {
            if (field.GetFieldDescription().Contains("ALC Level"))
            {
              actlist.Add(new SNMPConfigParameter(field.GetOid(), BRDFBaseParameters.TruncConverter(field.GetFieldValue()),
                                                  field.GetFieldType(), field.GetFieldDescription(),
                                                  isconfig, false));
            }
            else
            {
              actlist.Add(new SNMPConfigParameter(field.GetOid(),
                                                  field.GetFieldDescription() == "SAVEINI" ? "1" : field.GetFieldValue(),
                                                  field.GetFieldType(), field.GetFieldDescription(), isconfig,
                                                  field.GetFieldDescription() == "SAVEINI"));
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Queues a config save, with both flags on, to fileName under the current directory. The file
    /// is written only when ExecuteAction runs, and the return value is always true.
    /// </summary>
    internal bool SaveConfigFile(string fileName)
    {
      var fullname = Path.Combine(Directory.GetCurrentDirectory(), fileName);
      var buser = true;
      var bConfig = true;
      this.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { fullname, buser, bConfig });
      return true;
    }
    //
    internal bool SaveReportFile(string fileName)
    {
      // Same as SaveConfigFile but with the config flag off, so the file is a report that
      // ApplyConfig will not send.
      var fullname = Path.Combine(Directory.GetCurrentDirectory(), fileName);
      var buser = true;
      var bConfig = false;
      this.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { fullname, buser, bConfig });
      return true;
    }

    /// <summary>
    /// Asks for a target file and queues a save, with parameters[0] and [1] as the user and config
    /// flags. Exceptions while queuing, such as too few parameters, are shown in a message box.
    /// </summary>
    public bool SaveFile(params object[] parameters)
    {
      var result = false;
      // Configure save file dialog box 
      var dlg = new Microsoft.Win32.SaveFileDialog();
      dlg.Filter = "XML|*.xml";
      dlg.CheckPathExists = true;
      dlg.AddExtension = true;
      // Show save file dialog box 
      var retvalue = dlg.ShowDialog();

      // Process save file dialog box results 
      if (retvalue == true)
      {
        // Save user parameters file
        try
        {
          this.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { dlg.FileName, parameters[0], parameters[1] });
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
          result = false;
        }
      }
      return result;
    }

    /// <summary>
    /// Builds a default name from defaultFileName, "config" or "report" taken from parameters[1],
    /// and today's date. For "unit" with a config flag of true this gives
    /// unit_config_yyyy_MM_dd.xml with the date filled in. If defaultDirectory exists the save is
    /// queued there without asking. Otherwise, including for the empty default, a dialog proposes
    /// the name.
    /// </summary>
    public bool SaveFile(string defaultFileName, string defaultDirectory = "", params object[] parameters)
    {
      var result = false;
      var isconfig = false;
      // A null parameters array gives a null string, which parses as false.
      bool.TryParse(parameters?[1].ToString(), out isconfig);
      var defaultName = $"{defaultFileName}_{(isconfig ? "config" : "report")}_{DateTime.Now.ToString("yyyy_MM_dd")}.xml";
      if (!Directory.Exists(defaultDirectory))
      {
        // Configure save file dialog box 
        var dlg = new Microsoft.Win32.SaveFileDialog();
        dlg.Filter = "XML|*.xml";
        dlg.CheckPathExists = true;
        dlg.AddExtension = true;
        dlg.FileName = defaultName;
        // Show save file dialog box 
        if (dlg.ShowDialog() == true)
        {
          // Save user parameters file
          this.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { dlg.FileName, parameters[0], parameters[1] });
          result = true;
        }
        else
          return false;
      }
      else
      {
        var defFullName = Path.Combine(defaultDirectory, defaultName);
        try
        {
          this.Addaction(DeviceConfigData.ActionID.SAVECONFIGTOFILE, new object[] { defFullName, parameters[0], parameters[1] });
          result = true;
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
          result = false;
        }
      }
      return result;
    }

    /// <summary>
    /// Loads right away instead of through the queue. Returns ReadSettings' result, or false on
    /// cancel or error.
    /// </summary>
    public bool OpenFile(params object[] parameters)
    {
      var result = false;
      // Configure open file dialog box
      var dlg = new Microsoft.Win32.OpenFileDialog();
      dlg.Filter = "XML|*.xml";
      dlg.CheckFileExists = true;
      dlg.CheckPathExists = true;
      dlg.Multiselect = false;

      // Show open file dialog box 
      var retvalue = dlg.ShowDialog();

      // Process open file dialog box results 
      if (retvalue == true)
      {
        // Load user parameters file
        try
        {
          result = ReadSettings(dlg.FileName);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
          result = false;
        }
      }
      return result;
    }

    /// <summary>
    /// SAVECONFIGTOFILE needs three parameters and APPLYCONFIGTODEVICE needs two.
    /// LOADCONFIGFROMFILE ignores them and queues OpenFile, which shows its dialog when executed.
    /// Any other id returns false.
    /// </summary>
    public bool Addaction(DeviceConfigData.ActionID actaction, params object[] actionparameters)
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
            _actionlist.Enqueue(new ManagementAction((int)actaction, SaveSettings, actionparameters[0], actionparameters[1], actionparameters[2]));
            return true;
          }
          break;
        case ActionID.APPLYCONFIGTODEVICE:
          if (_actionlist != null)
          {
            _actionlist.Enqueue(new ManagementAction((int)actaction, ApplyConfig, actionparameters[0], actionparameters[1]));
            return true;
          }
          break;
      }
      return false;
    }
    //
    public bool ExecuteAction()
    {
      // Runs at most ten queue iterations per call, so a longer queue needs further calls. Actions
      // run on this thread, including ApplyConfig's sleeps and the file dialogs. Always returns
      // true.
      if (_actionlist != null)
      {
        int cnt = 0;
        while (_actionlist.Count > 0 && cnt < 10)
        {
          ManagementAction action = null;
          if (_actionlist.TryDequeue(out action))
          {
            if (action != null)
            {
              action.ExecuteAction();
              this.SendInfo();
              System.Threading.Thread.Sleep(10);      // give the device some time to react
            }
          }
          cnt++;
        }
      }
      return true;
    }

    private void SendInfo()
    {
      // Sends a fresh dictionary holding all five InfoID values; without a callback it does
      // nothing.
      if (_paramchange != null)
      {
        var prlist = new Dictionary<InfoID, string>();
        prlist.Add(InfoID.LASTSAVE, _savedfilename);
        prlist.Add(InfoID.LASTLOAD, _selectedfilename);
        prlist.Add(InfoID.LASTAPPLY, _appliedfilename);
        prlist.Add(InfoID.PROGRESSACT, _progress.ToString());
        prlist.Add(InfoID.PROGRESSMAX, _progressmax.ToString());
        _paramchange(prlist);
      }
    }
  }
}
