/*
 * Action signature matching ReadSettings, SaveSettings, ApplyConfig and OpenFile; window codes
 * start at 1.
 */
namespace DEVICE_BRDF38 {

  public delegate bool ActionDelegate(params object[] parameters);


  public enum WindowCodes {
    NETWORKSETTINGS = 1,
    SNMPSETTINGS = 2,
  }  // WindowCodes

}
