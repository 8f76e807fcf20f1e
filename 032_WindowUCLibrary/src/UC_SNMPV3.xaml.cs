/*
 * A WPF user control for entering SNMPv3 connection settings: labels, port, IP address, user name,
 * and auth and privacy keys with check boxes and selectable algorithm lists. Every value lives in
 * a dependency property, so a hosting view can bind to it, and most bind two-way by default. The
 * two key values are kept in step with AuthPBox and PrivPBox by hand. Changes from the binding are
 * pushed into the boxes by the change callbacks, and typed text is pushed back out by the key and
 * focus handlers. Check-box clicks are re-raised as public events for the host to handle.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowUCLibrary
{
    /// <summary>
    /// UC_SNMPv3.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_SNMPV3 : UserControl
    {
        /// <summary>
        /// Display-only strings with one-way default metadata. Each shows the literal default "XXX"
        /// until the host sets it.
        /// </summary>
        public static readonly DependencyProperty PortProperty = DependencyProperty.Register("Port", typeof(string), typeof(UC_SNMPV3), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty IPAddressProperty = DependencyProperty.Register("IPAddress", typeof(string), typeof(UC_SNMPV3), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty UserNameLabelProperty = DependencyProperty.Register("UserNameLabel", typeof(string), typeof(UC_SNMPV3), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty AuthKeyLabelProperty = DependencyProperty.Register("AuthKeyLabel", typeof(string), typeof(UC_SNMPV3), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty PrivKeyLabelProperty = DependencyProperty.Register("PrivKeyLabel", typeof(string), typeof(UC_SNMPV3), new PropertyMetadata("XXX"));

        /// <summary>
        /// Editable values typed as object, so a binding can supply any source type.
        /// BindsTwoWayByDefault lets a plain {Binding} in the host write edits back without
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty PortTextProperty = DependencyProperty.Register("PortText", typeof(object), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IPTextProperty = DependencyProperty.Register("IPText", typeof(object), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty UserNameTextProperty = DependencyProperty.Register("UserNameText", typeof(object), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Only AuthText and PrivText get change callbacks. The Password of a password box is not a
        /// dependency property and cannot be bound, so these callbacks copy values into the boxes.
        /// </summary>
        public static readonly DependencyProperty AuthTextProperty = DependencyProperty.Register("AuthText", typeof(object), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAuthTextChanged));
        public static readonly DependencyProperty PrivTextProperty = DependencyProperty.Register("PrivText", typeof(object), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPrivTextChanged));

        /// <summary>
        /// Default false. They bind two-way so the host sees check-state changes without handling
        /// the click events.
        /// </summary>
        public static readonly DependencyProperty IsAuthCBCheckedProperty = DependencyProperty.Register("IsAuthCBChecked", typeof(bool), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsPrivCBCheckedProperty = DependencyProperty.Register("IsPrivCBChecked", typeof(bool), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The list sources are one-way. The selected indices default to 0, the first item, and
        /// flow back to the host two-way.
        /// </summary>
        public static readonly DependencyProperty AuthItemSourceProperty = DependencyProperty.Register("AuthItemSource", typeof(IEnumerable), typeof(UC_SNMPV3), new PropertyMetadata(null));
        public static readonly DependencyProperty AuthSelectedIndexProperty = DependencyProperty.Register("AuthSelectedIndex", typeof(int), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty PrivItemSourceProperty = DependencyProperty.Register("PrivItemSource", typeof(IEnumerable), typeof(UC_SNMPV3), new PropertyMetadata(null));
        public static readonly DependencyProperty PrivSelectedIndexProperty = DependencyProperty.Register("PrivSelectedIndex", typeof(int), typeof(UC_SNMPV3), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Raised from the inner check-box click handlers with the original sender and args, so the
        /// host can react, for example by enabling key entry.
        /// </summary>
        public event EventHandler AuthCheckBoxClick;
        public event EventHandler PrivCheckBoxClick;

        public UC_SNMPV3()
        {
            InitializeComponent();
        }
        #region Property

        public string Port
        {
            get { return (string)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }
        public string IPAddress
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }
        public string UserNameLabel
        {
            get { return (string)GetValue(UserNameLabelProperty); }
            set { SetValue(UserNameLabelProperty, value); }
        }
        public string AuthKeyLabel
        {
            get { return (string)GetValue(AuthKeyLabelProperty); }
            set { SetValue(AuthKeyLabelProperty, value); }
        }
        public string PrivKeyLabel
        {
            get { return (string)GetValue(PrivKeyLabelProperty); }
            set { SetValue(PrivKeyLabelProperty, value); }
        }

        public object PortText
        {
            get {return GetValue(PortTextProperty); }
            set { SetValue(PortTextProperty, value); }
        }
        public object IPText
        {
            get { return GetValue(IPTextProperty); }
            set { SetValue(IPTextProperty, value); }
        }
        public object UserNameText
        {
            get { return GetValue(UserNameTextProperty); }
            set { SetValue(UserNameTextProperty, value); }
        }
        public object AuthText
        {
            get { return GetValue(AuthTextProperty); }
            set { SetValue(AuthTextProperty, value); }
        }
        /// <summary>
        /// Runs whenever AuthText changes, whether from a binding or from the handlers below. A
        /// value that is not a string arrives as null through the "as" cast.
        /// </summary>
        static void OnAuthTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = e.NewValue as string;
            var ctrl = d as UC_SNMPV3;

            // The comparison skips the write when the box already holds the value. This covers the
            // case where AuthText was just copied from AuthPBox itself, and avoids rewriting the
            // box while the user is typing in it.
            if (ctrl.AuthPBox.Password != newValue)
            { ctrl.AuthPBox.Password = newValue; }
        }
        public object PrivText
        {
            get { return GetValue(PrivTextProperty); }
            set { SetValue(PrivTextProperty, value); }
        }
        /// <summary>
        /// Same as OnAuthTextChanged, but for PrivText and PrivPBox.
        /// </summary>
        static void OnPrivTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = e.NewValue as string;
            var ctrl = d as UC_SNMPV3;

            if (ctrl.PrivPBox.Password != newValue)
            { ctrl.PrivPBox.Password = newValue; }
        }
        public bool IsAuthCBChecked
        {
            get { return (bool)GetValue(IsAuthCBCheckedProperty); }
            set { SetValue(IsAuthCBCheckedProperty, value); }
        }
        public bool IsPrivCBChecked
        {
            get { return (bool)GetValue(IsPrivCBCheckedProperty); }
            set { SetValue(IsPrivCBCheckedProperty, value); }
        }


        public IEnumerable AuthItemSource
        {
            get { return (IEnumerable)GetValue(AuthItemSourceProperty); }
            set { SetValue(AuthItemSourceProperty, value); }
        }
        public int AuthSelectedIndex
        {
            get { return (int)GetValue(AuthSelectedIndexProperty); }
            set { SetValue(AuthSelectedIndexProperty, value); }
        }
        

        public IEnumerable PrivItemSource
        {
            get { return (IEnumerable)GetValue(PrivItemSourceProperty); }
            set { SetValue(PrivItemSourceProperty, value); }
        }
        public int PrivSelectedIndex
        {
            get { return (int)GetValue(PrivSelectedIndexProperty); }
            set { SetValue(PrivSelectedIndexProperty, value); }
        }

        #endregion

        /// <summary>
        /// Forwards the click unchanged. The event is null when no subscriber is attached, so "?."
        /// makes the call a no-op in that case.
        /// </summary>
        private void AuthCheckBox_Click(object sender, EventArgs e)
        {
            AuthCheckBoxClick?.Invoke(sender, e);
        }
        private void PrivCheckBox_Click(object sender, EventArgs e)
        {
            PrivCheckBoxClick?.Invoke(sender, e);
        }


        /// <summary>
        /// Commits the typed auth key to AuthText only on Return, so the bound source is not
        /// updated on every keystroke. If both this handler and KeyUp_Event fire for one Return,
        /// the second assignment sets an equal value, which raises no further change callback.
        /// </summary>
        private void PrewKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                AuthText = AuthPBox.Password;
        }
        /// <summary>
        /// Commits the auth key whenever the box loses focus, so a value typed without pressing
        /// Return still reaches AuthText.
        /// </summary>
        private void LostFocus_Event(object sender, RoutedEventArgs e)
        {
            AuthText = AuthPBox.Password;
        }
        /// <summary>
        /// Same commit-on-Return as PrewKeyUp_Event, for the ordinary key-up route.
        /// </summary>
        private void KeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                AuthText = AuthPBox.Password;
        }


        /// <summary>
        /// Privacy-key counterpart of PrewKeyUp_Event. It writes PrivPBox.Password into PrivText on
        /// Return, and OnPrivTextChanged then finds the box already equal.
        /// </summary>
        private void PrivPrewKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                PrivText = PrivPBox.Password;
        }       
        /// <summary>
        /// Privacy-key counterpart of KeyUp_Event.
        /// </summary>
        private void PrivKeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                PrivText = PrivPBox.Password;
        }
        /// <summary>
        /// Privacy-key counterpart of LostFocus_Event. It is the only path that commits a privacy
        /// key entered without pressing Return.
        /// </summary>
        private void PrivLostFocus_Event(object sender, RoutedEventArgs e)
        {
            PrivText = PrivPBox.Password;
        }
    }
}
