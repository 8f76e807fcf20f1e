/*
 * Declares dependency properties for a suggestion list and separator, a label's content, size,
 * colour, weight and alignment, and a text box's text and alignment, each with a default.
 * TextBoxText alone is registered to bind two-way by default, so a binding written without a Mode
 * pushes edits back to its source. The rest use plain PropertyMetadata and bind one-way unless a
 * Mode is given.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// Logique d'interaction pour ButtonAutoTextBox.xaml
    /// </summary>
    public partial class ButtonAutoTextBox : UserControl
    {
        public ButtonAutoTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed as string, so SetValue throws if a value of any other type is assigned.
        /// </summary>
        public static readonly DependencyProperty SuggestionSeparatorProperty =
            DependencyProperty.Register("SuggestionSeparator", typeof(string), typeof(ButtonAutoTextBox), new PropertyMetadata(""));

        /// <summary>
        /// Defaults to null, so code that reads SuggestionSource must handle having no list; the
        /// non-generic IList accepts any list or array whatever its element type.
        /// </summary>
        public static readonly DependencyProperty SuggestionSourceProperty =
            DependencyProperty.Register("SuggestionSource", typeof(IList), typeof(ButtonAutoTextBox), new PropertyMetadata(null));

        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(ButtonAutoTextBox), new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(ButtonAutoTextBox), new PropertyMetadata((double)12));

        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(object), typeof(ButtonAutoTextBox), new PropertyMetadata("Black"));

        /// <summary>
        /// FontWeight is a struct, so the default must be a FontWeight value such as
        /// FontWeights.Regular, not a number or a string.
        /// </summary>
        public static readonly DependencyProperty LabelFontWeightProperty =
            DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(ButtonAutoTextBox), new PropertyMetadata(FontWeights.Regular));

        /// <summary>
        /// The metadata carries only a null callback and no default, so WPF falls back to
        /// default(HorizontalAlignment), which is Left; TextBoxContentAlignment works the same way.
        /// </summary>
        public static readonly DependencyProperty LabelContentAlignmentProperty =
            DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(ButtonAutoTextBox), new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// With BindsTwoWayByDefault, a binding on TextBoxText that has no Mode writes changes back
        /// to its source; the value is typed as object and starts as "XXX".
        /// </summary>
        public static readonly DependencyProperty TextBoxTextProperty =
            DependencyProperty.Register("TextBoxText", typeof(object), typeof(ButtonAutoTextBox), new FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty TextBoxContentAlignmentProperty =
            DependencyProperty.Register("TextBoxContentAlignment", typeof(HorizontalAlignment), typeof(ButtonAutoTextBox), new PropertyMetadata((PropertyChangedCallback)null));
     

       public string SuggestionSeparator
        {
            get { return (string)GetValue(SuggestionSeparatorProperty); }
            set { SetValue(SuggestionSeparatorProperty, value); }
        }
       
        /// <summary>
        /// The cast succeeds on null, so the getter returns null until a list is assigned.
        /// </summary>
        public IList SuggestionSource
        {
            get { return (IList)GetValue(SuggestionSourceProperty); }
            set { SetValue(SuggestionSourceProperty, value); }
        }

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
            // The value comes back as whatever object was assigned or bound; it is not converted
            // to a string.
            get { return (object)GetValue(TextBoxTextProperty); }
            set { SetValue(TextBoxTextProperty, value); }
        }

        public HorizontalAlignment TextBoxContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(TextBoxContentAlignmentProperty); }
            set { SetValue(TextBoxContentAlignmentProperty, value); }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
