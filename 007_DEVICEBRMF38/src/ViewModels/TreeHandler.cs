namespace DEVICE_BRMF38.ViewModels {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using EllaNix;
  using CommonHelpers;

  /// <summary>
  /// Module tree: one root for the master device, eight RF line nodes (RFIndex 1 to 8, Slaveindex
  /// 0) and four slave nodes under each (Slaveindex 1 to 4). The nodes are created once here; a
  /// refresh only changes their visibility and text.
  /// </summary>
  public class TreeHandler : NormalNotify {
    protected Func<bool> _masterHasAnyError;
    private DeviceContainer _selectedModule;
    private ObservableCollection<DeviceContainer> _masterCollection;
    private DeviceContainer _master;
    private Dictionary<int, ISubModule> _subModule;
    private GeneralProperties _masterData;
    private ModulesTable _table;

    public TreeHandler(
      ModulesTable table,
      Dictionary<int, ISubModule> subModules,
      GeneralProperties masterData,
      Func<bool> masterHasAnyError) {
      this._masterHasAnyError = masterHasAnyError;
      this._masterData = masterData;
      this._table = table;
      this._subModule = subModules;
      this._master = new DeviceContainer(new ObservableCollection<DeviceContainer>(),
                                         null,
                                         0,
                                         0);
      this._master.ItemVisible =
        Visibility.Visible;
      for (int i = 0; i < 8; i++) {
        var cols = new ObservableCollection<DeviceContainer>();
        for (int j = 0; j < 4; j++) {
          cols.Add(new DeviceContainer(null, null, i + 1,
                                       j + 1));
        }

        var col = new DeviceContainer(cols, null, i + 1,
                                      0);
        this._master.Children.Add(col);
      }

      // The root is wrapped in a collection so it can be bound as an items source.
      this._masterCollection = new ObservableCollection<DeviceContainer>();
      this._masterCollection.Add(this._master);
    }

    public DeviceContainer SelectedModule {
      get { return this._selectedModule; }
      set {
        this._selectedModule = value;
        this.OnPropertyChanged("SelectedModule");
      }
    }

    public ObservableCollection<DeviceContainer> MasterCollection {
      get { return this._masterCollection; }
    }

    public DeviceContainer Master {
      get { return this._master; }
    }

    public void RefreshTree() {
      // Queued on the UI dispatcher, so this may be called from any thread while the bound
      // properties still change on the UI thread.
      Application.Current.Dispatcher.BeginInvoke(new Action(() => { this.HandleTree(); }));
    }

    protected void HandleTree() {
      // Only NotPresent and unknown states hide a node. Lost modules stay visible so they can be
      // shown as lost.
      Visibility StateToVis(ModulesTable.ModuleInstallState state) {
        switch (state) {
        case ModulesTable.ModuleInstallState.NotPresent:
          return Visibility.Collapsed;
        case ModulesTable.ModuleInstallState.Ok:
          return Visibility.Visible;
        case ModulesTable.ModuleInstallState.Lost:
          return Visibility.Visible;
        case ModulesTable.ModuleInstallState.New:
          return Visibility.Visible;
        default:
          return Visibility.Collapsed;
        }
      }

      this._master.DeviceType = this._masterData.DeviceType.FieldObject.MomText;
      this._master.SerialNumber = this._masterData.SerialNumber.FieldObject.MomText;
      this._master.Iden = this._masterData.Iden.FieldObject.MomText;
      // The master device itself is always treated as installed.
      // 008's DeviceContainer takes 008's ModuleInstallState, whose members have this table's
      // values (0 to 3).
      this._master.HandleSystemState(DEVICE_BRMF47.ModulesTable.ModuleInstallState.Ok);
      this._master.DevStatus =
        this._masterHasAnyError?.Invoke() ?? false ? DeviceContainer.DeviceStatus.Error
          : DeviceContainer.DeviceStatus.Ok;
      foreach (var rfContainer in this._master.Children) {
        var state = this._table.GetModuleInstallState(rfContainer.RFIndex, 0);
        rfContainer.ItemVisible = StateToVis(state);
        // The sub-module dictionary is not read for a lost line. For every other state, including
        // NotPresent, an entry under RFIndex * 10 must exist, or the indexer throws
        // KeyNotFoundException.
        if (state == ModulesTable.ModuleInstallState.Lost) {
          rfContainer.DeviceType = "Lost";
          rfContainer.SerialNumber = "Module";
          rfContainer.DevStatus = DeviceContainer.DeviceStatus.Unknown;
        } else {
          rfContainer.DeviceType =
            this._subModule[rfContainer.RFIndex * 10].GetModuleType();
          rfContainer.SerialNumber =
            this._subModule[rfContainer.RFIndex * 10].GetModuleSerial();
          rfContainer.DevStatus =
            this._subModule[rfContainer.RFIndex * 10].HasAnyError()
              ? DeviceContainer.DeviceStatus.Error
              : DeviceContainer.DeviceStatus.Ok;
        }

        rfContainer.Iden = $"RF Module {rfContainer.RFIndex}";
        rfContainer.HandleSystemState((DEVICE_BRMF47.ModulesTable.ModuleInstallState)state);
        foreach (var line in rfContainer.Children) {
          var state1 = this._table.GetModuleInstallState(line.RFIndex, line.Slaveindex);
          line.ItemVisible = StateToVis(state1);
          if (state1 == ModulesTable.ModuleInstallState.Lost) {
            line.DeviceType = "Lost";
            line.SerialNumber = "Slave";
            line.Iden = $"Slave {line.Slaveindex} on RF {line.RFIndex}";
            line.DevStatus = DeviceContainer.DeviceStatus.Unknown;
          } else if (this._subModule.ContainsKey((line.RFIndex * 10) +
                                                 line.Slaveindex)) {
            line.DeviceType =
              this
                ._subModule[(line.RFIndex * 10) + line.Slaveindex]
                .GetModuleType();
            line.SerialNumber =
              this
                ._subModule[(line.RFIndex * 10) + line.Slaveindex]
                .GetModuleSerial();
            line.Iden =
              this
                ._subModule[(line.RFIndex * 10) + line.Slaveindex]
                .GetModuleIden();
            // Falls back to a generated name when the module reports no identifier.
            if (string.IsNullOrWhiteSpace(line.Iden)) {
              line.Iden = $"Slave {line.Slaveindex} on RF {line.RFIndex}";
            }

            line.DevStatus =
              this
                ._subModule[(line.RFIndex * 10) + line.Slaveindex]
                .HasAnyError()
                ? DeviceContainer.DeviceStatus.Error
                : DeviceContainer.DeviceStatus.Ok;
          }

          // Expander visibility is handled for each slave, then for its line, then for the root,
          // each time after the ItemVisible values below it are set.
          line.HandleExpnaderVisibility();
          line.HandleSystemState((DEVICE_BRMF47.ModulesTable.ModuleInstallState)state1);
        }

        rfContainer.HandleExpnaderVisibility();
      }

      this._master.HandleExpnaderVisibility();
      // The current selection is kept while it is still visible. Otherwise it falls back to the
      // root, so the selection never rests on a hidden node.
      if (this._selectedModule != null &&
          this._selectedModule.ItemVisible == Visibility.Visible) {
        return;
      }

      this.SelectedModule = this.Master;
    }
  }
}
