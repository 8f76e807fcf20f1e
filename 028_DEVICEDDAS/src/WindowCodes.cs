namespace DEVICE_DDAS
{
  /// <summary>
  /// Numbering starts at 1, so default(WindowCodes) is 0 and matches no named member.
  /// </summary>
  public enum WindowCodes
  {
    NETWORKSETTINGS = 1,
    SNMPSETTINGS = 2
  };
}
