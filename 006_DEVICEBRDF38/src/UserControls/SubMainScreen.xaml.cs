namespace DEVICE_BRDF38.UserControls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Collections.Generic;
  using CommonDeviceModules.InputDialog;

  /// <summary>
  /// Interaction logic for SubMainScreen.xaml
  /// </summary>
  public partial class SubMainScreen : UserControl
  {
    #region //Constructor


    /// <summary>
    /// Constructor for the Sub-Main-Screen
    /// </summary>
    public SubMainScreen()
    {
      // InitializeComponent loads the XAML, which attaches the handlers below by name.
      this.InitializeComponent();
    }

    #endregion


    #region // Voltage Cal A,B Ctrl Events

    /// <summary>
    /// Monitor Voltage 설정
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UC_VoltageCalibration_A_MonitorSetButton_Click(object sender, RoutedEventArgs e)
    {
      // The event's Source must be the TextBox holding the typed value; its raw text goes unparsed
      // to SetManualCompensate for the CET monitor input. If the source is not a TextBox, tb is
      // null and reading Text throws.
      TextBox tb = e.Source as TextBox;

      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetManualCompensate(CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.CETMonitor, tb.Text);
    }

    /// <summary>
    /// Right button on panel A runs automatic compensation at the 5 V nominal point for the CET
    /// monitor input.
    /// </summary>
    private void UC_VoltageCalibration_A_ButtonRight_Click(object sender, RoutedEventArgs e)
    {
      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetAutoCompensateVoltage(CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal5V, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.CETMonitor);
    }

    /// <summary>
    /// Left button on panel A uses the 0 V nominal point for the same input.
    /// </summary>
    private void UC_VoltageCalibration_A_ButtonLeft_Click(object sender, RoutedEventArgs e)
    {
      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetAutoCompensateVoltage(CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal0V, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.CETMonitor);
    }

    /// <summary>
    /// Panel B mirrors panel A, but for the enclosure monitor input.
    /// </summary>
    private void UC_VoltageCalibration_B_MonitorSetButton_Click(object sender, RoutedEventArgs e)
    {
      // The same TextBox requirement as panel A applies here.
      TextBox tb = e.Source as TextBox;

      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetManualCompensate(CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.EnclosureMonitor, tb.Text);
    }

    /// <summary>
    /// Panel B's left button uses the 0 V nominal point, matching panel A.
    /// </summary>
    private void UC_VoltageCalibration_B_ButtonLeft_Click(object sender, RoutedEventArgs e)
    {
      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetAutoCompensateVoltage(CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal0V, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.EnclosureMonitor);
    }

    /// <summary>
    /// Panel B's right button uses the 5 V nominal point, matching panel A.
    /// </summary>
    private void UC_VoltageCalibration_B_ButtonRight_Click(object sender, RoutedEventArgs e)
    {
      (this.DataContext as PluginBRDF38).Device.FactorySettings.SetAutoCompensateVoltage(CommonDeviceModules.Calibration.VoltageCalibration.NominalVoltage.Nominal5V, CommonDeviceModules.Calibration.VoltageCalibration.TargetSupplyInput.EnclosureMonitor);
    }

    #endregion

    #region //SNMP Command Control Set Events
    /// <summary>
    /// Clone Buttom 눌렀을 때의 로직
    /// </summary>
    private void Clone_Click(object sender, EventArgs e)
    {
      //여기서는 다양한 정보를 입력받기 때문에 Reflection을 쓰지 않고 Full
      //Innovation을 했다.
      InputDialogSample input = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new username:", "", 0);
      // Window.GetWindow finds the window that hosts this control, and that window becomes the
      // dialog's owner.
      input.Owner = Window.GetWindow(this);
      // ShowDialog returns a nullable bool, so both false and null count as cancel and send
      // nothing.
      if (input.ShowDialog() == true)
      {

        // The typed name is the only argument to CLONE. If CLONE throws, REFRESH is skipped.
        try
        {
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_CLONE, input.Answer, "");
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
        }
        catch (Exception ex)
        {
          // An exception from either command ends the handler without any message.
          ;
        }
      }
    }

    /// <summary>
    /// Enable 명령 후 user list를 다시 읽어들임
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Enable_Click(object sender, EventArgs e)
    {
      // Enable sends no arguments, then refreshes the list so the grid shows the new state.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_ENABLE, "", "");
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
      }
      catch (Exception ex)
      {
        ;
      }
    }

    /// <summary>
    /// 현재 grid에 있는 내용중, 선택된 row의 Auth를 수정
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ChangeAuth_Click(object sender, EventArgs e)
    {
      // The triple dialog collects old key, new key and confirmation through
      // BRDFBaseParameters.PasswordValidator; only the first two answers are read below.
      InputDialogTriple input = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter authentication passwords:", "Old key", "New key", "Confirm new key", BRDFBaseParameters.PasswordValidator);
      input.Owner = Window.GetWindow(this);
      if (input.ShowDialog() == true)
      {
        // Both keys need at least 8 characters, and the old key is checked first. For example, old
        // "abc" and new "xyz" show only the old-key message.
        if (input.Answer.Length < 8)
        {
          MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
          // Returning here leaves the device untouched; the dialog is not reopened.
          return;
        }
        else if (input.Answer2.Length < 8)
        {
          MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }

        // Old key and new key become the two command arguments, followed by a refresh.
        try
        {
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_CHANGEAUTHPW, input.Answer, input.Answer2);
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
        }
        catch (Exception ex)
        {
          ;
        }
      }
    }

    /// <summary>
    /// 현재 선택된 userName의 Privacy 의 Key 변경 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ChangePriv_Click(object sender, EventArgs e)
    {
      // Same flow as ChangeAuth_Click, but it sends V3USER_CHANGEPRIVPW for the privacy key.
      InputDialogTriple input = new InputDialogTriple(IconTypes.Exclamation_Blue, "Enter privacy passwords:", "Old key", "New key", "Confirm new key", BRDFBaseParameters.PasswordValidator);
      input.Owner = Window.GetWindow(this);
      if (input.ShowDialog() == true)
      {
        // The same 8-character minimum and check order apply as for the authentication key.
        if (input.Answer.Length < 8)
        {
          MessageBox.Show("Old key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
        else if (input.Answer2.Length < 8)
        {
          MessageBox.Show("New key is too Short", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }

        try
        {
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_CHANGEPRIVPW, input.Answer, input.Answer2);
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
        }
        catch (Exception ex)
        {
          ;
        }
      }
    }

    /// <summary>
    /// Disable 명령 후 user list를 다시 읽어들임
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Disable_Click(object sender, EventArgs e)
    {
      // Disable follows the same send-then-refresh pattern as Enable.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_DISABLE, "", "");
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
      }
      catch (Exception ex)
      {
        ;
      }
    }

    /// <summary>
    /// 현재 grid에 있는 내용중, 선택된 row 삭제
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Delete_Click(object sender, EventArgs e)
    {
      // Delete sends no user name itself, then refreshes the list.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_DELETE, "", "");
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
      }
      catch (Exception ex)
      {
        ;
      }
    }
    /// <summary>
    /// 현재 device 정보를 읽어들임. (Refresh)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Refresh_Click(object sender, EventArgs e)
    {
      // Only rereads the user list; nothing on the device is changed.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
      }
      catch (Exception ex)
      {
        ;
      }
    }

    /// <summary>
    /// BHE Cat. 변경 BHEPrivChange
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BHEPrivChange_Click(object sender, EventArgs e)
    {
      try
      {
        // These strings are both the choices shown in the combo dialog and the keys of the switch
        // below.
        var priv = new List<string>();
        priv.Add("readonly");
        priv.Add("readwrite");
        priv.Add("admin");

        InputDialogCombo input = new InputDialogCombo(IconTypes.Cancel, "Select Privilege", priv);
        if (input.ShowDialog() == true)
        {
          int iPriv = 0;
          // The chosen text maps to a number sent as a string, so "readwrite" sends "3". The
          // mapping is readonly→1, readwrite→3, admin→4.
          switch (input.Answer)
          {
            case "readonly":
              iPriv = 1;
              break;

            case "readwrite":
              iPriv = 3;
              break;

            case "admin":
              iPriv = 4;
              break;

            // Any other answer, such as an empty selection, returns without sending a command or a
            // refresh.
            default:
              return;
          }

          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_CHANGEBHEPRIVILEGE, iPriv.ToString(), "");
          (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.V3USER_REFRESH, "", "");
        }
      }
      catch (Exception ex)
      {
        ;
      }
    }

    /// <summary>
    /// DGrid의 Header Text 변경 Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ColumnGenerate_Event(object sender, DataGridAutoGeneratingColumnEventArgs e)
    {
      // At generation time the header is the bound property's name. Listed names get spaced
      // labels, Status and Storage keep their own, and every other property is cancelled, so it
      // never becomes a column. For example, "UserName" shows as "User Name", while an unlisted
      // property is hidden.
      switch (e.Column.Header.ToString())
      {
        case "AuthProtocol":
          e.Column.Header = "Auth Protocol";
          break;

        case "PrivProtocol":
          e.Column.Header = "Priv Protocol";
          break;

        case "UserName":
          e.Column.Header = "User Name";
          break;

        case "UserIXVEFENPriv":
          e.Column.Header = "Privilege";
          break;

        case "Status":
          break;

        case "Storage":
          break;

        default:
          e.Cancel = true;
          break;
      }
    }

    #endregion


    #region //공통 클릭 Event 입니다.
    /// <summary>
    /// Plugin이 AutoGeneration System이기 때문에
    /// 이벤트핸들러가 새로 주어진 Control이면
    /// PIM을 Querry 해준다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Click_Event(object sender, RoutedEventArgs e)
    {
      // Clicks from any other kind of control are ignored.
      if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
      {
        // OriginalSource is the inner CheckBox. IsChecked true sends "1", while false or an
        // indeterminate null sends "0".
        CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
        // The click set the box's own value; clearing it lets the box follow the field again.
        (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
      }
    }

    #endregion


  }
}
