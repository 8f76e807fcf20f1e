namespace DEVICE_BRDF38.UserControls
{
  using System.Windows.Controls;
  /// <summary>
  /// Interaction logic for UC_ParameterStatePanel.xaml
  /// </summary>
  public partial class UC_ParameterStatePanel : UserControl
  {
    #region //Constructor


    /// <summary>
    /// Constructor for the Parameter-State-Panel
    /// </summary>
    public UC_ParameterStatePanel()
    {
      // No logic beyond loading the XAML.
      this.InitializeComponent();
    }

    #endregion
  }
}
