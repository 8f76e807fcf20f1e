/*
 * Builds a user control that exposes its label text, font sizes, colours and star widths as
 * dependency properties, each with a fixed default. Setting SelectedIndex runs a static change
 * callback that copies the new index onto the inner ValueTabControl. Selection therefore flows
 * into the tab control, but nothing here flows back. Spin events and key presses from the
 * spinner's box reach two private handlers, which re-raise them as BSSpin and BSBoxKeyDown with
 * this control as sender. Return or Escape in the box also moves focus to LabelFirst.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;


namespace SmallUCLibrary {
    /// <summary>
    /// Interaction logic for ParamSpinWriteableWTabControl.xaml
    /// </summary>
    public partial class ParamSpinWriteableWTabControl : UserControl {

        /// <summary>
        /// InitializeComponent creates the named elements ValueTabControl and LabelFirst.
        /// OnIndexChanged and SpinnerBox_KeyDown both dereference them, so they depend on this
        /// having run first.
        /// </summary>
        public ParamSpinWriteableWTabControl() {
            InitializeComponent();
        }


        #region DPs
        #region Settings DPs
        /// <summary>
        /// Typed as object, so a caller may supply any content, not only a string; the default is
        /// the string "XXX".
        /// </summary>
        public object LabelFirstContent {
            get { return (object)GetValue(LabelFirstContentProperty); }
            set { SetValue(LabelFirstContentProperty, value); }
        }
        public double LabelFirstFontSize {
            get { return (double)GetValue(LabelFirstFontSizeProperty); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }
        /// <summary>
        /// Declared as object with the string "Black" as its default, so the stored value stays a
        /// string unless a caller sets a Brush; whatever reads it must accept or convert strings.
        /// </summary>
        public object LabelFirstForeground {
            get { return (object)GetValue(LabelFirstForegroundProperty); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }
        /// <summary>
        /// Star lengths are relative weights. With the defaults 17*, 12*, 10* and 6*, a grid
        /// holding all four as columns would give this one 17/45 of the shared width.
        /// </summary>
        public GridLength LabelFirstWidth {
            get { return (GridLength)GetValue(LabelFirstWidthProperty); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }
        /// <summary>
        /// Backed by the field BSContentProperty but registered as ButtonSpinnerContent, and
        /// bindings use the registered name. BindsTwoWayByDefault makes a binding here write edits
        /// back to its source without Mode=TwoWay.
        /// </summary>
        public object ButtonSpinnerContent {
            get { return (object)GetValue(BSContentProperty); }
            set {
                SetValue(BSContentProperty, value);
            }
        }
        public GridLength ButtonSpinnerWidth {
            get { return (GridLength)GetValue(ButtonSpinnerWidthProperty); }
            set { SetValue(ButtonSpinnerWidthProperty, value); }
        }
        public object MomContent {
            get { return (object)GetValue(MomContentProperty); }
            set { SetValue(MomContentProperty, value); }
        }
        public object IniContent {
            get { return (object)GetValue(IniContentProperty); }
            set { SetValue(IniContentProperty, value); }
        }
        public object FacContent {
            get { return (object)GetValue(FacContentProperty); }
            set { SetValue(FacContentProperty, value); }
        }
        public GridLength TabControlWidth {
            get { return (GridLength)GetValue(TabControlWidthProperty); }
            set { SetValue(TabControlWidthProperty, value); }
        }
        public int SelectedIndex {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        /// <summary>
        /// Runs only when SelectedIndex actually changes and copies the new value to
        /// ValueTabControl; setting 2, for example, selects its third item. Picking a tab by hand
        /// does not update SelectedIndex.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as ParamSpinWriteableWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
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
        /// Defaults to 0 pixels, so it reserves no space until a caller widens it.
        /// </summary>
        public GridLength NotSavedIconWidth {
            get { return (GridLength)GetValue(NotSavedIconWidthProperty); }
            set { SetValue(NotSavedIconWidthProperty, value); }
        }
        public int NotSaveIconSize {
            get { return (int)GetValue(NotSaveIconSizeProperty); }
            set { SetValue(NotSaveIconSizeProperty, value); }
        }
        #endregion
        #endregion


        #region properties/constructors
        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register("LabelFirstContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register("LabelFirstFontSize", typeof(double), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register("LabelFirstForeground", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register("LabelFirstWidth", typeof(GridLength), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(new GridLength(17, GridUnitType.Star)));
        public static readonly DependencyProperty BSContentProperty =
            DependencyProperty.Register("ButtonSpinnerContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new FrameworkPropertyMetadata((object)"XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ButtonSpinnerWidthProperty =
            DependencyProperty.Register("ButtonSpinnerWidth", typeof(GridLength), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(new GridLength(12, GridUnitType.Star)));
        public static readonly DependencyProperty MomContentProperty =
            DependencyProperty.Register("MomContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty IniContentProperty =
            DependencyProperty.Register("IniContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty FacContentProperty =
            DependencyProperty.Register("FacContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty TabControlWidthProperty =
            DependencyProperty.Register("TabControlWidth", typeof(GridLength), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        /// <summary>
        /// The default of -1 is not passed to OnIndexChanged, because WPF calls the callback only
        /// on a change. The tab control keeps its own initial selection until SelectedIndex is set.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(-1, new PropertyChangedCallback(OnIndexChanged)));

        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register("LabelRightContent", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register("LabelRightFontSize", typeof(double), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata((double)12));
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register("LabelRightForeground", typeof(object), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register("LabelRightWidth", typeof(GridLength), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(new GridLength(6, GridUnitType.Star)));
        public static readonly DependencyProperty NotSavedIconWidthProperty =
            DependencyProperty.Register("NotSavedIconWidth", typeof(GridLength), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata(new GridLength(0, GridUnitType.Pixel)));
        public static readonly DependencyProperty NotSaveIconSizeProperty =
            DependencyProperty.Register("NotSaveIconSize", typeof(int), typeof(ParamSpinWriteableWTabControl), new PropertyMetadata((int)12));
        #endregion

        #region events
        /// <summary>
        /// Carries the original SpinEventArgs unchanged, but the sender is this control rather than
        /// the inner spinner.
        /// </summary>
        public event EventHandler<SpinEventArgs> BSSpin;

        /// <summary>
        /// When nothing has subscribed to BSSpin, the spin is simply dropped.
        /// </summary>
        private void ButtonSpinner_Spin(object sender, SpinEventArgs e) {
            if (BSSpin != null)
                BSSpin(this, e);
        }

        public event EventHandler<KeyEventArgs> BSBoxKeyDown;
        /// <summary>
        /// Subscribers are told first, then focus is handled. Because e.Handled is never checked, a
        /// subscriber that marks the key handled still does not stop the focus change.
        /// </summary>
        private void SpinnerBox_KeyDown(object sender, KeyEventArgs e) {
            if (BSBoxKeyDown != null)
                BSBoxKeyDown(this, e);
            // The single | is a logical OR on two bools; both sides are evaluated, and the result
            // is the same as with ||. Return and Escape both take focus out of the box.
            if (e.Key == Key.Return | e.Key == Key.Escape) {
                LabelFirst.Focus();
            }
        }
        #endregion
    }
}
