using System;
using System.Collections.Generic;
using EllaNix;

namespace DEVICE_BRTM24
{
    /// <summary>
    /// Device parameters of the BRTM24 (written from its callers: the blocks publish values by ID
    /// through SetValue; no field of this device carries limits, so every limit is 0).
    /// </summary>
    public class BRTM24Parameters : IParam
    {
        private Dictionary<string, string> _values = new Dictionary<string, string>();

        public string GetFormat(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return "0.00";
        }

        public double GetMax(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return 0;
        }

        public double GetMin(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return 0;
        }

        public double GetStep(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return 0;
        }

        public double GetParam(string fieldID, string linkID, string rangeID, params object[] options)
        {
            return 0;
        }

        public bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return IsValidSpin(newvalue, fieldID.ToString(), linkID.ToString(), rangeID.ToString(), options);
        }

        public bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            return true;
        }

        public bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options)
        {
            return SetValue(fieldID.ToString(), linkID.ToString(), rangeID.ToString(), paramvalue, options);
        }

        public bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options)
        {
            _values[fieldID ?? string.Empty] = paramvalue;
            return true;
        }

        public bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            return ValidateValue(fieldID.ToString(), linkID.ToString(), rangeID.ToString(), paramvalue, out validvalue, options);
        }

        public bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            validvalue = paramvalue;
            return true;
        }

        public bool IsFeatureSupported(int featureID)
        {
            return false;
        }
    }
}
