/*
 * Picks the best-matching parameter set for a device from a list of (device type,
 * ParameterByVersion) pairs that a derived class fills in _supportedParameters. GetBestFit
 * converts the firmware and hardware version strings and first narrows the list to exact
 * device-type matches, or, if there are none, to entries whose type contains the given text. It
 * then keeps the entries whose minimum versions the device meets and returns the one with the
 * highest SupportLevel. GetSupportLevel turns that result into an integer and returns -1 when
 * nothing fits; creating the parameter object itself is left to derived classes.
 */
namespace CommonDeviceModules.Support
{
    using EllaNix;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Xml.Serialization;
    using CommonHelpers;
    using System.Security.Permissions;

    public abstract class SupportHelper
    {
        /// <summary>
        /// An entry fits only when both the firmware and the hardware version meet their minimums:
        /// with minimums 2.0 and 1.0, firmware 2.1 with hardware 1.0 fits, but firmware 1.9 does
        /// not.
        /// </summary>
        protected class ParameterByVersion
        {
            public ParameterByVersion(Version fwMinVersion, Version hwMinVersion, Int32 supportLevel, IParam parameter)
            {
                SupportLevel = supportLevel;
                FwMinVersion = fwMinVersion;
                HwMinVersion = hwMinVersion;
                Parameter = parameter;
            }

            public Int32 SupportLevel { get; }

            protected Version FwMinVersion { get; }
            protected Version HwMinVersion { get; }

            public IParam Parameter { get; }

            public bool IsGreaterOrEqual(Version fw, Version hw)
            {
                return FwMinVersion <= fw && HwMinVersion <= hw;
            }

            public bool IsGreaterOrEqual(ParameterByVersion version)
            {
                return FwMinVersion <= version.FwMinVersion && HwMinVersion <= version.HwMinVersion;
            }
        }

        /// <summary>
        /// A derived class must assign this before any method here runs, because the LINQ calls
        /// throw ArgumentNullException on a null list.
        /// </summary>
        protected List<(string, ParameterByVersion)> _supportedParameters;

        public abstract IParam CreateParameter(String type, string fwVersion = "", string hwVersion = "");

        protected virtual ParameterByVersion GetBestFit(string deviceType, string fwVersion = "", string hwVersion = "")
        {
            Version fw = HelperClass.ConvertToversion(fwVersion);
            Version hw = HelperClass.ConvertToversion(hwVersion);

            List<(string, ParameterByVersion)> modelCandidates = _supportedParameters.Where(x => (x.Item1.Equals(deviceType))).ToList();
            if (modelCandidates.Count <= 0)
            {
                modelCandidates = _supportedParameters.Where(x => (x.Item1.Contains(deviceType))).ToList();
            }

            List<(string, ParameterByVersion)> candidates = modelCandidates.Where(x => x.Item2.IsGreaterOrEqual(fw, hw)).ToList();
            if (candidates.Count > 0)
            {
                // Ties on the highest SupportLevel go to the first entry in list order, so levels
                // 1, 3, 3 return the first entry with 3.
                return candidates.Where(x => x.Item2.SupportLevel == candidates.Max(y => y.Item2.SupportLevel)).FirstOrDefault().Item2;
            }
            return null;
        }

        public virtual Int32 GetSupportLevel(string deviceType, string fwVersion = "", string hwVersion = "")
        {
            HelperClass.ConvertToversion(fwVersion);
            HelperClass.ConvertToversion(hwVersion);
            if (IsDeviceSupported(deviceType))
            {
                return GetBestFit(deviceType, fwVersion, hwVersion)?.SupportLevel ?? -1;
            }
            return -1;
        }

        public virtual Boolean IsDeviceSupported(string deviceType)
        {
            // Matching is by substring, so an empty deviceType matches any entry and a null one
            // makes Contains throw.
            return _supportedParameters.Any(x => (x.Item1.Contains(deviceType)));
        }
    }
}
