using System;

namespace DEVICE_DDAS.UserControls.DemoControl
{
   /// <summary>
   /// Carries the index of the demo preset selected in UC_DemoPreset.
   /// </summary>
   public class DemoEventArgs : EventArgs
   {
      public DemoEventArgs(int modeID)
      {
         this.ModeID = modeID;
      }

      public int ModeID { get; set; }
   }
}
