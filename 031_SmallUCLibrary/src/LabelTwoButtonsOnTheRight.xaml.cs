/*
 * A WPF user control that stores a label's content and font size and the content of two buttons as
 * dependency properties, and re-raises each button's click as a public event. The control holds no
 * other state. Reads and writes go through GetValue and SetValue, so bindings and styles can reach
 * the values by their registered names.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary {
	public partial class LabelTwoButtonsOnTheRight : UserControl {

		public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register ("LabelContent", typeof (object), typeof (SmallUCLibrary.LabelTwoButtonsOnTheRight),
												 new PropertyMetadata ("XXX"));
		/// <summary>
		/// The default is written as 12.0 because registration requires the default to match the
		/// double property type, and an int literal would be rejected.
		/// </summary>
		public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register ("LabelFontSize", typeof (double), typeof (SmallUCLibrary.LabelTwoButtonsOnTheRight),
												     new PropertyMetadata (12.0));
		/// <summary>
		/// Registered as ButtonLeft, which matches the CLR wrapper below; bindings use the
		/// registered name, not the field name ButtonLProperty.
		/// </summary>
		public static readonly DependencyProperty ButtonLProperty = DependencyProperty.Register ("ButtonLeft", typeof (object), typeof (SmallUCLibrary.LabelTwoButtonsOnTheRight), new PropertyMetadata ("XXX"));
		public static readonly DependencyProperty ButtonRProperty = DependencyProperty.Register ("ButtonRight", typeof (object), typeof (SmallUCLibrary.LabelTwoButtonsOnTheRight), new PropertyMetadata ("XXX"));

		public LabelTwoButtonsOnTheRight () {
			InitializeComponent ();
			}


		public Object LabelContent {
			get { return GetValue (LabelContentProperty); }
			set { SetValue (LabelContentProperty, value); }
			}

		public double LabelFontSize {
			get { return (double) (GetValue (LabelFontSizeProperty)); }
			set { SetValue (LabelFontSizeProperty, value); }
			}


		public Object ButtonLeft {
			get { return GetValue (ButtonLProperty); }
			set { SetValue (ButtonLProperty, value); }
			}
		public event System.EventHandler LeftButtonClick;
		/// <summary>
		/// Passes on the inner button's sender and the routed args unchanged, so subscribers see
		/// the button rather than this control as sender; with no subscribers the null-conditional
		/// call does nothing.
		/// </summary>
		private void ButtonL_Click (object sender, RoutedEventArgs e) {
			LeftButtonClick?.Invoke (sender, e);
			}

		public Object ButtonRight {
			get { return GetValue (ButtonRProperty); }
			set { SetValue (ButtonRProperty, value); }
			}
		public event System.EventHandler RightButtonClick;
		private void ButtonR_Click (object sender, RoutedEventArgs e) {
			RightButtonClick?.Invoke (sender, e);
			}
		}
	}
