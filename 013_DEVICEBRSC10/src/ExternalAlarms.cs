/*
 * Builds SNMP fields for the polarity and name settings of the external alarm inputs of one
 * rf/slave pair, and flags them from the center alarm word. A caller takes the bit list from
 * CenterAlarms.GetAlarmStateList and passes it to RefreshAlarms, which sets the alarm level on the
 * polarity fields. IsBlockError and IsParameterMismatch then summarize the visible fields.
 * SyncData, GetSNMPFields and GetFieldConfig hand the field list to the shared block machinery,
 * like the matching methods of CenterAlarms.
 */
using System.Collections.Generic;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRSC10
{
  public class ExternalAlarms : DevParamBlock
  {
    /// <summary>
    /// Passed with _oidPreTag into GenerateOid for each field; both default to 1 from the
    /// constructor.
    /// </summary>
    private int _rfIndex;
    private int _slaveIndex;
    private SNMPCommandField _ext1polarity = null;
    private SNMPCommandField _ext2polarity = null;
    private SNMPCommandField _ext3polarity = null;
    private SNMPCommandField _ext4polarity = null;
    private SNMPCommandField _ext1name = null;
    private SNMPCommandField _ext2name = null;
    private SNMPCommandField _ext3name = null;
    private SNMPCommandField _ext4name = null;
    private SNMPCommandField _faninstalled = null;
    /// <summary>
    /// Passed to GenerateOid with each field's template and the two indexes.
    /// </summary>
    protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4";

    public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
      : base(parameters, deviceparameters)
    {
      this._rfIndex = rfIndex;
      this._slaveIndex = slaveIndex;
      this.InitFields(parameters);
    }

    public SNMPCommandField Ext1Polarity
    {
      get
      {
        return this._ext1polarity;
      }
    }

    public SNMPCommandField Ext2Polarity
    {
      get
      {
        return this._ext2polarity;
      }
    }

    public SNMPCommandField Ext3Polarity
    {
      get
      {
        return this._ext3polarity;
      }
    }

    public SNMPCommandField Ext4Polarity
    {
      get
      {
        return this._ext4polarity;
      }
    }

    public SNMPCommandField Ext1Name
    {
      get
      {
        return this._ext1name;
      }
    }

    public SNMPCommandField Ext2Name
    {
      get
      {
        return this._ext2name;
      }
    }

    public SNMPCommandField Ext3Name
    {
      get
      {
        return this._ext3name;
      }
    }

    public SNMPCommandField Ext4Name
    {
      get
      {
        return this._ext4name;
      }
    }

    public SNMPCommandField FanInstalled
    {
      get
      {
        return this._faninstalled;
      }
    }

    /// <summary>
    /// True when any field carries a nonzero alarm level while its control is visible. A null or
    /// empty field list gives false. The loop keeps scanning after the first hit, which does not
    /// change the result.
    /// </summary>
    public override bool IsBlockError()
    {
      bool flag = false;
      if (this._fieldlist != null)
      {
        foreach (SNMPCommandField field in this._fieldlist)
        {
          if (field.FieldObject.IsAlarm != 0 && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
            flag = true;
        }
      }
      return flag;
    }

    /// <summary>
    /// True when a visible field's MomText differs from its MomDisplayText by ordinal string
    /// comparison. A null or empty field list gives false.
    /// </summary>
    public override bool IsParameterMismatch()
    {
      bool flag = false;
      if (this._fieldlist != null)
      {
        foreach (SNMPCommandField field in this._fieldlist)
        {
          if (field.FieldObject.MomText != field.FieldObject.MomDisplayText && field.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
            flag = true;
        }
      }
      return flag;
    }

    /// <summary>
    /// Appends fields in the order polarity 1, polarity 2, name 1, name 2; SyncData and
    /// GetSNMPFields walk them in this order. Each CommandField is given _deviceparameters from the
    /// base, and all fields share one SNMPConfig built from the constructor parameters.
    /// </summary>
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      _fieldlist = new List<SNMPCommandField>();

      MelveTro.SNMPConfig config = null;
      CommandField commandField = null;
      MelveTro.SNMPChannel.SNMPField snmpField = null;
      config = MelveTro.SNMPConfig.GetConfig(actparameters);
      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
      snmpField = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._ext1polarity = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(Ext1Polarity);

      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
      snmpField = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.2.2", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._ext2polarity = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(Ext2Polarity);

      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Name"), _deviceparameters);
      snmpField = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, commandField.DisplayName);
      this._ext1name = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(Ext1Name);


      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Name"), _deviceparameters);
      snmpField = new MelveTro.SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.6.1.3.2", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, commandField.DisplayName);
      this._ext2name = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(Ext2Name);

    }

    /// <summary>
    /// Same flattening as in CenterAlarms: the SNMPObject of each field, then its Ini and Fac
    /// objects when they are not null.
    /// </summary>
    public override List<object> GetSNMPFields()
    {
      List<object> objectList = new List<object>();
      foreach (SNMPCommandField field in (List<SNMPCommandField>)this.FieldList)
      {
        objectList.Add(field.SNMPObject);
        if (field.SNMPObjectIni != null)
          objectList.Add(field.SNMPObjectIni);
        if (field.SNMPObjectFac != null)
          objectList.Add(field.SNMPObjectFac);
      }
      return objectList;
    }

    /// <summary>
    /// Syncs each field with the given flags and returns true regardless of outcome.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in this.FieldList)
        field.SyncValues(autorefresh, forcerefresh);
      return true;
    }

    /// <summary>
    /// Expects a list indexed by bit position with at least 14 entries, such as the 32 from
    /// CenterAlarms.GetAlarmStateList; a shorter list throws ArgumentOutOfRangeException. A null
    /// list leaves the alarm levels as they were. Example: entry 12 true and entry 13 false set
    /// polarity 1 to ERROR and polarity 2 to NOALARM.
    /// </summary>
    public void RefreshAlarms(List<bool> alarmlist)
    {
      if (alarmlist == null)
        return;

      Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT1] ? BRSC10Parameters.ERROR : BRSC10Parameters.NOALARM);
      Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.EXT2] ? BRSC10Parameters.ERROR : BRSC10Parameters.NOALARM);
    }

    /// <summary>
    /// Returns the SNMPObject of each field whose ID is not the empty string, in field order.
    /// </summary>
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> objectList = new List<object>();
      foreach (SNMPCommandField field in this.FieldList)
      {
        if (field.FieldObject.ID != string.Empty)
          objectList.Add(field.SNMPObject);
      }
      return objectList;
    }
  }
}
