/*
 * Rejects an empty field: a null or non-string value counts as length 0, so only a string of at
 * least one character passes.
 */
using System.Windows.Controls;

namespace WindowUCLibrary
{
    public class MandatoryFieldValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int passLength = (value as string)?.Length ?? 0;
            
            // Whitespace counts as content, so a single space passes.
            if (passLength >= 1)
            {
                return new ValidationResult(true, "");
            }
            else
            {
                return new ValidationResult(false,
                  "Mandatory Field!");
            }

        }

    }
}
