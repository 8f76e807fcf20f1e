/*
 * Declares a WPF user control that holds settings for a main label, a lamp and three check boxes:
 * text, font size, column width, enabled state, checked state and visibility, each as a dependency
 * property. The checked flags are nullable bool properties that bind two-way by default, but their
 * CLR wrappers expose plain bool and turn a null into false. The wrappers only call GetValue or
 * SetValue, so bindings that write the properties directly see the same state as code using the
 * wrappers. Three private handlers re-raise clicks as public events and send this control as the
 * sender.
 */
namespace SmallUCLibrary {
    using System.Windows;
    using System.Windows.Controls;

    public partial class LabelLampThreeCheckBox : UserControl {
        public static readonly DependencyProperty LabelMainContentProperty = DependencyProperty.Register("LabelMainContent", typeof(object), typeof(LabelLampThreeCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty LabelMainFontSizeProperty = DependencyProperty.Register("LabelMainFontSize", typeof(double), typeof(LabelLampThreeCheckBox), new PropertyMetadata(12.0));
        /// <summary>
        /// Star weights are proportional: with columns of 4*, 3*, 3*, 3* and 0.85*, the label would
        /// get 4 of 13.85 parts, about 29 percent of the width.
        /// </summary>
        public static readonly DependencyProperty LabelMainWidthProperty = DependencyProperty.Register("LabelMainWidth", typeof(GridLength), typeof(LabelLampThreeCheckBox), new PropertyMetadata(new GridLength(4, GridUnitType.Star)));

        /// <summary>
        /// Only the first check box defaults to enabled; IsCBTwoEnabled and IsCBThreeEnabled
        /// default to false.
        /// </summary>
        public static readonly DependencyProperty IsCBOneEnabledProperty = DependencyProperty.Register("IsCBOneEnabled", typeof(bool), typeof(LabelLampThreeCheckBox), new PropertyMetadata(true));
        /// <summary>
        /// Registered as bool? with BindsTwoWayByDefault, so a binding writes changes back to its
        /// source without asking for Mode=TwoWay. The default true is a boxed bool, which WPF
        /// accepts for a bool? property.
        /// </summary>
        public static readonly DependencyProperty IsCBOneCheckedProperty = DependencyProperty.Register("IsCBOneChecked", typeof(bool?), typeof(LabelLampThreeCheckBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CBOneVisibilityProperty = DependencyProperty.Register("CBOneVisibility", typeof(Visibility), typeof(LabelLampThreeCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxOneContentProperty = DependencyProperty.Register("CheckBoxOneContent", typeof(object), typeof(LabelLampThreeCheckBox), new PropertyMetadata("XXX"));
        /// <summary>
        /// The default must be the double 12.0; an int literal would fail the type check at
        /// registration.
        /// </summary>
        public static readonly DependencyProperty CheckBoxOneFontSizeProperty = DependencyProperty.Register("CheckBoxOneFontSize", typeof(double), typeof(LabelLampThreeCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBOneWidthProperty = DependencyProperty.Register("CBOneWidth", typeof(GridLength), typeof(LabelLampThreeCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        public static readonly DependencyProperty IsCBTwoEnabledProperty = DependencyProperty.Register("IsCBTwoEnabled", typeof(bool), typeof(LabelLampThreeCheckBox), new PropertyMetadata(false));
        /// <summary>
        /// Same two-way nullable setup as the first flag, but the default is false, not true.
        /// </summary>
        public static readonly DependencyProperty IsCBTwoCheckedProperty = DependencyProperty.Register("IsCBTwoChecked", typeof(bool?), typeof(LabelLampThreeCheckBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CBTwoVisibilityProperty = DependencyProperty.Register("CBTwoVisibility", typeof(Visibility), typeof(LabelLampThreeCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxTwoContentProperty = DependencyProperty.Register("CheckBoxTwoContent", typeof(object), typeof(LabelLampThreeCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxTwoFontSizeProperty = DependencyProperty.Register("CheckBoxTwoFontSize", typeof(double), typeof(LabelLampThreeCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBTwoWidthProperty = DependencyProperty.Register("CBTwoWidth", typeof(GridLength), typeof(LabelLampThreeCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        public static readonly DependencyProperty IsCBThreeEnabledProperty = DependencyProperty.Register("IsCBThreeEnabled", typeof(bool), typeof(LabelLampThreeCheckBox), new PropertyMetadata(false));
        public static readonly DependencyProperty IsCBThreeCheckedProperty = DependencyProperty.Register("IsCBThreeChecked", typeof(bool?), typeof(LabelLampThreeCheckBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CBThreeVisibilityProperty = DependencyProperty.Register("CBThreeVisibility", typeof(Visibility), typeof(LabelLampThreeCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxThreeContentProperty = DependencyProperty.Register("CheckBoxThreeContent", typeof(object), typeof(LabelLampThreeCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxThreeFontSizeProperty = DependencyProperty.Register("CheckBoxThreeFontSize", typeof(double), typeof(LabelLampThreeCheckBox), new PropertyMetadata(12.0));
        public static readonly DependencyProperty CBThreeWidthProperty = DependencyProperty.Register("CBThreeWidth", typeof(GridLength), typeof(LabelLampThreeCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        /// <summary>
        /// The default is the string Yellow, stored as is; nothing here converts it to a Brush.
        /// </summary>
        public static readonly DependencyProperty LampColorProperty = DependencyProperty.Register("LampColor", typeof(object), typeof(LabelLampThreeCheckBox), new PropertyMetadata("Yellow"));
        /// <summary>
        /// This control can also hide its lamp, a setting the four-check-box control does not
        /// register.
        /// </summary>
        public static readonly DependencyProperty LampVisibilityProperty = DependencyProperty.Register("LampVisibility", typeof(Visibility), typeof(LabelLampThreeCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty LampWidthProperty = DependencyProperty.Register("LampWidth", typeof(GridLength), typeof(LabelLampThreeCheckBox), new PropertyMetadata(new GridLength(0.85, GridUnitType.Star)));
        /// <summary>
        /// Defaults come from the static metadata, so they apply before InitializeComponent loads
        /// the markup.
        /// </summary>
        public LabelLampThreeCheckBox() => this.InitializeComponent();
        public object LabelMainContent {
            get => this.GetValue(LabelMainContentProperty);
            set => this.SetValue(LabelMainContentProperty, value);
        }

        public double LabelMainFontSize {
            get => (double)this.GetValue(LabelMainFontSizeProperty);
            set => this.SetValue(LabelMainFontSizeProperty, value);
        }

        public GridLength LabelMainWidth {
            get => (GridLength)this.GetValue(LabelMainWidthProperty);
            set => this.SetValue(LabelMainWidthProperty, value);
        }

        public bool IsCBOneEnabled {
            get => (bool)this.GetValue(IsCBOneEnabledProperty);
            set => this.SetValue(IsCBOneEnabledProperty, value);
        }

        /// <summary>
        /// GetValueOrDefault maps a stored null to false. If a binding writes null (the
        /// indeterminate state), this property reads false while the dependency property still
        /// holds null.
        /// </summary>
        public bool IsCBOneChecked {
            get => ((bool?)this.GetValue(IsCBOneCheckedProperty)).GetValueOrDefault();
            // The bool is boxed before it is stored, so this setter can never store null; a null
            // can only come from a binding or a direct SetValue call.
            set => this.SetValue(IsCBOneCheckedProperty, value);
        }

        public Visibility CBOneVisibility {
            get => (Visibility)this.GetValue(CBOneVisibilityProperty);
            set => this.SetValue(CBOneVisibilityProperty, value);
        }

        public object CheckBoxOneContent {
            get => this.GetValue(CheckBoxOneContentProperty);
            set => this.SetValue(CheckBoxOneContentProperty, value);
        }

        public double CheckBoxOneFontSize {
            get => (double)this.GetValue(CheckBoxOneFontSizeProperty);
            set => this.SetValue(CheckBoxOneFontSizeProperty, value);
        }

        public GridLength CBOneWidth {
            get => (GridLength)this.GetValue(CBOneWidthProperty);
            set => this.SetValue(CBOneWidthProperty, value);
        }

        /// <summary>
        /// The getter casts to bool without a null check; this works because the property is
        /// registered as non-nullable bool.
        /// </summary>
        public bool IsCBTwoEnabled {
            get => (bool)this.GetValue(IsCBTwoEnabledProperty);
            set => this.SetValue(IsCBTwoEnabledProperty, value);
        }

        /// <summary>
        /// Same mapping as IsCBOneChecked: a stored null reads as false, and the default false
        /// reads as false.
        /// </summary>
        public bool IsCBTwoChecked {
            get => ((bool?)this.GetValue(IsCBTwoCheckedProperty)).GetValueOrDefault();
            set => this.SetValue(IsCBTwoCheckedProperty, value);
        }

        public Visibility CBTwoVisibility {
            get => (Visibility)this.GetValue(CBTwoVisibilityProperty);
            set => this.SetValue(CBTwoVisibilityProperty, value);
        }

        public object CheckBoxTwoContent {
            get => this.GetValue(CheckBoxTwoContentProperty);
            set => this.SetValue(CheckBoxTwoContentProperty, value);
        }

        public double CheckBoxTwoFontSize {
            get => (double)this.GetValue(CheckBoxTwoFontSizeProperty);
            set => this.SetValue(CheckBoxTwoFontSizeProperty, value);
        }

        public GridLength CBTwoWidth {
            get => (GridLength)this.GetValue(CBTwoWidthProperty);
            set => this.SetValue(CBTwoWidthProperty, value);
        }

        public bool IsCBThreeEnabled {
            get => (bool)this.GetValue(IsCBThreeEnabledProperty);
            set => this.SetValue(IsCBThreeEnabledProperty, value);
        }

        /// <summary>
        /// Bound updates skip this wrapper, so any logic added to it would not run when a binding
        /// changes the value.
        /// </summary>
        public bool IsCBThreeChecked {
            get => ((bool?)this.GetValue(IsCBThreeCheckedProperty)).GetValueOrDefault();
            set => this.SetValue(IsCBThreeCheckedProperty, value);
        }

        public Visibility CBThreeVisibility {
            get => (Visibility)this.GetValue(CBThreeVisibilityProperty);
            set => this.SetValue(CBThreeVisibilityProperty, value);
        }

        public object CheckBoxThreeContent {
            get => this.GetValue(CheckBoxThreeContentProperty);
            set => this.SetValue(CheckBoxThreeContentProperty, value);
        }

        public double CheckBoxThreeFontSize {
            get => (double)this.GetValue(CheckBoxThreeFontSizeProperty);
            set => this.SetValue(CheckBoxThreeFontSizeProperty, value);
        }

        public GridLength CBThreeWidth {
            get => (GridLength)this.GetValue(CBThreeWidthProperty);
            set => this.SetValue(CBThreeWidthProperty, value);
        }

        /// <summary>
        /// Null while nothing is subscribed; the null-conditional call then does nothing.
        /// </summary>
        public event System.EventHandler CheckBoxOneClick;

        /// <summary>
        /// Sends this control as the sender, not the inner sender, so a handler shared by several
        /// instances can tell which control was clicked. The original RoutedEventArgs are passed
        /// unchanged.
        /// </summary>
        private void CheckBoxOne_Click(object sender, RoutedEventArgs e) => this.CheckBoxOneClick?.Invoke(this, e);

        public event System.EventHandler CheckBoxTwoClick;

        private void CheckBoxTwo_Click(object sender, RoutedEventArgs e) => this.CheckBoxTwoClick?.Invoke(this, e);

        public event System.EventHandler CheckBoxThreeClick;

        /// <summary>
        /// Follows the same pattern for the third check box: the control is the sender and the
        /// original arguments are passed on.
        /// </summary>
        private void CheckBoxThree_Click(object sender, RoutedEventArgs e) => this.CheckBoxThreeClick?.Invoke(this, e);

        /// <summary>
        /// Typed as object, so any value is kept exactly as it was set.
        /// </summary>
        public object LampColor {
            get => this.GetValue(LampColorProperty);
            set => this.SetValue(LampColorProperty, value);
        }

        /// <summary>
        /// Collapsed removes the lamp's layout space and Hidden keeps it; the column width set by
        /// LampWidth is a separate setting.
        /// </summary>
        public Visibility LampVisibility {
            get => (Visibility)this.GetValue(LampVisibilityProperty);
            set => this.SetValue(LampVisibilityProperty, value);
        }

        /// <summary>
        /// The default of 0.85 makes the lamp column 0.85/3, about 0.28, of one check box column's
        /// width.
        /// </summary>
        public GridLength LampWidth {
            get => (GridLength)this.GetValue(LampWidthProperty);
            set => this.SetValue(LampWidthProperty, value);
        }
    }
}
