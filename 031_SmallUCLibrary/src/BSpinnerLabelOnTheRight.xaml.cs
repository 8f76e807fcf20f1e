/*
 * Declares dependency properties for the spinner content, the content, font size and foreground of
 * a left and a right label, the spinner's foreground and background, and a maximum text length.
 * Each property has a default that holds until a parent sets or binds a value. The only behaviour
 * is ButtonSpinner_Spin, which re-raises each Spin it receives as BSSpin, with this control as the
 * sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace SmallUCLibrary
{
    /// <summary>
    /// Logique d'interaction pour BSpinnerLabelOnTheRight.xaml
    /// </summary>
    public partial class BSpinnerLabelOnTheRight : UserControl
    {
        public BSpinnerLabelOnTheRight()
        {
            // Builds the child elements declared in the markup; named children stay null until
            // this call has run.
            InitializeComponent();
        }

        /// <summary>
        /// Raised once for each Spin that reaches ButtonSpinner_Spin, carrying the same
        /// SpinEventArgs object, so subscribers read the spin data unchanged.
        /// </summary>
        public event EventHandler<SpinEventArgs> BSSpin;

        /// <summary>
        /// The field is named BSContentProperty, but the property is registered as
        /// "ButtonSpinnerContent", which matches the CLR wrapper below, so style setters and
        /// lookups by name must use that name; until set it shows "XXX".
        /// </summary>
        public static readonly DependencyProperty BSContentProperty =
            DependencyProperty.Register("ButtonSpinnerContent", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register("LabelRightContent", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("XXX"));

        /// <summary>
        /// The default is cast to double because a plain 12 would box as an int, and Register
        /// throws when the default's type does not match typeof(double).
        /// </summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register("LabelRightFontSize", typeof(double), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata((double)12));

        /// <summary>
        /// Typed as object, so the default is stored as the string "Black", not as a Brush, and any
        /// value type is accepted.
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register("LabelRightForeground", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("Black"));

        public static readonly DependencyProperty LabelLeftContentProperty =
            DependencyProperty.Register("LabelLeftContent", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelLeftFontSizeProperty =
            DependencyProperty.Register("LabelLeftFontSize", typeof(double), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata((double)12));

        public static readonly DependencyProperty LabelLeftForegroundProperty =
            DependencyProperty.Register("LabelLeftForeground", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("Black"));

        public static readonly DependencyProperty BSForegroundProperty =
            DependencyProperty.Register("BSForeground", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("Black"));

        /// <summary>
        /// The spinner background defaults to the string "White", while both foregrounds default to
        /// "Black".
        /// </summary>
        public static readonly DependencyProperty BSBackgroundProperty =
            DependencyProperty.Register("BSBackground", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata("White"));

        /// <summary>
        /// Typed as object with a boxed int 30 as the default, so a caller may assign any type;
        /// nothing here checks that the value is a positive integer.
        /// </summary>
        public static readonly DependencyProperty TBMaxLengthProperty =
             DependencyProperty.Register("TBMaxLength", typeof(object), typeof(BSpinnerLabelOnTheRight), new PropertyMetadata(30));

        public object ButtonSpinnerContent
        {
            // GetValue returns the effective value by WPF precedence (local, style, binding, then
            // default); the cast to object has no effect.
            get { return (object)GetValue(BSContentProperty); }
            set { SetValue(BSContentProperty, value); }
        }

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


        /// <summary>
        /// The event is raised only when it has subscribers, which avoids a NullReferenceException;
        /// the sender becomes this user control, not the inner element that spun.
        /// </summary>
        private void ButtonSpinner_Spin(object sender, SpinEventArgs e)
        {
          
            if (BSSpin != null)
            {
                BSSpin(this, e);
            }
        }

    }
}
