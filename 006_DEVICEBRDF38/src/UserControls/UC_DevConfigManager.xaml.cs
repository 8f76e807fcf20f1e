namespace DEVICE_BRDF38.UserControls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for UC_DevConfigManager.xaml
  /// </summary>
  public partial class UC_DevConfigManager : UserControl
  {

    #region //Constructor


    /// <summary>
    /// Constructor for the Config-Manager
    /// </summary>
    public UC_DevConfigManager()
    {
      this.InitializeComponent();
    }

    #endregion


    #region // Event

    /// <summary>
    /// Load Buttom 눌렀을 때의 로직
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LoadConfig_Click(object sender, RoutedEventArgs e)
    {
      // Load, Sync and Save failures are shown to the user with the exception text.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.LOADCONFIG, "", "");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Load Error:" + ex.Message);
      }
    }

    /// <summary>
    /// 버튼 트리로밖에 표현 못하니 이렇게
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Tree_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // The tree takes whatever UserParameters holds when clicked. Any failure leaves the
        // previous ItemsSource in place.
        TestTree.ItemsSource = (this.DataContext as PluginBRDF38).Device.ConfigManager.UserParameters;
      }
      catch (Exception ex)
      {
        ;
      }
    }

    /// <summary>
    /// Download from Device Buttom 눌렀을 때의 로직
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UploadConfig_Click(object sender, RoutedEventArgs e)
    {
      // This sends ConfigManager_Sync; the error text calls it Upload.
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.APPLYCONFIG, "", "");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Upload Error:" + ex.Message);
      }
    }

    /// <summary>
    /// bool.ToString gives "False"/"True". Both save handlers send ConfigManager_Save with "False"
    /// first; this one sends "False" second as well.
    /// </summary>
    private void WriteConfigToFile_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.SAVEACTCONFIG, false.ToString(), false.ToString());
      }
      catch (Exception ex)
      {
        MessageBox.Show("Save Error:" + ex.Message);
      }
    }


    /// <summary>
    /// This differs from WriteConfigToFile_Click only in the second argument, "True".
    /// </summary>
    private void WriteOnlyConfigToFile_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        (this.DataContext as PluginBRDF38).Device.ParseCommand(EllaNix.CommandCode.SAVEACTCONFIG, false.ToString(), true.ToString());

      }
      catch (Exception ex)
      {
        MessageBox.Show("Save Error:" + ex.Message);
      }
    }

    #endregion
  }
}
