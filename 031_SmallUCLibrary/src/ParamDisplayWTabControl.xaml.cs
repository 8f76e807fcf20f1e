/*
 * Holds the bindable display settings of a composite WPF control: label contents, font sizes,
 * foregrounds, star column widths, an object content and a selected index. ButtonSpinnerContent
 * binds two-way by default. SelectedIndex is pushed one way into the element ValueTabControl by a
 * change callback. The constructor's InitializeComponent must run before that callback can reach
 * the element. No events are re-raised and no input is handled here, so the host takes part only
 * through these properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// ParamDisplayWTabControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ParamDisplayWTabControl : UserControl
    {

        #region LabelFirstContentプロパティ
        /// <summary>
        /// LabelFirstContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty
            = DependencyProperty.Register(nameof(LabelFirstContent), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// LabelFirstのContentプロパティ
        /// </summary>
        public object LabelFirstContent
        {
            // Typed object, so any content can be assigned, whether text or an element. It has no
            // change callback.
            get { return (object)(GetValue(LabelFirstContentProperty)); }
            set { SetValue(LabelFirstContentProperty, value); }
        }
        #endregion

        #region FontSizeプロパティ
        /// <summary>
        /// FontSizeプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty
            = DependencyProperty.Register(nameof(LabelFirstFontSize), typeof(double), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(12.0));
        /// <summary>
        /// LabelFirstFontSizeプロパティ
        /// </summary>
        public double LabelFirstFontSize
        {
            // The default must be the double 12.0, because WPF rejects a default whose type
            // differs from the registered double.
            get { return (double)(GetValue(LabelFirstFontSizeProperty)); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }
        #endregion

        #region LabelFirstForegroundプロパティ
        /// <summary>
        /// LabelFirstForegroundプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty
            = DependencyProperty.Register(nameof(LabelFirstForeground), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("Black"));
        /// <summary>
        /// LabelFirstForegroundプロパティ
        /// </summary>
        public object LabelFirstForeground
        {
            // Typed object, so the default is the string "Black" and not a Brush. Whatever binds
            // it to a Brush property relies on conversion from that string.
            get { return (object)(GetValue(LabelFirstForegroundProperty)); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }
        #endregion

        #region LabelFirstWidthプロパティ
        /// <summary>
        /// LabelFirstWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty
            = DependencyProperty.Register(nameof(LabelFirstWidth), typeof(GridLength), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(new GridLength(17, GridUnitType.Star)));
        /// <summary>
        /// LabelFirstWidthプロパティ
        /// </summary>
        public GridLength LabelFirstWidth
        {
            // Star widths are relative weights. With the default weights 17, 12, 10 and 6, only
            // their ratios matter, so scaling all of them by the same factor changes nothing.
            get { return (GridLength)(GetValue(LabelFirstWidthProperty)); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }
        #endregion
        #region BSContentプロパティ
        /// <summary>
        /// ButtonSpinnerContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty BSContentProperty
            = DependencyProperty.Register("ButtonSpinnerContent", typeof(object), typeof(ParamDisplayWTabControl),
                new FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// ButtonSpinnerContent
        /// </summary>
        public object ButtonSpinnerContent
        {
            // The property is registered under the name "ButtonSpinnerContent", not after its
            // field name BSContentProperty. XAML, bindings and change notifications use the
            // registered name, which matches this wrapper. It binds two-way by default, so a
            // change on this control is written back to the bound source without Mode=TwoWay.
            get { return (object)(GetValue(BSContentProperty)); }
            set { SetValue(BSContentProperty, value); }
        }
        #endregion

        #region ButtonSpinnerWidthプロパティ
        /// <summary>
        /// ButtonSpinnerWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty ButtonSpinnerWidthProperty
            = DependencyProperty.Register(nameof(ButtonSpinnerWidth), typeof(GridLength), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(new GridLength(12, GridUnitType.Star)));
        /// <summary>
        /// ButtonSpinnerWidthプロパティ
        /// </summary>
        public GridLength ButtonSpinnerWidth
        {
            // The default weight of 12 places this column between the 17* first label and the 10*
            // tab column.
            get { return (GridLength)(GetValue(ButtonSpinnerWidthProperty)); }
            set { SetValue(ButtonSpinnerWidthProperty, value); }
        }
        #endregion

        #region MomContentプロパティ
        /// <summary>
        /// MomContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty MomContentProperty
            = DependencyProperty.Register(nameof(MomContent), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// MomContentのContentプロパティ
        /// </summary>
        public object MomContent
        {
            // MomContent, IniContent and FacContent follow one pattern: object-typed content with
            // the default "XXX" and no change callback.
            get { return (object)(GetValue(MomContentProperty)); }
            set { SetValue(MomContentProperty, value); }
        }
        #endregion

        #region IniContentプロパティ
        /// <summary>
        /// IniContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty IniContentProperty
            = DependencyProperty.Register(nameof(IniContent), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// IniContentのContentプロパティ
        /// </summary>
        public object IniContent
        {
            get { return (object)(GetValue(IniContentProperty)); }
            set { SetValue(IniContentProperty, value); }
        }
        #endregion

        #region FacContentプロパティ
        /// <summary>
        /// FacContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty FacContentProperty
            = DependencyProperty.Register(nameof(FacContent), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// FacContentのContentプロパティ
        /// </summary>
        public object FacContent
        {
            get { return (object)(GetValue(FacContentProperty)); }
            set { SetValue(FacContentProperty, value); }
        }
        #endregion

        #region TabControlWidthプロパティ
        /// <summary>
        /// TabControlWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty TabControlWidthProperty
            = DependencyProperty.Register(nameof(TabControlWidth), typeof(GridLength), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        /// <summary>
        /// TabControlWidthプロパティ
        /// </summary>
        public GridLength TabControlWidth
        {
            // The default weight of 10 is measured against the other star widths, not in pixels.
            get { return (GridLength)(GetValue(TabControlWidthProperty)); }
            set { SetValue(TabControlWidthProperty, value); }
        }
        #endregion

        #region SelectedIndexプロパティ
        /// <summary>
        /// SelectedIndexプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty
            = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(-1, OnIndexChanged));

        /// <summary>
        /// SelectedIndexプロパティ
        /// </summary>
        public int SelectedIndex
        {
            // The property is not two-way by default, and nothing here reads ValueTabControl back,
            // so a tab change made inside the control leaves this value as it was.
            get { return (int)(GetValue(SelectedIndexProperty)); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// WPF calls this only on an actual change, so the default -1 is never pushed and
        /// ValueTabControl keeps its own first selection until another index is set. For example,
        /// setting 1 selects the second tab, and setting 1 again does nothing. d is always this
        /// control type because the property is registered on it.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ParamDisplayWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
        }
        #endregion

        #region LabelRightContentプロパティ
        /// <summary>
        /// LabelRightContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty
            = DependencyProperty.Register(nameof(LabelRightContent), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// LabelRightContentのContentプロパティ
        /// </summary>
        public object LabelRightContent
        {
            // Object-typed content with no callback, following the same pattern as
            // LabelFirstContent.
            get { return (object)(GetValue(LabelRightContentProperty)); }
            set { SetValue(LabelRightContentProperty, value); }
        }
        #endregion

        #region FontSizeプロパティ
        /// <summary>
        /// FontSizeプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty
            = DependencyProperty.Register(nameof(LabelRightFontSize), typeof(double), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(12.0));
        /// <summary>
        /// FontSizeプロパティ
        /// </summary>
        public double LabelRightFontSize
        {
            // Like LabelFirstFontSize, the default must be the double 12.0 to match the registered
            // type.
            get { return (double)(GetValue(LabelRightFontSizeProperty)); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }
        #endregion

        #region LabelRightForegroundプロパティ
        /// <summary>
        /// LabelRightForegroundプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty
            = DependencyProperty.Register(nameof(LabelRightForeground), typeof(object), typeof(ParamDisplayWTabControl),
                new PropertyMetadata("Black"));
        /// <summary>
        /// LabelRightForegroundプロパティ
        /// </summary>
        public object LabelRightForeground
        {
            // The default is the string "Black", not a Brush, because the property is typed
            // object.
            get { return (object)(GetValue(LabelRightForegroundProperty)); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }
        #endregion

        #region LabelRightWidthプロパティ
        /// <summary>
        /// LabelRightWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty
            = DependencyProperty.Register(nameof(LabelRightWidth), typeof(GridLength), typeof(ParamDisplayWTabControl),
                new PropertyMetadata(new GridLength(6, GridUnitType.Star)));
        /// <summary>
        /// LabelRightWidthプロパティ
        /// </summary>
        public GridLength LabelRightWidth
        {
            // The default weight of 6 is the smallest of the four star widths in this control.
            get { return (GridLength)(GetValue(LabelRightWidthProperty)); }
            set { SetValue(LabelRightWidthProperty, value); }
        }
        #endregion

        public ParamDisplayWTabControl()
        {
            // Creates the XAML element tree and assigns ValueTabControl, which OnIndexChanged
            // needs before any SelectedIndex change.
            InitializeComponent();
        }
    }
}
