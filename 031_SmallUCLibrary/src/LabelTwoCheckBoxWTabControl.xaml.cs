/*
 * A user control that exposes its text, sizes, widths, check states and visibility as dependency
 * properties, each with a default, so callers can set or bind them as element attributes. Most of
 * these properties only store a value. SelectedIndex is the only one with a change callback, and
 * it copies each new value into the ValueTabControl element. The two checked-state properties bind
 * two-way by default, so a binding on them writes user changes back to its source. Two private
 * click handlers re-raise check box clicks as plain CLR events with the control itself as sender.
 */
using System.Windows;
using System.Windows.Controls;


namespace SmallUCLibrary
{
    /// <summary>
    /// LabelTwoCheckBoxWTabControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelTwoCheckBoxWTabControl : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the element tree and assigns named fields such as
        /// ValueTabControl. It must run before any change to SelectedIndex, because OnIndexChanged
        /// reads that field.
        /// </summary>
        public LabelTwoCheckBoxWTabControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The default is a star GridLength of 10, a proportional weight rather than a pixel size.
        /// </summary>
        public GridLength StatePanelWidth
        {
            get { return (GridLength)GetValue(StatePanelWidthProperty); }
            set { SetValue(StatePanelWidthProperty, value); }
        }
        public static readonly DependencyProperty StatePanelWidthProperty =
        DependencyProperty.Register("StatePanelWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        /// <summary>
        /// Typed object so it can hold any content; the default is the string "XXX".
        /// </summary>
        public object LabelFirstContent
        {
            get { return GetValue(LabelFirstContentProperty); }
            set { SetValue(LabelFirstContentProperty, value); }
        }
        public static readonly DependencyProperty LabelFirstContentProperty =
        DependencyProperty.Register("LabelFirstContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));

        /// <summary>
        /// A double, defaulting to 12.0; the literal must stay a double because a boxed int default
        /// would not match the registered type.
        /// </summary>
        public double LabelFirstFontSize
        {
            get { return (double)GetValue(LabelFirstFontSizeProperty); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
        DependencyProperty.Register("LabelFirstFontSize", typeof(double), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(12.0));

        /// <summary>
        /// Typed object, not Brush, with the string "Black" as its default. Until something is set,
        /// the getter returns that string rather than a brush.
        /// </summary>
        public object LabelFirstForeground
        {
            get { return (object)GetValue(LabelFirstForegroundProperty); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }
        public static readonly DependencyProperty LabelFirstForegroundProperty =
        DependencyProperty.Register("LabelFirstForeground", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("Black"));

        /// <summary>
        /// The default is a 10 star weight, the same as StatePanelWidth and TabControlWidth.
        /// </summary>
        public GridLength LabelFirstWidth
        {
            get { return (GridLength)GetValue(LabelFirstWidthProperty); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }
        public static readonly DependencyProperty LabelFirstWidthProperty =
        DependencyProperty.Register("LabelFirstWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        /// <summary>
        /// MomContent, IniContent and FacContent are three independent content values, each typed
        /// object and each defaulting to "XXX".
        /// </summary>
        public object MomContent
        {
            get { return GetValue(MomContentProperty); }
            set { SetValue(MomContentProperty, value); }
        }
        public static readonly DependencyProperty MomContentProperty =
        DependencyProperty.Register("MomContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));
        public object IniContent
        {
            get { return GetValue(IniContentProperty); }
            set { SetValue(IniContentProperty, value); }
        }
        public static readonly DependencyProperty IniContentProperty =
        DependencyProperty.Register("IniContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));
        public object FacContent
        {
            get { return GetValue(FacContentProperty); }
            set { SetValue(FacContentProperty, value); }
        }
        public static readonly DependencyProperty FacContentProperty =
        DependencyProperty.Register("FacContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));

        /// <summary>
        /// The default is a 10 star weight.
        /// </summary>
        public GridLength TabControlWidth
        {
            get { return (GridLength)GetValue(TabControlWidthProperty); }
            set { SetValue(TabControlWidthProperty, value); }
        }
        public static readonly DependencyProperty TabControlWidthProperty =
        DependencyProperty.Register("TabControlWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        /// <summary>
        /// Defaults to -1. The callback only reaches ValueTabControl when the effective value
        /// changes, so the default alone never selects anything.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        /// <summary>
        /// Registering OnIndexChanged here makes every change to this property flow into the inner
        /// tab control. Nothing in this class copies the tab control's own selection back, so the
        /// flow is one-way.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
        DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LabelTwoCheckBoxWTabControl),
            new PropertyMetadata(-1, new PropertyChangedCallback(OnIndexChanged)));
        /// <summary>
        /// d is always this control type, since the property is registered with it as owner.
        /// e.NewValue unboxes to int, so setting 2 here sets ValueTabControl.SelectedIndex to 2.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LabelTwoCheckBoxWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
        }

        /// <summary>
        /// The right label has the same set of content, font size, foreground and width properties
        /// as the first label, with the same defaults except for its width.
        /// </summary>
        public object LabelRightContent
        {
            get { return GetValue(LabelRightContentProperty); }
            set { SetValue(LabelRightContentProperty, value); }
        }
        public static readonly DependencyProperty LabelRightContentProperty =
        DependencyProperty.Register("LabelRightContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));

        public double LabelRightFontSize
        {
            get { return (double)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }
        public static readonly DependencyProperty LabelRightFontSizeProperty =
        DependencyProperty.Register("LabelRightFontSize", typeof(double), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(12.0));

        public object LabelRightForeground
        {
            get { return (object)GetValue(LabelRightForegroundProperty); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }
        public static readonly DependencyProperty LabelRightForegroundProperty =
        DependencyProperty.Register("LabelRightForeground", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("Black"));

        /// <summary>
        /// The default is a 0 star weight, so in a star-sized layout it takes no share of the space
        /// until a caller gives it one.
        /// </summary>
        public GridLength LabelRightWidth
        {
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }
        public static readonly DependencyProperty LabelRightWidthProperty =
        DependencyProperty.Register("LabelRightWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(0, GridUnitType.Star)));


        /// <summary>
        /// The first check box defaults to enabled (true); the second, IsCBTwoEnabled, defaults to
        /// disabled (false).
        /// </summary>
        public bool IsCBOneEnabled
        {
            get { return (bool)GetValue(IsCBOneEnabledProperty); }
            set { SetValue(IsCBOneEnabledProperty, value); }
        }
        public static readonly DependencyProperty IsCBOneEnabledProperty =
        DependencyProperty.Register("IsCBOneEnabled", typeof(bool), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(true));

        /// <summary>
        /// The stored value is a nullable bool, so a binding or a direct SetValue can put null
        /// here. The getter maps null to false, so an indeterminate state reads as unchecked, while
        /// the setter accepts only true or false.
        /// </summary>
        public bool IsCBOneChecked
        {
            get { return (bool?)GetValue(IsCBOneCheckedProperty) ?? false; }
            set { SetValue(IsCBOneCheckedProperty, value); }
        }
        /// <summary>
        /// Registered as bool? with a default of true. BindsTwoWayByDefault means a binding needs
        /// no Mode=TwoWay to send check changes back to its source.
        /// </summary>
        public static readonly DependencyProperty IsCBOneCheckedProperty =
        DependencyProperty.Register("IsCBOneChecked", typeof(bool?), typeof(LabelTwoCheckBoxWTabControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to Visibility.Visible; the second check box's visibility defaults the same way.
        /// </summary>
        public Visibility CBOneVisibility
        {
            get { return (Visibility)GetValue(CBOneVisibilityProperty); }
            set { SetValue(CBOneVisibilityProperty, value); }
        }
        public static readonly DependencyProperty CBOneVisibilityProperty =
        DependencyProperty.Register("CBOneVisibility", typeof(Visibility), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(Visibility.Visible));

        public object CheckBoxOneContent
        {
            get { return GetValue(CheckBoxOneContentProperty); }
            set { SetValue(CheckBoxOneContentProperty, value); }
        }
        public static readonly DependencyProperty CheckBoxOneContentProperty =
        DependencyProperty.Register("CheckBoxOneContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));

        public double CheckBoxOneFontSize
        {
            get { return (double)GetValue(CheckBoxOneFontSizeProperty); }
            set { SetValue(CheckBoxOneFontSizeProperty, value); }
        }
        public static readonly DependencyProperty CheckBoxOneFontSizeProperty =
        DependencyProperty.Register("CheckBoxOneFontSize", typeof(double), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(12.0));

        /// <summary>
        /// The default is a 3 star weight; CBTwoWidth uses the same value.
        /// </summary>
        public GridLength CBOneWidth
        {
            get { return (GridLength)GetValue(CBOneWidthProperty); }
            set { SetValue(CBOneWidthProperty, value); }
        }
        public static readonly DependencyProperty CBOneWidthProperty =
        DependencyProperty.Register("CBOneWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        public bool IsCBTwoEnabled
        {
            get { return (bool)GetValue(IsCBTwoEnabledProperty); }
            set { SetValue(IsCBTwoEnabledProperty, value); }
        }
        public static readonly DependencyProperty IsCBTwoEnabledProperty =
        DependencyProperty.Register("IsCBTwoEnabled", typeof(bool), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(false));

        /// <summary>
        /// As with the first check box, a stored null reads as false.
        /// </summary>
        public bool IsCBTwoChecked
        {
            get { return (bool?)GetValue(IsCBTwoCheckedProperty) ?? false; }
            set { SetValue(IsCBTwoCheckedProperty, value); }
        }
        /// <summary>
        /// Default false, the opposite of IsCBOneChecked, and also two-way by default.
        /// </summary>
        public static readonly DependencyProperty IsCBTwoCheckedProperty =
        DependencyProperty.Register("IsCBTwoChecked", typeof(bool?), typeof(LabelTwoCheckBoxWTabControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Visibility CBTwoVisibility
        {
            get { return (Visibility)GetValue(CBTwoVisibilityProperty); }
            set { SetValue(CBTwoVisibilityProperty, value); }
        }
        public static readonly DependencyProperty CBTwoVisibilityProperty =
        DependencyProperty.Register("CBTwoVisibility", typeof(Visibility), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(Visibility.Visible));

        public object CheckBoxTwoContent
        {
            get { return GetValue(CheckBoxTwoContentProperty); }
            set { SetValue(CheckBoxTwoContentProperty, value); }
        }
        public static readonly DependencyProperty CheckBoxTwoContentProperty =
        DependencyProperty.Register("CheckBoxTwoContent", typeof(object), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata("XXX"));

        public double CheckBoxTwoFontSize
        {
            get { return (double)GetValue(CheckBoxTwoFontSizeProperty); }
            set { SetValue(CheckBoxTwoFontSizeProperty, value); }
        }
        public static readonly DependencyProperty CheckBoxTwoFontSizeProperty =
        DependencyProperty.Register("CheckBoxTwoFontSize", typeof(double), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(12.0));

        public GridLength CBTwoWidth
        {
            get { return (GridLength)GetValue(CBTwoWidthProperty); }
            set { SetValue(CBTwoWidthProperty, value); }
        }
        public static readonly DependencyProperty CBTwoWidthProperty =
        DependencyProperty.Register("CBTwoWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        /// <summary>
        /// The default is 0 pixels, a fixed zero width rather than a star weight, so nothing is
        /// laid out at this width until a caller sets it.
        /// </summary>
        public GridLength NotSavedIconWidth
        {
            get { return (GridLength)GetValue(NotSavedIconWidthProperty); }
            set { SetValue(NotSavedIconWidthProperty, value); }
        }
        public static readonly DependencyProperty NotSavedIconWidthProperty =
        DependencyProperty.Register("NotSavedIconWidth", typeof(GridLength), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(new GridLength(0, GridUnitType.Pixel)));

        /// <summary>
        /// An int defaulting to 12, unlike the font-size properties, which are doubles.
        /// </summary>
        public int NotSaveIconSize
        {
            get { return (int)GetValue(NotSaveIconSizeProperty); }
            set { SetValue(NotSaveIconSizeProperty, value); }
        }
        public static readonly DependencyProperty NotSaveIconSizeProperty =
        DependencyProperty.Register("NotSaveIconSize", typeof(int), typeof(LabelTwoCheckBoxWTabControl), new PropertyMetadata(12));



        /// <summary>
        /// Subscribers get this control as sender and the original RoutedEventArgs passed as
        /// EventArgs.
        /// </summary>
        public event System.EventHandler CheckBoxOneClick;
        /// <summary>
        /// Re-raises the click as CheckBoxOneClick; with no subscribers, the null-conditional call
        /// does nothing.
        /// </summary>
        private void CheckBoxOne_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxOneClick?.Invoke(this, e);
        }

        /// <summary>
        /// Same pattern as CheckBoxOneClick, for the second check box.
        /// </summary>
        public event System.EventHandler CheckBoxTwoClick;
        /// <summary>
        /// Forwards to CheckBoxTwoClick with this control as sender, and does nothing when there
        /// are no subscribers.
        /// </summary>
        private void CheckBoxTwo_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxTwoClick?.Invoke(this, e);
        }
    }
}
