/*
 * Provides a WPF user control that exposes eleven numbered pairs of left and right label values,
 * each held as a dependency property so that it can be set in XAML, styled or bound from outside.
 * Every pair has the same shape: a CLR wrapper that reads and writes through GetValue and
 * SetValue, and a static field that registers the property with a placeholder default. The
 * constructor builds the visual tree from the companion XAML. It then sets the data context of the
 * inner panel to the control itself, so that bindings inside that panel read these properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS
{
    public partial class UC_DigitalFilter : UserControl
    {
        /// <summary>
        /// The wrapper only forwards to the dependency property. The WPF binding engine and the
        /// XAML loader call SetValue directly, so any extra logic added to this getter or setter is
        /// skipped when the value comes from markup or a binding.
        /// </summary>
        public string FirstLabelLContent
        {
            // The cast cannot fail for a non-null value. The property is registered with type
            // string, and WPF rejects values of other types in SetValue.
            get { return (string)GetValue(FirstLabelLContentProperty); }
            set { SetValue(FirstLabelLContentProperty, value); }
        }

        /// <summary>
        /// This is the only property registered as string, with default "DDD". Every other property
        /// in the control is typed object with default "XXX". The registered name must match the
        /// wrapper name: XAML finds the attribute by the CLR name, and bindings find the property
        /// by the registered name.
        /// </summary>
        public static readonly DependencyProperty FirstLabelLContentProperty =
            DependencyProperty.Register("FirstLabelLContent", typeof(string), typeof(UC_DigitalFilter), new PropertyMetadata("DDD"));

        /// <summary>
        /// Because the type is object, callers may supply a string, a number or another element
        /// here. How that value appears depends on the XAML that consumes it.
        /// </summary>
        public object FirstLabelRContent
        {
            get { return (object)GetValue(FirstLabelRContentProperty); }
            set { SetValue(FirstLabelRContentProperty, value); }
        }

        /// <summary>
        /// The default given in PropertyMetadata is one instance shared by every UC_DigitalFilter.
        /// That is harmless here because strings are immutable.
        /// </summary>
        public static readonly DependencyProperty FirstLabelRContentProperty =
            DependencyProperty.Register("FirstLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        /// <summary>
        /// The second through eleventh pairs repeat the first pair's pattern, and only the name
        /// prefix differs. Adding a pair therefore means adding both a wrapper and a static
        /// registration whose name string matches it.
        /// </summary>
        public object SecondLabelLContent
        {
            get { return (object)GetValue(SecondLabelLContentProperty); }
            set { SetValue(SecondLabelLContentProperty, value); }
        }

        /// <summary>
        /// Register runs once per name for this owner type during static initialization.
        /// Registering the same name twice for UC_DigitalFilter makes the type initializer throw
        /// the first time the control is used.
        /// </summary>
        public static readonly DependencyProperty SecondLabelLContentProperty =
            DependencyProperty.Register("SecondLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object SecondLabelRContent
        {
            get { return (object)GetValue(SecondLabelRContentProperty); }
            set { SetValue(SecondLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty SecondLabelRContentProperty =
            DependencyProperty.Register("SecondLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object ThirdLabelLContent
        {
            get { return (object)GetValue(ThirdLabelLContentProperty); }
            set { SetValue(ThirdLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty ThirdLabelLContentProperty =
            DependencyProperty.Register("ThirdLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object ThirdLabelRContent
        {
            get { return (object)GetValue(ThirdLabelRContentProperty); }
            set { SetValue(ThirdLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty ThirdLabelRContentProperty =
            DependencyProperty.Register("ThirdLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        /// <summary>
        /// A value set locally on one instance overrides the "XXX" default only for that instance.
        /// Calling ClearValue on the property returns it to "XXX".
        /// </summary>
        public object FourthLabelLContent
        {
            get { return (object)GetValue(FourthLabelLContentProperty); }
            set { SetValue(FourthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty FourthLabelLContentProperty =
            DependencyProperty.Register("FourthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object FourthLabelRContent
        {
            get { return (object)GetValue(FourthLabelRContentProperty); }
            set { SetValue(FourthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty FourthLabelRContentProperty =
            DependencyProperty.Register("FourthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object FifthLabelLContent
        {
            get { return (object)GetValue(FifthLabelLContentProperty); }
            set { SetValue(FifthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty FifthLabelLContentProperty =
            DependencyProperty.Register("FifthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object FifthLabelRContent
        {
            get { return (object)GetValue(FifthLabelRContentProperty); }
            set { SetValue(FifthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty FifthLabelRContentProperty =
            DependencyProperty.Register("FifthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object SixthLabelLContent
        {
            get { return (object)GetValue(SixthLabelLContentProperty); }
            set { SetValue(SixthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty SixthLabelLContentProperty =
            DependencyProperty.Register("SixthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));
        public object SixthLabelRContent
        {
            get { return (object)GetValue(SixthLabelRContentProperty); }
            set { SetValue(SixthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty SixthLabelRContentProperty =
            DependencyProperty.Register("SixthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object SeventhLabelLContent
        {
            get { return (object)GetValue(SeventhLabelLContentProperty); }
            set { SetValue(SeventhLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty SeventhLabelLContentProperty =
            DependencyProperty.Register("SeventhLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object SeventhLabelRContent
        {
            get { return (object)GetValue(SeventhLabelRContentProperty); }
            set { SetValue(SeventhLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty SeventhLabelRContentProperty =
            DependencyProperty.Register("SeventhLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        /// <summary>
        /// Until a local value, a style setter or a binding supplies something else, an unassigned
        /// label shows the placeholder default. A host that fills only some pairs will therefore
        /// show "XXX" for the rest.
        /// </summary>
        public object EighthLabelLContent
        {
            get { return (object)GetValue(EighthLabelLContentProperty); }
            set { SetValue(EighthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty EighthLabelLContentProperty =
            DependencyProperty.Register("EighthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object EighthLabelRContent
        {
            get { return (object)GetValue(EighthLabelRContentProperty); }
            set { SetValue(EighthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty EighthLabelRContentProperty =
            DependencyProperty.Register("EighthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object NinthLabelLContent
        {
            get { return (object)GetValue(NinthLabelLContentProperty); }
            set { SetValue(NinthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty NinthLabelLContentProperty =
            DependencyProperty.Register("NinthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object NinthLabelRContent
        {
            get { return (object)GetValue(NinthLabelRContentProperty); }
            set { SetValue(NinthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty NinthLabelRContentProperty =
            DependencyProperty.Register("NinthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object TenthLabelLContent
        {
            get { return (object)GetValue(TenthLabelLContentProperty); }
            set { SetValue(TenthLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty TenthLabelLContentProperty =
            DependencyProperty.Register("TenthLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object TenthLabelRContent
        {
            get { return (object)GetValue(TenthLabelRContentProperty); }
            set { SetValue(TenthLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty TenthLabelRContentProperty =
            DependencyProperty.Register("TenthLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));


        public object EleventhLabelLContent
        {
            get { return (object)GetValue(EleventhLabelLContentProperty); }
            set { SetValue(EleventhLabelLContentProperty, value); }
        }

        public static readonly DependencyProperty EleventhLabelLContentProperty =
            DependencyProperty.Register("EleventhLabelLContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        public object EleventhLabelRContent
        {
            get { return (object)GetValue(EleventhLabelRContentProperty); }
            set { SetValue(EleventhLabelRContentProperty, value); }
        }

        public static readonly DependencyProperty EleventhLabelRContentProperty =
            DependencyProperty.Register("EleventhLabelRContent", typeof(object), typeof(UC_DigitalFilter), new PropertyMetadata("XXX"));

        /// <summary>
        /// The order of steps matters. InitializeComponent creates the named elements from the
        /// XAML, so MPanel is still null before it runs, and touching it earlier would throw a
        /// NullReferenceException.
        /// </summary>
        public UC_DigitalFilter()
        {
            InitializeComponent();
            // Setting the data context on MPanel, not on the control, leaves the control's own
            // DataContext inherited from its parent. A host can then still write bindings such as
            // FirstLabelRContent="{Binding Value}" against its own data, while elements inside
            // MPanel bind to the properties above.
            MPanel.DataContext = this;
        }
    }
}
