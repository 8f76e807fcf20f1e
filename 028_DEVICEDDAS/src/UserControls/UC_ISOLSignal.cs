/*
 * Defines a WPF user control that carries six string values, in two numbered sets of DB, Freq and
 * Channel, as dependency properties, so its XAML markup and outside code can bind to them. Each
 * value starts as "---" until it is set, and the constructor builds the visual tree from the
 * matching XAML.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Cache;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// Interaction logic for UC_ISOLSignal.xaml
    /// </summary>
    public partial class UC_ISOLSignal : UserControl
    {
        /// <summary>
        /// Because each property is registered with a PropertyMetadata default, any of DB1 to
        /// Channel2 that is never set or bound reads back as "---" rather than null. The registered
        /// name must match the wrapper property's name for XAML bindings to resolve.
        /// </summary>
        public static readonly DependencyProperty DB1Property = DependencyProperty.Register("DB1",typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));
        public static readonly DependencyProperty DB2Property = DependencyProperty.Register("DB2", typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));
        public static readonly DependencyProperty Freq1Property = DependencyProperty.Register("Freq1", typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));
        public static readonly DependencyProperty Freq2Property = DependencyProperty.Register("Freq2", typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));
        public static readonly DependencyProperty Channel1Property = DependencyProperty.Register("Channel1", typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));
        public static readonly DependencyProperty Channel2Property = DependencyProperty.Register("Channel2", typeof(string), typeof(UC_ISOLSignal), new PropertyMetadata("---"));

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. WPF bindings and styles set values
        /// through the dependency property directly, so logic added to these setters would not run
        /// for bound updates.
        /// </summary>
        public string DB1
        {
            get { return (string)GetValue(DB1Property); }
            set { SetValue(DB1Property, value); }
        }

        public string DB2
        {
            get { return (string)GetValue(DB2Property); }
            set { SetValue(DB2Property, value); }
        }

        public string Freq1
        {
            get { return (string)GetValue(Freq1Property); }
            set { SetValue(Freq1Property, value); }
        }

        public string Freq2
        {
            get { return (string)GetValue(Freq2Property); }
            set { SetValue(Freq2Property, value); }
        }

        public string Channel1
        {
            get { return (string)GetValue(Channel1Property); }
            set { SetValue(Channel1Property, value); }
        }

        public string Channel2
        {
            get { return (string)GetValue(Channel2Property); }
            set { SetValue(Channel2Property, value); }
        }

        /// <summary>
        /// InitializeComponent loads the compiled XAML for this control, so elements declared there
        /// are not available until it returns.
        /// </summary>
        public UC_ISOLSignal()
        {
            InitializeComponent();
        }
    }
}
