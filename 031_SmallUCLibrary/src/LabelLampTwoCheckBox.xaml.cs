/*
 * Defines a WPF user control made of a main label, a lamp and two check boxes, with every setting
 * held in a dependency property so a host can set or bind it from XAML. Each property has a static
 * registered field that carries its name, type, owner and default, and a CLR wrapper that only
 * forwards to GetValue and SetValue. Both checked states bind two-way by default, so a host
 * binding gets the user's changes back without naming a mode. Two private click handlers pass
 * clicks on to two public events, with this control as the sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelLampTwoCheckBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelLampTwoCheckBox : UserControl
    {
        /// <summary>
        /// Raised by CheckBoxOne_Click with this control as sender and the original RoutedEventArgs
        /// passed as e. The declared type is EventHandler, so a subscriber that needs routed data
        /// must cast e.
        /// </summary>
        public event EventHandler CheckBoxOneClick;
        /// <summary>
        /// Same contract as CheckBoxOneClick, raised by CheckBoxTwo_Click.
        /// </summary>
        public event EventHandler CheckBoxTwoClick;

        /// <summary>
        /// The default 350 must stay an int literal, because Register throws when the default's
        /// type differs from the registered type, and that would fail this class's static
        /// initialization.
        /// </summary>
        public static readonly DependencyProperty GridMinWidthProperty =
        DependencyProperty.Register("GridMinWidth", typeof(int), typeof(LabelLampTwoCheckBox), new PropertyMetadata(350));

        /// <summary>
        /// The wrapper only forwards. XAML and bindings set the dependency property directly, so
        /// logic added to this setter would be skipped for them.
        /// </summary>
        public int GridMinWidth
        {
            get { return (int)GetValue(GridMinWidthProperty); }
            set { SetValue(GridMinWidthProperty, value); }
        }

        #region 1.Label 속성
        /// <summary>
        /// Typed object, so any value is accepted, not only strings. Until set, it reads back as
        /// the string "XXX".
        /// </summary>
        public static readonly DependencyProperty LabelMainContentProperty = DependencyProperty.Register("LabelMainContent", typeof(object), typeof(LabelLampTwoCheckBox), new PropertyMetadata("XXX"));
        /// <summary>
        /// The d suffix keeps the default a double to match typeof(double). A bare 12 would be an
        /// int and make Register throw.
        /// </summary>
        public static readonly DependencyProperty LabelMainFontSizeProperty = DependencyProperty.Register("LabelMainFontSize", typeof(double), typeof(LabelLampTwoCheckBox), new PropertyMetadata(12.0d));
        /// <summary>
        /// A star GridLength is a proportional weight, not pixels. Star columns share the leftover
        /// space by weight, so columns weighted 4 and 3 get 4/7 and 3/7 of it.
        /// </summary>
        public static readonly DependencyProperty LabelMainWidthProperty = DependencyProperty.Register("LabelMainWidth", typeof(GridLength), typeof(LabelLampTwoCheckBox), new PropertyMetadata(new GridLength(4, GridUnitType.Star)));

        public object LabelMainContent
        {
            get { return (object)GetValue(LabelMainContentProperty); }
            set { SetValue(LabelMainContentProperty, value); }
        }

        public double LabelMainFontSize
        {
            get { return (double)GetValue(LabelMainFontSizeProperty);}
            set { SetValue(LabelMainFontSizeProperty, value); }
        }

        public GridLength LabelMainWidth
        {
            get { return (GridLength)GetValue(LabelMainWidthProperty); }
            set { SetValue(LabelMainWidthProperty, value); }
        }
        #endregion

        #region 2.CheckBox One 속성
        /// <summary>
        /// The first check box defaults to enabled and checked. The second defaults to disabled and
        /// unchecked.
        /// </summary>
        public static readonly DependencyProperty IsCBOneEnabledProperty = DependencyProperty.Register("IsCBOneEnabled", typeof(bool), typeof(LabelLampTwoCheckBox), new PropertyMetadata(true));
        /// <summary>
        /// Registered as bool?, so null can be stored, and the boxed true is a valid default for
        /// it. BindsTwoWayByDefault makes a binding on this property write back to its source
        /// unless the binding names another mode.
        /// </summary>
        public static readonly DependencyProperty IsCBOneCheckedProperty = DependencyProperty.Register("IsCBOneChecked", typeof(bool?), typeof(LabelLampTwoCheckBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CBOneVisibilityProperty = DependencyProperty.Register("CBOneVisibility", typeof(Visibility), typeof(LabelLampTwoCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxOneContentProperty = DependencyProperty.Register("CheckBoxOneContent", typeof(object), typeof(LabelLampTwoCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxOneFontSizeProperty = DependencyProperty.Register("CheckBoxOneFontSize", typeof(double), typeof(LabelLampTwoCheckBox), new PropertyMetadata(12.0d));
        public static readonly DependencyProperty CBOneWidthProperty = DependencyProperty.Register("CBOneWidth", typeof(GridLength), typeof(LabelLampTwoCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        public bool IsCBOneEnabled
        {
            get { return (bool)GetValue(IsCBOneEnabledProperty); }
            set { SetValue(IsCBOneEnabledProperty, value); }
        }

        public bool IsCBOneChecked
        {
            // The getter folds null to false, so code reading through the wrapper cannot tell null
            // from unchecked. The setter takes a plain bool and never stores null, though a
            // binding can.
            get { return (bool?)GetValue(IsCBOneCheckedProperty) ?? false; }
            set { SetValue(IsCBOneCheckedProperty, value); }
        }

        public Visibility CBOneVisibility
        {
            get { return (Visibility)GetValue(CBOneVisibilityProperty); }
            set { SetValue(CBOneVisibilityProperty, value); }
        }

        public object CheckBoxOneContent
        {
            get { return (object)GetValue(CheckBoxOneContentProperty); }
            set { SetValue(CheckBoxOneContentProperty, value); }
        }

        public double CheckBoxOneFontSize
        {
            get { return (double)GetValue(CheckBoxOneFontSizeProperty); }
            set { SetValue(CheckBoxOneFontSizeProperty, value); }
        }

        public GridLength CBOneWidth
        {
            get { return (GridLength)GetValue(CBOneWidthProperty); }
            set { SetValue(CBOneWidthProperty, value); }
        }
        #endregion

        #region 3.CheckBox Two 속성
        public static readonly DependencyProperty IsCBTwoEnabledProperty = DependencyProperty.Register("IsCBTwoEnabled", typeof(bool), typeof(LabelLampTwoCheckBox), new PropertyMetadata(false));
        /// <summary>
        /// Defaults to false, where the first check box defaults to true. It has the same nullable,
        /// two-way contract as IsCBOneChecked.
        /// </summary>
        public static readonly DependencyProperty IsCBTwoCheckedProperty = DependencyProperty.Register("IsCBTwoChecked", typeof(bool?), typeof(LabelLampTwoCheckBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CBTwoVisibilityProperty = DependencyProperty.Register("CBTwoVisibility", typeof(Visibility), typeof(LabelLampTwoCheckBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CheckBoxTwoContentProperty = DependencyProperty.Register("CheckBoxTwoContent", typeof(object), typeof(LabelLampTwoCheckBox), new PropertyMetadata("XXX"));
        public static readonly DependencyProperty CheckBoxTwoFontSizeProperty = DependencyProperty.Register("CheckBoxTwoFontSize", typeof(double), typeof(LabelLampTwoCheckBox), new PropertyMetadata(12.0d));
        public static readonly DependencyProperty CBTwoWidthProperty = DependencyProperty.Register("CBTwoWidth", typeof(GridLength), typeof(LabelLampTwoCheckBox), new PropertyMetadata(new GridLength(3, GridUnitType.Star)));

        public bool IsCBTwoEnabled
        {
            get { return (bool)GetValue(IsCBTwoEnabledProperty); }
            set { SetValue(IsCBTwoEnabledProperty, value); }
        }

        public bool IsCBTwoChecked
        {
            get { return (bool?)GetValue(IsCBTwoCheckedProperty) ?? false; }
            set { SetValue(IsCBTwoCheckedProperty, value); }
        }

        public Visibility CBTwoVisibility
        {
            get { return (Visibility)GetValue(CBTwoVisibilityProperty); }
            set { SetValue(CBTwoVisibilityProperty, value); }
        }

        public object CheckBoxTwoContent
        {
            get { return (object)GetValue(CheckBoxTwoContentProperty); }
            set { SetValue(CheckBoxTwoContentProperty, value); }
        }

        public double CheckBoxTwoFontSize
        {
            get { return (double)GetValue(CheckBoxTwoFontSizeProperty); }
            set { SetValue(CheckBoxTwoFontSizeProperty, value); }
        }

        public GridLength CBTwoWidth
        {
            get { return (GridLength)GetValue(CBTwoWidthProperty); }
            set { SetValue(CBTwoWidthProperty, value); }
        }
        #endregion

        #region 4.Lamp 속성
        /// <summary>
        /// The default is the string "Yellow", not a Brush. Reading LampColor before it is set
        /// returns that string, so casting it to Brush would fail.
        /// </summary>
        public static readonly DependencyProperty LampColorProperty = DependencyProperty.Register("LampColor", typeof(object), typeof(LabelLampTwoCheckBox), new PropertyMetadata("Yellow"));
        public static readonly DependencyProperty LampVisibilityProperty = DependencyProperty.Register("LampVisibility", typeof(Visibility), typeof(LabelLampTwoCheckBox), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// A fractional star weight: next to a 4* column, the lamp would get 0.85/4.85, about
        /// 17.5%, of the space the two share.
        /// </summary>
        public static readonly DependencyProperty LampWidthProperty = DependencyProperty.Register("LampWidth", typeof(GridLength), typeof(LabelLampTwoCheckBox), new PropertyMetadata(new GridLength(0.85, GridUnitType.Star)));

        public object LampColor
        {
            get { return (object)GetValue(LampColorProperty); }
            set { SetValue(LampColorProperty, value); }
        }

        public Visibility LampVisibility
        {
            get { return (Visibility)GetValue(LampVisibilityProperty); }
            set { SetValue(LampVisibilityProperty, value); }
        }

        public GridLength LampWidth
        {
            get { return (GridLength)GetValue(LampWidthProperty); }
            set { SetValue(LampWidthProperty, value); }
        }
        #endregion

        public LabelLampTwoCheckBox()
        {
            // InitializeComponent builds the elements declared in XAML and connects their
            // handlers. Nothing that touches them may run before it.
            InitializeComponent();
        }

        /// <summary>
        /// Passes a click on to CheckBoxOneClick with this control as sender, so subscribers see
        /// the user control while e still carries the inner source. With no subscriber, the null
        /// check skips the call.
        /// </summary>
        private void CheckBoxOne_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBoxOneClick != null)
            {
                CheckBoxOneClick(this, e);
            }
        }

        /// <summary>
        /// The same forwarding for the second check box, into CheckBoxTwoClick.
        /// </summary>
        private void CheckBoxTwo_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBoxTwoClick != null)
            {
                CheckBoxTwoClick(this, e);
            }
        }
    }
}
