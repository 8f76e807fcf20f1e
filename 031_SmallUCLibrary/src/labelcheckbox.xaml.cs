/*
 * Backs a user control that pairs a label with a check box. Dependency properties carry the label
 * text, size and colour and the checked state, and a private handler relays a click to subscribers
 * of the public CheckBoxClick event. The relay runs only when CheckBox_Click is attached to a
 * Click event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelCheckBox.xaml 的交互逻辑
    /// </summary>
    public partial class LabelCheckBox : UserControl
    {
        public event EventHandler CheckBoxClick;

        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelCheckBox),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelCheckBox),
                                        new PropertyMetadata(12.0));

        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelCheckBox),
                                        new PropertyMetadata("Black"));

        /// <summary>
        /// Defaults to false; as a plain bool it has no indeterminate state, unlike
        /// CheckBox.IsChecked, which is bool?.
        /// </summary>
        public static readonly DependencyProperty IsCBCheckedProperty =
            DependencyProperty.Register("IsCBChecked", typeof(bool), typeof(LabelCheckBox),
                                        new PropertyMetadata(false));

        public LabelCheckBox()
        {
            InitializeComponent();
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

        public bool IsCBChecked
        {
            get { return (bool)GetValue(IsCBCheckedProperty); }
            set { SetValue(IsCBCheckedProperty, value); }
        }


        /// <summary>
        /// Passes on the incoming sender and RoutedEventArgs unchanged, so subscribers get whatever
        /// sender the click source supplied rather than this LabelCheckBox, and can cast e back to
        /// RoutedEventArgs.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers the event field is null, so this check skips the call instead of
            // throwing a NullReferenceException.
            if (CheckBoxClick != null)
                CheckBoxClick(sender, e);
        }
    }
}
