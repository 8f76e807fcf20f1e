/*
 * Models the center alarm block of a device over SNMP: four fields carry the live alarm word, the
 * trap mask, the dry-contact mask and the dry polarity. A list of alarm items mirrors selected
 * bits of those words for editing. The constructor builds the fields first, then the item list
 * that every other method walks. Edits flow from the item flags through SetAlarmMask into the mask
 * fields as decimal bit sums, while RefreshAlarmMask and GetAlarmStateList parse field text back
 * into per-item flags. SyncData, GetSNMPFields and GetFieldConfig expose the same field list to
 * the shared block machinery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;

namespace DEVICE_BRSC10
{
  public class CenterAlarms : DevParamBlock
  {
    /// <summary>
    /// Bit positions within the 32-bit alarm and mask words. SetAlarmMask shifts 1 by these values,
    /// and ExternalAlarms indexes the list from GetAlarmStateList with EXT1 and EXT2, so each must
    /// stay in 0..31 and be distinct among the listed items.
    /// </summary>
    public const int V12V = 9;
    public const int TAMPER = 11;
    public const int EXT1 = 12;
    public const int EXT2 = 13;
    public const int EXT3 = 14;
    public const int EXT4 = 15;
    public const int LDLEVELA = 16;
    public const int LDALARMA = 17;
    public const int PDLEVELA = 18;
    public const int PDALARMA = 19;
    public const int PAMSTATE2 = 29;
    public const int PAMSTATE = 30;
    /// <summary>
    /// V12V_B sits at bit 31, the sign bit of an int, so a mask with this bit set is written and
    /// parsed as a negative decimal number.
    /// </summary>
    public const int V12V_B = 31;

    /// <summary>
    /// Both indexes go with the prefix into GenerateOid for every field, so one instance addresses
    /// one rf/slave pair; both default to 1.
    /// </summary>
    private int _rfIndex;
    private int _slaveIndex;
    /// <summary>
    /// Filled once by FillAlarmMask in the constructor; the mask methods and GetAlarmStateList only
    /// change flags on its items, never its membership.
    /// </summary>
    private List<AlarmMask.AlarmItem> _alarmmask = null;
    private SNMPCommandField _centeralarmmom = null;
    private SNMPCommandField _centeralarmtrapmask = null;
    private SNMPCommandField _centeralarmdrymask = null;
    private SNMPCommandField _centeralarmdrypolarity = null;
    /// <summary>
    /// Passed to GenerateOid together with each field's template and the two indexes.
    /// </summary>
    protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4.0";

    public CenterAlarms(Dictionary<string, string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
      : base(parameters, deviceparameters)
    {
      this._rfIndex = rfIndex;
      this._slaveIndex = slaveIndex;
      // InitFields must run before any mask method, since SetAlarmMask and RefreshAlarmMask
      // dereference the trap and dry mask fields it creates.
      this.InitFields(parameters);
      this.FillAlarmMask();
    }

    public List<AlarmMask.AlarmItem> AlarmMask
    {
      get
      {
        return this._alarmmask;
      }
    }

    public SNMPCommandField CenterAlarmMom
    {
      get
      {
        return this._centeralarmmom;
      }
    }

    public SNMPCommandField CenterAlarmTrapMask
    {
      get
      {
        return this._centeralarmtrapmask;
      }
    }

    public SNMPCommandField CenterAlarmDryMask
    {
      get
      {
        return this._centeralarmdrymask;
      }
    }

    public SNMPCommandField CenterAlarmDryPolarity
    {
      get
      {
        return this._centeralarmdrypolarity;
      }
    }

    /// <summary>
    /// List order is display order. Only these ten bits take part in masking. TAMPER, EXT3 and EXT4
    /// are not listed, so SetAlarmMask never sets their bits and RefreshAlarmMask never reads them.
    /// </summary>
    private void FillAlarmMask()
    {
      this._alarmmask = new List<AlarmMask.AlarmItem>();
      this._alarmmask.Add(new AlarmMask.AlarmItem("Supply Voltage A", V12V));
      this._alarmmask.Add(new AlarmMask.AlarmItem("Supply Voltage B", V12V_B));
      this._alarmmask.Add(new AlarmMask.AlarmItem("LD Level", LDLEVELA));
      this._alarmmask.Add(new AlarmMask.AlarmItem("LD Alarm", LDALARMA));
      this._alarmmask.Add(new AlarmMask.AlarmItem("PD Level", PDLEVELA));
      this._alarmmask.Add(new AlarmMask.AlarmItem("PD Alarm", PDALARMA));
      this._alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 1", EXT1));
      this._alarmmask.Add(new AlarmMask.AlarmItem("External Alarm 2", EXT2));
      this._alarmmask.Add(new AlarmMask.AlarmItem("DAB PAM Alarm", PAMSTATE));
      this._alarmmask.Add(new AlarmMask.AlarmItem("FM PAM Alarm", PAMSTATE2));
    }

    /// <summary>
    /// For items whose channel is supported, a true argument turns the flag on and a false one
    /// leaves it as it was; for unsupported items the flag is always forced off. With the defaults,
    /// every supported trap is enabled, and dry flags change only where the channel is unsupported.
    /// </summary>
    public void CheckAllAlarms(bool checktrap = true, bool checkdry = false)
    {
      this._alarmmask.Where<AlarmMask.AlarmItem>(x => x.TrapSupported).ToList<AlarmMask.AlarmItem>().ForEach(y => y.TrapEnable = checktrap || y.TrapEnable);
      this._alarmmask.Where<AlarmMask.AlarmItem>(x => !x.TrapSupported).ToList<AlarmMask.AlarmItem>().ForEach(y => y.TrapEnable = false);
      this._alarmmask.Where<AlarmMask.AlarmItem>(x => x.DrySupported).ToList<AlarmMask.AlarmItem>().ForEach(y => y.DryEnable = checkdry || y.DryEnable);
      this._alarmmask.Where<AlarmMask.AlarmItem>(x => !x.DrySupported).ToList<AlarmMask.AlarmItem>().ForEach(y => y.DryEnable = false);
    }

    /// <summary>
    /// The inverse of CheckAllAlarms: a true argument clears that flag on every item, and a false
    /// one keeps it; support is not consulted here.
    /// </summary>
    public void ClearAllAlarms(bool cleartrap = true, bool cleardry = true)
    {
      foreach (AlarmMask.AlarmItem alarmMask in this._alarmmask)
      {
        alarmMask.TrapEnable = !cleartrap && alarmMask.TrapEnable;
        alarmMask.DryEnable = !cleardry && alarmMask.DryEnable;
      }
    }

    /// <summary>
    /// Builds each word as a sum of 1 &lt;&lt; AlarmIndex over enabled and supported items, which
    /// equals a bitwise OR because the listed indexes are distinct. Example: traps on Supply
    /// Voltage A (bit 9) and External Alarm 1 (bit 12) give 512 + 4096 = 4608, passed as "4608".
    /// With nothing enabled, "0" is written. The dry polarity field is not touched.
    /// </summary>
    public void SetAlarmMask()
    {
      int trapsetting = 0;
      int drysetting = 0;
      foreach (AlarmMask.AlarmItem alarmMask in this._alarmmask)
      {
        if (alarmMask.TrapEnable && alarmMask.TrapSupported)
          trapsetting += 1 << alarmMask.AlarmIndex;
        if (alarmMask.DryEnable && alarmMask.DrySupported)
          drysetting += 1 << alarmMask.AlarmIndex;
      }
      this.CenterAlarmTrapMask.FieldObject.SetCommandValue(trapsetting.ToString());
      this.CenterAlarmDryMask.FieldObject.SetCommandValue(drysetting.ToString());
    }

    /// <summary>
    /// Parses the read-back mask texts; a null, empty or non-numeric text, or one beyond int range,
    /// parses to 0, so every flag reads false. The Mom flags always track the read-back values,
    /// while syncMom also overwrites the editable flags, replacing any edits made since.
    /// Unsupported channels read false either way.
    /// </summary>
    public void RefreshAlarmMask(bool syncMom = false)
    {
      string mom1 = CenterAlarmTrapMask.FieldObject.MomText;
      string mom2 = CenterAlarmDryMask.FieldObject.MomText;
      int trap = 0, dry = 0;
      int.TryParse(mom1, out trap);
      int.TryParse(mom2, out dry);

      foreach (AlarmMask.AlarmItem alarmMask in this._alarmmask)
      {
        if (syncMom)
        {
          alarmMask.TrapEnable = alarmMask.TrapSupported ? HelperClass.BitFromInt32(trap, alarmMask.AlarmIndex) : false;
          alarmMask.DryEnable = alarmMask.DrySupported ? HelperClass.BitFromInt32(dry, alarmMask.AlarmIndex) : false;
        }
        alarmMask.TrapEnableMom = alarmMask.TrapSupported ? HelperClass.BitFromInt32(trap, alarmMask.AlarmIndex) : false;
        alarmMask.DryEnableMom = alarmMask.DrySupported ? HelperClass.BitFromInt32(dry, alarmMask.AlarmIndex) : false;
      }
    }

    /// <summary>
    /// Creates the four fields in a fixed order and appends each to _fieldlist, which GetFields,
    /// SyncData, GetSNMPFields and GetFieldConfig later walk in that order. All four share one
    /// SNMPConfig built from the constructor parameters.
    /// </summary>
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      _fieldlist = new List<SNMPCommandField>();

      SNMPConfig config = null;
      CommandField commandField = null;
      SNMPChannel.SNMPField snmpField = null;
      config = SNMPConfig.GetConfig(actparameters);
      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms"));
      snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.1.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._centeralarmmom = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(CenterAlarmMom);

      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Trap Mask").SetID("TRAPMASK"));
      snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.3.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._centeralarmtrapmask = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(CenterAlarmTrapMask);

      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Mask").SetID("TRAPMASK"));
      snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.4.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._centeralarmdrymask = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(CenterAlarmDryMask);

      commandField = new CommandField(new CommandFieldConfig().SetDisplayName("CenterAlarms Dry Polarity").SetID("TRAPMASK"));
      snmpField = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.11.5.0", this._oidPreTag, this._rfIndex, this._slaveIndex), 2, config, commandField.DisplayName);
      this._centeralarmdrypolarity = new SNMPCommandField(commandField, snmpField, null, null, null, null, null);
      this._fieldlist.Add(CenterAlarmDryPolarity);
    }

    /// <summary>
    /// Returns all 32 bits of the live alarm word, with list index equal to bit position, so
    /// callers can index it with the constants above, as ExternalAlarms.RefreshAlarms does. As a
    /// side effect, each listed item's AlarmState becomes 2 when its bit is set and 0 otherwise.
    /// Example: text "4096" makes entry 12 true and External Alarm 1's state 2. Unparseable text
    /// gives 32 false entries.
    /// </summary>
    public List<bool> GetAlarmStateList()
    {
      string mom = this._centeralarmmom.FieldObject.MomText;
      List<bool> boolList = new List<bool>();
      int result = 0;
      int.TryParse(mom, out result);
      for (int index = 0; index < 32; ++index)
        boolList.Add(HelperClass.BitFromInt32(result, index));
      foreach (AlarmMask.AlarmItem alarmMask in this._alarmmask)
        alarmMask.AlarmState = HelperClass.BitFromInt32(result, alarmMask.AlarmIndex) ? 2 : 0;
      return boolList;
    }

    public override List<SNMPCommandField> GetFields()
    {
      return this.FieldList;
    }

    /// <summary>
    /// Flattens the fields into one list in field order: each field's SNMPObject, followed by its
    /// SNMPObjectIni and SNMPObjectFac when those are not null.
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
    /// Calls SyncValues on each field with the same flags and returns true whatever those calls do.
    /// </summary>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField field in this.FieldList)
        field.SyncValues(autorefresh, forcerefresh);
      return true;
    }

    /// <summary>
    /// Keeps, in field order, only the SNMPObject of fields whose ID differs from the empty string.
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
