using System;

namespace DEVICE_BRPL38
{
    /// <summary>
    /// The BRPL38's parameters: 010's BRNL13 ranges, steps, formats, validation and converters,
    /// with the factory keyword CoreBRPL38 hands over ("bhe"), this part's images, the integer-ID
    /// and spin checks that 010's class leaves unsupported, and the one-decimal converter 010 lacks.
    /// </summary>
    public class BRPL38Parameters : DEVICE_BRNL13.BRNL13Parameters, EllaNix.IParam
    {
        public new const string OffIMG = "pack://application:,,,/DEVICE_BRPL38;component/UserControls/Images/cross.png";
        public new const string OnIMG = "pack://application:,,,/DEVICE_BRPL38;component/UserControls/Images/tick.png";

        protected override string FactoryKeyword { get { return "bhe"; } }

        public new bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options)
        {
            return IsValidSpin(newvalue, fieldID.ToString(), linkID.ToString(), rangeID.ToString(), options);
        }

        public new bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options)
        {
            return (newvalue >= GetMin(fieldID, linkID, rangeID, options)) && (newvalue <= GetMax(fieldID, linkID, rangeID, options));
        }

        public new bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options)
        {
            return ValidateValue(fieldID.ToString(), linkID.ToString(), rangeID.ToString(), paramvalue, out validvalue, options);
        }

        public static string LimitDecPlacesConverter(object o, params object[] parameters)
        {
            string str = o.ToString().Trim('\0');
            double dOut = 0;
            double.TryParse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dOut);
            // round to even
            string res = Math.Round(dOut, 1, MidpointRounding.ToEven).ToString("0.0").Replace(',', '.');
            return res;
        }
    }
}
