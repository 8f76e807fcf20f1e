namespace DEVICE_BRMF47.ViewModels {
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using EllaNix;
  using CommonHelpers;
  using DEVICE_BRMF47.BRMF47.RFModule;
  using DEVICE_BRVF12;
  using CenterProperties = DEVICE_BRMF47.CenterProperties;

  public class ManualConfigView {
    /// <summary>
    /// Maps line number 1..8 to the same list objects returned by RfLine1..RfLine8; UpdateRFLine
    /// reaches the rows only through this map, so a number missing here is skipped without error.
    /// </summary>
    private Dictionary<int, List<ManualConfigItem>> _lineDictionary;
    private DeviceCommands _devCommands;
    private CenterProperties _centerProp;
    private ModulesTable _table;
    /// <summary>
    /// Keys are line*10 for an RF module and line*10+slot for its slaves; UpdateRFLine reads them
    /// with TryGetValue, so absent entries are allowed.
    /// </summary>
    private Dictionary<int, ISubModule> _subModule;
    private List<ManualConfigItem> _rfLine1;
    private List<ManualConfigItem> _rfLine2;
    private List<ManualConfigItem> _rfLine3;
    private List<ManualConfigItem> _rfLine4;
    private List<ManualConfigItem> _rfLine5;
    private List<ManualConfigItem> _rfLine6;
    private List<ManualConfigItem> _rfLine7;
    private List<ManualConfigItem> _rfLine8;
    /// <summary>
    /// These eight fields are built once in the constructor as visible with "---" and are not
    /// reassigned by this class.
    /// </summary>
    private CommandField _rfLine1Vis;
    private CommandField _rfLine2Vis;
    private CommandField _rfLine3Vis;
    private CommandField _rfLine4Vis;
    private CommandField _rfLine5Vis;
    private CommandField _rfLine6Vis;
    private CommandField _rfLine7Vis;
    private CommandField _rfLine8Vis;

    public ManualConfigView(
      ModulesTable table,
      Dictionary<int, ISubModule> subModules,
      DeviceCommands devCommands,
      CenterProperties centerProp) {
      // Builds one row per slot from 0 to size-1 of RF line rfindex, so with size 5 a line holds
      // its module at slot 0 and slaves at slots 1 to 4; UpdateRFLine depends on exactly these
      // five positions when it calls ElementAt.
      List<ManualConfigItem> CreateRfList(int size, ModulesTable modulesTable, int rfindex) {
        List<ManualConfigItem> list = new List<ManualConfigItem>();
        for (int index = 0; index < size; ++index) {
          list.Add(new ManualConfigItem(modulesTable.GetModule(rfindex, index)));
        }

        return list;
      }

      this._devCommands = devCommands;
      this._centerProp = centerProp;
      this._subModule = (subModules);
      this._table = (table);
      this._rfLine1Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine2Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine3Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine4Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine5Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine6Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine7Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      this._rfLine8Vis =
        new CommandField(string.Empty, string.Empty, string.Empty, string.Empty, null, "---", Visibility.Visible);
      // The lists must exist before the map below is built, because the map reads them through the
      // RfLine properties and would otherwise store null for every line.
      this._rfLine1 = CreateRfList(5, this._table, 1);
      this._rfLine2 = CreateRfList(5, this._table, 2);
      this._rfLine3 = CreateRfList(5, this._table, 3);
      this._rfLine4 = CreateRfList(5, this._table, 4);
      this._rfLine5 = CreateRfList(5, this._table, 5);
      this._rfLine6 = CreateRfList(5, this._table, 6);
      this._rfLine7 = CreateRfList(5, this._table, 7);
      this._rfLine8 = CreateRfList(5, this._table, 8);
      this._lineDictionary = (new Dictionary<int, List<ManualConfigItem>> {
        { 1, this.RfLine1 },
        { 2, this.RfLine2 },
        { 3, this.RfLine3 },
        { 4, this.RfLine4 },
        { 5, this.RfLine5 },
        { 6, this.RfLine6 },
        { 7, this.RfLine7 },
        { 8, this.RfLine8 },
      });
    }

    public DeviceCommands DevCommands {
      get { return this._devCommands; }
    }

    public CenterProperties CenterProp {
      get { return this._centerProp; }
    }

    public List<ManualConfigItem> RfLine1 {
      get { return this._rfLine1; }
    }

    public List<ManualConfigItem> RfLine2 {
      get { return this._rfLine2; }
    }

    public List<ManualConfigItem> RfLine3 {
      get { return this._rfLine3; }
    }

    public List<ManualConfigItem> RfLine4 {
      get { return this._rfLine4; }
    }

    public List<ManualConfigItem> RfLine5 {
      get { return this._rfLine5; }
    }

    public List<ManualConfigItem> RfLine6 {
      get { return this._rfLine6; }
    }

    public List<ManualConfigItem> RfLine7 {
      get { return this._rfLine7; }
    }

    public List<ManualConfigItem> RfLine8 {
      get { return this._rfLine8; }
    }

    public CommandField RfLine1Vis {
      get { return this._rfLine1Vis; }
    }

    public CommandField RfLine2Vis {
      get { return this._rfLine2Vis; }
    }

    public CommandField RfLine3Vis {
      get { return this._rfLine3Vis; }
    }

    public CommandField RfLine4Vis {
      get { return this._rfLine4Vis; }
    }

    public CommandField RfLine5Vis {
      get { return this._rfLine5Vis; }
    }

    public CommandField RfLine6Vis {
      get { return this._rfLine6Vis; }
    }

    public CommandField RfLine7Vis {
      get { return this._rfLine7Vis; }
    }

    public CommandField RfLine8Vis {
      get { return this._rfLine8Vis; }
    }

    public void FillConfigInfo(bool forceSync = false) {
      for (int lineIndex = 1; lineIndex < 9; lineIndex++) {
        this.UpdateRFLine(lineIndex, forceSync);
      }
    }

    /// <summary>
    /// Rewrites the five rows of one line; a line number outside 1..8 finds no list and leaves
    /// every row unchanged.
    /// </summary>
    protected void UpdateRFLine(int lineIndex, bool forceSync = false) {
      // Lost packets as a percentage with two decimals: sent "200" and lost "5" give 5/200*100 =
      // "2.50". An empty or non-numeric text parses as 0, and because the division is done in
      // double a zero sent count yields NaN or Infinity text instead of an exception.
      string CalcLoss(string sent, string lost) {
        int.TryParse(sent, out int sentCount);
        int.TryParse(lost, out int lostCount);
        return ((double)lostCount / sentCount * 100).ToString("0.00");
      }

      // Turns an install state into two flags: NotPresent gives false/false, Ok true/true, Lost
      // stored only, New actual only; any other state leaves both false.
      void FillStates(ModulesTable.ModuleInstallState state, ManualConfigItem item) {
        var stored = false;
        var actual = false;
        switch (state) {
        case ModulesTable.ModuleInstallState.NotPresent:
          stored = false;
          actual = false;
          break;
        case ModulesTable.ModuleInstallState.Ok:
          stored = true;
          actual = true;
          break;
        case ModulesTable.ModuleInstallState.Lost:
          stored = true;
          actual = false;
          break;
        case ModulesTable.ModuleInstallState.New:
          stored = false;
          actual = true;
          break;
        }

        item.ConfigActual = actual;
        // The stored flag is written only when a sync is forced, so a normal refresh keeps its
        // current value while ConfigStoredMom always follows the table.
        if (forceSync) {
          item.ConfigStored = stored;
        }

        item.ConfigStoredMom = stored;
      }

      if (this._lineDictionary.TryGetValue(lineIndex, out var rfList)) {
        var master = rfList.ElementAt(0);
        master.DeviceType = $"RF Module {lineIndex}";
        var state = this._table.GetModuleInstallState(lineIndex, 0);
        this._subModule.TryGetValue(lineIndex * 10, out var sub);
        var lostMom =
          ((sub as CoreRF)?.CommunicationStats.PacketsLost.FieldObject.MomText) ??
          string.Empty;
        var sentMom =
          ((sub as CoreRF)?.CommunicationStats.PacketsSent.FieldObject.MomText) ??
          string.Empty;
        var opLossMom = string.Empty;
        bool alarm = false;
        master.PacketCount = sentMom;
        master.PacketLoss = $"{sentMom}/{CalcLoss(sentMom, lostMom)}";
        // The row ends up showing the lost count with its percentage, e.g. lost "5" of sent "200"
        // gives "5 (2.50%)".
        master.PacketLoss = $"{lostMom} ({CalcLoss(sentMom, lostMom)}%)";
        FillStates(state, master);

        // Slots 1 to 4 are the slaves; the counter texts and alarm are reset on each pass, so a
        // slave never shows values read for the slot before it.
        for (int rfInstallIndex = 1; rfInstallIndex < 5; rfInstallIndex++) {
          var item = rfList.ElementAt(rfInstallIndex);
          state = this._table.GetModuleInstallState(lineIndex, rfInstallIndex);
          FillStates(state, item);
          this._subModule.TryGetValue((lineIndex * 10) + rfInstallIndex, out var submod);
          lostMom = string.Empty;
          sentMom = string.Empty;
          opLossMom = string.Empty;
          alarm = false;
          switch (state) {
          case ModulesTable.ModuleInstallState.NotPresent:
            // NotPresent: the row gets the placeholder name RF<line>-Slave<slot>, "NA" in every
            // statistics text and alarm -1, and no submodule data is read.
            item.DeviceSerial = $"RF{lineIndex}-Slave{rfInstallIndex}";
            item.DeviceType = string.Empty;
            item.PacketLoss = "NA";
            item.PacketCount = "NA";
            item.OpticalLoss = "NA";
            item.OpticalAlarm = -1;
            continue;

          case ModulesTable.ModuleInstallState.Lost:
            item.DeviceSerial = $"RF{lineIndex}-Slave{rfInstallIndex}";
            item.DeviceType = string.Empty;
            // A lost slave whose entry is missing or lacks IStatistics keeps whatever statistics
            // texts an earlier refresh wrote into its row.
            if (!(submod is IStatistics stat)) {
              continue;
            }

            // IStatistics values are read only when supported, each counter on its own, so one
            // failed read leaves just that text empty.
            if (stat.IsSupported) {
              if (stat.TryGetPacketsLost(out var splost)) {
                lostMom = splost.ToString();
              }

              if (stat.TryGetPacketsSent(out var spsent)) {
                sentMom = spsent.ToString();
              }

              if (stat.TryGetOpticalLoss(out var spopr)) {
                opLossMom = spopr.ToString();
              }

              if (stat.TryGetOpticalAlarm(out var spalarm)) {
                alarm = spalarm;
              }
            }

            {
              // For a PluginBRVF12 the device's own communication counters replace the IStatistics
              // values, but only when they are non-empty.
              var splost = (submod as PluginBRVF12)?.Device?.CommStats?.PacketsLost?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(splost)) {
                lostMom = splost;
              }

              var spsent = (submod as PluginBRVF12)?.Device?.CommStats?.PacketsSent?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(spsent)) {
                sentMom = spsent;
              }
            }

            item.PacketLoss = $"{sentMom}/{lostMom}";
            item.PacketLoss = $"{lostMom} ({CalcLoss(sentMom, lostMom)}%)";
            item.PacketCount = sentMom;
            {
              var spoptic = (submod as PluginBRVF12)?.Device?.CommStats?.OpticalLoss?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(spoptic)) {
                opLossMom = spoptic;
              }
            }

            item.OpticalLoss = opLossMom;
            // Alarm code 2 when the alarm read true, 0 otherwise; NotPresent rows carry -1
            // instead.
            item.OpticalAlarm = alarm ? 2 : 0;
            continue;

          case ModulesTable.ModuleInstallState.Ok:
          case ModulesTable.ModuleInstallState.New:
            // A slave reported as Ok or New takes its texts from the entry under its key; a slot
            // with no module (type not read at the start) keeps its row.
            if (submod == null) {
              continue;
            }
            // Serial, type and identity are taken before the IStatistics check, so a module
            // without statistics still shows its names while its statistics texts stay as before.
            item.DeviceSerial = submod.GetModuleSerial();
            item.DeviceType = submod.GetModuleType();
            item.Iden = submod.GetModuleIden();
            if (!(submod is IStatistics stats)) {
              continue;
            }

            // Same reading order as for a lost slave: IStatistics first, then non-empty
            // PluginBRVF12 counters override them.
            if (stats.IsSupported) {
              if (stats.TryGetPacketsLost(out var lostp)) {
                lostMom = lostp.ToString();
              }

              if (stats.TryGetPacketsSent(out var sentp)) {
                sentMom = sentp.ToString();
              }

              if (stats.TryGetOpticalLoss(out var opslp)) {
                opLossMom = opslp.ToString();
              }

              if (stats.TryGetOpticalAlarm(out var opalarm)) {
                alarm = opalarm;
              }
            }

            {
              var lostp = (submod as PluginBRVF12)?.Device?.CommStats?.PacketsLost?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(lostp)) {
                lostMom = lostp;
              }

              var sentp = (submod as PluginBRVF12)?.Device?.CommStats?.PacketsSent?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(sentp)) {
                sentMom = sentp;
              }
            }

            item.PacketLoss = $"{sentMom}/{lostMom}";
            // E.g. lost "3" of sent "150" gives "3 (2.00%)".
            item.PacketLoss = $"{lostMom} ({CalcLoss(sentMom, lostMom)}%)";
            item.PacketCount = sentMom;
            {
              var opticp = (submod as PluginBRVF12)?.Device?.CommStats?.OpticalLoss?.FieldObject.MomText;
              if (!string.IsNullOrEmpty(opticp)) {
                opLossMom = opticp;
              }
            }

            // Optical loss from the PluginBRVF12 device wins over the IStatistics value when
            // non-empty; otherwise the IStatistics text, or empty, is shown.
            item.OpticalLoss = opLossMom;
            item.OpticalAlarm = alarm ? 2 : 0;
            continue;
          }
        }
      }
    }
  }
}
