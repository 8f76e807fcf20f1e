using System.Windows.Controls;
using CommonHelpers;
using DEVICE_DDAS.UserControls.DemoControl;
using EllaNix;

namespace DEVICE_DDAS.UserControls.DeviceMain
{
   /// <summary>
   /// Interaction logic for UC_MainDDAS.xaml
   /// </summary>
   public partial class UC_MainDDAS : UserControl
   {
      public UC_MainDDAS()
      {
         InitializeComponent();
      }

      /// <summary>
      /// The preset index goes out as decimal text, e.g. 2 -&gt; "2". Nothing is sent while
      /// DataContext is not a CoreDDAS.
      /// </summary>
      private void UC_DemoPreset_SettingsChanged(object sender, DEVICE_DDAS.UserControls.DemoControl.DemoEventArgs e)
      {
         var idx = e.ModeID;
         (this.DataContext as CoreDDAS)?.ParseCommand(CommandCode.SET_DEMOMODE, idx.ToString(), "");
      }

      /// <summary>
      /// The parameter's field ID and value are passed as the SET_FREQOFFSET arguments.
      /// </summary>
      private void UC_DemoParameters_OnCommand(object sender, DEVICE_DDAS.UserControls.DemoControl.UC_DemoParameters.CommandEventArgs e)
      {
         (this.DataContext as CoreDDAS)?.ParseCommand(CommandCode.SET_FREQOFFSET, e.CommandID, e.CommandValue);
      }
   }
}
