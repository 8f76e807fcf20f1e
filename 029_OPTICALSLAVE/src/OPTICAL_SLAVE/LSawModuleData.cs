/*
 * Represents one uplink amplifier module, read and set over SNMP, as a parameter block. The
 * constructor stores the RF and slave indices and then calls InitFields. InitFields builds
 * fourteen SNMP-backed fields, each pairing a display CommandField with SNMP objects whose OIDs
 * come from HelperClass.GenerateOid using those indices and _oidPreTag. Seven fields only read
 * measurements or states, and seven are settable parameters with two extra SNMP objects each.
 * Syncing, alarm checks, display index changes, parameter validation and the SNMP object lists all
 * walk that list or the named fields, so they rely on InitFields having run first.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonDeviceModules.ParameterBlock;
using CommonHelpers;
using System.Collections.Generic;
using System.Windows;

namespace OPTICAL_SLAVE
{
  /// <summary>
  /// Parameter block for one module instance. The rfIndex and slaveIndex given to the constructor
  /// select the instance and both default to 1.
  /// </summary>
  public class LSawModuleData : DevParamBlock
  {
    /// <summary>
    /// Passed to GenerateOid for every SNMP object. It is set before InitFields runs, so changing
    /// it later does not change the OIDs of fields already built.
    /// </summary>
    private int _rfIndex = 1;
    /// <summary>
    /// Second index passed to GenerateOid. Like _rfIndex, it only affects fields built after it is
    /// set.
    /// </summary>
    private int _slaveIndex = 1;
    /// <summary>
    /// A plain CommandField with empty texts and a "---" placeholder. It is never added to
    /// _fieldlist, so SyncData, IsBlockError and ChangeDisplayIndex never touch it.
    /// </summary>
    private CommandField _visibleModuleCount;
    private SNMPCommandField _rfState;
    private SNMPCommandField _alcregvolt;
    private SNMPCommandField _overdrivestate;
    private SNMPCommandField _overdriveLevel;
    private SNMPCommandField _forwardpower;
    private SNMPCommandField _current;
    private SNMPCommandField _mutestate;
    private SNMPCommandField _gain;
    private SNMPCommandField _gainB;
    private SNMPCommandField _alc;
    private SNMPCommandField _overdriveprot;
    private SNMPCommandField _muteen;
    private SNMPCommandField _mutelevel;
    private SNMPCommandField _mutespeed;
    /// <summary>
    /// Prefix passed with every OID template to GenerateOid. InitFields runs inside the
    /// constructor, so any later assignment to this protected field does not alter the OIDs already
    /// generated.
    /// </summary>
    protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.1.10.4";

    /// <summary>
    /// Both indices are stored before InitFields is called because every OID built there depends on
    /// them. The base constructor is given null as its third argument.
    /// </summary>
    public LSawModuleData(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
      : base(parameters, deviceparameters, null)
    {
      this._rfIndex = rfIndex;
      this._slaveIndex = slaveIndex;
      this.InitFields(parameters);
    }

    public CommandField VisibleModuleCount => this._visibleModuleCount;

    public SNMPCommandField RFState => this._rfState;

    public SNMPCommandField ALCRegVolt => this._alcregvolt;

    public SNMPCommandField OverdriveState => this._overdrivestate;

    public SNMPCommandField OverdriveLevel => this._overdriveLevel;

    public SNMPCommandField ForwardPower => this._forwardpower;

    public SNMPCommandField Current => this._current;

    public SNMPCommandField MuteState => this._mutestate;

    public SNMPCommandField Gain => this._gain;

    public SNMPCommandField GainB => this._gainB;

    public SNMPCommandField ALC => this._alc;

    public SNMPCommandField OverdriveProt => this._overdriveprot;

    public SNMPCommandField MuteEn => this._muteen;

    public SNMPCommandField MuteLevel => this._mutelevel;

    public SNMPCommandField MuteSpeed => this._mutespeed;

    /// <summary>
    /// Pushes the new display index onto each SNMP field's display object, then lets the base class
    /// apply it. If InitFields has not yet created the list, the null check skips the loop.
    /// </summary>
    public override void ChangeDisplayIndex(int newindex)
    {
      if (this._fieldlist != null)
      {
        foreach (SNMPCommandField field in this._fieldlist)
          field.FieldObject.DisplayIndex = newindex;
      }
      base.ChangeDisplayIndex(newindex);
    }

    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      // Prefixed to every SNMP field name, for example "Uplink " + "RF State" gives "Uplink RF
      // State".
      string prename = "Uplink ";
      // A new list on each call, so running InitFields again discards the previous fields. The
      // order of the Add calls below is the order used by SyncData, IsBlockError and
      // GetSNMPFields.
      this._fieldlist = new List<SNMPCommandField>();
      // One SNMP configuration taken from the block's parameters is shared by every SNMP object
      // created below.
      SNMPConfig config = SNMPConfig.GetConfig(actparameters);
      this._visibleModuleCount = new CommandField("", "", "", "", null, "---");
      // Read-only pattern: a display config with value and alarm converters, one SNMP object built
      // from a single OID, and the remaining SNMPCommandField arguments left null. RF State is
      // synced and alarm-checked but is not returned by GetFieldConfig.
      CommandField commandField1 = new CommandField(new CommandFieldConfig().SetDisplayName("RF State").SetFieldValueConverter(SlaveBaseParameters.InOnOffErrorConverter).SetFieldAlarmConverter(SlaveBaseParameters.OnOffAlarmConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.4.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField1.DisplayName);
      this._rfState = new SNMPCommandField(commandField1, readGetObject, null, null, null, null, null);
      this._fieldlist.Add(this.RFState);
      CommandField commandField2 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive State").SetFieldValueConverter(SlaveBaseParameters.InOverdriveConverter).SetFieldAlarmConverter(SlaveBaseParameters.OverdriveAlarmConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject1 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.6.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField2.DisplayName);
      this._overdrivestate = new SNMPCommandField(commandField2, readGetObject1, null, null, null, null, null);
      this._fieldlist.Add(this.OverdriveState);
      // Numeric readings such as Overdrive Level, Forward Power and Module Current use
      // LimitDecPlacesConverter and a unit. They have no alarm converter, so their alarm level
      // comes from RefreshAlarms.
      CommandField commandField3 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Level").SetUnit("dB").SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.17.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField3.DisplayName);
      this._overdriveLevel = new SNMPCommandField(commandField3, readGetObject2, null, null, null, null, null);
      this._fieldlist.Add(this.OverdriveLevel);
      CommandField commandField4 = new CommandField(new CommandFieldConfig().SetDisplayName("Forward Power").SetUnit("dBm").SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.7.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField4.DisplayName);
      this._forwardpower = new SNMPCommandField(commandField4, readGetObject3, null, null, null, null, null);
      this._fieldlist.Add(this.ForwardPower);
      CommandField commandField5 = new CommandField(new CommandFieldConfig().SetDisplayName("Module Current").SetUnit("A").SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject4 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.8.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField5.DisplayName);
      this._current = new SNMPCommandField(commandField5, readGetObject4, null, null, null, null, null);
      this._fieldlist.Add(this.Current);
      // The control is collapsed, but the field is still in the list. It is therefore still
      // synced, checked by IsBlockError and returned by GetFieldConfig when onlyconfig is false.
      CommandField commandField6 = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Reg. Voltage").SetUnit("V").SetControlVisible(Visibility.Collapsed).SetFieldValueConverter(SlaveBaseParameters.LimitDecPlacesConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject5 = new SNMPChannel.SNMPField(HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.5.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField6.DisplayName);
      this._alcregvolt = new SNMPCommandField(commandField6, readGetObject5, null, null, null, null, null);
      this._fieldlist.Add(this.ALCRegVolt);
      CommandField commandField7 = new CommandField(new CommandFieldConfig().SetDisplayName("Mute State").SetFieldValueConverter(SlaveBaseParameters.InActiveConverter).SetFieldAlarmConverter(SlaveBaseParameters.ActiveAlarmConverter).SetControlVisible(Visibility.Visible), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject6 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.5.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField7.DisplayName);
      this._mutestate = new SNMPCommandField(commandField7, readGetObject6, null, null, null, null, null);
      this._fieldlist.Add(this.MuteState);
      // Settable pattern: the ID and the SETPARAM group mark the field as a parameter. Three OIDs
      // that differ only in one component feed the read object and the two further SNMP arguments.
      // For Gain those components are 2.1.2, 2.1.3 and 2.1.4.
      CommandField commandField8 = new CommandField(new CommandFieldConfig().SetDisplayName("Gain").SetUnit("dB").SetID("GAIN").SetGroupID("SETPARAM"), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject7 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.2.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField8.DisplayName);
      SNMPChannel.SNMPField setObject1 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.3.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField8.DisplayName);
      SNMPChannel.SNMPField snmpField1 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.4.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField8.DisplayName);
      this._gain = new SNMPCommandField(commandField8, readGetObject7, setObject1, snmpField1, null, null, null);
      this._fieldlist.Add(this.Gain);
      // Same three-object layout as Gain, continuing the same branch with components 2.1.5, 2.1.6
      // and 2.1.7.
      CommandField commandField9 = new CommandField(new CommandFieldConfig().SetDisplayName("Gain (B)").SetUnit("dB").SetID("GAIN").SetGroupID("SETPARAM"), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject8 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.5.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField9.DisplayName);
      SNMPChannel.SNMPField setObject2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.6.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField9.DisplayName);
      SNMPChannel.SNMPField snmpField2 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.2.1.7.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField9.DisplayName);
      this._gainB = new SNMPCommandField(commandField9, readGetObject8, setObject2, snmpField2, null, null, null);
      this._fieldlist.Add(this.GainB);
      // ALC Level uses TruncConverter for display. Its three objects sit in the 1.1.x branch.
      CommandField commandField10 = new CommandField(new CommandFieldConfig().SetDisplayName("ALC Level").SetUnit("dBm").SetID("ALCUP").SetGroupID("SETPARAM").SetFieldValueConverter(SlaveBaseParameters.TruncConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject9 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.2.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField10.DisplayName);
      SNMPChannel.SNMPField setObject3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.3.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField10.DisplayName);
      SNMPChannel.SNMPField snmpField3 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.1.1.4.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 4, config, prename + commandField10.DisplayName);
      this._alc = new SNMPCommandField(commandField10, readGetObject9, setObject3, snmpField3, null, null, null);
      this._fieldlist.Add(this.ALC);
      // The same enabled/disabled converter is used both for display and for values sent to the
      // device, so one mapping covers both directions.
      CommandField commandField11 = new CommandField(new CommandFieldConfig().SetDisplayName("Overdrive Prot.").SetID("OVERP").SetGroupID("SETPARAM").SetFieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter).SetSendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject10 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.2.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField11.DisplayName);
      SNMPChannel.SNMPField setObject4 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.3.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField11.DisplayName);
      SNMPChannel.SNMPField snmpField4 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.3.1.4.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField11.DisplayName);
      this._overdriveprot = new SNMPCommandField(commandField11, readGetObject10, setObject4, snmpField4, null, null, null);
      this._fieldlist.Add(this.OverdriveProt);
      // Mute enable uses the same two-way converter as Overdrive Prot. Its objects are 25.1.2 to
      // 25.1.4, next to the read-only Mute State at 25.1.5.
      CommandField commandField12 = new CommandField(new CommandFieldConfig().SetDisplayName("Mute").SetID("MUTE").SetGroupID("SETPARAM").SetFieldValueConverter(SlaveBaseParameters.InEnabledDisabledConverter).SetSendValueConverter(SlaveBaseParameters.InEnabledDisabledConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject11 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.2.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField12.DisplayName);
      SNMPChannel.SNMPField setObject5 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.3.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField12.DisplayName);
      SNMPChannel.SNMPField snmpField5 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.4.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField12.DisplayName);
      this._muteen = new SNMPCommandField(commandField12, readGetObject11, setObject5, snmpField5, null, null, null);
      this._fieldlist.Add(this.MuteEn);
      // Mute Level reads at 25.1.9 and uses 25.1.10 and 25.1.11 for its other two objects. It
      // truncates its displayed value like ALC Level.
      CommandField commandField13 = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Level").SetID("MUTEL").SetUnit("dBm").SetGroupID("SETPARAM").SetFieldValueConverter(SlaveBaseParameters.TruncConverter), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject12 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.9.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField13.DisplayName);
      SNMPChannel.SNMPField setObject6 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.10.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField13.DisplayName);
      SNMPChannel.SNMPField snmpField6 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.11.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField13.DisplayName);
      this._mutelevel = new SNMPCommandField(commandField13, readGetObject12, setObject6, snmpField6, null, null, null);
      this._fieldlist.Add(this.MuteLevel);
      // Displayed as "Mute Time" but stored in _mutespeed and exposed as MuteSpeed. It has no
      // value converter, and its objects use components 25.1.6 to 25.1.8.
      CommandField commandField14 = new CommandField(new CommandFieldConfig().SetDisplayName("Mute Time").SetID("MUTES").SetUnit("(s)").SetGroupID("SETPARAM"), this._deviceparameters, "---");
      SNMPChannel.SNMPField readGetObject13 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.6.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField14.DisplayName);
      SNMPChannel.SNMPField setObject7 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.7.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField14.DisplayName);
      SNMPChannel.SNMPField snmpField7 = new SNMPChannel.SNMPField(HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.1.10.4.1.4.4.25.1.8.1", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, prename + commandField14.DisplayName);
      this._mutespeed = new SNMPCommandField(commandField14, readGetObject13, setObject7, snmpField7, null, null, null);
      this._fieldlist.Add(this.MuteSpeed);
    }

    /// <summary>
    /// Maps fixed positions of an external alarm list onto three fields: index 1 to Forward Power,
    /// 2 to Module Current and 27 to Overdrive Level. True sets level 2 and false clears it to 0.
    /// The list must hold at least 28 entries or indexing throws. Other fields' alarm levels are
    /// left as they are.
    /// </summary>
    public override void RefreshAlarms(List<bool> alarmlist)
    {
      this.ForwardPower.FieldObject.SetAlarmLevel(alarmlist[1] ? 2 : 0);
      this.Current.FieldObject.SetAlarmLevel(alarmlist[2] ? 2 : 0);
      this.OverdriveLevel.FieldObject.SetAlarmLevel(alarmlist[27] ? 2 : 0);
    }

    /// <summary>
    /// Always false, so IsBlockError reports any field alarm without suppression.
    /// </summary>
    public bool ISModuleDisabled() => false;

    /// <summary>
    /// When adaptive gain is on, the Gain, Gain (B), ALC Level and Overdrive Prot. controls are
    /// disabled, and they are re-enabled when it is off. The mute parameters keep their current
    /// enabled state in both cases.
    /// </summary>
    public void SetAdaptiveGain(bool adapstate)
    {
      if (adapstate)
      {
        this.Gain.FieldObject.IsEnabled = false;
        this.GainB.FieldObject.IsEnabled = false;
        this.ALC.FieldObject.IsEnabled = false;
        this.OverdriveProt.FieldObject.IsEnabled = false;
      }
      else
      {
        this.Gain.FieldObject.IsEnabled = true;
        this.GainB.FieldObject.IsEnabled = true;
        this.ALC.FieldObject.IsEnabled = true;
        this.OverdriveProt.FieldObject.IsEnabled = true;
      }
    }

    /// <summary>
    /// Hands the block's field list to callers without copying it.
    /// </summary>
    public override List<SNMPCommandField> GetFields() => this.FieldList;

    /// <summary>
    /// Collects the SNMP objects to poll, in field order. Each field adds its main SNMPObject every
    /// time and adds SNMPObjectIni and SNMPObjectFac only when they are non-null.
    /// </summary>
    public override List<object> GetSNMPFields()
    {
      List<object> snmpFields = new List<object>();
      foreach (SNMPCommandField field in this.FieldList)
      {
        snmpFields.Add(field.SNMPObject);
        if (field.SNMPObjectIni != null)
          snmpFields.Add(field.SNMPObjectIni);
        if (field.SNMPObjectFac != null)
          snmpFields.Add(field.SNMPObjectFac);
      }
      return snmpFields;
    }

    /// <summary>
    /// Asks every field to sync with the given flags. It returns true regardless of what each
    /// field's sync did.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in this.FieldList)
        field.SyncValues(autorefresh, forcerefresh);
      return true;
    }

    /// <summary>
    /// True if any field in _fieldlist has a non-zero IsAlarm. Because ISModuleDisabled always
    /// returns false, the final &amp; leaves that result unchanged. An empty list gives false.
    /// </summary>
    public override bool IsBlockError()
    {
      bool flag = false;
      foreach (SNMPCommandField field in this._fieldlist)
      {
        if (field.FieldObject.IsAlarm != 0)
          flag = true;
      }
      return flag & !this.ISModuleDisabled();
    }

    /// <summary>
    /// Only the seven settable parameters are compared. The read-only measurements are never part
    /// of a mismatch check.
    /// </summary>
    public override bool IsParameterMismatch(DevParamBlock.CheckMode checkMode)
    {
      // Same seven fields, in the same order, as the onlyconfig branch of GetFieldConfig. Keep the
      // two in step when adding a parameter.
      List<SNMPCommandField> fields = new List<SNMPCommandField>()
      {
        this.Gain,
        this.GainB,
        this.ALC,
        this.OverdriveProt,
        this.MuteEn,
        this.MuteLevel,
        this.MuteSpeed
      };
      return this.ValidatParameters(fields, checkMode);
    }

    /// <summary>
    /// Returns the main SNMP objects only. The superuser argument is not used.
    /// </summary>
    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> fieldConfig = new List<object>();
      // Config-only mode returns the seven settable parameters.
      if (onlyconfig)
      {
        fieldConfig.Add(this.Gain.SNMPObject);
        fieldConfig.Add(this.GainB.SNMPObject);
        fieldConfig.Add(this.ALC.SNMPObject);
        fieldConfig.Add(this.OverdriveProt.SNMPObject);
        fieldConfig.Add(this.MuteEn.SNMPObject);
        fieldConfig.Add(this.MuteLevel.SNMPObject);
        fieldConfig.Add(this.MuteSpeed.SNMPObject);
      }
      else
      {
        // Full mode adds five read-only fields before the seven parameters, giving twelve objects.
        // RF State is left out in both modes.
        fieldConfig.Add(this.OverdriveState.SNMPObject);
        fieldConfig.Add(this.ForwardPower.SNMPObject);
        fieldConfig.Add(this.Current.SNMPObject);
        fieldConfig.Add(this.ALCRegVolt.SNMPObject);
        fieldConfig.Add(this.MuteState.SNMPObject);
        fieldConfig.Add(this.Gain.SNMPObject);
        fieldConfig.Add(this.GainB.SNMPObject);
        fieldConfig.Add(this.ALC.SNMPObject);
        fieldConfig.Add(this.OverdriveProt.SNMPObject);
        fieldConfig.Add(this.MuteEn.SNMPObject);
        fieldConfig.Add(this.MuteLevel.SNMPObject);
        fieldConfig.Add(this.MuteSpeed.SNMPObject);
      }
      return fieldConfig;
    }
  }
}
