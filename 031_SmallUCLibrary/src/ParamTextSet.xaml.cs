using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SmallUCLibrary
{
    /// <summary>
    /// A caption, a text box and a Set button. The button hands the text box on as e.Source, so a
    /// ButtonClick handler reads the text to send from (e.Source as TextBox).Text.
    /// </summary>
    public partial class ParamTextSet : UserControl
    {
        public ParamTextSet()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register("LabelFirstContent", typeof(object), typeof(ParamTextSet), new PropertyMetadata("XXX"));

        public object LabelFirstContent
        {
            get { return this.GetValue(LabelFirstContentProperty); }
            set { this.SetValue(LabelFirstContentProperty, value); }
        }

        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register("LabelFirstFontSize", typeof(double), typeof(ParamTextSet), new PropertyMetadata((double)12));

        public double LabelFirstFontSize
        {
            get { return (double)this.GetValue(LabelFirstFontSizeProperty); }
            set { this.SetValue(LabelFirstFontSizeProperty, value); }
        }

        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register("LabelFirstForeground", typeof(object), typeof(ParamTextSet), new PropertyMetadata("Black"));

        public object LabelFirstForeground
        {
            get { return this.GetValue(LabelFirstForegroundProperty); }
            set { this.SetValue(LabelFirstForegroundProperty, value); }
        }

        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register("LabelFirstWidth", typeof(GridLength), typeof(ParamTextSet), new PropertyMetadata(new GridLength(17, GridUnitType.Star)));

        public GridLength LabelFirstWidth
        {
            get { return (GridLength)this.GetValue(LabelFirstWidthProperty); }
            set { this.SetValue(LabelFirstWidthProperty, value); }
        }

        public static readonly DependencyProperty TextBoxTextProperty =
            DependencyProperty.Register("TextBoxText", typeof(object), typeof(ParamTextSet), new FrameworkPropertyMetadata("XXX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object TextBoxText
        {
            get { return this.GetValue(TextBoxTextProperty); }
            set { this.SetValue(TextBoxTextProperty, value); }
        }

        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.Register("TextBoxWidth", typeof(GridLength), typeof(ParamTextSet), new PropertyMetadata(new GridLength(12, GridUnitType.Star)));

        public GridLength TextBoxWidth
        {
            get { return (GridLength)this.GetValue(TextBoxWidthProperty); }
            set { this.SetValue(TextBoxWidthProperty, value); }
        }

        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(object), typeof(ParamTextSet), new PropertyMetadata("Set"));

        public object ButtonContent
        {
            get { return this.GetValue(ButtonContentProperty); }
            set { this.SetValue(ButtonContentProperty, value); }
        }

        public static readonly DependencyProperty ButtonWidthProperty =
            DependencyProperty.Register("ButtonWidth", typeof(GridLength), typeof(ParamTextSet), new PropertyMetadata(new GridLength(6, GridUnitType.Star)));

        public GridLength ButtonWidth
        {
            get { return (GridLength)this.GetValue(ButtonWidthProperty); }
            set { this.SetValue(ButtonWidthProperty, value); }
        }

        public event EventHandler<RoutedEventArgs> ButtonClick;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(this, new RoutedEventArgs(ButtonBase.ClickEvent, this.TextBox1));
        }

        public event EventHandler<KeyEventArgs> TextBoxKeyDownEvent;

        /// <summary>
        /// Return moves the focus to the caption, which commits the typed text, as in the sibling
        /// widgets.
        /// </summary>
        private void TextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (TextBoxKeyDownEvent != null)
                TextBoxKeyDownEvent(this, e);
            if (e.Key == Key.Return)
                this.LabelFirst.Focus();
        }

        public event EventHandler<RoutedEventArgs> TextBoxLostFocusEvent;

        private void TextBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (TextBoxLostFocusEvent != null)
                TextBoxLostFocusEvent(this, e);
        }
    }
}
