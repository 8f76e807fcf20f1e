/*
 * Code-behind for a WPF user control that edits security credentials. Dependency properties expose
 * the user name, passwords, flags and label texts for binding, while two password boxes are
 * mirrored into the object-typed AuthText and PrivText properties. A typed password goes out when
 * the user presses Return or the box loses focus. A value set from outside comes in through the
 * property-changed callbacks. A checkbox click handler swaps which pair of labels is shown, and
 * the constructor runs it once so the labels match the checkbox's starting state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowUCLibrary.ConnectionSelector
{
    public partial class UC_SecuritySettings : UserControl
    {
        #region Dependcy properties
        /// <summary>
        /// Both text properties bind two-way by default, so when the password-box handlers write
        /// them the value is pushed back to a bound source, and their callbacks copy outside
        /// changes into the matching password box.
        /// </summary>
        public static readonly DependencyProperty AuthTextProperty = DependencyProperty.Register(
             "AuthText", typeof(object), typeof(UC_SecuritySettings), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAuthTextChanged));

        public static readonly DependencyProperty PrivTextProperty = DependencyProperty.Register(
            "PrivText", typeof(object), typeof(UC_SecuritySettings), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPrivTextChanged));

        /// <summary>
        /// The remaining properties are plain stores with no callback; Password1, Password2 and
        /// UserName default to empty, and UseAuth and UsePriv default to false.
        /// </summary>
        public static readonly DependencyProperty Password1Property = DependencyProperty.Register(
          "Password1", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata(""));

        public static readonly DependencyProperty Password2Property = DependencyProperty.Register(
          "Password2", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata(""));

        public static readonly DependencyProperty UseAuthProperty = DependencyProperty.Register(
          "UseAuth", typeof(bool), typeof(UC_SecuritySettings), new PropertyMetadata(false));

        public static readonly DependencyProperty UsePrivProperty = DependencyProperty.Register(
          "UsePriv", typeof(bool), typeof(UC_SecuritySettings), new PropertyMetadata(false));

        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register(
          "UserName", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata(""));

        /// <summary>
        /// The label and secondary password texts default to the literal "XXX" until a binding or
        /// caller supplies a value.
        /// </summary>
        public static readonly DependencyProperty UserNameLabelProperty = DependencyProperty.Register(
        "UserNameLabel", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty ReadPasswordProperty = DependencyProperty.Register(
        "ReadPassword", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty WritePasswordProperty = DependencyProperty.Register(
        "WritePassword", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty AuthPasswordProperty = DependencyProperty.Register(
        "AuthPassword", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty EncPasswordProperty = DependencyProperty.Register(
        "EncPassword", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty UseAuthLabelProperty = DependencyProperty.Register(
        "UseAuthLabel", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty UseEncLabelProperty = DependencyProperty.Register(
        "UseEncLabel", typeof(string), typeof(UC_SecuritySettings), new PropertyMetadata("XXX"));
        #endregion

        public UC_SecuritySettings()
        {
            InitializeComponent();

            // This call must come after InitializeComponent, which creates the named labels and
            // checkbox; the handler ignores both arguments, so null is passed for each.
            AuthCbox_Click(null, null);
        }

        /// <summary>
        /// The handler first resets to the unchecked layout and then flips it if the box is
        /// checked, so each pair ends in the right state whatever it was before. Hidden, unlike
        /// Collapsed, keeps the labels' layout space, so the pairs swap in place.
        /// </summary>
        private void AuthCbox_Click(object sender, RoutedEventArgs e)
        {
            Pass11Label.Visibility = Visibility.Hidden;
            Pass22Label.Visibility = Visibility.Hidden;
            Pass1Label.Visibility = Visibility.Visible;
            Pass2Label.Visibility = Visibility.Visible;

            // IsChecked is a nullable bool, so an indeterminate (null) state counts as unchecked.
            if (AuthCbox.IsChecked ?? false)
            {
                Pass11Label.Visibility = Visibility.Visible;
                Pass22Label.Visibility = Visibility.Visible;
                Pass1Label.Visibility = Visibility.Hidden;
                Pass2Label.Visibility = Visibility.Hidden;
            }
        }

        #region Dependcy properties properties
        /// <summary>
        /// This is held as object and mirrored by hand because PasswordBox.Password is not a
        /// dependency property and cannot be bound directly.
        /// </summary>
        public object AuthText
        {
            get { return GetValue(AuthTextProperty); }
            set { SetValue(AuthTextProperty, value); }
        }

        private static void OnAuthTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A non-string value yields null through the as cast.
            string text = e.NewValue as string;
            UC_SecuritySettings view = d as UC_SecuritySettings;
            // The write is skipped when the box already holds the value, which happens when the
            // change came from the box's own handlers setting AuthText; this keeps the box from
            // being reassigned with what it already has.
            if (view.AuthPBox.Password != text)
                view.AuthPBox.Password = text;
        }

        public object PrivText
        {
            get { return GetValue(PrivTextProperty); }
            set { SetValue(PrivTextProperty, value); }
        }

        /// <summary>
        /// This applies the same round-trip guard as OnAuthTextChanged to the privacy box.
        /// </summary>
        private static void OnPrivTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string text = e.NewValue as string;
            UC_SecuritySettings view = d as UC_SecuritySettings;
            if (view.PrivPBox.Password != text)
                view.PrivPBox.Password = text;
        }

        public string Password1
        {
            get { return (string)GetValue(Password1Property); }
            set { SetValue(Password1Property, value); }
        }

        public string Password2
        {
            get { return (string)GetValue(Password2Property); }
            set { SetValue(Password2Property, value); }
        }

        public bool UseAuth
        {
            get { return (bool)GetValue(UseAuthProperty); }
            set { SetValue(UseAuthProperty, value); }
        }

        public bool UsePriv
        {
            get { return (bool)GetValue(UsePrivProperty); }
            set { SetValue(UsePrivProperty, value); }
        }

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
        public string UserNameLabel
        {
            get { return (string)GetValue(UserNameLabelProperty); }
            set { SetValue(UserNameLabelProperty, value); }
        }

        public string ReadPassword
        {
            get { return (string)GetValue(ReadPasswordProperty); }
            set { SetValue(ReadPasswordProperty, value); }
        }

        public string WritePassword
        {
            get { return (string)GetValue(WritePasswordProperty); }
            set { SetValue(WritePasswordProperty, value); }
        }

        public string AuthPassword
        {
            get { return (string)GetValue(AuthPasswordProperty); }
            set { SetValue(AuthPasswordProperty, value); }
        }

        public string EncPassword
        {
            get { return (string)GetValue(EncPasswordProperty); }
            set { SetValue(EncPasswordProperty, value); }
        }

        public string UseAuthLabel
        {
            get { return (string)GetValue(UseAuthLabelProperty); }
            set { SetValue(UseAuthLabelProperty, value); }
        }

        public string UseEncLabel
        {
            get { return (string)GetValue(UseEncLabelProperty); }
            set { SetValue(UseEncLabelProperty, value); }
        }
        #endregion

        #region ControlSpecial events
        /// <summary>
        /// Three handlers commit the authentication box: both key handlers commit only on Return,
        /// so other keystrokes leave AuthText unchanged, while losing focus always commits.
        /// </summary>
        private void PrewKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AuthText = AuthPBox.Password;
            }
        }

        private void LostFocus_Event(object sender, RoutedEventArgs e)
        {
            AuthText = AuthPBox.Password;
        }

        private void KeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AuthText = AuthPBox.Password;
            }
        }

        /// <summary>
        /// The privacy box follows the same pattern, committing into PrivText.
        /// </summary>
        private void PrivPrewKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                PrivText = PrivPBox.Password;
            }
        }

        private void PrivKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                PrivText = PrivPBox.Password;
            }
        }

        private void PrivLostFocus_Event(object sender, RoutedEventArgs e)
        {
            PrivText = PrivPBox.Password;
        }

        #endregion
    }
}
