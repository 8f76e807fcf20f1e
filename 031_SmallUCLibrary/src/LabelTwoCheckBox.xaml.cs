/*
 * A WPF user control that holds a main label and two check boxes as dependency properties, each
 * with content and font size, plus two checked flags, and does nothing with them beyond storage.
 * Clicks on either check box are forwarded as public events that keep the original sender. The
 * font-size properties are typed as Object, so any value can be stored in them, and their defaults
 * are the boxed int 12.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary {
	public partial class LabelTwoCheckBox : UserControl {

		public static readonly DependencyProperty LabelMainContentProperty = DependencyProperty.Register ("LabelMainContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata ("XXX"));
		/// <summary>
		/// Because the property type is Object, the int default 12 passes registration, and
		/// GetValue returns that int rather than a double until something else is assigned.
		/// </summary>
		public static readonly DependencyProperty LabelMainFontSizeProperty = DependencyProperty.Register ("LabelMainFontSize", typeof (Object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata (12));

		/// <summary>
		/// Defaults to false; the bool property type means the stored value is never null, so the
		/// (bool) cast in IsCheckedEx cannot fail on null.
		/// </summary>
		public static readonly DependencyProperty IsCheckedExProperty = DependencyProperty.Register ("IsCheckedEx", typeof (bool), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata (false));
		public static readonly DependencyProperty CheckBoxOneProperty = DependencyProperty.Register ("CheckBoxOneContent", typeof (Object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty CheckBoxOneFontSizeProperty = DependencyProperty.Register ("CheckBoxOneFontSize", typeof (Object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata (12));

		/// <summary>
		/// Unlike IsCheckedEx, this flag has no property wrapper here; code reads it with
		/// GetValue(IsCBTwoCheckedProperty), and bindings use the registered name IsCBTwoChecked.
		/// </summary>
		public static readonly DependencyProperty IsCBTwoCheckedProperty = DependencyProperty.Register ("IsCBTwoChecked", typeof (bool), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata (false));
		public static readonly DependencyProperty CheckBoxTwoProperty = DependencyProperty.Register ("CheckBoxTwoContent", typeof (Object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty CheckBoxTwoFontSizeProperty = DependencyProperty.Register ("CheckBoxTwoFontSize", typeof (Object), typeof (SmallUCLibrary.LabelTwoCheckBox), new PropertyMetadata (12));


		public LabelTwoCheckBox () {
			InitializeComponent ();
			}

		public Object LabelMainContent {
			get { return (Object) GetValue (LabelMainContentProperty); }
			set { SetValue (LabelMainContentProperty, value); }
			}

		public Object LabelMainFontSize {
			get { return GetValue (LabelMainFontSizeProperty); }
			set { SetValue (LabelMainFontSizeProperty, value); }
			}


		public bool IsCheckedEx {
			get { return (bool) GetValue (IsCheckedExProperty); }
			set { SetValue (IsCheckedExProperty, value); }
			}
		public Object CheckBoxOneContent {
			get { return GetValue (CheckBoxOneProperty); }
			set { SetValue (CheckBoxOneProperty, value); }
			}
		public Object CheckBoxOneFontSize {
			get { return GetValue (CheckBoxOneFontSizeProperty); }
			set { SetValue (CheckBoxOneFontSizeProperty, value); }
			}

		public event System.EventHandler CheckBoxOneClick;
		/// <summary>
		/// Forwards the click with the inner check box as sender and the routed args passed as
		/// plain EventArgs; if no handler is attached, the null-conditional call skips raising.
		/// </summary>
		private void CheckBoxOne_Click (object sender, RoutedEventArgs e) {
			CheckBoxOneClick?.Invoke (sender, e);
			}

		public Object CheckBoxTwoContent {
			get { return GetValue (CheckBoxTwoProperty); }
			set { SetValue (CheckBoxTwoProperty, value); }
			}
		public Object CheckBoxTwoFontSize {
			get { return GetValue (CheckBoxTwoFontSizeProperty); }
			set { SetValue (CheckBoxTwoFontSizeProperty, value); }
			}

		public event System.EventHandler CheckBoxTwoClick;
		/// <summary>
		/// Same forwarding as CheckBoxOne_Click, but for the second check box and its
		/// CheckBoxTwoClick subscribers.
		/// </summary>
		private void CheckBoxTwo_Click (object sender, RoutedEventArgs e) {
			CheckBoxTwoClick?.Invoke (sender, e);
			}

		}                               // End of public partial class LabelTwoCheckBox
	}
