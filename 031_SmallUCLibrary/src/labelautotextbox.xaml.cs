/*
 * Declares the settable state of a user control that combines a label with a text box that has a
 * suggestion list. Every value is a dependency property registered with LabelAutoTextBox as owner,
 * so names shared with other controls in the library do not clash. Each CLR wrapper only calls
 * GetValue or SetValue. No property registers a change callback, so a new value takes effect only
 * through whatever reads or binds it; the constructor only loads the component markup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelAutoTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class LabelAutoTextBox : UserControl
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the getter's string cast never fails on
        /// the default.
        /// </summary>
        public static readonly DependencyProperty SuggestionSeparatorProperty =
            DependencyProperty.Register("SuggestionSeparator", typeof(string), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(""));

        /// <summary>
        /// Typed IList rather than IEnumerable, so SetValue rejects a value that is only
        /// enumerable, such as a LINQ query result, with an ArgumentException; the default is null.
        /// </summary>
        public static readonly DependencyProperty SuggestionSourceProperty =
            DependencyProperty.Register("SuggestionSource", typeof(IList), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelAutoTextBox),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(12.0));

        /// <summary>
        /// Typed object with a string default, so any value is accepted here; turning it into
        /// something drawable is left to whatever consumes the property.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelAutoTextBox),
                                        new PropertyMetadata("Black"));

        /// <summary>
        /// FontWeight is a struct, so the getter's cast unboxes a value and never yields null.
        /// </summary>
        public static readonly DependencyProperty LabelFontWeightProperty =
            DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(FontWeights.Regular));

        public static readonly DependencyProperty LabelContentAlignmentProperty =
            DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// Registered with BindsTwoWayByDefault, so a binding on TextBoxText that names no Mode
        /// also writes edits back to its source; the other properties here bind one way unless a
        /// Mode is given.
        /// </summary>
        public static readonly DependencyProperty TextBoxTextProperty =
            DependencyProperty.Register("TextBoxText", typeof(object), typeof(LabelAutoTextBox),
                                        new FrameworkPropertyMetadata("XXX",
                                                                      FrameworkPropertyMetadataOptions.
                                                                          BindsTwoWayByDefault));

        public static readonly DependencyProperty TextBoxContentAlignmentProperty =
            DependencyProperty.Register("TextBoxContentAlignment", typeof(HorizontalAlignment), typeof(LabelAutoTextBox),
                                        new PropertyMetadata(HorizontalAlignment.Left));

        public LabelAutoTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// XAML and bindings call SetValue on the dependency property directly and skip these
        /// wrappers, so logic added to a setter would not run for them.
        /// </summary>
        public string SuggestionSeparator
        {
            get { return (string)GetValue(SuggestionSeparatorProperty); }
            set { SetValue(SuggestionSeparatorProperty, value); }
        }

        public IList SuggestionSource
        {
            get { return (IList)GetValue(SuggestionSourceProperty); }
            set { SetValue(SuggestionSourceProperty, value); }
        }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public object LabelForeground
        {
            get { return GetValue(LabelForegroundProperty); }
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

        /// <summary>
        /// Typed object, so the text can be any value; the "XXX" default is returned until
        /// something sets or binds it.
        /// </summary>
        public object TextBoxText
        {
            get { return GetValue(TextBoxTextProperty); }
            set { SetValue(TextBoxTextProperty, value); }
        }

        public HorizontalAlignment TextBoxContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(TextBoxContentAlignmentProperty); }
            set { SetValue(TextBoxContentAlignmentProperty, value); }
        }
    }
}
