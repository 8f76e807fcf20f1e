/*
 * Validates a repeated password by comparing it with the Password held by the PasswordWrapper
 * object, which must be assigned before Validate runs.
 */
using System;
using System.Windows.Controls;

namespace WindowUCLibrary
{
    public class ConfirmPasswordValidationRule : ValidationRule
    {
        public Wrapper PasswordWrapper { get; set; }
        public override ValidationResult Validate(object value,
        System.Globalization.CultureInfo cultureInfo)
        {
            string passwordRepeat = value as string;
            // Validation fails when the stored password is null or differs from the entered text.
            if (PasswordWrapper.Password != null && PasswordWrapper.Password.Equals(passwordRepeat))
            {
                return new ValidationResult(true, "");
            }
            else
            {
                return new ValidationResult(false,
                  "Confrmation failed!");
            }

        }
    }
}
