/*
 * Provides a WPF user control that exposes sixteen content values as dependency properties,
 * arranged as eight numbered pairs with a left and a right member. Each property is registered
 * with a default string, and a wrapper property reads and writes it through GetValue and SetValue.
 * The constructor builds the visual tree and then points the inner panel's data context at the
 * control itself. Bindings inside that panel then read these properties and follow every change
 * made to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS {

	public partial class UC_AvailableFilters : UserControl {

		/// <summary>
		/// The name string passed to Register must match the wrapper property name without its
		/// Property suffix, because bindings and markup find the value by that string. The type is
		/// object, so a label may take a string or any other content. The first pair starts with a
		/// different default string from the other seven pairs.
		/// </summary>
		public static readonly DependencyProperty FirstLabelLContentProperty = DependencyProperty.Register("FirstLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("MMM"));
		public static readonly DependencyProperty FirstLabelRContentProperty = DependencyProperty.Register("FirstLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("MMM"));

		/// <summary>
		/// From the second pair through the eighth, every property starts with the same default
		/// string, which GetValue returns until a caller, binding or style supplies a value.
		/// </summary>
		public static readonly DependencyProperty SecondLabelLContentProperty = DependencyProperty.Register("SecondLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty SecondLabelRContentProperty = DependencyProperty.Register("SecondLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty ThirdLabelLContentProperty = DependencyProperty.Register("ThirdLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty ThirdLabelRContentProperty = DependencyProperty.Register("ThirdLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty FourthLabelLContentProperty = DependencyProperty.Register("FourthLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty FourthLabelRContentProperty = DependencyProperty.Register("FourthLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty FifthLabelLContentProperty = DependencyProperty.Register("FifthLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty FifthLabelRContentProperty = DependencyProperty.Register("FifthLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty SixthLabelLContentProperty = DependencyProperty.Register("SixthLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty SixthLabelRContentProperty = DependencyProperty.Register("SixthLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty SeventhLabelLContentProperty = DependencyProperty.Register("SeventhLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty SeventhLabelRContentProperty = DependencyProperty.Register("SeventhLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		public static readonly DependencyProperty EighthLabelLContentProperty = DependencyProperty.Register("EighthLabelLContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));
		public static readonly DependencyProperty EighthLabelRContentProperty = DependencyProperty.Register("EighthLabelRContent", typeof(object), typeof(UC_AvailableFilters), new PropertyMetadata("XXX"));

		/// <summary>
		/// InitializeComponent must run first because the named MPanel field is assigned while the
		/// markup loads. Touching MPanel before that call would throw a NullReferenceException.
		/// </summary>
		public UC_AvailableFilters() {
			InitializeComponent();
			// Setting the context on the panel rather than on the control leaves the control's own
			// DataContext inherited from its parent. A host that binds these properties on this
			// control therefore still resolves its paths against its own data, not against the
			// control.
			MPanel.DataContext = this;
		}

		/// <summary>
		/// Keep these wrappers free of extra logic. WPF bindings, styles and markup set dependency
		/// properties through SetValue directly, so any code added here would be skipped in those
		/// cases.
		/// </summary>
		public object FirstLabelLContent {
			get { return GetValue(FirstLabelLContentProperty); }
			set { SetValue(FirstLabelLContentProperty, value); }
		}

		public object FirstLabelRContent {
			get { return GetValue(FirstLabelRContentProperty); }
			set { SetValue(FirstLabelRContentProperty, value); }
		}

		public object SecondLabelLContent {
			get { return GetValue(SecondLabelLContentProperty); }
			set { SetValue(SecondLabelLContentProperty, value); }
		}

		public object SecondLabelRContent {
			get { return GetValue(SecondLabelRContentProperty); }
			set { SetValue(SecondLabelRContentProperty, value); }
		}

		public object ThirdLabelLContent {
			get { return GetValue(ThirdLabelLContentProperty); }
			set { SetValue(ThirdLabelLContentProperty, value); }
		}

		public object ThirdLabelRContent {
			get { return GetValue(ThirdLabelRContentProperty); }
			set { SetValue(ThirdLabelRContentProperty, value); }
		}

		public object FourthLabelLContent {
			get { return GetValue(FourthLabelLContentProperty); }
			set { SetValue(FourthLabelLContentProperty, value); }
		}

		public object FourthLabelRContent {
			get { return GetValue(FourthLabelRContentProperty); }
			set { SetValue(FourthLabelRContentProperty, value); }
		}

		public object FifthLabelLContent {
			get { return GetValue(FifthLabelLContentProperty); }
			set { SetValue(FifthLabelLContentProperty, value); }
		}

		public object FifthLabelRContent {
			get { return GetValue(FifthLabelRContentProperty); }
			set { SetValue(FifthLabelRContentProperty, value); }
		}

		public object SixthLabelLContent {
			get { return GetValue(SixthLabelLContentProperty); }
			set { SetValue(SixthLabelLContentProperty, value); }
		}

		public object SixthLabelRContent {
			get { return GetValue(SixthLabelRContentProperty); }
			set { SetValue(SixthLabelRContentProperty, value); }
		}

		public object SeventhLabelLContent {
			get { return GetValue(SeventhLabelLContentProperty); }
			set { SetValue(SeventhLabelLContentProperty, value); }
		}

		public object SeventhLabelRContent {
			get { return GetValue(SeventhLabelRContentProperty); }
			set { SetValue(SeventhLabelRContentProperty, value); }
		}

		public object EighthLabelLContent {
			get { return GetValue(EighthLabelLContentProperty); }
			set { SetValue(EighthLabelLContentProperty, value); }
		}

		/// <summary>
		/// Like every wrapper above, this getter returns the effective value. That value may come
		/// from a binding, a style or the registered default rather than from the last assignment
		/// made through the setter.
		/// </summary>
		public object EighthLabelRContent {
			get { return GetValue(EighthLabelRContentProperty); }
			set { SetValue(EighthLabelRContentProperty, value); }
		}
	}
}
