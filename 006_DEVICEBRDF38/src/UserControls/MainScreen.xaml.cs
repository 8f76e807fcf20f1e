namespace DEVICE_BRDF38.UserControls
{
  using System.Windows;
  using System.Windows.Controls;


  using WindowUCLibrary.VoltageCalibration;
  using SmallUCLibrary;

  /// <summary>
  /// These attached properties let any DependencyObject carry IsError and IsDiff flags, both false
  /// until set.
  /// </summary>
  public class TabHelper : DependencyObject
  {
    // DependencyProperty를 Attach시켜줘서 Property Manager에서 처리가능.
    public static readonly DependencyProperty IsErrorProperty = DependencyProperty.RegisterAttached("IsError", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));
    public static void SetIsError(DependencyObject target, bool value)
    {
      target.SetValue(IsErrorProperty, value);
    }
    public static bool GetIsError(DependencyObject target)
    {
      return (bool)target.GetValue(IsErrorProperty);
    }
    /// <summary>
    /// XAML finds attached properties through the Get/Set methods, so their names must match the
    /// registered name "IsDiff".
    /// </summary>
    public static readonly DependencyProperty IsDiffProperty = DependencyProperty.RegisterAttached("IsDiff", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));
    public static void SetIsDiff(DependencyObject target, bool value)
    {
      target.SetValue(IsDiffProperty, value);
    }
    public static bool GetIsDiff(DependencyObject target)
    {
      return (bool)target.GetValue(IsDiffProperty);
    }

  }

  /// <summary>
  /// Main screen of the standalone plug-in: the cycle time and parameter state above the device
  /// screens of SubMainScreen, bound to the plug-in.
  /// </summary>
  public partial class MainScreen : UserControl
  {
    public MainScreen()
    {
      this.InitializeComponent();
    }
  }
}
