/*
 * Holds one replaceable UserControl and raises a SubControl change notification every time it is
 * set.
 */
namespace DEVICE_BRMF47.ViewModels {
  using System.Runtime.CompilerServices;
  using System.Windows.Controls;
  using EllaNix;
  using CommonHelpers;
  using WindowUCLibrary;

  public class SubModuleView : NormalNotify {
    private UserControl _subControl;

    public UserControl SubControl {
      get { return this._subControl; }
      set {
        this._subControl = value;
        this.OnPropertyChanged("SubControl");
      }
    }
  }
}
