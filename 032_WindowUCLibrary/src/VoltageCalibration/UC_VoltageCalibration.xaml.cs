/*
 * Code-behind for a calibration panel control that publishes its texts as string dependency
 * properties, all starting empty: a voltage name, value and unit, three button captions, and
 * monitor name, value, read value and unit. Five private handlers relay the routed events they
 * receive to matching public events, so a host can react without reaching into the control's
 * elements. Each handler passes on the sender and arguments it was called with, unchanged. The
 * control keeps no state or logic beyond these properties and relays.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowUCLibrary.VoltageCalibration
{
    /// <summary>
    /// UC_VoltageCalibration.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_VoltageCalibration
    {
        public UC_VoltageCalibration()
        {
            InitializeComponent();
        }

        #region Dependency Property


        /// <summary>
        /// Every property in this region uses plain PropertyMetadata with an empty-string default,
        /// so a binding updates its source only when it is declared TwoWay, and an unset property
        /// reads "" rather than null.
        /// </summary>
        public static readonly DependencyProperty VoltageNameProperty = DependencyProperty.Register("VoltageName", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string VoltageName
        {
            get { return (string)GetValue(VoltageNameProperty); }
            set { SetValue(VoltageNameProperty, value); }
        }


        public static readonly DependencyProperty VoltageValueProperty = DependencyProperty.Register("VoltageValue", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string VoltageValue
        {
            get { return (string)GetValue(VoltageValueProperty); }
            set { SetValue(VoltageValueProperty, value); }
        }
        

        public static readonly DependencyProperty VoltageUnitProperty = DependencyProperty.Register("VoltageUnit", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string VoltageUnit
        {
            get { return (string)GetValue(VoltageUnitProperty); }
            set { SetValue(VoltageUnitProperty, value); }
        }


        /// <summary>
        /// Button captions are typed as string, not object, so a host can pass only text here, not
        /// arbitrary content.
        /// </summary>
        public static readonly DependencyProperty ButtonLeftContentProperty = DependencyProperty.Register("ButtonLeftContent", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string ButtonLeftContent
        {
            get { return (string)GetValue(ButtonLeftContentProperty); }
            set { SetValue(ButtonLeftContentProperty, value); }
        }


        public static readonly DependencyProperty ButtonRightContentProperty = DependencyProperty.Register("ButtonRightContent", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string ButtonRightContent
        {
            get { return (string)GetValue(ButtonRightContentProperty); }
            set { SetValue(ButtonRightContentProperty, value); }
        }


        public static readonly DependencyProperty ButtonCenterContentProperty = DependencyProperty.Register("ButtonCenterContent", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string ButtonCenterContent
        {
            get { return (string)GetValue(ButtonCenterContentProperty); }
            set { SetValue(ButtonCenterContentProperty, value); }
        }

        #endregion

        #region Events
        /// <summary>
        /// The null-conditional invoke drops a click that has no subscriber, and subscribers get
        /// the sender the handler was called with rather than this control.
        /// </summary>
        public event System.EventHandler<RoutedEventArgs> ButtonRight_Click;
        private void ButtonRightClick(object sender, RoutedEventArgs e)
        {
            ButtonRight_Click?.Invoke(sender, e);
        }

        public event System.EventHandler<RoutedEventArgs> ButtonCenter_Click;
        private void ButtonCenterClick(object sender, RoutedEventArgs e)
        {
            ButtonCenter_Click?.Invoke(sender, e);
        }

        public event System.EventHandler<RoutedEventArgs> ButtonLeft_Click;
        private void ButtonLeftClick(object sender, RoutedEventArgs e)
        {
            ButtonLeft_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// The same KeyEventArgs object is passed on, so a subscriber that sets e.Handled marks the
        /// original routed event as handled and stops its further routing.
        /// </summary>
        public event System.EventHandler<KeyEventArgs> TextBoxKey_Down;
        private void ParamTextSet_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxKey_Down?.Invoke(sender, e);
        }
        #endregion



        /// <summary>
        /// This sits outside the Events region but works the same way: with no subscriber the click
        /// is ignored, and subscribers receive the arguments unchanged.
        /// </summary>
        public event System.EventHandler<RoutedEventArgs> MonitorSetButton_Click;
        private void ParamTextSet_ButtonClick(object sender, RoutedEventArgs e)
        {
            MonitorSetButton_Click?.Invoke(sender, e);
        }




        /// <summary>
        /// The monitor properties follow the voltage ones, with an empty-string default and one-way
        /// binding unless the host's binding says TwoWay. MonitorValue, MonitorReadValue and
        /// MonitorRead are separate properties, so setting one leaves the others as they were.
        /// </summary>
        public static readonly DependencyProperty MonitorValueProperty = DependencyProperty.Register("MonitorValue", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string MonitorValue
        {
            get { return (string)GetValue(MonitorValueProperty); }
            set { SetValue(MonitorValueProperty, value); }
        }

        public static readonly DependencyProperty MonitorReadValueProperty = DependencyProperty.Register("MonitorReadValue", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string MonitorReadValue
        {
            get { return (string)GetValue(MonitorReadValueProperty); }
            set { SetValue(MonitorReadValueProperty, value); }
        }


        public static readonly DependencyProperty MonitorReadProperty = DependencyProperty.Register("MonitorRead", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string MonitorRead
        {
            get { return (string)GetValue(MonitorReadProperty); }
            set { SetValue(MonitorReadProperty, value); }
        }

        public static readonly DependencyProperty MonitorNameProperty = DependencyProperty.Register("MonitorName", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string MonitorName
        {
            get { return (string)GetValue(MonitorNameProperty); }
            set { SetValue(MonitorNameProperty, value); }
        }

        /// <summary>
        /// Like the other monitor texts this is a string, so the host must format any number into
        /// text before setting it.
        /// </summary>
        public static readonly DependencyProperty MonitorUnitProperty = DependencyProperty.Register("MonitorUnit", typeof(string), typeof(UC_VoltageCalibration), new PropertyMetadata(""));
        public string MonitorUnit
        {
            get { return (string)GetValue(MonitorUnitProperty); }
            set { SetValue(MonitorUnitProperty, value); }
        }
    }
}
