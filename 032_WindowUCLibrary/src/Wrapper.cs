using System.Windows;

namespace WindowUCLibrary
{
    /// <summary>
    /// Holds the password that ConfirmPasswordValidationRule compares the repeated entry with. A
    /// DependencyObject, so that Password can be bound where the rule is declared.
    /// </summary>
    public class Wrapper : DependencyObject
    {
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(Wrapper), new PropertyMetadata(null));
    }
}
