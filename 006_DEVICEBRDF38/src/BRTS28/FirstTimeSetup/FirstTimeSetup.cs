/*
 * Bindable holder for first-time SNMP setup values: the minimum SNMP and trap versions, the read
 * and write community strings, and a state text. Each setter stores its value and then raises
 * OnPropertyChanged with the property's name. The notification fires even when the value is
 * unchanged, so a bound view refreshes on every assignment.
 */
using CommonHelpers;         // NormalNotify

namespace DEVICE_BRDF38.BRTS28.FirstTimeSetup
{
  public class FirstTimeSetup : NormalNotify
  {
    private int _minsnmpversion;
    private int _mintrapversion;
    private string _readcommunity;
    private string _writecommunity;
    private string _newprivkey;
    private string _newauthkey;
    private string _setupstate;

    public FirstTimeSetup()
    {
    }

    public int MinSNMPVersion
    {
      get { return _minsnmpversion; }
      set
      {
        _minsnmpversion = value;
        OnPropertyChanged("MinSNMPVersion");
      }
    }

    public int MinTrapVersion
    {
      get { return _mintrapversion; }
      set
      {
        _mintrapversion = value;
        OnPropertyChanged("MinTrapVersion");
      }
    }

    public string ReadCommunity
    {
      get { return _readcommunity; }
      set
      {
        _readcommunity = value;
        OnPropertyChanged("ReadCommunity");
      }
    }

    public string WriteCommunity
    {
      get { return _writecommunity; }
      set
      {
        _writecommunity = value;
        OnPropertyChanged("WriteCommunity");
      }
    }

    public string SetupState
    {
      get { return _setupstate; }
      set
      {
        _setupstate = value;
        OnPropertyChanged("SetupState");
      }
    }

  }
}
