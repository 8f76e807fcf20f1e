namespace DEVICE_BRDF38.UserControls
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  using SmallUCLibrary;
  /// <summary>
  /// Interaction logic for UC_DebugSettings.xaml
  /// </summary>
  public partial class UC_DebugSettings : UserControl
  {
    #region //Constructor


    /// <summary>
    /// Constructor for the Debug-Settings
    /// </summary>
    public UC_DebugSettings()
    {
      this.InitializeComponent();
    }


    #endregion

    /// <summary>
    /// Key Event입니다.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void KeyPress_Event(object sender, KeyEventArgs e)
    {
      // Only Return commits, passing the text of the TextBox that had focus.
      if (e.Key == Key.Return)
      {
        string tbValue = (e.OriginalSource as TextBox).Text;
        CommonHelpers.CommandField.OnKeyHitEvent(sender, tbValue);
      }
    }

    /// <summary>
    /// DataContext 정보를 표시
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MDOWN(object sender, MouseButtonEventArgs e)
    {
      // What appears depends entirely on the DataContext type's ToString.
      MessageBox.Show(this.DataContext.ToString()); //요것만 건드리시면 됩니다.
    }
  }

}
