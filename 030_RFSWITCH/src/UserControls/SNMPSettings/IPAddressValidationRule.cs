/*
 * Accepts a value only if it is a string of exactly four dot-separated parts that each parse as a
 * byte, as in dotted IPv4 notation; every failure returns the same error text.
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace RF_SWITCH.UserControls.SNMPSettings
{
    class IPAddressValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string strValue = value as string;
            if (string.IsNullOrWhiteSpace((string)strValue))
            {
                return new ValidationResult(false, "Not valid IP Address");
            }

            // For example "10.0.0" gives three parts and "1.2.3.4.5" gives five, so both fail
            // here.
            var valueAttributes = strValue.Split(new char[] { '.' });
            if (valueAttributes.Length != 4)
            {
                return new ValidationResult(false, "Not valid IP Address");
            }

            byte tempForParsing;

            if (!valueAttributes.All(r => byte.TryParse(r, out tempForParsing)))
            {
                return new ValidationResult(false, "Not valid IP Address");
            }

            return new ValidationResult(true, null);
        }
    }
}
