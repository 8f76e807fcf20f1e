/*
 * Declares a WPF user control that holds settings for a main label, a lamp and four check boxes:
 * text, font size, column width, checked state and visibility. Each setting is a dependency
 * property wrapped by a CLR property that only calls GetValue or SetValue, so the value lives in
 * the WPF property system and not in fields. No property has a changed callback, coercion or
 * validation, so any value of the declared type is accepted. Four private handlers re-raise
 * RoutedEventArgs through public click events that callers subscribe to.
 */
namespace SmallUCLibrary {
    using System.Windows;
    using System.Windows.Controls;

    public partial class LabelLampFourCheckBox : UserControl {
        /// <summary>
        /// Default content is the string XXX, so reading LabelMainContent before anything sets it
        /// returns that string.
        /// </summary>
        public static readonly DependencyProperty LabelMainContentProperty = DependencyProperty.Register("LabelMainContent", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("XXX"));
        /// <summary>
        /// The default is written as 12.0 because WPF requires the default's type to match the
        /// registered type; an int literal such as 12 would make registration throw when the class
        /// is first used.
        /// </summary>
        public static readonly DependencyProperty LabelMainFontSizeProperty = DependencyProperty.Register("LabelMainFontSize", typeof(double), typeof(LabelLampFourCheckBox), new PropertyMetadata(12.0));
        /// <summary>
        /// A star GridLength is a proportional weight, not pixels: in a Grid whose columns are 2*,
        /// 3* and 3*, the 2* column gets 2 of 8 parts, a quarter of the width.
        /// </summary>
        public static readonly DependencyProperty LabelMainWidthProperty = DependencyProperty.Register("LabelMainWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(2, GridUnitType.Star)));

        /// <summary>
        /// Plain PropertyMetadata does not set BindsTwoWayByDefault, so a binding on this flag is
        /// one-way unless the binding asks for Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsCBOneCheckedProperty = DependencyProperty.Register("IsCBOneChecked", typeof(bool), typeof(LabelLampFourCheckBox), new PropertyMetadata(false));
        public static readonly DependencyProperty CBOneVisibilityProperty = DependencyProperty.Register("CBOneVisibility", typeof(Visibility), typeof(LabelLampFourCheckBox), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// The field name differs from the registered name; bindings and styles refer to the
        /// property as CheckBoxOneContent, which is the name given here.
        /// </summary>
        public static readonly DependencyProperty CheckBoxOneProperty = DependencyProperty.Register("CheckBoxOneContent", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxOneFontSizeProperty = DependencyProperty.Register("CheckBoxOneFontSize", typeof(double), typeof(LabelLampFourCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBOneWidthProperty = DependencyProperty.Register("CBOneWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));
        public static readonly DependencyProperty IsCBTwoCheckedProperty = DependencyProperty.Register("IsCBTwoChecked", typeof(bool), typeof(LabelLampFourCheckBox), new PropertyMetadata(false));
        public static readonly DependencyProperty CBTwoVisibilityProperty = DependencyProperty.Register("CBTwoVisibility", typeof(Visibility), typeof(LabelLampFourCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxTwoProperty = DependencyProperty.Register("CheckBoxTwoContent", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxTwoFontSizeProperty = DependencyProperty.Register("CheckBoxTwoFontSize", typeof(double), typeof(LabelLampFourCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBTwoWidthProperty = DependencyProperty.Register("CBTwoWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));
        /// <summary>
        /// Unlike the other check box flags this one is named IsCheckedEx, so bindings and code
        /// must use that name.
        /// </summary>
        public static readonly DependencyProperty IsCheckedExProperty = DependencyProperty.Register("IsCheckedEx", typeof(bool), typeof(LabelLampFourCheckBox), new PropertyMetadata(false));
        public static readonly DependencyProperty CheckBoxThreeProperty = DependencyProperty.Register("CheckBoxThreeContent", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxThreeFontSizeProperty = DependencyProperty.Register("CheckBoxThreeFontSize", typeof(double), typeof(LabelLampFourCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBThreeWidthProperty = DependencyProperty.Register("CBThreeWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));
        public static readonly DependencyProperty IsCBFourCheckedProperty = DependencyProperty.Register("IsCBFourChecked", typeof(bool), typeof(LabelLampFourCheckBox), new PropertyMetadata(false));
        public static readonly DependencyProperty CheckBoxFourProperty = DependencyProperty.Register("CheckBoxFourContent", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxFourFontSizeProperty = DependencyProperty.Register("CheckBoxFourFontSize", typeof(double), typeof(LabelLampFourCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBFourWidthProperty = DependencyProperty.Register("CBFourWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));
        /// <summary>
        /// The default is the string Yellow, not a Brush; nothing here converts it, so whatever
        /// consumes the value must accept a string.
        /// </summary>
        public static readonly DependencyProperty LampColorProperty = DependencyProperty.Register("LampColor", typeof(object), typeof(LabelLampFourCheckBox), new PropertyMetadata("Yellow"));
        /// <summary>
        /// With 1.2 as its weight beside 3* columns, the lamp column is 1.2/3 = 0.4 times as wide
        /// as one check box column.
        /// </summary>
        public static readonly DependencyProperty LampWidthProperty = DependencyProperty.Register("LampWidth", typeof(GridLength), typeof(LabelLampFourCheckBox), new PropertyMetadata(new GridLength(1.2, GridUnitType.Star)));
        /// <summary>
        /// Property defaults come from the static metadata above, so they already apply before
        /// InitializeComponent loads the compiled markup.
        /// </summary>
        public LabelLampFourCheckBox() => this.InitializeComponent();
        /// <summary>
        /// Returned uncast as object, so any content type round-trips unchanged.
        /// </summary>
        public object LabelMainContent {
            get => this.GetValue(LabelMainContentProperty);
            set => this.SetValue(LabelMainContentProperty, value);
        }

        /// <summary>
        /// The cast cannot fail because SetValue rejects values that are not of the registered
        /// double type.
        /// </summary>
        public double LabelMainFontSize {
            get => (double)this.GetValue(LabelMainFontSizeProperty);
            set => this.SetValue(LabelMainFontSizeProperty, value);
        }

        public GridLength LabelMainWidth {
            get => (GridLength)this.GetValue(LabelMainWidthProperty);
            set => this.SetValue(LabelMainWidthProperty, value);
        }

        /// <summary>
        /// Bindings and markup call SetValue directly and skip this setter, so logic added here
        /// would not run for bound updates.
        /// </summary>
        public bool IsCBOneChecked {
            get => (bool)this.GetValue(IsCBOneCheckedProperty);
            set => this.SetValue(IsCBOneCheckedProperty, value);
        }

        /// <summary>
        /// Hidden keeps the element's layout space while Collapsed gives it up; both are accepted
        /// here.
        /// </summary>
        public Visibility CBOneVisibility {
            get => (Visibility)this.GetValue(CBOneVisibilityProperty);
            set => this.SetValue(CBOneVisibilityProperty, value);
        }

        public object CheckBoxOneContent {
            get => this.GetValue(CheckBoxOneProperty);
            set => this.SetValue(CheckBoxOneProperty, value);
        }

        public double CheckBoxOneFontSize {
            get => (double)this.GetValue(CheckBoxOneFontSizeProperty);
            set => this.SetValue(CheckBoxOneFontSizeProperty, value);
        }

        public GridLength CBOneWidth {
            get => (GridLength)this.GetValue(CBOneWidthProperty);
            set => this.SetValue(CBOneWidthProperty, value);
        }

        public bool IsCBTwoChecked {
            get => (bool)this.GetValue(IsCBTwoCheckedProperty);
            set => this.SetValue(IsCBTwoCheckedProperty, value);
        }

        public Visibility CBTwoVisibility {
            get => (Visibility)this.GetValue(CBTwoVisibilityProperty);
            set => this.SetValue(CBTwoVisibilityProperty, value);
        }

        public object CheckBoxTwoContent {
            get => this.GetValue(CheckBoxTwoProperty);
            set => this.SetValue(CheckBoxTwoProperty, value);
        }

        public double CheckBoxTwoFontSize {
            get => (double)this.GetValue(CheckBoxTwoFontSizeProperty);
            set => this.SetValue(CheckBoxTwoFontSizeProperty, value);
        }

        public GridLength CBTwoWidth {
            get => (GridLength)this.GetValue(CBTwoWidthProperty);
            set => this.SetValue(CBTwoWidthProperty, value);
        }

        /// <summary>
        /// Reads and writes the IsCheckedEx property; like the other wrappers it adds no behaviour
        /// beyond GetValue and SetValue.
        /// </summary>
        public bool IsCheckedEx {
            get => (bool)this.GetValue(IsCheckedExProperty);
            set => this.SetValue(IsCheckedExProperty, value);
        }

        public object CheckBoxThreeContent {
            get => this.GetValue(CheckBoxThreeProperty);
            set => this.SetValue(CheckBoxThreeProperty, value);
        }

        public double CheckBoxThreeFontSize {
            get => (double)this.GetValue(CheckBoxThreeFontSizeProperty);
            set => this.SetValue(CheckBoxThreeFontSizeProperty, value);
        }

        public GridLength CBThreeWidth {
            get => (GridLength)this.GetValue(CBThreeWidthProperty);
            set => this.SetValue(CBThreeWidthProperty, value);
        }

        public object CheckBoxFourContent {
            get => this.GetValue(CheckBoxFourProperty);
            set => this.SetValue(CheckBoxFourProperty, value);
        }

        public double CheckBoxFourFontSize {
            get => (double)this.GetValue(CheckBoxFourFontSizeProperty);
            set => this.SetValue(CheckBoxFourFontSizeProperty, value);
        }

        public GridLength CBFourWidth {
            get => (GridLength)this.GetValue(CBFourWidthProperty);
            set => this.SetValue(CBFourWidthProperty, value);
        }

        /// <summary>
        /// Stays null until something subscribes, so raising it with no subscribers does nothing.
        /// </summary>
        public event System.EventHandler CheckBoxOneClick;

        /// <summary>
        /// Passes on the sender it receives rather than this control, so subscribers get whatever
        /// raised the routed event. The RoutedEventArgs fit EventHandler because they derive from
        /// EventArgs.
        /// </summary>
        private void CheckBoxOne_Click(object sender, RoutedEventArgs e) => this.CheckBoxOneClick?.Invoke(sender, e);

        public event System.EventHandler CheckBoxTwoClick;

        private void CheckBoxTwo_Click(object sender, RoutedEventArgs e) => this.CheckBoxTwoClick?.Invoke(sender, e);

        public event System.EventHandler CheckBoxThreeClick;

        private void CheckBoxThree_Click(object sender, RoutedEventArgs e) => this.CheckBoxThreeClick?.Invoke(sender, e);

        public event System.EventHandler CheckBoxFourClick;

        private void CheckBoxFour_Click(object sender, RoutedEventArgs e) => this.CheckBoxFourClick?.Invoke(sender, e);
        /// <summary>
        /// Typed as object with no validation, so a string, a Brush or any other value is stored as
        /// given.
        /// </summary>
        public object LampColor {
            get => this.GetValue(LampColorProperty);
            set => this.SetValue(LampColorProperty, value);
        }

        /// <summary>
        /// The cast is safe for the same reason as the other wrappers: only GridLength values can
        /// be stored.
        /// </summary>
        public GridLength LampWidth {
            get => (GridLength)this.GetValue(LampWidthProperty);
            set => this.SetValue(LampWidthProperty, value);
        }
    }
}
