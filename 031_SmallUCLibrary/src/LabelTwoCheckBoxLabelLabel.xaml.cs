/*
 * A WPF user control that stores three labels (first, center, right) and two check boxes as
 * dependency properties: content, font size, foreground, enabled, checked, visibility and width.
 * Widths are GridLength values with star defaults, so they act as relative weights wherever they
 * size grid columns. The two checked properties bind two-way by default, and their bool wrappers
 * turn a null state into false. Clicks on either check box are re-raised as public events with
 * this control, not the inner check box, as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary {
	public partial class LabelTwoCheckBoxLabelLabel : UserControl {

		/// <summary>
		/// A star GridLength is a weight, not pixels: among star columns of 10, 4 and 3, the 10*
		/// one gets 10/17 of the space left after fixed and auto columns.
		/// </summary>
		public static readonly DependencyProperty StatePanelWidthProperty = DependencyProperty.Register ("StatePanelWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (new GridLength (10, GridUnitType.Star)));

		public static readonly DependencyProperty LabelFirstContentProperty = DependencyProperty.Register ("LabelFirstContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata ("XXX"));
		/// <summary>
		/// The default must be the double 12.0, since registration rejects a default whose type
		/// differs from the registered double type.
		/// </summary>
		public static readonly DependencyProperty LabelFirstFontSizeProperty = DependencyProperty.Register ("LabelFirstFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (12.0));
		/// <summary>
		/// Typed as object with the string "Black" as default, so the stored value is a string
		/// rather than a Brush unless a caller assigns one; any object is accepted.
		/// </summary>
		public static readonly DependencyProperty LabelFirstForegroundProperty =
				DependencyProperty.Register ("LabelFirstForeground", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
				new PropertyMetadata ("Black"));
		public static readonly DependencyProperty LabelFirstWidthProperty = DependencyProperty.Register ("LabelFirstWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (new GridLength (10, GridUnitType.Star)));

		public static readonly DependencyProperty LabelCenterContentProperty = DependencyProperty.Register ("LabelCenterContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty LabelCenterFontSizeProperty = DependencyProperty.Register ("LabelCenterFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (12.0));
		public static readonly DependencyProperty LabelCenterForegroundProperty =
				DependencyProperty.Register ("LabelCenterForeground", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
				new PropertyMetadata ("Black"));
		public static readonly DependencyProperty LabelCenterWidthProperty = DependencyProperty.Register ("LabelCenterWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (new GridLength (4, GridUnitType.Star)));

		public static readonly DependencyProperty LabelRightContentProperty = DependencyProperty.Register ("LabelRightContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty LabelRightFontSizeProperty = DependencyProperty.Register ("LabelRightFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
												     new PropertyMetadata (12.0));
		public static readonly DependencyProperty LabelRightForegroundProperty =
				DependencyProperty.Register ("LabelRightForeground", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
				new PropertyMetadata ("Black"));
		/// <summary>
		/// A column sized 0* gets no share of star space, so wherever this width sizes a column,
		/// the right label starts with no width until a caller sets a positive weight.
		/// </summary>
		public static readonly DependencyProperty LabelRightWidthProperty =
						DependencyProperty.Register ("LabelRightWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
						new PropertyMetadata (new GridLength (0, GridUnitType.Star)));

		/// <summary>
		/// The first check box starts enabled, while the second (IsCBTwoEnabledProperty) starts
		/// disabled.
		/// </summary>
		public static readonly DependencyProperty IsCBOneEnabledProperty = DependencyProperty.Register ("IsCBOneEnabled", typeof (bool), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
											       new PropertyMetadata (true));
		/// <summary>
		/// Typed bool? so a three-state value, including null, can be stored; BindsTwoWayByDefault
		/// makes bindings to this property write changes back to their source without an explicit
		/// Mode=TwoWay. The default is checked (true).
		/// </summary>
		public static readonly DependencyProperty IsCBOneCheckedProperty = DependencyProperty.Register ("IsCBOneChecked", typeof (bool?), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
											       new FrameworkPropertyMetadata (true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// Visibility is a separate switch from IsCBOneEnabled: a hidden check box can still be
		/// enabled and checked. Collapsed also frees its layout space, while Hidden keeps it.
		/// </summary>
		public static readonly DependencyProperty CBOneVisibilityProperty = DependencyProperty.Register ("CBOneVisibility", typeof (Visibility), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
										     new PropertyMetadata (Visibility.Visible));
		public static readonly DependencyProperty CheckBoxOneContentProperty = DependencyProperty.Register ("CheckBoxOneContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
										     new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty CheckBoxOneFontSizeProperty = DependencyProperty.Register ("CheckBoxOneFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
										     new PropertyMetadata (12.0));
		/// <summary>
		/// Both check box widths default to 3 stars, so they get equal shares of any star space
		/// they divide.
		/// </summary>
		public static readonly DependencyProperty CBOneWidthProperty = DependencyProperty.Register ("CBOneWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
										   new PropertyMetadata (new GridLength (3, GridUnitType.Star)));

		public static readonly DependencyProperty IsCBTwoEnabledProperty = DependencyProperty.Register ("IsCBTwoEnabled", typeof (bool), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
							 new PropertyMetadata (false));
		/// <summary>
		/// Same shape as IsCBOneCheckedProperty, including two-way binding by default, but it
		/// starts unchecked (false).
		/// </summary>
		public static readonly DependencyProperty IsCBTwoCheckedProperty = DependencyProperty.Register ("IsCBTwoChecked", typeof (bool?), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
							 new FrameworkPropertyMetadata (false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty CBTwoVisibilityProperty = DependencyProperty.Register ("CBTwoVisibility", typeof (Visibility), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
								       new PropertyMetadata (Visibility.Visible));
		public static readonly DependencyProperty CheckBoxTwoContentProperty = DependencyProperty.Register ("CheckBoxTwoContent", typeof (object), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
								       new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty CheckBoxTwoFontSizeProperty = DependencyProperty.Register ("CheckBoxTwoFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
								       new PropertyMetadata (12.0));
		public static readonly DependencyProperty CBTwoWidthProperty = DependencyProperty.Register ("CBTwoWidth", typeof (GridLength), typeof (SmallUCLibrary.LabelTwoCheckBoxLabelLabel),
							     new PropertyMetadata (new GridLength (3, GridUnitType.Star)));

		public LabelTwoCheckBoxLabelLabel () {
			InitializeComponent ();
			}

		public GridLength StatePanelWidth {
			get { return (GridLength) GetValue (StatePanelWidthProperty); }
			set { SetValue (StatePanelWidthProperty, value); }
			}


		/// <summary>
		/// Content is typed object, so a string or any other value can be shown; until set, it
		/// holds the string XXX.
		/// </summary>
		public Object LabelFirstContent {
			get { return GetValue (LabelFirstContentProperty); }
			set { SetValue (LabelFirstContentProperty, value); }
			}
		public double LabelFirstFontSize {
			get { return (double) (GetValue (LabelFirstFontSizeProperty)); }
			set { SetValue (LabelFirstFontSizeProperty, value); }
			}
		public Object LabelFirstForeground {
			get { return GetValue (LabelFirstForegroundProperty); }
			set { SetValue (LabelFirstForegroundProperty, value); }
			}
		/// <summary>
		/// The first label's weight defaults to 10 stars, the same as StatePanelWidth.
		/// </summary>
		public GridLength LabelFirstWidth {
			get { return (GridLength) GetValue (LabelFirstWidthProperty); }
			set { SetValue (LabelFirstWidthProperty, value); }
			}


		public Object LabelCenterContent {
			get { return GetValue (LabelCenterContentProperty); }
			set { SetValue (LabelCenterContentProperty, value); }
			}
		public double LabelCenterFontSize {
			get { return (double) (GetValue (LabelCenterFontSizeProperty)); }
			set { SetValue (LabelCenterFontSizeProperty, value); }
			}
		public Object LabelCenterForeground {
			get { return GetValue (LabelCenterForegroundProperty); }
			set { SetValue (LabelCenterForegroundProperty, value); }
			}
		public GridLength LabelCenterWidth {
			get { return (GridLength) GetValue (LabelCenterWidthProperty); }
			set { SetValue (LabelCenterWidthProperty, value); }
			}

		public Object LabelRightContent {
			get { return GetValue (LabelRightContentProperty); }
			set { SetValue (LabelRightContentProperty, value); }
			}
		public double LabelRightFontSize {
			get { return (double) (GetValue (LabelRightFontSizeProperty)); }
			set { SetValue (LabelRightFontSizeProperty, value); }
			}
		public Object LabelRightForeground {
			get { return GetValue (LabelRightForegroundProperty); }
			set { SetValue (LabelRightForegroundProperty, value); }
			}
		public GridLength LabelRightWidth {
			get { return (GridLength) GetValue (LabelRightWidthProperty); }
			set { SetValue (LabelRightWidthProperty, value); }
			}


		public bool IsCBOneEnabled {
			get { return (bool) GetValue (IsCBOneEnabledProperty); }
			set { SetValue (IsCBOneEnabledProperty, value); }
			}
		public bool IsCBOneChecked {
			// The cast yields a bool?, and ?? maps a null (indeterminate) state to false, so this
			// wrapper never reports the third state; the setter always stores a non-null bool.
			get { return (bool?) GetValue (IsCBOneCheckedProperty) ?? false; }
			set { SetValue (IsCBOneCheckedProperty, value); }
			}
		public Visibility CBOneVisibility {
			get { return (Visibility) GetValue (CBOneVisibilityProperty); }
			set { SetValue (CBOneVisibilityProperty, value); }
			}
		public Object CheckBoxOneContent {
			get { return (Object) GetValue (CheckBoxOneContentProperty); }
			set { SetValue (CheckBoxOneContentProperty, value); }
			}


		public double CheckBoxOneFontSize {
			// Unboxes straight to double; the registered double type keeps any other type from
			// being stored, so the cast matches what is held.
			get { return (double) (GetValue (CheckBoxOneFontSizeProperty)); }
			set { SetValue (CheckBoxOneFontSizeProperty, value); }
			}
		public GridLength CBOneWidth {
			get { return (GridLength) GetValue (CBOneWidthProperty); }
			set { SetValue (CBOneWidthProperty, value); }
			}



		public bool IsCBTwoEnabled {
			get { return (bool) GetValue (IsCBTwoEnabledProperty); }
			set { SetValue (IsCBTwoEnabledProperty, value); }
			}
		public bool IsCBTwoChecked {
			// Same null-to-false mapping as IsCBOneChecked; read IsCBTwoCheckedProperty with
			// GetValue to see a null state.
			get { return (bool?) GetValue (IsCBTwoCheckedProperty) ?? false; }
			set { SetValue (IsCBTwoCheckedProperty, value); }
			}
		public Visibility CBTwoVisibility {
			get { return (Visibility) GetValue (CBTwoVisibilityProperty); }
			set { SetValue (CBTwoVisibilityProperty, value); }
			}
		public Object CheckBoxTwoContent {
			get { return (Object) GetValue (CheckBoxTwoContentProperty); }
			set { SetValue (CheckBoxTwoContentProperty, value); }
			}


		public double CheckBoxTwoFontSize {
			get { return (double) (GetValue (CheckBoxTwoFontSizeProperty)); }
			set { SetValue (CheckBoxTwoFontSizeProperty, value); }
			}
		public GridLength CBTwoWidth {
			get { return (GridLength) GetValue (CBTwoWidthProperty); }
			set { SetValue (CBTwoWidthProperty, value); }
			}


		/// <summary>
		/// Raised with this control as sender, unlike LabelTwoCheckBox and
		/// LabelTwoButtonsOnTheRight, which pass the inner control; a subscriber that casts sender
		/// gets a LabelTwoCheckBoxLabelLabel.
		/// </summary>
		public event EventHandler CheckBoxOneClick;
		private void CheckBoxOne_Click (object sender, RoutedEventArgs e) {
			// The null-conditional call skips raising when no handler is attached, and the routed
			// args pass through as plain EventArgs.
			CheckBoxOneClick?.Invoke (this, e);
			}

		public event EventHandler CheckBoxTwoClick;
		private void CheckBoxTwo_Click (object sender, RoutedEventArgs e) {
			// Same forwarding for the second check box, also with this control rather than the
			// inner check box as sender.
			CheckBoxTwoClick?.Invoke (this, e);
			}

		}
	}
