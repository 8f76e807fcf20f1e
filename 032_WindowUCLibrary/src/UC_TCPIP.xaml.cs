/*
 * A WPF user control that exposes a TCP/IP address and port through dependency properties. IPText
 * and PortText are typed as object, default to null and bind two-way by default. IPAddress and
 * Port are strings that default to "XXX" and use ordinary metadata.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;


namespace WindowUCLibrary
{
  public partial class UC_TCPIP : System.Windows.Controls.UserControl
  {
    public UC_TCPIP()
    {
      InitializeComponent();
    }


    /// <summary>
    /// Because IPText is typed as object, any value is accepted, such as an integer, and no parsing
    /// happens here. With BindsTwoWayByDefault, a binding written without a Mode also sends changes
    /// back to its source.
    /// </summary>
    public static readonly DependencyProperty IPTextProperty =
      DependencyProperty.Register("IPText", typeof(object), typeof(UC_TCPIP),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public object IPText
    {
      get { return GetValue(IPTextProperty); }
      set { SetValue(IPTextProperty, value); }
    }

    public static readonly DependencyProperty PortTextProperty =
      DependencyProperty.Register("PortText", typeof(object), typeof(UC_TCPIP),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public object PortText
    {
      get { return GetValue(PortTextProperty); }
      set { SetValue(PortTextProperty, value); }
    }

    /// <summary>
    /// IPAddress is kept apart from IPText, and setting one leaves the other unchanged.
    /// </summary>
    public static readonly DependencyProperty IPAddressProperty =
      DependencyProperty.Register("IPAddress", typeof(string), typeof(UC_TCPIP),
      new PropertyMetadata("XXX"));
    public string IPAddress
    {
      get { return (string)GetValue(IPAddressProperty); }
      set { SetValue(IPAddressProperty, value); }
    }

    public static readonly DependencyProperty PortProperty =
      DependencyProperty.Register("Port", typeof(string), typeof(UC_TCPIP),
      new PropertyMetadata("XXX"));
    public string Port
    {
      get { return (string)GetValue(PortProperty); }
      set { SetValue(PortProperty, value); }
    }
  }
}
