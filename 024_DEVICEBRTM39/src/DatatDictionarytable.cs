/*
 * Turns lists of SNMP field tables into a numbered set of measured values, each with a validity
 * flag, and publishes that set through DataPoints. RefreshData and RefreshDynamic both call
 * GetPoints, which reads up to samplecount entries across the tables and parses each field's
 * MomText with ProcessPoint. RefreshData replaces DataPoints with the parsed set. RefreshDynamic
 * places previously stored sets ahead of the new one and can keep the new set for later calls.
 * ClearDictionary resets the published set and the stored sets, and the constructor calls it so
 * both start empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonDeviceModules;
using CommonHelpers;
using System.Linq;
using System.Globalization;

namespace DEVICE_BRTM39
{
    /// <summary>
    /// One parsed value plus the flag that says whether it was read cleanly, was below range, was
    /// above range, or could not be read.
    /// </summary>
    public class DataStruct
    {
        public double Value { get; set; }
        public DataMode DataModifier { get; set; }

        /// <summary>
        /// Resets to value 0 flagged invalid, the same state ProcessPoint starts from.
        /// </summary>
        public void Clear()
        {
            Value = 0;
            DataModifier = DataMode.DataValueInvalid;
        }
    }

    public class DatatDictionarytable : NormalNotify
    {
        private Dictionary<int, DataStruct> _datapoints;
        private Random ran = new Random();
        #region Static Methods and Variables
        private List<Dictionary<int, DataStruct>> _staticpoints;
        private int _staticcount;
        private int _dynamiccount;
        #endregion

        public DatatDictionarytable()
            : base()
        {
            ClearDictionary();
        }


        /// <summary>
        /// The setter calls OnPropertyChanged, so refreshes replace the whole dictionary rather
        /// than editing it in place, which lets listeners see the change.
        /// </summary>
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

        /// <summary>
        /// Also drops every set stored by RefreshDynamic and zeroes the counters; always returns
        /// true.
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
        /// Returns null when newtables is null. samplecount caps the number of entries read across
        /// all tables in order, and a key that already appeared still uses up one of those slots.
        /// Example: with samplecount 3 and two tables of two keys each, it takes both keys of the
        /// first table and the first key of the second. A samplecount of 0 or less yields an empty,
        /// non-null dictionary.
        /// </summary>
        private Dictionary<int, DataStruct> GetPoints(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount,
            double minusinf = double.NegativeInfinity,
            double plusinf = double.PositiveInfinity)
        {
            if (newtables != null)
            {
                Dictionary<int, DataStruct> tmptable = new Dictionary<int, DataStruct>();

                int subtractcounter = samplecount;

                foreach (Dictionary<int, SNMPCommandField> singledict in newtables)
                {
                    if (singledict != null)
                    {
                        foreach (int key in singledict.Keys.ToArray())
                        {
                            if (subtractcounter > 0)
                            {
                                subtractcounter--;

                                try
                                {
                                    // Parse value out of display string
                                    DataStruct tmppoint = ProcessPoint(singledict[key].FieldObject.MomText);

                                    if (!tmptable.ContainsKey(key))
                                    {
                                        tmptable.Add(key, tmppoint);
                                    }
                                }
                                catch (Exception)
                                {
                                    tmptable = null;
                                }
                            }
                        }
                    }
                }

                return tmptable;
            }
            return null;
        }

        /// <summary>
        /// Plain numbers parse with invariant culture and number style, so "1,234.5" gives 1234.5
        /// flagged valid. Text containing "&lt;" is flagged underflow and text containing "&gt;"
        /// overflow, using the number left after removing the sign, so "&lt;-40" gives -40
        /// underflow; if that still fails to parse, Value is 0. Text with both signs ends as
        /// overflow because that check runs last, and other unparsable text stays invalid with 0.
        /// </summary>
        private DataStruct ProcessPoint(string pvalue)
        {
            DataStruct tmppoint = new DataStruct();
            tmppoint.DataModifier = DataMode.DataValueInvalid;

            double pintValue = 0;

            if (!Double.TryParse(pvalue, NumberStyles.Number, CultureInfo.InvariantCulture, out pintValue))
            {
                // Checks if we have a <> DUC
                if (pvalue.Contains("<"))
                {
                    Double.TryParse(pvalue.Replace("<", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out pintValue);
                    tmppoint.DataModifier = DataMode.DataValueUnderflow;
                    tmppoint.Value = pintValue;
                }
                if (pvalue.Contains(">"))
                {
                    Double.TryParse(pvalue.Replace(">", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out pintValue);
                    tmppoint.DataModifier = DataMode.DataValueOverflow;
                    tmppoint.Value = pintValue;
                }
            }
            else
            {
                tmppoint.DataModifier = DataMode.DataValueValid;
                tmppoint.Value = pintValue;
            }
            return tmppoint;
        }


        /// <summary>
        /// A null result from GetPoints leaves the current DataPoints unchanged; an empty result
        /// replaces them.
        /// </summary>
        public void RefreshData(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount,
            double minusinf = double.NegativeInfinity,
            double plusinf = double.PositiveInfinity)
        {
            Dictionary<int, DataStruct> tmpdata = GetPoints(newtables, samplecount, minusinf, plusinf);

            if (tmpdata != null)
            {
                DataPoints = tmpdata;
            }
        }

        public void RefreshDynamic(List<Dictionary<int, SNMPCommandField>> newtables, int samplecount, bool store,
            double minusinf = double.NegativeInfinity,
            double plusinf = double.PositiveInfinity)
        {
            Dictionary<int, DataStruct> tmpdata = GetPoints(newtables, samplecount, minusinf, plusinf);
            if (tmpdata != null)
            {

                // Keys are renumbered from 0 in order: stored sets oldest first, then the new set.
                // Example: one stored set of two points plus a new set of three gives keys 0 to 4,
                // with the new points at 2, 3 and 4.
                Dictionary<int, DataStruct> combined = new Dictionary<int, DataStruct>();

                int count = -1;
                foreach (Dictionary<int, DataStruct> singledict in _staticpoints)
                {
                    if (singledict != null)
                    {
                        foreach (int key in singledict.Keys.ToList())
                        {
                            count++;
                            combined.Add(count, singledict[key]);
                        }
                    }
                }

                foreach (int key in tmpdata.Keys.ToList())
                {
                    count++;
                    combined.Add(count, tmpdata[key]);
                }


                DataPoints = combined;

                // The new set is stored only after combined is built, so it appears once in this
                // call and then ahead of the next call's data.
                if (store)
                {
                    _staticcount++;
                    _staticpoints.Add(tmpdata);
                }
            }
        }
    }
}
