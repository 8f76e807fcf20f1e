/*
 * A user control that exposes a label's content and styling, plus two text values, as dependency
 * properties with defaults. Nothing here reacts to changes: every property only stores what a
 * caller sets or binds.
 */
using System.Windows;
using System.Windows.Controls;


namespace SmallUCLibrary
{
    /// <summary>
    /// LabelTwoTextGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelTwoTextGrid : UserControl
    {
        public LabelTwoTextGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed object so it can hold any content; the default is the string "XXX".
        /// </summary>
        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }
        public static readonly DependencyProperty LabelContentProperty =
        DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelTwoTextGrid), new PropertyMetadata("XXX"));

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }
        public static readonly DependencyProperty LabelFontSizeProperty =
        DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelTwoTextGrid), new PropertyMetadata(12.0));

        /// <summary>
        /// Typed object with the string "Black" as its default, so until set the getter returns
        /// that string, not a Brush.
        /// </summary>
        public object LabelForeground
        {
            get { return (object)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }
        public static readonly DependencyProperty LabelForegroundProperty =
        DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelTwoTextGrid), new PropertyMetadata("Black"));

        /// <summary>
        /// Defaults to FontWeights.Regular.
        /// </summary>
        public FontWeight LabelFontWeight
        {
            get { return (FontWeight)GetValue(LabelFontWeightProperty); }
            set { SetValue(LabelFontWeightProperty, value); }
        }
        public static readonly DependencyProperty LabelFontWeightProperty =
        DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelTwoTextGrid), new PropertyMetadata(FontWeights.Regular));

        /// <summary>
        /// Defaults to HorizontalAlignment.Left.
        /// </summary>
        public HorizontalAlignment LabelContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(LabelContentAlignmentProperty); }
            set { SetValue(LabelContentAlignmentProperty, value); }
        }
        public static readonly DependencyProperty LabelContentAlignmentProperty =
        DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelTwoTextGrid), new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// Both text values are typed object rather than string, and each defaults to "XXX".
        /// </summary>
        public object TextBlockOneText
        {
            get { return GetValue(TextBlockOneTextProperty); }
            set { SetValue(TextBlockOneTextProperty, value); }
        }
        public static readonly DependencyProperty TextBlockOneTextProperty =
        DependencyProperty.Register("TextBlockOneText", typeof(object), typeof(LabelTwoTextGrid), new PropertyMetadata("XXX"));

        public object TextBlockTwoText
        {
            get { return GetValue(TextBlockTwoTextProperty); }
            set { SetValue(TextBlockTwoTextProperty, value); }
        }
        public static readonly DependencyProperty TextBlockTwoTextProperty =
        DependencyProperty.Register("TextBlockTwoText", typeof(object), typeof(LabelTwoTextGrid), new PropertyMetadata("XXX"));
    }
}
