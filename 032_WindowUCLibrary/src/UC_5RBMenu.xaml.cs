/*
 * A WPF user control with six radio buttons, six string properties that default to "---" and six
 * boolean "RadioNEnabled" properties. Changing any of the boolean properties runs one shared
 * callback. That callback finds the first enabled radio in order one to six, raises that radio's
 * public event and checks its button. Each private click handler forwards its sender and arguments
 * to the matching public event, RB1Click through RB6Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WindowUCLibrary
{
    public partial class UC_5RBMenu : UserControl
    {
        public UC_5RBMenu()
        {
            // Builds the control's visual tree, which creates the Radio1 to Radio6 buttons that
            // RadioChanged later sets through the instance.
            InitializeComponent();
        }

        /// <summary>
        /// The six string properties have no change callback, so setting them only updates bound
        /// values. Each one starts at "---" until a value is assigned.
        /// </summary>
        public static readonly DependencyProperty SerialConnectionProperty = DependencyProperty.Register("SerialConnection", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string SerialConnection
        {
            get { return (string)GetValue(SerialConnectionProperty); }
            set { SetValue(SerialConnectionProperty, value); }
        }
        public static readonly DependencyProperty ModemProperty = DependencyProperty.Register("Modem", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string Modem
        {
            get { return (string)GetValue(ModemProperty); }
            set { SetValue(ModemProperty, value); }
        }
        public static readonly DependencyProperty TCPIPProperty = DependencyProperty.Register("TCPIP", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string TCPIP
        {
            get { return (string)GetValue(TCPIPProperty); }
            set { SetValue(TCPIPProperty, value); }
        }
        public static readonly DependencyProperty UDPProperty = DependencyProperty.Register("UDP", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string UDP
        {
            get { return (string)GetValue(UDPProperty); }
            set { SetValue(UDPProperty, value); }
        }
        public static readonly DependencyProperty SNMPV2Property = DependencyProperty.Register("SNMPV2", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string SNMPV2
        {
            get { return (string)GetValue(SNMPV2Property); }
            set { SetValue(SNMPV2Property, value); }
        }
        public static readonly DependencyProperty SNMPV3Property = DependencyProperty.Register("SNMPV3", typeof(string), typeof(UC_5RBMenu), new PropertyMetadata("---"));
        public string SNMPV3
        {
            get { return (string)GetValue(SNMPV3Property); }
            set { SetValue(SNMPV3Property, value); }
        }

        /// <summary>
        /// Every RadioNEnabled property shares RadioChanged and defaults to true. The callback runs
        /// only when a value actually changes, so a fresh control checks no button and raises no
        /// event until one of these is set.
        /// </summary>
        public static readonly DependencyProperty Radio1EnabledProperty = DependencyProperty.Register("Radio1Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio1Enabled
        {
            get { return (bool)GetValue(Radio1EnabledProperty); }
            set { SetValue(Radio1EnabledProperty, value); }
        }

        public static readonly DependencyProperty Radio2EnabledProperty = DependencyProperty.Register("Radio2Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio2Enabled
        {
            get { return (bool)GetValue(Radio2EnabledProperty); }
            set { SetValue(Radio2EnabledProperty, value); }
        }

        public static readonly DependencyProperty Radio3EnabledProperty = DependencyProperty.Register("Radio3Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio3Enabled
        {
            get { return (bool)GetValue(Radio3EnabledProperty); }
            set { SetValue(Radio3EnabledProperty, value); }
        }

        public static readonly DependencyProperty Radio4EnabledProperty = DependencyProperty.Register("Radio4Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio4Enabled
        {
            get { return (bool)GetValue(Radio4EnabledProperty); }
            set { SetValue(Radio4EnabledProperty, value); }
        }

        public static readonly DependencyProperty Radio5EnabledProperty = DependencyProperty.Register("Radio5Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio5Enabled
        {
            get { return (bool)GetValue(Radio5EnabledProperty); }
            set { SetValue(Radio5EnabledProperty, value); }
        }

        public static readonly DependencyProperty Radio6EnabledProperty = DependencyProperty.Register("Radio6Enabled", typeof(bool), typeof(UC_5RBMenu), new PropertyMetadata(true, RadioChanged));
        public bool Radio6Enabled
        {
            get { return (bool)GetValue(Radio6EnabledProperty); }
            set { SetValue(Radio6EnabledProperty, value); }
        }

        /// <summary>
        /// The callback ignores which property changed and always re-evaluates all six flags. For
        /// example, turning off Radio5Enabled while Radio1Enabled is still true raises RB1Click
        /// again and re-checks Radio1, which replaces any other current selection.
        /// </summary>
        private static void RadioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance comes from d. The type test guards the casts
            // and member access that follow.
            if (d is UC_5RBMenu)
            {
                UC_5RBMenu source = (d as UC_5RBMenu);
                // The first enabled radio wins. With Radio1Enabled false and the rest true, only
                // RB2Click fires and Radio2 is checked. If all six are false, no branch runs, so
                // the checked state stays as it was and no event is raised. The event fires before
                // IsChecked is set.
                if (source.Radio1Enabled) { source.RadioButtonOneClick(null, null); source.Radio1.IsChecked = true; }
                else if (source.Radio2Enabled) { source.RadioButtonTwoClick(null, null); source.Radio2.IsChecked = true; }
                else if (source.Radio3Enabled) { source.RadioButtonThreeClick(null, null); source.Radio3.IsChecked = true; }
                else if (source.Radio4Enabled) { source.RadioButtonFourClick(null, null); source.Radio4.IsChecked = true; }
                else if (source.Radio5Enabled) { source.RadioButtonFiveClick(null, null); source.Radio5.IsChecked = true; }
                else if (source.Radio6Enabled) { source.RadioButtonSixClick(null, null); source.Radio6.IsChecked = true; }
            }
        }

        /// <summary>
        /// When RadioChanged raises this event, both the sender and the arguments are null. When it
        /// is raised from a button, it carries that button's sender and its RoutedEventArgs, passed
        /// in as EventArgs.
        /// </summary>
        public event EventHandler RB1Click;
        private void RadioButtonOneClick(object sender, RoutedEventArgs e)
        {
            // The null test skips raising the event when no handler is subscribed. Without it,
            // invoking the empty delegate would throw. The same pattern repeats in the five
            // handlers below.
            if (RB1Click != null)
                RB1Click(sender, e);
        }

        public event EventHandler RB2Click;
        /// <summary>
        /// Like every handler here, this one only forwards its arguments. Code that subscribes to
        /// RB2Click must handle a null sender when the selection is forced by RadioChanged.
        /// </summary>
        private void RadioButtonTwoClick(object sender, RoutedEventArgs e)
        {
            if (RB2Click != null)
                RB2Click(sender, e);
        }

        public event EventHandler RB3Click;
        private void RadioButtonThreeClick(object sender, RoutedEventArgs e)
        {
            if (RB3Click != null)
                RB3Click(sender, e);
        }

        public event EventHandler RB4Click;
        private void RadioButtonFourClick(object sender, RoutedEventArgs e)
        {
            if (RB4Click != null)
                RB4Click(sender, e);
        }

        public event EventHandler RB5Click;
        private void RadioButtonFiveClick(object sender, RoutedEventArgs e)
        {
            if (RB5Click != null)
                RB5Click(sender, e);
        }

        public event EventHandler RB6Click;
        /// <summary>
        /// The sixth handler is only reached from RadioChanged when Radio1Enabled through
        /// Radio5Enabled are all false and Radio6Enabled is true.
        /// </summary>
        private void RadioButtonSixClick(object sender, RoutedEventArgs e)
        {
            if (RB6Click != null)
                RB6Click(sender, e);
        }
    }
}
