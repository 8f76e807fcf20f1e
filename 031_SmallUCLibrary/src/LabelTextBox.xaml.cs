/*
 * Defines a user control that pairs a label with a text-box value, exposing the label's content,
 * size, color, weight and alignment, plus the text and its alignment, as dependency properties.
 * Only the text property binds two-way by default, so a binding without a mode sends edits back to
 * its source. The other properties flow one way unless a binding asks otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelTextBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelTextBox : UserControl
    {
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelTextBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelTextBox), new PropertyMetadata(12.0d));
        public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelTextBox), new PropertyMetadata("Black"));
        /// <summary>
        /// FontWeight is a struct, so the FontWeights.Regular default is stored boxed and unboxed
        /// by the getter's cast.
        /// </summary>
        public static readonly DependencyProperty LabelFontWeightProperty = DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelTextBox), new PropertyMetadata(FontWeights.Regular));
        /// <summary>
        /// Registered without metadata, so the default is HorizontalAlignment's zero value, Left,
        /// not Stretch.
        /// </summary>
        public static readonly DependencyProperty LabelContentAlignmentProperty = DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelTextBox));
        /// <summary>
        /// Typed object rather than string, so a value read through the wrapper must be cast by the
        /// caller. BindsTwoWayByDefault makes a binding without a mode write changes back to its
        /// source.
        /// </summary>
        public static readonly DependencyProperty TextBoxTextProperty = DependencyProperty.Register("TextBoxText",typeof(object), typeof(LabelTextBox), new FrameworkPropertyMetadata("XXX",FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Also registered without metadata, so it likewise defaults to Left.
        /// </summary>
        public static readonly DependencyProperty TextBoxContentAlignmentProperty = DependencyProperty.Register("TextBoxContentAlignment", typeof(HorizontalAlignment), typeof(LabelTextBox));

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

        public object TextBoxText
        {
            get { return (object)GetValue(TextBoxTextProperty); }
            set { SetValue(TextBoxTextProperty, value); }
        }

        public HorizontalAlignment TextBoxContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(TextBoxContentAlignmentProperty); }
            set { SetValue(TextBoxContentAlignmentProperty, value); }
        }

        public LabelTextBox()
        {
            // InitializeComponent builds the XAML-declared elements and must run before any of
            // them is used.
            InitializeComponent();
        }

        private void textChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
