namespace DEVICE_BRDF38.UserControls
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for UC_TestTime.xaml
  /// </summary>
  public partial class UC_TestTime : UserControl
  {

    #region //Constructor


    /// <summary>
    /// Constructor for the Test-Time
    /// </summary>
    public UC_TestTime()
    {
      // No logic beyond loading the XAML.
      this.InitializeComponent();
    }


    #endregion
  }
}
