/*
 * Converts SNMP field texts into numeric points and publishes them through a change-notifying
 * property, and defines a per-link ISOL parameter block. DatatDictionarytable parses each field's
 * text into a DataStruct with a validity flag, caps the point count by a sample limit, and then
 * either replaces its point set outright or appends the new set after earlier stored snapshots
 * with renumbered keys. Every replacement goes through the DataPoints setter, which raises the
 * notification. ISOLData picks an uplink or downlink base OID and builds four scalar fields plus
 * one SNMPDataTable under it. It exposes them together for syncing and SNMP polling.
 */
using CommonHelpers;
using System.Collections.Generic;
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using DEVICE_DDAS.DDAS.ParameterBlocks;
using DEVICE_DDAS.DDAS;
using System.Windows;
using EllaNix;
using MelveTro;

namespace DEVICE_DDAS
{
  public class DataStruct
  {
    public double Value { get; set; }
    public DataMode DataModifier { get; set; }
    /// <summary>
    /// Resets to 0 with the invalid flag, matching the state ProcessPoint starts from.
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
    /// This holds the point set currently published; it is always replaced as a whole, never edited
    /// in place, so each change passes through the notifying setter.
    /// </summary>
    private Dictionary<int, DataStruct> _datapoints;
    /// <summary>
    /// Snapshots kept by RefreshDynamic with store set, in the order they were stored.
    /// </summary>
    private List<Dictionary<int, DataStruct>> _staticpoints;
    private int _staticcount;
    private int _dynamiccount;
    private Random ran = new Random();

    public DatatDictionarytable()
    {
      // Goes through the DataPoints setter, so even construction raises the change notification.
      ClearDictionary();
    }
    public Dictionary<int, DataStruct> DataPoints
    {
      get { return _datapoints; }
      set
      {
        _datapoints = value;
        OnPropertyChanged("DataPoints");
      }
    }
    public int StaticCount { get { return _staticcount; } }
    public int DynamicCount { get { return _dynamiccount; } }

    public bool ClearDictionary()
    {
      DataPoints = new Dictionary<int, DataStruct>();
      _staticpoints = new List<Dictionary<int, DataStruct>>();
      _staticcount = 0;
      _dynamiccount = 0;
      return true;
    }
    private Dictionary<int, DataStruct> GetPoints(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      if (newtables != null)
      {
        Dictionary<int, DataStruct> tempdata = new Dictionary<int, DataStruct>();
        // The limit counts keys visited across all tables together, including duplicate keys that
        // are skipped. For example, two tables of 50 keys with samplecount 70 give 50 points from
        // the first and 20 from the second. A samplecount of zero or less yields an empty
        // dictionary, not null.
        int countlimit = samplecount;
        foreach (Dictionary<int, SNMPCommandField> actset in newtables)
        {
          if (actset != null)
          {
            foreach (int actkey in actset.Keys.ToArray())
            {
              if (countlimit > 0)
              {
                countlimit--;
                try
                {
                  DataStruct item = ProcessPoint(actset[actkey].FieldObject.MomText);
                  // When a key appears in more than one table, the first occurrence wins.
                  if (!tempdata.ContainsKey(actkey))
                  {
                    tempdata.Add(actkey, item);
                  }
                }
                catch (Exception)
                {
                  // Once any point throws, tempdata stays null for the rest of the loop, because
                  // later lookups on it throw again and land here. The whole result is then null
                  // and callers keep their previous data.
                  tempdata = null;
                }
              }
            }
          }
        }
        return tempdata;
      }
      return null;
    }
    private DataStruct ProcessPoint(string pvalue)
    {
      DataStruct item = new DataStruct();
      item.DataModifier = DataMode.DataValueInvalid;
      double val = 0;
      // NumberStyles.Number with the invariant culture accepts a sign, '.' decimals and ','
      // thousands separators, but not exponents, so "1,234.5" parses to 1234.5.
      if (!Double.TryParse(pvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out val))
      {
        // Marked values keep their number. For example, "<-90.5" becomes -90.5 flagged as
        // underflow. Text with neither marker stays invalid with value 0, and text holding both
        // markers ends up flagged as overflow, because that check runs second.
        if (pvalue.Contains("<"))
        {
          Double.TryParse(pvalue.Replace("<", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out val);
          item.DataModifier = DataMode.DataValueUnderflow;
          item.Value = val;
        }
        if (pvalue.Contains(">"))
        {
          Double.TryParse(pvalue.Replace(">", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out val);
          item.DataModifier = DataMode.DataValueOverflow;
          item.Value = val;
        }
      }
      else
      {
        item.DataModifier = DataMode.DataValueValid;
        item.Value = val;
      }
      return item;
    }
    public void RefreshData(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      Dictionary<int, DataStruct> tempdata = GetPoints(newtables, samplecount, minusinf, plusinf);
      // A null result from GetPoints (null input or a failed point) leaves the published points
      // unchanged.
      if (tempdata != null)
      {
        DataPoints = tempdata;
      }
    }
    public void RefreshDynamic(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, bool store, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
    {
      Dictionary<int, DataStruct> tempdata = GetPoints(newtables, samplecount, minusinf, plusinf);
      if (tempdata != null)
      {
        // Keys are renumbered from 0 in enumeration order: stored snapshots first, then the new
        // points. For example, one stored snapshot of 3 points plus 4 new points gives keys 0 to 2
        // and 3 to 6. The original keys are dropped.
        int newkey = -1;
        Dictionary<int, DataStruct> newpoints = new Dictionary<int, DataStruct>();
        foreach (Dictionary<int, DataStruct> actset in _staticpoints)
        {
          if (actset != null)
          {
            foreach (int actkey in actset.Keys.ToList())
            {
              newkey++;
              newpoints.Add(newkey, actset[actkey]);
            }
          }
        }
        foreach (int actkey in tempdata.Keys.ToList())
        {
          newkey++;
          newpoints.Add(newkey, tempdata[actkey]);
        }
        DataPoints = newpoints;
        // Storing happens after publishing, so the new snapshot shows once now as the live part
        // and from the next call on as a stored part.
        if (store)
        {
          _staticcount++;
          _staticpoints.Add(tempdata);
        }
      }
    }
  }

  public class ISOLData : DevParamBlock
  {
    /// <summary>
    /// Chooses the OID subtree and the start frequency field's ID; it is fixed for the object's
    /// lifetime.
    /// </summary>
    private LinkID _link;
    private SNMPCommandField _startfreq;
    private SNMPCommandField _isolstate;
    private SNMPCommandField _isolstart;
    private SNMPCommandField _isolvalidcount;
    private SNMPDataTable _isoltable;
    // ctor
    public ISOLData(LinkID link, Dictionary<string, string> parameters, IParam deviceparameters = null) : base(parameters, deviceparameters)
    {
      this._link = link;
      // Must run after _link is set, because InitFields reads it for the OIDs and the frequency
      // field ID.
      InitFields(parameters);
    }
    // properties
    public SNMPCommandField StartFreq
    {
      get { return _startfreq; }
    }
    public SNMPCommandField ISOLState
    {
      get { return _isolstate; }
    }
    public SNMPCommandField ISOLStart
    {
      get { return _isolstart; }
    }
    public SNMPCommandField ISOLValidCount
    {
      get { return _isolvalidcount; }
    }
    public SNMPDataTable ISOLTable
    {
      get { return _isoltable; }
    }
    // functions
    private string GetBaseOid(LinkID actlink)
    {
      // Any link other than UPLINK or DOWNLINK leaves the base empty, so the built OIDs start
      // directly with their suffixes.
      string oid = string.Empty;
      switch (actlink)
      {
        case LinkID.UPLINK:
          oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.1.10.75";
          break;
        case LinkID.DOWNLINK:
          oid = ".1.3.6.1.4.1.38142.5.1.1.1.100.15.5.10.75";
          break;
      }
      return oid;
    }
    protected override void InitFields(Dictionary<string, string> actparameters)
    {
      _fieldlist = new List<SNMPCommandField>();

      SNMPConfig config = null;
      CommandField basefield = null;
      SNMPChannel.SNMPField snmpfield = null;
      config = SNMPConfig.GetConfig(actparameters);

      // This is the only field here given a unit and an ID, and the ID depends on the link. That
      // matters to code that filters fields by non-empty ID.
      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start Frequency")
                                                           .SetUnit("MHz")
                                                           .SetID(_link == LinkID.UPLINK ? "FREQUP" : "FREQDOWN"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".3.0", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _startfreq = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.StartFreq);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL State"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".8.0", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _isolstate = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.ISOLState);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Start"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".5.0", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _isolstart = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.ISOLStart);

      basefield = new CommandField(new CommandFieldConfig().SetDisplayName("ISOL Valid Count"), _deviceparameters, "---");
      snmpfield = new SNMPChannel.SNMPField(GetBaseOid(_link) + ".7.0", (byte)(SnmpType.Integer32), config, basefield.DisplayName, -1, 2, 1500);
      _isolvalidcount = new SNMPCommandField(basefield, snmpfield, null, null, null, null, null);
      _fieldlist.Add(this.ISOLValidCount);

      // The table sits under the same base OID as the scalar fields, but it is kept out of
      // _fieldlist and is handled separately in the sync and field-listing overrides below.
      _isoltable = new SNMPDataTable(GetBaseOid(_link) + ".10.1.2", 70, 0, actparameters, _deviceparameters);
    }
    public override bool SyncData(bool autorefresh = true, bool forcerefresh = false)
    {
      foreach (SNMPCommandField f in this.FieldList)
      {
        // The autorefresh argument is not passed on. Every scalar field is synced with autorefresh
        // true, and the table with autorefresh true and no forced refresh.
        f.SyncValues(true, forcerefresh);
      }
      _isoltable.SyncData(true, false);
      return true;
    }
    public override List<SNMPCommandField> GetFields()
    {
      List<SNMPCommandField> tempfields = new List<SNMPCommandField>();
      // Scalar fields come first, then the table's fields, so callers get one combined list.
      tempfields.AddRange(this.FieldList);
      tempfields.AddRange(_isoltable.GetFields());
      return tempfields;
    }
    public override List<object> GetSNMPFields()
    {
      List<object> templist = new List<object>();
      foreach (SNMPCommandField f in this.FieldList)
      {
        templist.Add(f.SNMPObject);
        if (f.SNMPObjectIni != null)
        {
          templist.Add(f.SNMPObjectIni);
        }
        if (f.SNMPObjectFac != null)
        {
          templist.Add(f.SNMPObjectFac);
        }
      }
      // The table's SNMP objects follow all scalar field objects, mirroring the order in
      // GetFields.
      templist.AddRange(_isoltable.GetSNMPFields());
      return templist;
    }
  }
}
