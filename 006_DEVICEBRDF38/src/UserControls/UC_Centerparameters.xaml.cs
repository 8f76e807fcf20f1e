namespace DEVICE_BRDF38.UserControls
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  using Xceed.Wpf.Toolkit;

  /// <summary>
  /// Interaction logic for UC_Centerparameters.xaml
  /// </summary>
  public partial class UC_Centerparameters : UserControl
  {
    #region //Constructor


    /// <summary>
    /// Constructor for the Center-Parameters
    /// </summary>
    public UC_Centerparameters()
    {
      this.InitializeComponent();
    }


    #endregion


    #region // 이벤트 핸들러들
    //Check_Event (활성 비활성용. 현재 필요없으므로 주석처리)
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
      // Same rule as the sub screen: only ParameterCheckerWTabControl senders are forwarded, with
      // "1" for checked and "0" otherwise.
      if (sender is SmallUCLibrary.ParameterCheckerWTabControl)
      {
        CommonHelpers.CommandField.OnClickEvenet(sender, (e.OriginalSource as CheckBox).IsChecked == true ? "1" : "0");
        // The click set the box's own value; clearing it lets the box follow the field again.
        (sender as SmallUCLibrary.ParameterCheckerWTabControl).ClearValue(SmallUCLibrary.ParameterCheckerWTabControl.CboxCheckedProperty);
      }
    }

    /// <summary>
    /// Plugin이 AutoGeneration System이기 때문에 
    /// 이벤트핸들러가 새로 주어진 Control이면
    /// PIM을 Querry 해준다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Mouse_Spin(object sender, MouseWheelEventArgs e)
    {
      // Each wheel event counts as one step whatever its size: Delta 120 or 240 increases, -120
      // decreases. A zero Delta counts as a decrease.
      bool bIsPlus = e.Delta > 0 ? true : false;

      CommonHelpers.CommandField.OnSpinEvent(sender, bIsPlus);
    }

    /// <summary>
    /// Spin이벤트를 처리합니다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Spin_Event(object sender, SpinEventArgs e)
    {
      bool bIsPlus;

      // Anything other than Increase is treated as a decrease.
      if (e.Direction == SpinDirection.Increase)
        bIsPlus = true;
      else
        bIsPlus = false;

      CommonHelpers.CommandField.OnSpinEvent(sender, bIsPlus);
    }
    /// <summary>
    /// Key Event입니다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void KeyDown_Event(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        // Only Return commits. The text comes from the focused TextBox, not from the sender.
        string tbValue = (e.OriginalSource as TextBox).Text;
        CommonHelpers.CommandField.OnKeyHitEvent(sender, tbValue);
      }
    }
    #endregion

  }
}
