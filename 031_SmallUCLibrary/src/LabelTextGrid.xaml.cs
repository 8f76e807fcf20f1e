/*
 * Defines a user control that shows a label beside a text value. The label's content, size, color,
 * weight and alignment, and the text's content, background and weight, are all held as dependency
 * properties. Every wrapper only forwards to GetValue and SetValue, so values set in XAML or
 * through bindings never pass through the setters. None of these properties binds two-way by
 * default, unlike TextBoxText in LabelTextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelTextGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelTextGrid : UserControl
    {
        #region Dependency Properties
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelTextGrid), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelTextGrid), new PropertyMetadata(12.0d));
        public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelTextGrid), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelFontWeightProperty = DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelTextGrid), new PropertyMetadata(FontWeights.Regular));
        /// <summary>
        /// Registered without metadata, so the default is HorizontalAlignment.Left, the enum's zero
        /// value.
        /// </summary>
        public static readonly DependencyProperty LabelContentAlignmentProperty = DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelTextGrid));
        /// <summary>
        /// Uses plain PropertyMetadata, so a binding on TextBlockText is one-way unless it names
        /// another mode. Typed object, so values that are not strings are accepted too.
        /// </summary>
        public static readonly DependencyProperty TextBlockTextProperty = DependencyProperty.Register("TextBlockText", typeof(object), typeof(LabelTextGrid), new PropertyMetadata("XXX"));
        /// <summary>
        /// The default is the string "White", not a Brush. An unset value read through the wrapper
        /// returns that string.
        /// </summary>
        public static readonly DependencyProperty TextBlockBackgroundProperty = DependencyProperty.Register("TextBlockBackground", typeof(object), typeof(LabelTextGrid), new PropertyMetadata("White"));
        /// <summary>
        /// Kept separate from LabelFontWeight so the text and label weights can differ. Both start
        /// as Regular.
        /// </summary>
        public static readonly DependencyProperty TextBlockFontWeightProperty = DependencyProperty.Register("TextBlockFontWeight", typeof(FontWeight), typeof(LabelTextGrid), new PropertyMetadata(FontWeights.Regular));

        public object LabelContent
        {
            get { return (object)GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public object LabelForeground
        {
            get { return (object)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }

        public FontWeight LabelFontWeight
        {
            get { return (FontWeight)GetValue(LabelFontWeightProperty); }
            set { SetValue(LabelFontWeightProperty, value); }
        }

        public HorizontalAlignment LabelContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(LabelContentAlignmentProperty); }
            set { SetValue(LabelContentAlignmentProperty, value); }
        }

        public object TextBlockText
        {
            get { return (object)GetValue(TextBlockTextProperty); }
            set { SetValue(TextBlockTextProperty, value); }
        }

        public object TextBlockBackground
        {
            get { return (object)GetValue(TextBlockBackgroundProperty); }
            set { SetValue(TextBlockBackgroundProperty, value); }
        }

        public FontWeight TextBlockFontWeight
        {
            get { return (FontWeight)GetValue(TextBlockFontWeightProperty); }
            set { SetValue(TextBlockFontWeightProperty, value); }
        }

        #endregion

        public LabelTextGrid()
        {
            // InitializeComponent creates the elements declared in XAML, so it must run before
            // anything reaches them.
            InitializeComponent();
        }
    }
}
