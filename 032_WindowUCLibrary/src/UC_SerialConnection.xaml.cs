/*
 * A WPF user control that exposes the settings of a serial connection as dependency properties, so
 * that the control's XAML and its host can bind to them. The properties form three groups: string
 * labels that default to "XXX", collection sources with selected indices for the COM port and the
 * baud rate, and entered values such as a user name, two password strings and two boolean flags.
 * Each CLR property only forwards to GetValue or SetValue on its registered static field. No
 * property here is registered with BindsTwoWayByDefault, so a binding that must carry edits back
 * to its source needs Mode=TwoWay.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;


namespace WindowUCLibrary
{
  public partial class UC_SerialConnection : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// InitializeComponent loads the control's XAML markup, and the named elements in that markup
    /// exist only after it returns. The dependency properties keep their values in the property
    /// system, so they can be set before this call.
    /// </summary>
    public UC_SerialConnection()
    {
      InitializeComponent();
    }


    /// <summary>
    /// The name passed to Register must match the wrapper property's name, because XAML and
    /// bindings use GetValue and SetValue directly and skip the wrapper. Logic added to a wrapper
    /// setter therefore does not run for values set through XAML or a binding.
    /// </summary>
    public static readonly DependencyProperty ComPortProperty =
            DependencyProperty.Register("ComPort", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string ComPort
    {
      get { return (string)GetValue(ComPortProperty); }
      set { SetValue(ComPortProperty, value); }
    }

    /// <summary>
    /// BaudRate is a plain string and has no link in this class to BaudrateItemSource or
    /// BaudrateSelectedIndex. Setting one of them leaves the others unchanged.
    /// </summary>
    public static readonly DependencyProperty BaudRateProperty =
            DependencyProperty.Register("BaudRate", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string BaudRate
    {
      get { return (string)GetValue(BaudRateProperty); }
      set { SetValue(BaudRateProperty, value); }
    }

    public static readonly DependencyProperty SecurityParametersProperty =
            DependencyProperty.Register("SecurityParameters", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string SecurityParameters
    {
      get { return (string)GetValue(SecurityParametersProperty); }
      set { SetValue(SecurityParametersProperty, value); }
    }

    /// <summary>
    /// UserNameLabel is separate from UserName, which defaults to "" instead of "XXX".
    /// </summary>
    public static readonly DependencyProperty UserNameLabelProperty =
            DependencyProperty.Register("UserNameLabel", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string UserNameLabel
    {
      get { return (string)GetValue(UserNameLabelProperty); }
      set { SetValue(UserNameLabelProperty, value); }
    }

    public static readonly DependencyProperty ReadPasswordProperty =
            DependencyProperty.Register("ReadPassword", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string ReadPassword
    {
      get { return (string)GetValue(ReadPasswordProperty); }
      set { SetValue(ReadPasswordProperty, value); }
    }

    public static readonly DependencyProperty WritePasswordProperty =
            DependencyProperty.Register("WritePassword", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string WritePassword
    {
      get { return (string)GetValue(WritePasswordProperty); }
      set { SetValue(WritePasswordProperty, value); }
    }

    public static readonly DependencyProperty AuthPasswordProperty =
            DependencyProperty.Register("AuthPassword", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string AuthPassword
    {
      get { return (string)GetValue(AuthPasswordProperty); }
      set { SetValue(AuthPasswordProperty, value); }
    }

    public static readonly DependencyProperty EncPasswordProperty =
            DependencyProperty.Register("EncPassword", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string EncPassword
    {
      get { return (string)GetValue(EncPasswordProperty); }
      set { SetValue(EncPasswordProperty, value); }
    }

    public static readonly DependencyProperty UseAuthLabelProperty =
            DependencyProperty.Register("UseAuthLabel", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string UseAuthLabel
    {
      get { return (string)GetValue(UseAuthLabelProperty); }
      set { SetValue(UseAuthLabelProperty, value); }
    }

    public static readonly DependencyProperty UseEncLabelProperty =
            DependencyProperty.Register("UseEncLabel", typeof(string), typeof(UC_SerialConnection),
              new PropertyMetadata("XXX"));
    public string UseEncLabel
    {
      get { return (string)GetValue(UseEncLabelProperty); }
      set { SetValue(UseEncLabelProperty, value); }
    }

    /// <summary>
    /// The property is typed as IEnumerable, so any collection is accepted. It defaults to null,
    /// and the control neither checks nor copies the sequence it receives.
    /// </summary>
    public static readonly DependencyProperty ComItemSourceProperty =
      DependencyProperty.Register("ComItemSource", typeof(System.Collections.IEnumerable), typeof(UC_SerialConnection),
      new PropertyMetadata(null));
    public System.Collections.IEnumerable ComItemSource
    {
      get { return (System.Collections.IEnumerable)GetValue(ComItemSourceProperty); }
      set { SetValue(ComItemSourceProperty, value); }
    }

    /// <summary>
    /// The index is stored without being checked against ComItemSource. For example, 5 stays 5 even
    /// when the source holds three items, and 0 stays 0 while the source is null.
    /// </summary>
    public static readonly DependencyProperty ComSelectedIndexProperty =
      DependencyProperty.Register("ComSelectedIndex", typeof(int), typeof(UC_SerialConnection),
      new PropertyMetadata(0));
    public int ComSelectedIndex
    {
      get { return (int)GetValue(ComSelectedIndexProperty); }
      set { SetValue(ComSelectedIndexProperty, value); }
    }

    public static readonly DependencyProperty BaudrateItemSourceProperty =
      DependencyProperty.Register("BaudrateItemSource", typeof(System.Collections.IEnumerable), typeof(UC_SerialConnection),
      new PropertyMetadata(null));
    public System.Collections.IEnumerable BaudrateItemSource
    {
      get { return (System.Collections.IEnumerable)GetValue(BaudrateItemSourceProperty); }
      set { SetValue(BaudrateItemSourceProperty, value); }
    }

    public static readonly DependencyProperty BaudrateSelectedIndexProperty =
      DependencyProperty.Register("BaudrateSelectedIndex", typeof(int), typeof(UC_SerialConnection),
      new PropertyMetadata(0));
    public int BaudrateSelectedIndex
    {
      get { return (int)GetValue(BaudrateSelectedIndexProperty); }
      set { SetValue(BaudrateSelectedIndexProperty, value); }
    }

    /// <summary>
    /// Password1 and Password2 default to "", unlike the label properties. No code here compares
    /// them or relates them to ReadPassword, WritePassword, AuthPassword or EncPassword.
    /// </summary>
    public static readonly DependencyProperty Password1Property =
      DependencyProperty.Register("Password1", typeof(string), typeof(UC_SerialConnection),
      new PropertyMetadata(""));
    public string Password1
    {
      get { return (string)GetValue(Password1Property); }
      set { SetValue(Password1Property, value); }
    }

    public static readonly DependencyProperty Password2Property =
      DependencyProperty.Register("Password2", typeof(string), typeof(UC_SerialConnection),
      new PropertyMetadata(""));
    public string Password2
    {
      get { return (string)GetValue(Password2Property); }
      set { SetValue(Password2Property, value); }
    }

    /// <summary>
    /// The getter can cast straight to bool because SetValue rejects any value that does not match
    /// the registered type bool. A wrong type throws ArgumentException rather than being stored.
    /// </summary>
    public static readonly DependencyProperty UseAuthProperty =
      DependencyProperty.Register("UseAuth", typeof(bool), typeof(UC_SerialConnection),
      new PropertyMetadata(false));
    public bool UseAuth
    {
      get { return (bool)GetValue(UseAuthProperty); }
      set { SetValue(UseAuthProperty, value); }
    }

    /// <summary>
    /// UsePriv and UseAuth are independent, and this class does not enforce any combination of the
    /// two.
    /// </summary>
    public static readonly DependencyProperty UsePrivProperty =
      DependencyProperty.Register("UsePriv", typeof(bool), typeof(UC_SerialConnection),
      new PropertyMetadata(false));
    public bool UsePriv
    {
      get { return (bool)GetValue(UsePrivProperty); }
      set { SetValue(UsePrivProperty, value); }
    }

    public static readonly DependencyProperty UserNameProperty =
      DependencyProperty.Register("UserName", typeof(string), typeof(UC_SerialConnection),
      new PropertyMetadata(""));
    public string UserName
    {
      get { return (string)GetValue(UserNameProperty); }
      set { SetValue(UserNameProperty, value); }
    }
  }
}
