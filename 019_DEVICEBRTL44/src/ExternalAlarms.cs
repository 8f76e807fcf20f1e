/*
 * Exposes a device's four external alarm inputs and a fan-installed flag as SNMP-backed fields,
 * each pairing a display CommandField with an SNMPField address. InitFields builds all nine fields
 * from one SNMPConfig derived from the constructor parameters. It lists them in a fixed order:
 * polarities 1 to 4, names 1 to 4, then the fan flag. SyncData, the GetSNMPFields overloads and
 * GetFieldConfig walk FieldList to sync or collect the underlying SNMP objects. RefreshAlarms maps
 * a list of alarm states onto the four polarity fields, and IsParameterMismatch compares each
 * field's current text with its display text.
 */
namespace DEVICE_BRTL44
{
  using System.Collections.Generic;
  using CommonHelpers;
  using System.Net.NetworkInformation;
  using MelveTro;
  using DEVICE_BRTL44.BRTL44.ParameterBlocks;

  /// <summary>
  /// Parameter block for the external alarm inputs; its fields are created by InitFields during
  /// construction.
  /// </summary>
  public class ExternalAlarms : DevParamBlock
  {
    private SNMPCommandField _ext1polarity;
    private SNMPCommandField _ext2polarity;
    private SNMPCommandField _ext3polarity;
    private SNMPCommandField _ext4polarity;
    private SNMPCommandField _ext1name;
    private SNMPCommandField _ext2name;
    private SNMPCommandField _ext3name;
    private SNMPCommandField _ext4name;
    private SNMPCommandField _faninstalled;

    /// <summary>
    /// InitFields is called here, after the base constructor has run.
    /// </summary>
    public ExternalAlarms(Dictionary<string, string> parameters, EllaNix.IParam deviceparameters = null) :
      base(parameters, deviceparameters)
    {
      InitFields(parameters);
    }

    public SNMPCommandField Ext1Polarity
    {
      get { return _ext1polarity; }
    }

    public SNMPCommandField Ext2Polarity
    {
      get { return _ext2polarity; }
    }

    public SNMPCommandField Ext3Polarity
    {
      get { return _ext3polarity; }
    }

    public SNMPCommandField Ext4Polarity
    {
      get { return _ext4polarity; }
    }

    public SNMPCommandField Ext1Name
    {
      get { return _ext1name; }
    }

    public SNMPCommandField Ext2Name
    {
      get { return _ext2name; }
    }

    public SNMPCommandField Ext3Name
    {
      get { return _ext3name; }
    }

    public SNMPCommandField Ext4Name
    {
      get { return _ext4name; }
    }

    public SNMPCommandField FanInstalled
    {
      get { return this._faninstalled; }
    }

    /// <summary>
    /// Returns true when at least one field's MomText differs from its MomDisplayText; the loop
    /// does not stop at the first difference, and with no field list the answer is false.
    /// </summary>
    public override bool IsParameterMismatch()
    {
      bool mismatch = false;
      if (_fieldlist != null)
      {
        foreach (SNMPCommandField f in _fieldlist)
        {
          if (f.FieldObject.MomText != f.FieldObject.MomDisplayText)
          {
            mismatch = true;
          }
        }
      }

      return mismatch;
    }

    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      // A new list replaces any earlier one, so calling this again rebuilds all nine fields rather
      // than adding duplicates.
      this._fieldlist = new List<SNMPCommandField>();
      SNMPConfig snmpconfig = null;
      CommandField fld = null;
      // One configuration, read from the parameters, is shared by every field built below.
      snmpconfig = (SNMPConfig)SNMPConfig.GetConfig(actparameters);
      fld = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters);
      // Polarity fields are Integer32; the four polarity addresses differ only in their last arc,
      // 1 to 4.
      SNMPChannel.SNMPField snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._ext1polarity = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext1Polarity);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._ext2polarity = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext2Polarity);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._ext3polarity = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext3Polarity);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._ext4polarity = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext4Polarity);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("Ext1Name"), _deviceparameters);
      // Name fields use OctetString, and their addresses differ from the polarity ones in the
      // second-to-last arc.
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fld.DisplayName);
      this._ext1name = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext1Name);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("Ext2Name"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fld.DisplayName);
      this._ext2name = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext2Name);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("Ext3Name"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fld.DisplayName);
      this._ext3name = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext3Name);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("Ext4Name"), _deviceparameters);
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, fld.DisplayName);
      this._ext4name = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(Ext4Name);

      fld = new CommandField(new CommandFieldConfig().SetDisplayName("Fan Installed"), _deviceparameters);
      // The fan flag is a single Integer32 scalar, and its address lies outside the table used by
      // the alarm fields.
      snmp = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.20.0", Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, fld.DisplayName);
      this._faninstalled = new SNMPCommandField(fld, snmp);
      this._fieldlist.Add(FanInstalled);
    }

    /// <summary>
    /// For each field, SNMPObject is always added, even when null, followed by its Ini and Fac
    /// objects where they exist; the result follows FieldList order.
    /// </summary>
    public override List<object> GetSNMPFields()
    {
      List<object> lst = new List<object>();
      foreach (SNMPCommandField field in FieldList)
      {
        lst.Add(field.SNMPObject);
        if (field.SNMPObjectIni != null)
        {
          lst.Add(field.SNMPObjectIni);
        }

        if (field.SNMPObjectFac != null)
        {
          lst.Add(field.SNMPObjectFac);
        }
      }

      return lst;
    }

    /// <summary>
    /// Passes both flags to every field and returns true in all cases, whatever each field's sync
    /// does.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in FieldList)
      {
        field.SyncValues(autorefresh, forcerefresh);
      }

      return true;
    }

    /// <summary>
    /// Expects at least four entries: index 0 to 3 drive alarm 1 to 4, true setting major and false
    /// setting cleared; a shorter list throws when indexed, and null leaves all levels as they are.
    /// </summary>
    public override void RefreshAlarms(List<bool> alarmlist)
    {
      if (alarmlist != null)
      {
        Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? (int)CommonHelpers.AlarmValues.ALARM_LEVEL_MAJOR : (int)CommonHelpers.AlarmValues.ALARM_LEVEL_CLEARED);
        Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? (int)CommonHelpers.AlarmValues.ALARM_LEVEL_MAJOR : (int)CommonHelpers.AlarmValues.ALARM_LEVEL_CLEARED);
        Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? (int)CommonHelpers.AlarmValues.ALARM_LEVEL_MAJOR : (int)CommonHelpers.AlarmValues.ALARM_LEVEL_CLEARED);
        Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? (int)CommonHelpers.AlarmValues.ALARM_LEVEL_MAJOR : (int)CommonHelpers.AlarmValues.ALARM_LEVEL_CLEARED);
      }
    }

    /// <summary>
    /// Unlike GetSNMPFields, only the main SNMPObject of each field is returned, and null ones are
    /// skipped.
    /// </summary>
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> lst = new List<object>();
      foreach (SNMPCommandField field in FieldList)
      {
        if (field.SNMPObject != null)
        {
          lst.Add(field.SNMPObject);
        }
      }

      return lst;
    }

    /// <summary>
    /// Same walk as the parameterless overload, but Ini objects are included only when IsIni is
    /// true and Fac objects only when IsFactory is true; with both false, only the main objects
    /// remain.
    /// </summary>
    public override List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true)
    {
      List<object> lst = new List<object>();
      foreach (SNMPCommandField field in FieldList)
      {
        lst.Add(field.SNMPObject);
        if ((field.SNMPObjectIni != null) && IsIni)
        {
          lst.Add(field.SNMPObjectIni);
        }

        if ((field.SNMPObjectFac != null) && IsFactory)
        {
          lst.Add(field.SNMPObjectFac);
        }
      }

      return lst;
    }
  }
}
