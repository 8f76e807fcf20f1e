/*
 * Holds the values for a parameter label and two state labels, each as a content, font-size and
 * foreground trio of dependency properties. Every trio has the same defaults: "XXX", 12.0 and
 * "Black". The class registers no change callbacks and raises no events, and the code-behind never
 * reads these values. They take effect only through whatever binds to them by their registered
 * names.
 */
using System.Windows;
using System.Windows.Controls;


namespace SmallUCLibrary
{
    /// <summary>
    /// ParamStateState.xaml の相互作用ロジック
    /// </summary>
    public partial class ParamStateState : UserControl
    {
        public ParamStateState()
        {
            // Builds the element tree declared for this control. The class has no other
            // construction logic.
            this.InitializeComponent();
        }

        /// <summary>
        /// Typed as object so the parameter slot can take any content. It shows the "XXX"
        /// placeholder until set.
        /// </summary>
        public static readonly DependencyProperty ParamContentProperty =
        DependencyProperty.Register(
            "ParamContent",
            typeof(object),
            typeof(ParamStateState),
            new PropertyMetadata("XXX"));

        public object ParamContent
        {
            get { return this.GetValue(ParamContentProperty); }
            set { this.SetValue(ParamContentProperty, value); }
        }

        /// <summary>
        /// A double in device-independent units, matching the type of Control.FontSize, with 12.0
        /// as the default.
        /// </summary>
        public static readonly DependencyProperty ParamFontSizeProperty =
            DependencyProperty.Register(
                "ParamFontSize",
                typeof(double),
                typeof(ParamStateState),
                new PropertyMetadata(12.0));

        public double ParamFontSize
        {
            get { return (double)this.GetValue(ParamFontSizeProperty); }
            set { this.SetValue(ParamFontSizeProperty, value); }
        }

        /// <summary>
        /// Like the other foreground properties here, it is typed as object with the string "Black"
        /// as default rather than a Brush.
        /// </summary>
        public static readonly DependencyProperty ParamForegroundProperty =
            DependencyProperty.Register(
                "ParamForeground",
                typeof(object),
                typeof(ParamStateState),
                new PropertyMetadata("Black"));

        public object ParamForeground
        {
            get { return this.GetValue(ParamForegroundProperty); }
            set { this.SetValue(ParamForegroundProperty, value); }
        }

        /* DependencyPropertyの定義-------------*/
        #region Label1
        public static readonly DependencyProperty State1ContentProperty =
        DependencyProperty.Register(
            "State1Content",
            typeof(object),
            typeof(ParamStateState),
            new PropertyMetadata("XXX"));

        /// <summary>
        /// First state slot. Its content, font size and foreground trio repeats the Param defaults
        /// and is independent of the Param and State2 values.
        /// </summary>
        public object State1Content
        {
            get { return this.GetValue(State1ContentProperty); }
            set { this.SetValue(State1ContentProperty, value); }
        }

        public static readonly DependencyProperty State1FontSizeProperty =
            DependencyProperty.Register(
                "State1FontSize",
                typeof(double),
                typeof(ParamStateState),
                new PropertyMetadata(12.0));

        public double State1FontSize
        {
            get { return (double)this.GetValue(State1FontSizeProperty); }
            set { this.SetValue(State1FontSizeProperty, value); }
        }

        public static readonly DependencyProperty State1ForegroundProperty =
            DependencyProperty.Register(
                "State1Foreground",
                typeof(object),
                typeof(ParamStateState),
                new PropertyMetadata("Black"));

        public object State1Foreground
        {
            get { return this.GetValue(State1ForegroundProperty); }
            set { this.SetValue(State1ForegroundProperty, value); }
        }
        #endregion

        #region Label2
        /// <summary>
        /// Second state slot, registered exactly like State1. Changing one state never affects the
        /// other, since no callback links them.
        /// </summary>
        public static readonly DependencyProperty State2ContentProperty =
        DependencyProperty.Register(
            "State2Content",
            typeof(object),
            typeof(ParamStateState),
            new PropertyMetadata("XXX"));

        public object State2Content
        {
            get { return this.GetValue(State2ContentProperty); }
            set { this.SetValue(State2ContentProperty, value); }
        }

        public static readonly DependencyProperty State2FontSizeProperty =
            DependencyProperty.Register(
                "State2FontSize",
                typeof(double),
                typeof(ParamStateState),
                new PropertyMetadata(12.0));

        public double State2FontSize
        {
            get { return (double)this.GetValue(State2FontSizeProperty); }
            set { this.SetValue(State2FontSizeProperty, value); }
        }

        /// <summary>
        /// Each foreground property is registered separately, so setting State2Foreground leaves
        /// ParamForeground and State1Foreground at their own values.
        /// </summary>
        public static readonly DependencyProperty State2ForegroundProperty =
            DependencyProperty.Register(
                "State2Foreground",
                typeof(object),
                typeof(ParamStateState),
                new PropertyMetadata("Black"));

        public object State2Foreground
        {
            get { return this.GetValue(State2ForegroundProperty); }
            set { this.SetValue(State2ForegroundProperty, value); }
        }
        #endregion

    }
}
