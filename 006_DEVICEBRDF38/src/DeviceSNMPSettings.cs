/*
 * Builds the device's SNMP settings block. It holds fixed scalar fields for the SNMP version
 * limits, the context name, the trap enables and the trap intervals, then five trap table rows,
 * all in the one inherited field list. The constructor runs InitFields once, after the base
 * constructor has stored the device parameters the fields need. The overrides below walk that list
 * in order to collect SNMP objects, sync every field and pick out the configurable ones.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;
using static DEVICE_BRDF38.BRDFBaseParameters;

namespace DEVICE_BRDF38
{

  /// <summary>
  /// Because the fields live in the inherited list, the base checks IsBlockError,
  /// IsParameterMismatch and TranslateFields also cover every trap row field.
  /// </summary>
  public class DeviceSNMPSettings : DevParamBlock
  {

    #region private members
    private SNMPCommandField _snmpContext;
    private SNMPCommandField _globaltrapen;
    private SNMPCommandField _trapintervalfailed;
    private SNMPCommandField _trapintervalhb;
    private SNMPCommandField _hbenable;
    private SNMPCommandField _minsnmpversion;
    private SNMPCommandField _maxsnmpversion;
    private SNMPCommandField _mintrapversion;
    private TrapTableRowData _row1;
    private TrapTableRowData _row2;
    private TrapTableRowData _row3;
    private TrapTableRowData _row4;
    private TrapTableRowData _row5;
    #endregion

    #region constructor
    /// <summary>
    /// The base constructor runs first and sets _deviceparameters, which every CommandField in
    /// InitFields receives. A null deviceparameters is passed on unchanged.
    /// </summary>
    public DeviceSNMPSettings(Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
    {
      InitFields(parameters);

    }
    #endregion

    public SNMPCommandField SNMPContext { get { return _snmpContext; } }
    public SNMPCommandField GlobalTrapEn { get { return _globaltrapen; } }
    public SNMPCommandField TrapintervalFailed { get { return _trapintervalfailed; } }
    public SNMPCommandField TrapintervalHB { get { return _trapintervalhb; } }
    public SNMPCommandField HBEnable { get { return _hbenable; } }
    public SNMPCommandField MinSNMPVersion { get { return _minsnmpversion; } }
    public SNMPCommandField MaxSNMPVersion { get { return _maxsnmpversion; } }
    public SNMPCommandField MinTrapVersion { get { return _mintrapversion; } }
    public TrapTableRowData Row1 { get { return _row1; } }
    public TrapTableRowData Row2 { get { return _row2; } }
    public TrapTableRowData Row3 { get { return _row3; } }
    public TrapTableRowData Row4 { get { return _row4; } }
    public TrapTableRowData Row5 { get { return _row5; } }

    #region functions
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      // The list is assigned before anything is added, so base methods such as TranslateFields,
      // which loop over _fieldlist without a null check, find a list once construction is done.
      _fieldlist = new List<SNMPCommandField>();
      // One SNMP configuration, read from the block's parameters, is shared by every scalar field
      // below.
      SNMPConfig snmpconfig = null;
      //set up snmp driver
      snmpconfig = SNMPConfig.GetConfig(actparameters);

      // Both locals are reused for each scalar. Each step builds a CommandField, pairs it with an
      // SNMPField at a fixed OID and SNMP type, stores the pair in its backing field and appends
      // it through the matching property.
      CommandField field = null;
      SNMPChannel.SNMPField commandfield = null;

      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Min. SNMP Version")
        .SetID("MINSNMP"),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.40.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _minsnmpversion = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(MinSNMPVersion);

      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Max. SNMP Version")
        .SetID("MINSNMP"),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.65.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _maxsnmpversion = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(MaxSNMPVersion);

      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("SNMP Context Name"),
          _deviceparameters, "---");
      // Unlike the other scalars, this one is read as an OctetString, so its value is text rather
      // than an Integer32.
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.70.0", (byte)Lextm.SharpSnmpLib.SnmpType.OctetString, snmpconfig, field.DisplayName);
      _snmpContext = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(SNMPContext);
      
      // InEnabledDisabledConverter comes from BRDFBaseParameters through the static using and is
      // set as both the field value and the send value converter.
      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Global Trap Enable")
        .SetID("GLOBALTRAPEN")
        .SetFieldValueConverter(InEnabledDisabledConverter)
        .SetSendValueConverter(InEnabledDisabledConverter),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.3.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _globaltrapen = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(GlobalTrapEn);

      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Heartbeat Trap Enable")
        .SetID("HBEN")
        .SetFieldValueConverter(InEnabledDisabledConverter)
        .SetSendValueConverter(InEnabledDisabledConverter),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.7.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _hbenable = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(HBEnable);

      // SetUnit only attaches the seconds unit; the value still travels as a plain Integer32.
      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Alarm Trap Interval")
        .SetID("TFI")
        .SetUnit("s"),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.5.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _trapintervalfailed = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(TrapintervalFailed);

      field = new CommandField(new CommandFieldConfig()
        .SetDisplayName("Heartbeat Interval")
        .SetID("THBI")
        .SetUnit("s"),
          _deviceparameters, "---");
      commandfield = new SNMPChannel.SNMPField(".1.3.6.1.4.1.38142.2.1.6.6.0", (byte)Lextm.SharpSnmpLib.SnmpType.Integer32, snmpconfig, field.DisplayName);
      _trapintervalhb = new SNMPCommandField(field, commandfield);
      _fieldlist.Add(TrapintervalHB);

      // Rows are numbered 1 to 5 and appended after the scalar fields. FieldList is ordered
      // scalars first, then rows 1 to 5. The rows take this block's device parameters, which
      // validate a typed or chosen community and target (the first-commit base gave them the
      // device's by default).
      _row1 = new TrapTableRowData(actparameters, 1, _deviceparameters);
      _fieldlist.AddRange(_row1.GetFields());
      _row2 = new TrapTableRowData(actparameters, 2, _deviceparameters);
      _fieldlist.AddRange(_row2.GetFields());
      _row3 = new TrapTableRowData(actparameters, 3, _deviceparameters);
      _fieldlist.AddRange(_row3.GetFields());
      _row4 = new TrapTableRowData(actparameters, 4, _deviceparameters);
      _fieldlist.AddRange(_row4.GetFields());
      _row5 = new TrapTableRowData(actparameters, 5, _deviceparameters);
      _fieldlist.AddRange(_row5.GetFields());
    }


    /// <summary>
    /// Returns the block's own list object, so a caller that changes it changes the block's fields.
    /// </summary>
    public override List<SNMPCommandField> GetFields()
    {
      return FieldList;
    }

    /// <summary>
    /// Each field adds its SNMPObject, then its ini and factory objects when they are not null. For
    /// example, two fields, the first with both extra objects and the second with neither, give
    /// four entries in that order. Since this form is overridden, the base GetSNMPFields(bool,
    /// bool) calls it.
    /// </summary>
    public override List<object> GetSNMPFields()
    {
      List<object> retval = new List<object>();

      foreach (SNMPCommandField scf in FieldList)
      {
        retval.Add(scf.SNMPObject);

        if (scf.SNMPObjectIni != null)
          retval.Add(scf.SNMPObjectIni);

        if (scf.SNMPObjectFac != null)
          retval.Add(scf.SNMPObjectFac);
      }

      return retval;
    }

    /// <summary>
    /// Calls SyncValues on every field, scalars first and then rows, passing both flags through,
    /// and returns true whatever the fields do.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in FieldList)
      {
        field.SyncValues(autorefresh, forcerefresh);
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Both flags are ignored. Only fields whose FieldObject.ID is not empty are taken, and only
    /// their SNMPObject, without the ini or factory objects.
    /// </summary>
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> retval = new List<object>();

      foreach (SNMPCommandField scf in FieldList)
      {
        if (scf.FieldObject.ID != "")
          retval.Add(scf.SNMPObject);
      }

      return retval;
    }
  }
}
