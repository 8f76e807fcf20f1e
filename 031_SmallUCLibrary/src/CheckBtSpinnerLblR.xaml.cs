/*
 * Combines a check state, left and right label content, font sizes and colours, spinner content
 * and colours, and a maximum text length, all as dependency properties with defaults. Two events
 * forward the check box's click and the spinner's Spin. Unlike BSpinnerLabelOnTheRight, BSSpin
 * here is a plain EventHandler that passes on the inner sender, so subscribers must cast the args
 * to reach SpinEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// Logique d'interaction pour CheckBtSpinnerLblR.xaml
    /// </summary>
    public partial class CheckBtSpinnerLblR : UserControl
    {
        public CheckBtSpinnerLblR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The wrappers come before the static fields they use; this works because the static
        /// fields are set when the type is first used, before any instance calls GetValue.
        /// </summary>
        public bool IsCBChecked
        {
            get { return (bool)GetValue(IsCBCheckedProperty); }
            set { SetValue(IsCBCheckedProperty, value); }
        }

        /// <summary>
        /// Defaults to false; with plain PropertyMetadata, a binding needs Mode=TwoWay to write the
        /// check state back.
        /// </summary>
        public static readonly DependencyProperty IsCBCheckedProperty =
             DependencyProperty.Register("IsCBChecked", typeof(bool), typeof(CheckBtSpinnerLblR), new PropertyMetadata(false));

        public object LabelRightContent
        {
            get { return (object)GetValue(LabelRightContentProperty); }
            set { SetValue(LabelRightContentProperty, value); }
        }

        public double LabelRightFontSize
        {
            get { return (double)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }

        public object LabelRightForeground
        {
            get { return (object)GetValue(LabelRightForegroundProperty); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }

        public object LabelLeftContent
        {
            get { return (object)GetValue(LabelLeftContentProperty); }
            set { SetValue(LabelLeftContentProperty, value); }
        }

        public double LabelLeftFontSize
        {
            get { return (double)GetValue(LabelLeftFontSizeProperty); }
            set { SetValue(LabelLeftFontSizeProperty, value); }
        }

        public object LabelLeftForeground
        {
            get { return (object)GetValue(LabelLeftForegroundProperty); }
            set { SetValue(LabelLeftForegroundProperty, value); }
        }

        /// <summary>
        /// The wrapper is named BSContent, but its dependency property is registered as
        /// "ButtonSpinnerContent", so style setters and lookups by name must use the registered
        /// name.
        /// </summary>
        public object BSContent
        {
            get { return (object)GetValue(BSContentProperty); }
            set { SetValue(BSContentProperty, value); }
        }

        public object BSForeground
        {
            get { return (object)GetValue(BSForegroundProperty); }
            set { SetValue(BSForegroundProperty, value); }
        }

        public object BSBackground
        {
            get { return (object)GetValue(BSBackgroundProperty); }
            set { SetValue(BSBackgroundProperty, value); }
        }

        public object TBMaxLength
        {
            get { return (object)GetValue(TBMaxLengthProperty); }
            set { SetValue(TBMaxLengthProperty, value); }
        }

        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register("LabelRightContent", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("XXX"));

        /// <summary>
        /// The default is cast to double; an int default would not match typeof(double), and
        /// Register would throw.
        /// </summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register("LabelRightFontSize", typeof(double), typeof(CheckBtSpinnerLblR), new PropertyMetadata((double)12));

        /// <summary>
        /// Typed as object, so the default stays the string "Black" and any value type is accepted.
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register("LabelRightForeground", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("Black"));

        public static readonly DependencyProperty LabelLeftContentProperty =
            DependencyProperty.Register("LabelLeftContent", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelLeftFontSizeProperty =
            DependencyProperty.Register("LabelLeftFontSize", typeof(double), typeof(CheckBtSpinnerLblR), new PropertyMetadata((double)12));

        public static readonly DependencyProperty LabelLeftForegroundProperty =
            DependencyProperty.Register("LabelLeftForeground", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("Black"));

        public static readonly DependencyProperty BSContentProperty =
            DependencyProperty.Register("ButtonSpinnerContent", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty BSForegroundProperty =
            DependencyProperty.Register("BSForeground", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("Black"));

        /// <summary>
        /// The background defaults to "Black", the same as BSForeground, whereas
        /// BSpinnerLabelOnTheRight defaults its background to "White".
        /// </summary>
        public static readonly DependencyProperty BSBackgroundProperty =
            DependencyProperty.Register("BSBackground", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata("Black"));

        /// <summary>
        /// Typed as object with a boxed int 30 as the default; assigned values are not checked for
        /// type or range.
        /// </summary>
        public static readonly DependencyProperty TBMaxLengthProperty =
            DependencyProperty.Register("TBMaxLength", typeof(object), typeof(CheckBtSpinnerLblR), new PropertyMetadata(30));

        /// <summary>
        /// The click's RoutedEventArgs reach subscribers typed as EventArgs.
        /// </summary>
        public event EventHandler CheckBoxClick;

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Raised only when there are subscribers, with the sender the handler received rather
            // than this user control.
            if (CheckBoxClick != null)
            {
                CheckBoxClick(sender, e);
            }
        }

        /// <summary>
        /// Declared as EventHandler rather than EventHandler&lt;SpinEventArgs&gt;, so subscribers
        /// get the SpinEventArgs as EventArgs and must cast them to read the spin data.
        /// </summary>
        public event EventHandler BSSpin;

        /// <summary>
        /// SpinEventArgs is written with its full namespace because this file has no using for the
        /// Xceed toolkit.
        /// </summary>
        private void ButtonSpinner_Spin(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // The original sender and args are forwarded unchanged, and only when there are
            // subscribers.
            if (BSSpin != null)
            {
                BSSpin(sender, e);
            }
        }
    }
}
