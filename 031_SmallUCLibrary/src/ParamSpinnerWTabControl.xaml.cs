/*
 * Provides the code-behind for a composite WPF control that combines a leading label, an Xceed
 * ButtonSpinner with a text box, a tab control and a trailing label with an optional not-saved
 * icon. Every visible setting is a dependency property with a placeholder default, so a host can
 * bind or style it by name. Only SelectedIndex has a change callback, which pushes the index into
 * the inner ValueTabControl. The two private handlers re-raise the spinner's Spin and the box's
 * KeyDown as BSSpin and BSBoxKeyDown with this control as sender, and Return or Escape also move
 * focus to LabelFirst.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;


namespace SmallUCLibrary
{
    /// <summary>
    /// ParamSpinnerWTabControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ParamSpinnerWTabControl : UserControl
    {
        public ParamSpinnerWTabControl()
        {
            // InitializeComponent creates the named elements LabelFirst and ValueTabControl, which
            // the key handler and the SelectedIndex callback use.
            this.InitializeComponent();
        }

        #region Label1
        /// <summary>
        /// Typed as object so the label can hold any content, and defaults to the placeholder
        /// string "XXX" until the host sets it.
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty =
        DependencyProperty.Register(
            "LabelFirstContent",
            typeof(object),
            typeof(ParamSpinnerWTabControl),
            new PropertyMetadata("XXX"));

        public object LabelFirstContent
        {
            get { return this.GetValue(LabelFirstContentProperty); }
            set { this.SetValue(LabelFirstContentProperty, value); }
        }

        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register(
                "LabelFirstFontSize",
                typeof(double),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(12.0));

        public double LabelFirstFontSize
        {
            get { return (double)this.GetValue(LabelFirstFontSizeProperty); }
            set { this.SetValue(LabelFirstFontSizeProperty, value); }
        }

        /// <summary>
        /// The type is object and the default is the string "Black" rather than a Brush, so
        /// whatever consumes it must accept or convert that value.
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register(
                "LabelFirstForeground",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata("Black"));

        public object LabelFirstForeground
        {
            get { return this.GetValue(LabelFirstForegroundProperty); }
            set { this.SetValue(LabelFirstForegroundProperty, value); }
        }

        /// <summary>
        /// A star GridLength is a relative weight, so only its ratio to other star widths in the
        /// same space matters. For example, 17* beside 12* takes 17/29 of the shared width.
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register(
                "LabelFirstWidth",
                typeof(GridLength),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(new GridLength(17, GridUnitType.Star)));

        public GridLength LabelFirstWidth
        {
            get { return (GridLength)this.GetValue(LabelFirstWidthProperty); }
            set { this.SetValue(LabelFirstWidthProperty, value); }
        }
        #endregion

        #region ButtonSpinner
        /// <summary>
        /// The field is named BSContentProperty but registered as "ButtonSpinnerContent", which is
        /// the name bindings must use. BindsTwoWayByDefault means a binding without an explicit
        /// Mode also writes edits back to its source.
        /// </summary>
        public static readonly DependencyProperty BSContentProperty =
            DependencyProperty.Register(
                "ButtonSpinnerContent",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new FrameworkPropertyMetadata("XXX",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object ButtonSpinnerContent
        {
            get { return this.GetValue(BSContentProperty); }
            set { this.SetValue(BSContentProperty, value); }
        }

        public static readonly DependencyProperty ButtonSpinnerWidthProperty =
            DependencyProperty.Register(
                "ButtonSpinnerWidth",
                typeof(GridLength),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(new GridLength(12, GridUnitType.Star)));


        public GridLength ButtonSpinnerWidth
        {
            get { return (GridLength)this.GetValue(ButtonSpinnerWidthProperty); }
            set { this.SetValue(ButtonSpinnerWidthProperty, value); }
        }

        /// <summary>
        /// Raised from ButtonSpinner_Spin. Hosts subscribe here instead of reaching into the inner
        /// spinner.
        /// </summary>
        public event EventHandler<SpinEventArgs> BSSpin;

        /// <summary>
        /// Forwards the same SpinEventArgs instance with this control as sender, so subscribers
        /// read the spin direction from it. With no subscribers, nothing happens.
        /// </summary>
        private void ButtonSpinner_Spin(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            if (BSSpin != null)
            {
                BSSpin(this, e);
            }
        }

        public event EventHandler<KeyEventArgs> BSBoxKeyDown;

        /// <summary>
        /// Subscribers to BSBoxKeyDown see every key first. The focus change for Return and Escape
        /// runs only after they return.
        /// </summary>
        private void SpinnerBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (BSBoxKeyDown != null)
            {
                BSBoxKeyDown(this, e);
            }
            // Either Return or Escape asks LabelFirst to take focus, moving it out of the spinner
            // box. Other keys are only forwarded.
            if (e.Key == Key.Return | e.Key == Key.Escape)
            {
                this.LabelFirst.Focus();
            }
        }

        #endregion

        #region TabControl
        /// <summary>
        /// MomContent, IniContent and FacContent are three independent content slots with the same
        /// "XXX" placeholder. Nothing in this class ties them to each other or to SelectedIndex.
        /// </summary>
        public static readonly DependencyProperty MomContentProperty =
            DependencyProperty.Register(
                "MomContent",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata("XXX"));

        public object MomContent
        {
            get { return this.GetValue(MomContentProperty); }
            set { this.SetValue(MomContentProperty, value); }
        }

        public static readonly DependencyProperty IniContentProperty =
            DependencyProperty.Register(
                "IniContent",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata("XXX"));
        public object IniContent
        {
            get { return this.GetValue(IniContentProperty); }
            set { this.SetValue(IniContentProperty, value); }
        }

        public static readonly DependencyProperty FacContentProperty =
            DependencyProperty.Register(
                "FacContent",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata("XXX"));
        public object FacContent
        {
            get { return this.GetValue(FacContentProperty); }
            set { this.SetValue(FacContentProperty, value); }
        }

        /// <summary>
        /// Uses the same star-weight rule as the other widths. The default 10* sits with
        /// LabelFirstWidth 17*, ButtonSpinnerWidth 12* and LabelRightWidth 6*.
        /// </summary>
        public static readonly DependencyProperty TabControlWidthProperty =
            DependencyProperty.Register(
                "TabControlWidth",
                typeof(GridLength),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        public GridLength TabControlWidth
        {
            get { return (GridLength)this.GetValue(TabControlWidthProperty); }
            set { this.SetValue(TabControlWidthProperty, value); }
        }

        /// <summary>
        /// Defaults to -1, the Selector convention for no selection. OnIndexChanged runs only when
        /// the value changes, so this default is never pushed into ValueTabControl at construction.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(-1, OnIndexChanged));

        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Copies each new index one way into ValueTabControl.SelectedIndex. Selecting a tab inside
        /// ValueTabControl does not update this property, so the two can disagree. For example,
        /// setting 2 selects the third tab, and clicking the first tab afterwards leaves
        /// SelectedIndex at 2.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ParamSpinnerWTabControl;

            // The property is registered as int, so NewValue is always a boxed int and the cast
            // cannot fail.
            control.ValueTabControl.SelectedIndex = (int)e.NewValue;

        }
        #endregion

        #region Label2
        public static readonly DependencyProperty LabelRightContentProperty =
        DependencyProperty.Register(
            "LabelRightContent",
            typeof(object),
            typeof(ParamSpinnerWTabControl),
            new PropertyMetadata("XXX"));

        public object LabelRightContent
        {
            get { return this.GetValue(LabelRightContentProperty); }
            set { this.SetValue(LabelRightContentProperty, value); }
        }

        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register(
                "LabelRightFontSize",
                typeof(double),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(12.0));

        public double LabelRightFontSize
        {
            get { return (double)this.GetValue(LabelRightFontSizeProperty); }
            set { this.SetValue(LabelRightFontSizeProperty, value); }
        }

        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register(
                "LabelRightForeground",
                typeof(object),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata("Black"));

        public object LabelRightForeground
        {
            get { return this.GetValue(LabelRightForegroundProperty); }
            set { this.SetValue(LabelRightForegroundProperty, value); }
        }

        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register(
                "LabelRightWidth",
                typeof(GridLength),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(new GridLength(6, GridUnitType.Star)));

        public GridLength LabelRightWidth
        {
            get { return (GridLength)this.GetValue(LabelRightWidthProperty); }
            set { this.SetValue(LabelRightWidthProperty, value); }
        }

        /// <summary>
        /// The default is a fixed zero-pixel width rather than a star weight, so it takes no share
        /// of the star space until the host gives it a size.
        /// </summary>
        public static readonly DependencyProperty NotSavedIconWidthProperty =
            DependencyProperty.Register(
                "NotSavedIconWidth",
                typeof(GridLength),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(new GridLength(0, GridUnitType.Pixel)));

        public GridLength NotSavedIconWidth
        {
            get { return (GridLength)this.GetValue(NotSavedIconWidthProperty); }
            set { this.SetValue(NotSavedIconWidthProperty, value); }
        }

        /// <summary>
        /// An int icon size in its own right, separate from NotSavedIconWidth. Setting one does not
        /// change the other.
        /// </summary>
        public static readonly DependencyProperty NotSaveIconSizeProperty =
            DependencyProperty.Register(
                "NotSaveIconSize",
                typeof(int),
                typeof(ParamSpinnerWTabControl),
                new PropertyMetadata(12));

        public int NotSaveIconSize
        {
            get { return (int)this.GetValue(NotSaveIconSizeProperty); }
            set { this.SetValue(NotSaveIconSizeProperty, value); }
        }
        #endregion
    }
}
