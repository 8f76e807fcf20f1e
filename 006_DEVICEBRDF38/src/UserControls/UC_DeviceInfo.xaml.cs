namespace DEVICE_BRDF38.UserControls
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  using CommonDeviceModules.InputDialog;
  /// <summary>
  /// Interaction logic for UC_DeviceInfo.xaml
  /// </summary>
  public partial class UC_DeviceInfo : UserControl
  {
    #region //Constructor


    /// <summary>
    /// Constructor for the Device-Info
    /// </summary>
    public UC_DeviceInfo()
    {
      this.InitializeComponent();
    }


    #endregion

    #region // Events 
    /// <summary>
    /// Key Event입니다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void KeyDown_Event(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        try
        {
          // Unlike the other screens, no text is passed here; the value is null. Errors from the
          // call are dropped.
          CommonHelpers.CommandField.OnKeyHitEvent(sender, null);
        }
        catch { }
      }
    }

    //Check_Event (현재 없애야 하는 기능 이므로 체크박스는 제거됨)
    private void Check_Event(object sender, RoutedEventArgs e) { }


    /// <summary>
    /// Plugin이 AutoGeneration System이기 때문에 
    /// 이벤트핸들러가 새로 주어진 Control이면
    /// PIM을 Querry 해준다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Click_Event(object sender, RoutedEventArgs e) 
    {    
    }

    /// <summary>
    /// Edit Remark
    /// </summary>
    /// <param name="sender">sender가 buttom 이라서 Tag를 읽어서 썼음</param>
    /// <param name="e"></param>
    private void EditRemark_Click(object sender, RoutedEventArgs e)
    {
      string curRemark = "";
      var buttom = sender as Button;
      if (buttom != null)
      {
        // The dialog is prefilled with the current remark taken from the button's Tag, so the Tag
        // must be set.
        curRemark = buttom.Tag.ToString();
      }

      // 20 is the remark limit, checked again below.
      InputDialogSample input = new InputDialogSample(IconTypes.Exclamation_Blue, "Enter new remark:", curRemark, 20);
      input.Owner = Window.GetWindow(this);
      if (input.ShowDialog() == true)
      {
        try
        {
          // A 21-character remark is rejected and a 20-character one is accepted. With a null
          // Answer the lifted comparison is false, so null reaches the else branch.
          if(input?.Answer?.Length > 20)
          {
            MessageBox.Show("Remark string is too long, max. 20 chars allowed", "Invalid remark!", MessageBoxButton.OK, MessageBoxImage.Warning);
          }
          else
          {
            // The button is passed as the field key, with the new remark as its value.
            CommonHelpers.CommandField.OnClickEvenet(sender, input.Answer);
          }
        }
        catch (System.Exception ex)
        {
          ;
        }
      }
    }
    #endregion

  }
}
