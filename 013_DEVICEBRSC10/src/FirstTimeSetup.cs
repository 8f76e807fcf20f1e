/*
 * Holds first-time setup settings as bindable properties: each setter stores the value, then
 * raises OnPropertyChanged with the property's name, so those strings must match the property
 * names for listeners to react. Setters do not compare against the old value, so assigning the
 * same value still raises the notification.
 */
using MelveTro;
using CommonHelpers;

namespace DEVICE_BRSC10
{
  public class FirstTimeSetup : NormalNotify
  {
    /// <summary>
    /// Both minimum versions start at 0 until a caller assigns them.
    /// </summary>
    private int _minsnmpversion = 0;
    private int _mintrapversion = 0;
    private string _readcommunity;
    private string _writecommunity;
    private string _newprivkey;
    private string _newauthkey;
    private string _setupstate;

    public int MinSNMPVersion
    {
      get
      {
        return this._minsnmpversion;
      }
      set
      {
        this._minsnmpversion = value;
        this.OnPropertyChanged("MinSNMPVersion");
      }
    }

    public int MinTrapVersion
    {
      get
      {
        return this._mintrapversion;
      }
      set
      {
        this._mintrapversion = value;
        this.OnPropertyChanged("MinTrapVersion");
      }
    }

    public string ReadCommunity
    {
      get
      {
        return this._readcommunity;
      }
      set
      {
        this._readcommunity = value;
        this.OnPropertyChanged("ReadCommunity");
      }
    }

    public string WriteCommunity
    {
      get
      {
        return this._writecommunity;
      }
      set
      {
        this._writecommunity = value;
        this.OnPropertyChanged("WriteCommunity");
      }
    }

    public string SetupState
    {
      get
      {
        return this._setupstate;
      }
      set
      {
        this._setupstate = value;
        this.OnPropertyChanged("SetupState");
      }
    }
  }
}
