/*
 * Passes a string value whose length is at least MinLength.
 */
using System.Windows.Controls;

namespace WindowUCLibrary
{
    public class PasswordMinLengthValidationRule : ValidationRule
    {
        public int MinLength { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int? passLength = (value as string)?.Length;
            int minLength = MinLength;
            
            // A null or non-string value gives a null length, and the lifted comparison null >= n
            // is false, so it fails; with MinLength left at 0, an empty string passes.
            if (passLength >= minLength) {
                return new ValidationResult(true, "");
            } else {
                return new ValidationResult(false,
                  "Password must be at least 8 characters!");
            }

        }

    }
}
