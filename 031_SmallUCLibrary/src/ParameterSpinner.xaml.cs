/*
 * Builds a user control with a spinner flanked by first, left, center and right labels. Their
 * content, font sizes, colours, widths and center visibility are exposed as dependency properties,
 * along with settings for the spinner box. ButtonSpinnerContent binds two-way by default, so edits
 * reach a bound source without extra markup. Spin events and key presses from the box reach two
 * private handlers, which re-raise them as BSSpin and BSBoxKeyDown with this control as sender.
 * Return or Escape in the box then moves focus to LabelFirst.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;


namespace SmallUCLibrary {
    /// <summary>
    /// Interaction logic for ParameterSpinner.xaml
    /// </summary>
    public partial class ParameterSpinner : UserControl {

        /// <summary>
        /// InitializeComponent creates the named elements, including LabelFirst. SpinnerBox_KeyDown
        /// focuses LabelFirst, so it relies on this having run.
        /// </summary>
        public ParameterSpinner() {
            InitializeComponent();
        }


        #region DPs
        #region content DPs
        /// <summary>
        /// Backed by the field BSContentProperty under the registered name ButtonSpinnerContent,
        /// and bindings refer to the registered name. A binding here is two-way unless its Mode
        /// says otherwise.
        /// </summary>
        public object ButtonSpinnerContent {
            get { return (object)GetValue(BSContentProperty); }
            set { SetValue(BSContentProperty, value); }
        }
        /// <summary>
        /// Star widths act as weights relative to other star lengths in the same grid. For example,
        /// 12* beside LabelFirstWidth's 17* would get 12/29 of their shared space.
        /// </summary>
        public GridLength ButtonSpinnerWidth {
            get { return (GridLength)GetValue(ButtonSpinnerWidthProperty); }
            set { SetValue(ButtonSpinnerWidthProperty, value); }
        }
        public object LabelFirstContent {
            get { return (object)GetValue(LabelFirstContentProperty); }
            set { SetValue(LabelFirstContentProperty, value); }
        }
        public double LabelFirstFontSize {
            get { return (double)GetValue(LabelFirstFontSizeProperty); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }
        /// <summary>
        /// The default here is the string "White", while LabelRight, LabelLeft and LabelCenter
        /// default to "Black". Being typed as object, it stays a string unless a caller sets a
        /// Brush.
        /// </summary>
        public object LabelFirstForeground {
            get { return (object)GetValue(LabelFirstForegroundProperty); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }
        public GridLength LabelFirstWidth {
            get { return (GridLength)GetValue(LabelFirstWidthProperty); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }
        /// <summary>
        /// Defaults to 10*, the same weight as StatePanelSmallerWidth. Until one is changed, the
        /// two shares come out equal.
        /// </summary>
        public GridLength StatePanelWidth {
            get { return (GridLength)GetValue(StatePanelWidthProperty); }
            set { SetValue(StatePanelWidthProperty, value); }
        }
        public GridLength StatePanelSmallerWidth {
            get { return (GridLength)GetValue(StatePanelSmallerWidthProperty); }
            set { SetValue(StatePanelSmallerWidthProperty, value); }
        }
        public object LabelRightContent {
            get { return (object)GetValue(LabelRightContentProperty); }
            set { SetValue(LabelRightContentProperty, value); }
        }
        public double LabelRightFontSize {
            get { return (double)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }
        public object LabelRightForeground {
            get { return (object)GetValue(LabelRightForegroundProperty); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }
        public GridLength LabelRightWidth {
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }
        /// <summary>
        /// The left label has its own content, font size, colour and width, independent of the
        /// first label. Its width defaults to 10* rather than 17*.
        /// </summary>
        public object LabelLeftContent {
            get { return (object)GetValue(LabelLeftContentProperty); }
            set { SetValue(LabelLeftContentProperty, value); }
        }
        public double LabelLeftFontSize {
            get { return (double)GetValue(LabelLeftFontSizeProperty); }
            set { SetValue(LabelLeftFontSizeProperty, value); }
        }
        public object LabelLeftForeground {
            get { return (object)GetValue(LabelLeftForegroundProperty); }
            set { SetValue(LabelLeftForegroundProperty, value); }
        }
        public GridLength LabelLeftWidth {
            get { return (GridLength)GetValue(LabelLeftWidthProperty); }
            set { SetValue(LabelLeftWidthProperty, value); }
        }
        public object LabelCenterContent {
            get { return (object)GetValue(LabelCenterContentProperty); }
            set { SetValue(LabelCenterContentProperty, value); }
        }
        public double LabelCenterFontSize {
            get { return (double)GetValue(LabelCenterFontSizeProperty); }
            set { SetValue(LabelCenterFontSizeProperty, value); }
        }
        public object LabelCenterForeground {
            get { return (object)GetValue(LabelCenterForegroundProperty); }
            set { SetValue(LabelCenterForegroundProperty, value); }
        }
        /// <summary>
        /// Defaults to Visible. Collapsed removes the element from layout, while Hidden keeps its
        /// space empty; any width from LabelCenterWidth is a separate setting either way.
        /// </summary>
        public Visibility LabelCenterVisibility {
            get { return (Visibility)GetValue(LabelCenterVisibilityProperty); }
            set { SetValue(LabelCenterVisibilityProperty, value); }
        }
        public GridLength LabelCenterWidth {
            get { return (GridLength)GetValue(LabelCenterWidthProperty); }
            set { SetValue(LabelCenterWidthProperty, value); }
        }
        #endregion


        #region BS display settings
        public object BSForeground {
            get { return (object)GetValue(BSForegroundProperty); }
            set { SetValue(BSForegroundProperty, value); }
        }
        /// <summary>
        /// Declared as object with the string "White" as default, so consumers must accept a string
        /// as well as a Brush.
        /// </summary>
        public object BSBackground {
            get { return (object)GetValue(BSBackgroundProperty); }
            set { SetValue(BSBackgroundProperty, value); }
        }
        /// <summary>
        /// Registered as object with a boxed int 30 default. SetValue therefore does no numeric
        /// type check: a string or any other object can be stored, and readers must convert it.
        /// </summary>
        public object TBMaxLength {
            get { return (object)GetValue(TBMaxLengthProperty); }
            set { SetValue(TBMaxLengthProperty, value); }
        }
        #endregion
        #endregion


        #region properties/constructors
        /// <summary>
        /// BindsTwoWayByDefault is what lets a plain binding on ButtonSpinnerContent push typed or
        /// spun values back to its source. The other properties use PropertyMetadata and bind
        /// one-way by default.
        /// </summary>
        public static readonly DependencyProperty BSContentProperty =
            DependencyProperty.Register("ButtonSpinnerContent", typeof(object), typeof(ParameterSpinner), new FrameworkPropertyMetadata((object)"XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ButtonSpinnerWidthProperty =
            DependencyProperty.Register("ButtonSpinnerWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(12, GridUnitType.Star)));
        #region ctes for labels
        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register("LabelFirstContent", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register("LabelFirstFontSize", typeof(double), typeof(ParameterSpinner), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register("LabelFirstForeground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("White"));
        /// <summary>
        /// 17* is the largest default weight of the label and panel widths; LabelRightWidth's 6* is
        /// the smallest. Beside ButtonSpinnerWidth's 12*, this one would take 17/29 of their shared
        /// space.
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register("LabelFirstWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(17, GridUnitType.Star)));
        public static readonly DependencyProperty StatePanelWidthProperty =
            DependencyProperty.Register("StatePanelWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        public static readonly DependencyProperty StatePanelSmallerWidthProperty =
            DependencyProperty.Register("StatePanelSmallerWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register("LabelRightContent", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register("LabelRightFontSize", typeof(double), typeof(ParameterSpinner), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register("LabelRightForeground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register("LabelRightWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(6, GridUnitType.Star)));

        public static readonly DependencyProperty LabelLeftContentProperty =
            DependencyProperty.Register("LabelLeftContent", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelLeftFontSizeProperty =
            DependencyProperty.Register("LabelLeftFontSize", typeof(double), typeof(ParameterSpinner), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelLeftForegroundProperty =
            DependencyProperty.Register("LabelLeftForeground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelLeftWidthProperty =
            DependencyProperty.Register("LabelLeftWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        public static readonly DependencyProperty LabelCenterContentProperty =
            DependencyProperty.Register("LabelCenterContent", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelCenterFontSizeProperty =
            DependencyProperty.Register("LabelCenterFontSize", typeof(double), typeof(ParameterSpinner), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelCenterForegroundProperty =
            DependencyProperty.Register("LabelCenterForeground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("Black"));
        /// <summary>
        /// Visibility.Visible as the default means the center label shows unless a caller hides it.
        /// </summary>
        public static readonly DependencyProperty LabelCenterVisibilityProperty =
            DependencyProperty.Register("LabelCenterVisibility", typeof(Visibility), typeof(ParameterSpinner), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty LabelCenterWidthProperty =
            DependencyProperty.Register("LabelCenterWidth", typeof(GridLength), typeof(ParameterSpinner), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        #endregion
        #region ctes for BS display settings
        public static readonly DependencyProperty BSForegroundProperty =
            DependencyProperty.Register("BSForeground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty BSBackgroundProperty =
            DependencyProperty.Register("BSBackground", typeof(object), typeof(ParameterSpinner), new PropertyMetadata("White"));
        /// <summary>
        /// The default is the int 30, boxed as object. A binding to a numeric property may need to
        /// convert it.
        /// </summary>
        public static readonly DependencyProperty TBMaxLengthProperty =
            DependencyProperty.Register("TBMaxLength", typeof(object), typeof(ParameterSpinner), new PropertyMetadata(30));
        #endregion
        #endregion

        #region events
        /// <summary>
        /// Passes the original SpinEventArgs through, but with this control as sender, so
        /// subscribers never see the inner spinner.
        /// </summary>
        public event EventHandler<SpinEventArgs> BSSpin;

        /// <summary>
        /// When nothing has subscribed to BSSpin, the event is dropped without error.
        /// </summary>
        private void ButtonSpinner_Spin(object sender, SpinEventArgs e)
        {
            if (BSSpin != null)
               BSSpin(this, e);
        }

        public event EventHandler<KeyEventArgs> BSBoxKeyDown;
        /// <summary>
        /// Subscribers run before the focus change. Because e.Handled is never read, marking the
        /// key handled does not prevent focus from moving.
        /// </summary>
        private void SpinnerBox_KeyDown(object sender, KeyEventArgs e) {
            if (BSBoxKeyDown != null)
                BSBoxKeyDown(this, e);
            // Only Return and Escape trigger the move, and both take focus out of the box to
            // LabelFirst. The single | evaluates both comparisons but gives the same result as ||.
            if (e.Key == Key.Return | e.Key==Key.Escape) {
                LabelFirst.Focus();
            }
        }
        #endregion
    }
}
