// Copied from 006 (DEVICE_BRDF38.BRTS28.ParameterBlocks.FactoryOptItem): FactoryData names it in this namespace; 030's FactoryData uses it too.
using CommonHelpers;          // NormalNotify

namespace OPTICAL_SLAVE.BRTS28.ParameterBlocks
{
  /// <summary>
  /// One factory option for binding. The index is fixed at construction, while the name and
  /// installed state raise PropertyChanged when set.
  /// </summary>
  public class FactoryOptItem : NormalNotify
  {
    private int _optionindex;
    private string _optionname;
    private bool _isinstalled;

    public FactoryOptItem(string name, int index)
    {
      _optionname = name;
      _optionindex = index;
    }

    public int OptionIndex { get { return _optionindex; } }

    public string OptionName
    {
      get { return _optionname; }
      set
      {
        _optionname = value;
        OnPropertyChanged("OptionName");
      }
    }

    public bool IsInstalled
    {
      get { return _isinstalled; }
      set
      {
        _isinstalled = value;
        OnPropertyChanged("IsInstalled");
      }
    }
  }
}
