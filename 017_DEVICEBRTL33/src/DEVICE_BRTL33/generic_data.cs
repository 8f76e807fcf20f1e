/*
 * Turns SNMP table text values into numeric points tagged valid, underflow, overflow or invalid,
 * and publishes them through a notifying DataPoints property. GetPoints reads up to samplecount
 * entries across a list of tables, and ProcessPoint parses each entry's MomText. RefreshData
 * replaces the points outright. RefreshDynamic instead joins earlier stored snapshots with the new
 * one under fresh keys, and can keep the new one for later calls.
 */
using CommonHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DEVICE_BRTL33
{
    /// <summary>
    /// One point: a parsed number and a flag saying whether it is exact, a bound, or unusable.
    /// </summary>
    public class DataStruct
    {
        public double Value { get; set; }
        public DataMode DataModifier { get; set; }

        /// <summary>
        /// Resets to Value 0 with the invalid flag, the same state ProcessPoint gives unparseable
        /// text.
        /// </summary>
        public void Clear()
        {
            Value = 0;
            DataModifier = DataMode.DataValueInvalid;
        }
    }

    public class DatatDictionarytable : NormalNotify
    {
        private Random ran = new Random();
        private Dictionary<int, DataStruct> _datapoints;
        /// <summary>
        /// Snapshots kept by RefreshDynamic when store is true. They are replayed ahead of each new
        /// snapshot, and StaticCount tracks how many are held.
        /// </summary>
        private List<Dictionary<int, DataStruct>> _staticpoints;
        private int _staticcount;
        private int _dynamiccount;

        public DatatDictionarytable()
        {
            ClearDictionary();
        }

        public Dictionary<int, DataStruct> DataPoints
        {
            get { return _datapoints; }
            set
            {
                _datapoints = value;
                this.OnPropertyChanged("DataPoints");
            }
        }

        public int StaticCount { get { return _staticcount; } }

        public int DynamicCount { get { return _dynamiccount; } }

        /// <summary>
        /// Resets the points, the stored snapshots and both counters. It always returns true, and
        /// setting DataPoints raises the "DataPoints" notification.
        /// </summary>
        public bool ClearDictionary()
        {
            DataPoints = new Dictionary<int, DataStruct>();
            _staticpoints = new List<Dictionary<int, DataStruct>>();
            _staticcount = 0;
            _dynamiccount = 0;
            return true;
        }

        /// <summary>
        /// Walks the tables in order and parses entries until samplecount are taken in total across
        /// all tables, not per table. For example, with samplecount 5 and two tables of 3 entries
        /// each, the first table gives 3 and the second gives 2. A null table list returns null.
        /// </summary>
        private Dictionary<int, DataStruct> GetPoints(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
        {
            if (newtables != null)
            {
                var retdict = new Dictionary<int, DataStruct>();
                int counter = samplecount; Random ran = new Random();

                foreach (var table in newtables)
                {
                    if (table != null)
                    {
                        foreach (var entry in table.Keys.ToArray())
                        {
                            if (counter > 0)
                            {
                                counter--;
                                try
                                {
                                    DataStruct value = ProcessPoint(table[entry].FieldObject.MomText);
                                    // If a key repeats in a later table, the first value is kept,
                                    // but the repeat still uses up one of the samplecount slots.
                                    if (!retdict.ContainsKey(entry)) retdict.Add(entry, value);
                                }
                                catch (Exception)
                                {
                                    // After any failure, later adds hit the null dictionary, throw
                                    // and are caught again, so one bad entry makes the whole
                                    // result null.
                                    retdict = null;
                                }
                            }
                        }
                    }
                }
                return retdict;
            }
            return null;
        }

        /// <summary>
        /// Text that parses as an invariant-culture number is valid. Otherwise a "&lt;" or "&gt;"
        /// marks a bound: "&lt;-90" gives -90 with underflow, "&gt;10" gives 10 with overflow, and
        /// "abc" stays invalid with Value 0.
        /// </summary>
        private DataStruct ProcessPoint(string pvalue)
        {
            DataStruct ds = new DataStruct();
            ds.DataModifier = DataMode.DataValueInvalid;
            double val = 0;
            if (double.TryParse(pvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out val) == false)
            {
                if (pvalue.Contains("<"))
                {
                    double.TryParse(pvalue.Replace("<", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out val);
                    ds.DataModifier = DataMode.DataValueUnderflow;
                    ds.Value = val;
                }
                // This check runs after the "<" check, so text containing both signs ends as
                // overflow.
                if (pvalue.Contains(">"))
                {
                    double.TryParse(pvalue.Replace(">", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out val);
                    ds.DataModifier = DataMode.DataValueOverflow;
                    ds.Value = val;
                }
            }
            else
            {
                ds.DataModifier = DataMode.DataValueValid;
                ds.Value = val;
            }
            return ds;
        }

        /// <summary>
        /// A null result, from null input or from any failed entry, leaves the previous DataPoints
        /// in place.
        /// </summary>
        public void RefreshData(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
        {
            var retdict = GetPoints(newtables, samplecount, minusinf, plusinf);
            if (retdict != null) DataPoints = retdict;
        }

        /// <summary>
        /// Rebuilds DataPoints as every stored snapshot followed by the new points, renumbered from
        /// 0. For example, two stored snapshots of 3 points plus 2 new points give keys 0 to 7.
        /// </summary>
        public void RefreshDynamic(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, bool store, double minusinf = double.NegativeInfinity, double plusinf = double.PositiveInfinity)
        {
            var newdict = GetPoints(newtables, samplecount, minusinf, plusinf);
            if (newdict != null)
            {
                // Starts at -1 so the first point added gets key 0.
                int cc = -1;
                var tmpdict = new Dictionary<int, DataStruct>();
                foreach (var subdict in _staticpoints)
                {
                    if (subdict != null)
                    {                       
                        foreach (var point in subdict.Keys.ToList())
                        {
                            cc++;
                            
                            tmpdict.Add(cc, subdict[point]);
                        }
                    }
                }

                foreach (var point in newdict.Keys.ToList())
                {
                    cc++;
                    tmpdict.Add(cc, newdict[point]);
                }
                DataPoints = tmpdict;
                // The new snapshot is stored only after DataPoints is built, so it appears once
                // now and is replayed ahead of later snapshots.
                if (store == true) 
                {
                    _staticcount++;
                    _staticpoints.Add(newdict);
                }
                
            }
        }


    }
}
