/*
 * Turns tables of SNMP field text into numbered readings, each with a validity flag, and publishes
 * them through DataPoints with change notification. RefreshData replaces the readings with the
 * latest sample. RefreshDynamic shows every stored snapshot followed by the latest sample, and can
 * append that sample to the stored list at most once per save interval. GetPoints parses each raw
 * text through ProcessPoint. ClearDictionary resets readings, snapshots, counters and the save
 * timer, which also delays the next possible save.
 */
namespace DEVICE_BRTL44
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using CommonHelpers;
  using CommonDeviceModules.SDR;

  /// <summary>
  /// One parsed reading; DataModifier tells whether Value is a plain number, a bound marked with
  /// "&lt;" or "&gt;", or unusable.
  /// </summary>
  public class DataStruct
  {
    public double Value { get; set; }

    public DataMode DataModifier {  get; set; }

    /// <summary>
    /// Resets to the same state ProcessPoint starts from: value 0, marked invalid.
    /// </summary>
    public void Clear()
    {
      Value = 0;
      DataModifier = DataMode.DataValueInvalid;
    }

  }

  public class DatatDictionarytable : NormalNotify
  {
    /// <summary>
    /// Minimum gap, in seconds, between two snapshots stored by RefreshDynamic.
    /// </summary>
    protected const int _saveDelaySeconds = 10;
    private Dictionary<int, DataStruct> _datapoints;
    /// <summary>
    /// Stored snapshots, oldest first; RefreshDynamic renumbers them in this order ahead of the
    /// latest sample.
    /// </summary>
    private List<Dictionary<int, DataStruct>> _staticpoints;
    private int _staticcount;
    private int _dynamiccount;
    /// <summary>
    /// The initial MinValue is replaced at once, because the constructor calls ClearDictionary.
    /// </summary>
    protected DateTime _lastSave = DateTime.MinValue;
    private Random ran = new Random();

    public DatatDictionarytable()
    {
      this.ClearDictionary();
    }

    /// <summary>
    /// gets or sets a list of data points 
    /// </summary>
    public Dictionary<int, DataStruct> DataPoints
    {
      get
      {
        return this._datapoints;
      } 

      set 
      {
        this._datapoints = value;
        OnPropertyChanged("DataPoints");
      }
    }

    /// <summary>
    /// Gets number of static measurements
    /// </summary>
    public int StaticCount
    {
      get { return this._staticcount; }
    }

    /// <summary>
    /// Gets mumber of dynamically calculated values.
    /// </summary>
    public int DynamicCount
    {
      get { return this._dynamiccount; }
    }

    /// <summary>
    /// returns if devicedata can be saved to device parameters
    /// returns true if current time - last store is elapsed 
    /// </summary>
    /// <returns>true if we can save new data.</returns>
    protected bool CanSaveData()
    {
      // The comparison is strictly greater: a save 10.0 seconds after the last one is refused, one
      // at 10.5 seconds is allowed.
      return (DateTime.Now - _lastSave).TotalSeconds > _saveDelaySeconds;
    }

    /// <summary>
    /// Clears (RESETS) The dictionary with data points
    /// </summary>
    /// <returns>true if dictionary is cleared</returns>
    public bool ClearDictionary()
    {
      // Assigned through the property so listeners are notified of the emptied set.
      this.DataPoints = new Dictionary<int, DataStruct>();
      this._staticpoints = new List<Dictionary<int, DataStruct>>();
      _staticcount = 0;
      _dynamiccount = 0;
      // Starting the timer here means the first snapshot after a clear can be stored only once the
      // delay has passed.
      _lastSave = DateTime.Now;

      return true;
    }

    private Dictionary<int, DataStruct> GetPoints(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      if (newtables != null)
      {
        Dictionary<int, DataStruct> newdata;
        newdata = new Dictionary<int, DataStruct>();
        // The budget counts across all tables together: with samplecount 5 and two tables of 4
        // keys, all 4 keys of the first table and the first key of the second are read; zero or
        // less yields an empty, non-null result.
        int pts = samplecount; // retrieve only actual used table

        foreach (Dictionary<int, SNMPCommandField> newtable in newtables)
        {
          if (newtable != null)
          {
            int[] tabkeys = newtable.Keys.ToArray();
            foreach (int key in tabkeys)
            {
              if (pts > 0)
              {
                pts--;
                // retrieve points
                try
                {
                  DataStruct newpoint = this.ProcessPoint(newtable[key].FieldObject.MomText);
                  // When a key repeats in a later table, the first reading is kept, though the
                  // repeat still uses up the budget.
                  if (!newdata.ContainsKey(key))
                  {
                    newdata.Add(key, newpoint);
                  }
                }
                catch (Exception)
                {
                  // Once newdata is null, every later entry fails too, so any bad entry makes the
                  // whole call return null.
                  newdata = null;
                }
              }
            }
          }
        }

        return newdata;
      }
      else
      {
        return null;
      }
    }

    private DataStruct ProcessPoint(string pvalue)
    {
      DataStruct newpoint = new DataStruct();
      newpoint.DataModifier = DataMode.DataValueInvalid;
      double x = 0;
      // Invariant culture with NumberStyles.Number: "12.5" parses as valid 12.5, while a comma
      // used as the decimal separator does not.
      if (!double.TryParse(pvalue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out x))
      {
        // Example: "<-40.5" fails the first parse, loses the marker and becomes underflow with
        // value -40.5; text with neither marker stays invalid with value 0.
        if (pvalue.Contains("<"))
        {
          double.TryParse(pvalue.Replace("<", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out x);
          newpoint.DataModifier = DataMode.DataValueUnderflow;
          newpoint.Value = x;
        }

        // This check runs after the "<" check, so text holding both markers ends up as overflow.
        if (pvalue.Contains(">"))
        {
          double.TryParse(pvalue.Replace(">", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out x);
          newpoint.DataModifier = DataMode.DataValueOverflow;
          newpoint.Value = x;
        }
      }
      else
      {
        newpoint.DataModifier = DataMode.DataValueValid;
        newpoint.Value = x;
      }

      return newpoint;
    }

    public void RefreshData(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      Dictionary<int, DataStruct> newdata = this.GetPoints(newtables, samplecount, minusinf, plusinf);
      // A null result, from no tables or a failed entry, leaves the previous readings in place.
      if (newdata != null)
      {
        this.DataPoints = newdata;
      }
    }

    public void RefreshDynamic(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, bool store, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      Dictionary<int, DataStruct> newdata = this.GetPoints(newtables, samplecount, minusinf, plusinf);
      if (newdata != null)
      {
        // Keys restart from 0 on every call: two stored snapshots of 3 points plus a new sample of
        // 3 give keys 0 to 8, with the new sample at 6 to 8.
        int newkey = -1;
        Dictionary<int, DataStruct> aggregatedata = new Dictionary<int, DataStruct>();
        foreach (Dictionary<int, DataStruct> savedtable in this._staticpoints)
        {
          if (savedtable != null)
          {
            int[] savedKeys = savedtable.Keys.ToList().ToArray();
            foreach (int savedkey in savedKeys)
            {
              newkey++;
              aggregatedata.Add(newkey, savedtable[savedkey]);
            }
          }
        }

        int[] keys = newdata.Keys.ToList().ToArray();
        foreach (int key in keys)
        {
          newkey++;
          aggregatedata.Add(newkey, newdata[key]);
        }

        this.DataPoints = aggregatedata;

        // The snapshot is stored after DataPoints is set, so it appears among the stored points
        // from the next call on; the same dictionary object is kept, not a copy.
        if (store && this.CanSaveData())
        {
          _lastSave = DateTime.Now;
          _staticcount++;
          _staticpoints.Add(newdata);
        }
      }
    }
  }
}
