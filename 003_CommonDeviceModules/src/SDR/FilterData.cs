using CommonHelpers;
using CommonDeviceModules.ParameterBlock;
using System;
using System.Collections.Generic;
using System.IO;

namespace CommonDeviceModules.SDR
{
    /// <summary>
    /// Loads the SDR filters from a filter file and hands them to the device's filter fields: key 0
    /// is the band filter, keys 1 to n the channel filters (the keys of the Cores' dictionaries).
    /// The fields carry OutFilterDataConverter, so the hex text is sent as bytes.
    /// </summary>
    public class FilterData
    {
        private Dictionary<int, SNMPCommandField> _filterfields;
        private int _maxchannels;
        private DKFMode _dkfmode;
        private bool _unibandmode;

        /// <summary>
        /// Without channelnumber every channel field given is in use; dkfmode is a DKFMode value.
        /// dkfdata is the block the fields belong to.
        /// </summary>
        public FilterData(Dictionary<int, SNMPCommandField> filterfields, DevParamBlock dkfdata = null, int channelnumber = 0, int dkfmode = (int)DKFMode.CHANNELMODE)
        {
            _filterfields = filterfields;
            RefreshChannels(channelnumber > 0 ? channelnumber : filterfields.Count - 1, (DKFMode)dkfmode);
        }

        /// <summary>
        /// The filter file: one filter a line, "index=hex data" (index 0 the band, 1 to n the
        /// channels). An empty path (the Cores' start) or a missing file loads nothing.
        /// </summary>
        public void StartFilterProcess(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;

            foreach (KeyValuePair<int, string> filter in ReadFilterFile(File.ReadAllLines(path)))
            {
                SNMPCommandField field;
                if (IsInUse(filter.Key) && _filterfields.TryGetValue(filter.Key, out field) && field != null)
                    field.FieldObject.SetCommandValue(filter.Value);
            }
        }

        /// <summary>
        /// Lines that are not "index=hex data" with whole bytes are skipped; a later line for the
        /// same index replaces an earlier one.
        /// </summary>
        public static Dictionary<int, string> ReadFilterFile(IEnumerable<string> lines)
        {
            Dictionary<int, string> filters = new Dictionary<int, string>();
            foreach (string line in lines)
            {
                string[] parts = line.Split(new[] { '=' }, 2);
                int index;
                if (parts.Length != 2 || !int.TryParse(parts[0].Trim(), out index))
                    continue;
                try
                {
                    HelperClass.ToHexBytes(parts[1]);
                }
                catch (FormatException)
                {
                    continue;
                }
                filters[index] = parts[1].Trim();
            }
            return filters;
        }

        /// <summary>
        /// The channels in use from now on: the band filter in band mode, filters 1 to
        /// maxchannels in channel mode.
        /// </summary>
        public void RefreshChannels(int maxchannels, DKFMode mode)
        {
            _maxchannels = maxchannels;
            _dkfmode = mode;
        }

        /// <summary>
        /// A uniband SDR runs its band filter in channel mode as well.
        /// </summary>
        public void SetUniBandMode(bool isUniBand)
        {
            _unibandmode = isUniBand;
        }

        private bool IsInUse(int index)
        {
            if (index == 0)
                return _dkfmode == DKFMode.BANDMODE || _unibandmode;
            return _dkfmode == DKFMode.CHANNELMODE && index <= _maxchannels;
        }
    }
}
