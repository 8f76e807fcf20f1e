/*
 * Builds and manages a block of monitoring values for one center unit of the device, each one a
 * display field paired with zero to three SNMP objects. The constructor stores an RF index and a
 * slave index and then calls InitFields, which creates every field and registers the SNMP-backed
 * ones in _fieldlist. That list drives the later work: SyncData refreshes the values,
 * GetSNMPFields hands out the SNMP objects, IsBlockError computes the block's error state and
 * ChangeDisplayIndex moves the fields. Alarm states arrive separately as a list of flags through
 * RefreshAlarms, which sets alarm levels and text values on the fields.
 */
using MelveTro;
using EllaNix;
using CommonDeviceModules;
using CommonHelpers;
using System.Collections.Generic;


namespace DEVICE_BRSD10
{
  public class CenterProperties : DevParamBlock
  {
    /// <summary>
    /// Together with _slaveIndex, chooses which device instance the generated OIDs address; both
    /// are passed to every GenerateOid call in InitFields.
    /// </summary>
    private int _rfIndex;
    private int _slaveIndex;

    private SNMPCommandField _ldMonitor;
    private SNMPCommandField _ldMonitorComp;
    /// <summary>
    /// The alarm, PAM state and amplifier fields are plain CommandFields with no SNMP object and
    /// are never added to _fieldlist, so only RefreshAlarms updates them. SyncData, IsBlockError
    /// and ChangeDisplayIndex do not reach them.
    /// </summary>
    private CommandField _ldAlarm;

    public SNMPCommandField LDMonitor
    {
      get 
      {
        return _ldMonitor; 
      }
    }

    public SNMPCommandField LDCMonitorComp
    {
      get 
      {
        return _ldMonitorComp; 
      }
    }

    public CommandField LDAlarm
    {
      get { return _ldAlarm; }
    }

    private SNMPCommandField _pdMonitor;
    private SNMPCommandField _pdMonitorComp;

    public SNMPCommandField PDMonitor
    {
      get 
      {
        return _pdMonitor; 
      }
    }

    public SNMPCommandField PDMonitorComp
    {
      get 
      {
        return _pdMonitorComp; 
      }
    }

    private CommandField _pdAlarm;

    public CommandField PDAlarm
    {
      get { return _pdAlarm; }
    }

    private SNMPCommandField _centerTemperature;
    private SNMPCommandField _centervoltage;
    private SNMPCommandField _supplyVoltageA;
    private SNMPCommandField _supplyVoltageB;
    private SNMPCommandField _centerconnected;
    private CommandField _pamstate;
    private CommandField _pamstate2;
    private CommandField _amplifierState;

    private SNMPCommandField _tamper;

    public SNMPCommandField CenterTemperature
    {
      get { return _centerTemperature; }
    }

    public SNMPCommandField CenterVoltage
    {
      get { return _centervoltage; } 
    }

    public SNMPCommandField SupplyVoltageA
    {
      get { return _supplyVoltageA; }
    }

    public SNMPCommandField SupplyVoltageB
    {
      get { return _supplyVoltageB; }
    }

    public SNMPCommandField CenterConnected
    {
      get { return _centerconnected; }
    }

    public CommandField PAMState
    {
      get { return _pamstate; }
    }

    public CommandField PAMState2
    {
      get { return _pamstate2; } 
    }

    public CommandField AmplifierState
    {
      get { return _amplifierState; }
    }

    public SNMPCommandField Tamper
    {
      get { return _tamper; } 
    }

    /// <summary>
    /// Prefix handed to GenerateOid together with each OID template and both indexes.
    /// </summary>
    protected string _oidPreTag = "1.3.6.1.4.1.38142.5.1.1.2.15.4"; 

    /// <summary>
    /// The indexes default to 1 when omitted.
    /// </summary>
    public CenterProperties(Dictionary<string,string> parameters, IParam deviceparameters = null, int rfIndex = 1, int slaveIndex = 1)
      : base(parameters, deviceparameters)
    {
      _rfIndex = rfIndex;
      _slaveIndex = slaveIndex;
      // Must come after the two index assignments, because InitFields builds every OID from
      // _rfIndex and _slaveIndex.
      InitFields(parameters);
    }
    /// <summary>
    /// Only fields held in _fieldlist get the new index; the CommandField-only members keep their
    /// old one.
    /// </summary>
    public override void ChangeDisplayIndex(int newindex)
    {
      if (_fieldlist != null)
      {
        foreach (SNMPCommandField cf in _fieldlist)
          cf.FieldObject.DisplayIndex = newindex;
      }
    }

    /// <summary>
    /// Diese Funktion füllt die Blockwerte ohne erneute Abfrage im Gerät nach
    /// </summary>
    protected override void InitFields(Dictionary<string,string> actparameters)
    {
      // Replaces the list on each call, so calling InitFields again drops the earlier fields
      // instead of adding duplicates.
      _fieldlist = new List<SNMPCommandField>();

      // This one SNMP configuration, read from the passed parameters, is shared by every SNMP
      // object built below.
      SNMPConfig sc = SNMPConfig.GetConfig(actparameters);

      CommandFieldConfig cfconfig;
      CommandField cf;
      SNMPChannel.SNMPField sf;
      SNMPChannel.SNMPField sf1;
      SNMPChannel.SNMPField sf2;

      // These five fields start with an empty value and get theirs only from RefreshAlarms.
      cfconfig = new CommandFieldConfig().SetDisplayName("Amplifier State");
      _amplifierState = new CommandField(cfconfig, _deviceparameters, string.Empty);
      cfconfig = new CommandFieldConfig().SetDisplayName("DAB PAM State");
      _pamstate = new CommandField(cfconfig, _deviceparameters, string.Empty);

      cfconfig = new CommandFieldConfig().SetDisplayName("DAB PAM State");
      _pamstate2 = new CommandField(cfconfig, _deviceparameters, string.Empty);
      cfconfig = new CommandFieldConfig().SetDisplayName("Alarm");
      _ldAlarm = new CommandField(cfconfig, _deviceparameters, string.Empty);
      cfconfig = new CommandFieldConfig().SetDisplayName("Alarm");
      _pdAlarm = new CommandField(cfconfig, _deviceparameters, string.Empty);

      // Value fields show "---" until their first sync, and LimitDecPlacesConverter formats the
      // value read from the device.
      cfconfig = new CommandFieldConfig().SetDisplayName("Monitor").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.1.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _ldMonitor = new SNMPCommandField(cf, sf);
      _fieldlist.Add(LDMonitor);

      cfconfig = new CommandFieldConfig().SetDisplayName("Monitor").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.2.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _pdMonitor = new SNMPCommandField(cf, sf);
      _fieldlist.Add(PDMonitor);

      cfconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      sf1 = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      sf2 = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.4.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      // The comp-level fields carry three SNMP objects each, so GetSNMPFields can return up to
      // three entries for one such field.
      _ldMonitorComp = new SNMPCommandField(cf, sf, sf1, sf2);
      // The order of these Add calls sets the order in which SyncData refreshes the fields and
      // GetSNMPFields lists their objects.
      _fieldlist.Add(LDCMonitorComp);

      cfconfig = new CommandFieldConfig().SetDisplayName("Monitor Comp. lvl").SetUnit("V").SetID("LDPD").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.2.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      sf1 = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.3.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      sf2 = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid("1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.13.8.5.1.4.1", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _pdMonitorComp = new SNMPCommandField(cf, sf, sf1, sf2);
      _fieldlist.Add(PDMonitorComp);

      cfconfig = new CommandFieldConfig().SetDisplayName("Temperature").SetUnit("°C").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.4.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _centerTemperature = new SNMPCommandField(cf, sf);
      _fieldlist.Add(CenterTemperature);

      cfconfig = new CommandFieldConfig().SetDisplayName("Center Voltage").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.65.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _centervoltage = new SNMPCommandField(cf, sf);
      _fieldlist.Add(CenterVoltage); 

      cfconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage A").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _supplyVoltageA = new SNMPCommandField(cf, sf);
      _fieldlist.Add(SupplyVoltageA); 

      cfconfig = new CommandFieldConfig().SetDisplayName("Supply Voltage B").SetUnit("V").SetFieldValueConverter(new FieldValueConverter(BRSD10Parameters.LimitDecPlacesConverter));
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.6.0", _oidPreTag, _rfIndex, _slaveIndex), 4, sc, cf.DisplayName, -1, 2, 1500);
      _supplyVoltageB = new SNMPCommandField(cf, sf);
      _fieldlist.Add(SupplyVoltageB);

      cfconfig = new CommandFieldConfig().SetDisplayName("Center Connected");
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = new SNMPChannel.SNMPField(CommonHelpers.HelperClass.GenerateOid(".1.3.6.1.4.1.38142.5.1.1.2.15.4.1.4.3.5.0", _oidPreTag, _rfIndex, _slaveIndex), 2, sc, cf.DisplayName, -1, 2, 1500);
      _centerconnected = new SNMPCommandField(cf, sf);
      _fieldlist.Add(CenterConnected);

      // Tamper gets no SNMP objects; its value and alarm level come only from RefreshAlarms.
      cfconfig = new CommandFieldConfig().SetDisplayName("Tamper").SetID("ADAPGAINLEVEL");
      cf = new CommandField(cfconfig, _deviceparameters, "---");
      sf = null;
      sf1 = null;
      sf2 = null;
      _tamper = new SNMPCommandField(cf, sf, sf1, sf2);
      _fieldlist.Add(Tamper); 
    }

    /// <summary>
    /// Diese Funktion berechnet die Warnstufe für die Conf und Gerätefelder
    /// </summary>
    public void RefreshAlarms(List<bool> alarmlist)
    {
      // Only a null or empty list is rejected here. A non-empty list shorter than the highest
      // CenterAlarms index read below throws ArgumentOutOfRangeException.
      if (alarmlist != null && alarmlist.Count > 0)
      {
        // Each flag maps to alarm level 2 when set and to 0 when clear.
        SupplyVoltageA.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.V12V] ? 2 : 0);

        PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);
        PAMState2.SetAlarmLevel(alarmlist[CenterAlarms.PAMSTATE2] ? 2 : 0);

        Tamper.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.TAMPER] ? 2 : 0);
        // A set tamper flag shows "OPEN" and a clear one shows "CLOSED", so the displayed text
        // always agrees with the alarm level set just above.
        Tamper.FieldObject.SetMomValue(alarmlist[CenterAlarms.TAMPER] ? "OPEN" : "CLOSED", false, false, true);

        LDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.LDALARMA] ? 2 : 0);
        LDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.LDLEVELA] ? 2 : 0);
        PDAlarm.SetAlarmLevel(alarmlist[CenterAlarms.PDALARMA] ? 2 : 0);
        PDMonitor.FieldObject.SetAlarmLevel(alarmlist[CenterAlarms.PDLEVELA] ? 2 : 0);

        // The AMPCONN flag works inverted for the text: true shows "NOT CONNECTED" and also gives
        // level 2.
        AmplifierState.SetMomValue(alarmlist[CenterAlarms.AMPCONN] ? "NOT CONNECTED" : "CONNECTED", false, false, true);
        AmplifierState.SetAlarmLevel(alarmlist[CenterAlarms.AMPCONN] ? 2 : 0);
      }
    }

    
    /// <summary>
    /// This block always reports no mismatch.
    /// </summary>
    public override bool IsParameterMismatch()
    {
      return false;
    }

    /// <summary>
    /// Diese Funktion prüft im Block ob ein fehlerhaftes Feld vorliegt
    /// </summary>
    public override bool IsBlockError()
    {
      // Scans the whole list instead of stopping at the first hit, and ends with the same result.
      // Example: one visible field with IsAlarm 2 gives true, while the same alarm on a field
      // whose control is collapsed or hidden gives false.
      bool iserror = false;
      if (_fieldlist != null)
      {
        foreach (SNMPCommandField cf in _fieldlist)
        {
          // Both conditions must hold, so an alarm on a field that is not visible does not count
          // as a block error.
          if (cf.FieldObject.IsAlarm != 0 && cf.FieldObject.ControlVisible == System.Windows.Visibility.Visible)
            iserror = true;
        }
      }
      return iserror;
    }

    /// <summary>
    /// Diese Funktion gibt den aktuellen Adaptive-Gain Status des Verstärkers zurück
    /// </summary>
    public bool GetAdapGainState()
    {
      bool res = false; 

      return res; 
    }

    public override List<SNMPCommandField> GetFields()
    {
      return FieldList;
    }

    /// <summary>
    /// Flattens the SNMP objects of all registered fields into one list, keeping the field order.
    /// </summary>
    public override List<object> GetSNMPFields()
    {
      List<object> objektlist = new List<object>();
      foreach (SNMPCommandField o in FieldList)
      {
        // SNMPObject is added without a null check, so Tamper, which was built with null SNMP
        // fields, can put a null entry into the result.
        objektlist.Add(o.SNMPObject);
        // The Ini and Fac objects are added only when present, so single-object fields contribute
        // one entry each.
        if (o.SNMPObjectIni != null)
          objektlist.Add(o.SNMPObjectIni);
        if (o.SNMPObjectFac != null)
          objektlist.Add(o.SNMPObjectFac);
      }
      return objektlist;
    }

    /// <summary>
    /// Diese Funktion synchronisiert alle Geräte und Konfigurationsfelder des Blocks
    /// </summary>
    /// <param name="autorefresh">True: OID wird von Gerät neu abgefragt</param>
    /// <param name="forcerefresh">True: Erzwingt Ausführung der Aktualisierung (unabhängig vom autorefresh)</param>
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      // Each registered field handles its own refresh, using the same autorefresh and forcerefresh
      // flags passed in here.
      foreach (SNMPCommandField cc in FieldList)
      {
        cc.SyncValues(autorefresh, forcerefresh);
      }
      // The result is always true; a failure inside a field's sync does not change it.
      return true;
    }

    public override List<object> GetFieldConfig(bool superuser, bool onlyconfig)
    {
      List<object> rl = new List<object>();
      // With onlyconfig the list holds the two comp-level objects. Without it, the list also
      // starts with the center voltage object, giving three entries. The superuser flag has no
      // effect on which objects are returned.
      if (onlyconfig)
      {

        rl.Add(LDCMonitorComp.SNMPObject);
        rl.Add(PDMonitorComp.SNMPObject);
      }
      else
      {
        rl.Add(CenterVoltage.SNMPObject);
        rl.Add(LDCMonitorComp.SNMPObject);
        rl.Add(PDMonitorComp.SNMPObject);
      }

      return rl;
    }



  }
}
