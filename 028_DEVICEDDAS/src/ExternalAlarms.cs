/*
 * Models four external alarm inputs of a device as SNMP-backed command fields: for each input, one
 * Integer32 polarity value and one OctetString name, all sharing one SNMPConfig built from the
 * constructor's parameters. The constructor fills the shared field list. The overrides then walk
 * that list in one fixed order (polarities 1 to 4, then names 1 to 4) to sync values, collect SNMP
 * objects and detect mismatches. Alarm states arrive separately as a list of booleans and are
 * applied to the polarity fields only.
 */
using EllaNix;
using CommonHelpers;
using MelveTro;
using System.Collections.Generic;


namespace DEVICE_DDAS
{
  /// <summary>
  /// Each private field below is assigned once in InitFields and also added to _fieldlist, so the
  /// read-only properties and the list hand out the same instances.
  /// </summary>
  public class ExternalAlarms : DevParamBlock
  {
    // fields
    private SNMPCommandField _ext1polarity;
    private SNMPCommandField _ext2polarity;
    private SNMPCommandField _ext3polarity;
    private SNMPCommandField _ext4polarity;

    /// <summary>
    /// The name fields come after the polarity fields in _fieldlist, which sets their position in
    /// sync and SNMP object order.
    /// </summary>
    private SNMPCommandField _ext1name;
    private SNMPCommandField _ext2name;
    private SNMPCommandField _ext3name;
    private SNMPCommandField _ext4name;

    // ctors
    public ExternalAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
    {
      // The properties return null until this call has built the fields.
      InitFields(parameters);
    }

    // properties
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

    // functions
    public override bool IsParameterMismatch()
    {
      // The loop does not stop at the first difference, but the result is the same: true as soon
      // as any field's MomText differs from its MomDisplayText. A null field list gives false.
      bool bval = false;
      if (_fieldlist != null)
      {
        foreach (SNMPCommandField f in _fieldlist)
        {
          if (f.FieldObject.MomText != f.FieldObject.MomDisplayText)
          {
            bval = true;
          }
        }
      }
      return bval;
    }
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      // A fresh list is created, so calling InitFields again discards the previous fields rather
      // than adding duplicates.
      _fieldlist = new List<SNMPCommandField>();

      SNMPConfig config = null;
      CommandField basefield = null;
      SNMPChannel.SNMPField snmpfield = null;
      // One config object is read from the parameters and shared by all eight SNMP fields.
      config = SNMPConfig.GetConfig(actparameters);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 1 Polarity"), _deviceparameters, "---");
      // The polarity OIDs differ only in their last arc (1 to 4), under the same prefix ending in
      // .2.
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.1", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _ext1polarity = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext1Polarity);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 2 Polarity"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.2", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _ext2polarity = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext2Polarity);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 3 Polarity"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.3", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _ext3polarity = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext3Polarity);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("External Alarm 4 Polarity"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.2.4", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _ext4polarity = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext4Polarity);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Ext1Name"), _deviceparameters, "---");
      // The name fields use the sibling column ending in .3 and are read as OctetString instead of
      // Integer32.
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.1", (byte)(SnmpType.OctetString), config, basefield.DisplayName, -1, 2, 1500);
      _ext1name = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext1Name);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Ext2Name"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.2", (byte)(SnmpType.OctetString), config, basefield.DisplayName, -1, 2, 1500);
      _ext2name = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext2Name);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Ext3Name"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.3", (byte)(SnmpType.OctetString), config, basefield.DisplayName, -1, 2, 1500);
      _ext3name = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext3Name);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("Ext4Name"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField("1.3.6.1.4.1.38142.5.1.1.1.100.2.30.1.1.3.4", (byte)(SnmpType.OctetString), config, basefield.DisplayName, -1, 2, 1500);
      _ext4name = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.Ext4Name);
    }
    public override List<object> GetSNMPFields()
    {
      List<object> templist = new List<object>();
      // Objects are grouped per field: the main SNMP object first, then the Ini and Fac objects
      // when they exist. A field with only a main object contributes one entry.
      foreach (SNMPCommandField f in this.FieldList)
      {
        templist.Add(f.SNMPObject);
        if (f.SNMPObjectIni != null)
        {
          templist.Add(f.SNMPObjectIni);
        }
        if (f.SNMPObjectFac != null)
        {
          templist.Add(f.SNMPObjectFac);
        }
      }
      return templist;
    }
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField f in this.FieldList)
      {
        // The flags are passed through unchanged to every field, and the method reports true
        // regardless of what each field's sync does.
        f.SyncValues(autorefresh, forcerefresh);
      }
      return true;
    }
    public override void RefreshAlarms(List<bool> alarmlist)
    {
      if (alarmlist != null)
      {
        // Entry i maps to input i+1, with true giving alarm level 2 and false giving 0. The list
        // must hold at least four entries. A null list leaves the current levels untouched, and
        // the name fields never receive an alarm level.
        Ext1Polarity.FieldObject.SetAlarmLevel(alarmlist[0] ? 2 : 0);
        Ext2Polarity.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
        Ext3Polarity.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
        Ext4Polarity.FieldObject.SetAlarmLevel(alarmlist[3] ? 2 : 0);
      }
    }
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> flist = new List<object>();

      foreach (SNMPCommandField f in this.FieldList)
      {
        // Only fields with a non-empty ID are returned, and only their main SNMP object. The
        // superuser and onlyconfig arguments do not change the result.
        if (f.FieldObject.ID != string.Empty)
        {
          flist.Add(f.SNMPObject);
        }
      }

      return flist;
    }
  }
}
