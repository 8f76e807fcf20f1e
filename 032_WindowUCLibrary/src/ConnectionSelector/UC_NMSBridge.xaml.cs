/*
 * Code-behind for a connection settings control that exposes an address, a port, a device type
 * list with its selection and a serial number as dependency properties a host can bind to, plus a
 * converter from bool to Visibility. The object-typed text properties and SelectedIndex bind
 * two-way by default, so a binding to them writes changes back to its source without an explicit
 * Mode. The string properties IPAddress, Port, DeviceType and SerialNumber bind one-way by default
 * and start out as "XXX". The control keeps no state of its own beyond these dependency
 * properties.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace WindowUCLibrary.ConnectionSelector
{
   public partial class UC_NMSBridge : UserControl
    {
        public UC_NMSBridge()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed as object rather than string so the host can bind any value, and
        /// BindsTwoWayByDefault lets a binding with no Mode still update its source.
        /// </summary>
        public static readonly DependencyProperty IPTextProperty = DependencyProperty.Register("IPText", typeof(object), typeof(UC_NMSBridge), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public object IPText
        {
            get { return (object)GetValue(IPTextProperty); }
            set { SetValue(IPTextProperty, value); }
        }

        public static readonly DependencyProperty PortTextProperty = DependencyProperty.Register("PortText", typeof(object), typeof(UC_NMSBridge), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public object PortText
        {
            get { return (object)GetValue(PortTextProperty); }
            set { SetValue(PortTextProperty, value); }
        }

        /// <summary>
        /// Plain PropertyMetadata makes bindings one-way by default, and the null default means
        /// there is no list until the host supplies one.
        /// </summary>
        public static readonly DependencyProperty DeviceTypesProperty = DependencyProperty.Register("DeviceTypes", typeof(IList), typeof(UC_NMSBridge), new PropertyMetadata(null));
        public IList DeviceTypes
        {
            get { return (IList)GetValue(DeviceTypesProperty); }
            set { SetValue(DeviceTypesProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, the first item, and binds two-way so a selection change reaches the
        /// host's source; nothing here checks it against the count of DeviceTypes, so an
        /// out-of-range value is kept as set.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(UC_NMSBridge), new FrameworkPropertyMetadata(0) { BindsTwoWayByDefault = true });
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public static readonly DependencyProperty SerialNumberTextProperty = DependencyProperty.Register("SerialNumberText", typeof(object), typeof(UC_NMSBridge), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
        public object SerialNumberText
        {
            get { return (object)GetValue(SerialNumberTextProperty); }
            set { SetValue(SerialNumberTextProperty, value); }
        }

        /// <summary>
        /// Unlike IPText, this string property binds one-way by default and reads "XXX" until it is
        /// set; Port, DeviceType and SerialNumber below behave the same way.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty = DependencyProperty.Register("IPAddress", typeof(string), typeof(UC_NMSBridge), new PropertyMetadata("XXX"));
        public string IPAddress
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        public static readonly DependencyProperty PortProperty = DependencyProperty.Register("Port", typeof(string), typeof(UC_NMSBridge), new PropertyMetadata("XXX"));
        public string Port
        {
            get { return (string)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        public static readonly DependencyProperty DeviceTypeProperty = DependencyProperty.Register("DeviceType", typeof(string), typeof(UC_NMSBridge), new PropertyMetadata("XXX"));
        public string DeviceType
        {
            get { return (string)GetValue(DeviceTypeProperty); }
            set { SetValue(DeviceTypeProperty, value); }
        }

        public static readonly DependencyProperty SerialNumberProperty = DependencyProperty.Register("SerialNumber", typeof(string), typeof(UC_NMSBridge), new PropertyMetadata("XXX"));
        public string SerialNumber
        {
            get { return (string)GetValue(SerialNumberProperty); }
            set { SetValue(SerialNumberProperty, value); }
        }
    }

    /// <summary>
    /// Maps true to Visible and false to Hidden, which keeps the element's layout space, unlike
    /// Collapsed.
    /// </summary>
    public class BoolToVis : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes straight to bool, so a null or non-bool value throws here instead of
            // returning a Visibility.
            bool bValue = (bool)value;
            if (bValue)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that sends a value back through this converter throws, so the converter
            // fits one-way bindings only.
            throw new NotImplementedException();
        }
    }
}
