/*
 * Defines a user control with one label and three text values, each stored in a dependency
 * property with a registered default and a forwarding CLR wrapper. The five label properties
 * repeat the names and defaults used in LabelTextGrid, registered again under this owner type. The
 * three text values are independent of each other, each defaults to "XXX", and each binds one-way
 * unless a binding asks otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelThreeTextGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelThreeTextGrid : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Reusing this name from other controls is allowed because registration is keyed by name
        /// and owner type. Registering the same name twice on this type would throw.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelThreeTextGrid), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelThreeTextGrid), new PropertyMetadata(12.0d));
        public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelThreeTextGrid), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LabelFontWeightProperty = DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelThreeTextGrid), new PropertyMetadata(FontWeights.Regular));
        /// <summary>
        /// Registered without metadata, so it reads as HorizontalAlignment.Left until set.
        /// </summary>
        public static readonly DependencyProperty LabelContentAlignmentProperty = DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelThreeTextGrid));
        /// <summary>
        /// The three text properties are typed object and accept any value, not only strings.
        /// Setting one leaves the other two unchanged.
        /// </summary>
        public static readonly DependencyProperty TextBlockOneTextProperty = DependencyProperty.Register("TextBlockOneText", typeof(object), typeof(LabelThreeTextGrid), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty TextBlockTwoTextProperty = DependencyProperty.Register("TextBlockTwoText", typeof(object), typeof(LabelThreeTextGrid), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty TextBlockThreeTextProperty = DependencyProperty.Register("TextBlockThreeText",typeof(object), typeof(LabelThreeTextGrid), new PropertyMetadata("XXX"));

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

        public object TextBlockOneText
        {
            get { return (object)GetValue(TextBlockOneTextProperty); }
            set { SetValue(TextBlockOneTextProperty, value); }
        }

        public object TextBlockTwoText
        {
            get { return (object)GetValue(TextBlockTwoTextProperty); }
            set { SetValue(TextBlockTwoTextProperty, value); }
        }

        public object TextBlockThreeText
        {
            get { return (object)GetValue(TextBlockThreeTextProperty); }
            set { SetValue(TextBlockThreeTextProperty, value); }
        }
        #endregion

        public LabelThreeTextGrid()
        {
            // InitializeComponent builds the XAML-declared elements and must run before bindings
            // or code use them.
            InitializeComponent();
        }
    }
}
