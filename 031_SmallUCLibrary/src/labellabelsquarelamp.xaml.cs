/*
 * Holds the settings for a user control whose properties fall into three label groups, L, R and
 * RR, each with content, font size and foreground, plus a lamp colour and five GridLength widths.
 * Every value is a dependency property with its own default, and the widths default to star
 * lengths, which size parts in proportion to each other. Nothing in the class computes layout or
 * reacts to a change. The constructor only loads the markup, and the wrappers pass values straight
 * to GetValue and SetValue, so the behaviour rests on how these values are read.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelLabelSquareLamp.xaml 的交互逻辑
    /// </summary>
    public partial class LabelLabelSquareLamp : UserControl
    {
        /// <summary>
        /// Typed string, unlike LabelLContent, which is object. SetValue therefore throws an
        /// ArgumentException for a non-string value such as a number, and the getter's string cast
        /// returns null only if null was set.
        /// </summary>
        public static readonly DependencyProperty LabelRContentProperty =
            DependencyProperty.Register("LabelRContent", typeof(string), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelRFontSizeProperty =
            DependencyProperty.Register("LabelRFontSize", typeof(double), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(12.0));

        /// <summary>
        /// Object-typed like the other foregrounds, so the string default "Black" is stored as a
        /// string, not as a brush.
        /// </summary>
        public static readonly DependencyProperty LabelRForegroundProperty =
            DependencyProperty.Register("LabelRForeground", typeof(object), typeof(LabelLabelSquareLamp),
                                         new PropertyMetadata("Black"));
        /// <summary>
        /// A star GridLength only has meaning relative to other star lengths in the same grid. For
        /// example, a 12* part beside a 2* part gets 12/14, about 86 percent, of the space they
        /// share.
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register("LabelRightWidth", typeof(GridLength), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(new GridLength(12, GridUnitType.Star)));

        public static readonly DependencyProperty LabelRRContentProperty =
            DependencyProperty.Register("LabelRRContent", typeof(string), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelRRFontSizeProperty =
            DependencyProperty.Register("LabelRRFontSize", typeof(double), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(12.0));

        public static readonly DependencyProperty LabelRRForegroundProperty =
            DependencyProperty.Register("LabelRRForeground", typeof(object), typeof(LabelLabelSquareLamp),
                                         new PropertyMetadata("Black"));

        /// <summary>
        /// With the defaults set here, the star weights are 12 for R, 2 for RR, 10 for L, 2 for the
        /// state panel and 2 for the lamp. Which of them share one grid, and so divide space with
        /// each other, is decided where the lengths are used.
        /// </summary>
        public static readonly DependencyProperty LabelRightRightWidthProperty =
            DependencyProperty.Register("LabelRightRightWidth", typeof(GridLength), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(new GridLength(2, GridUnitType.Star)));

        /// <summary>
        /// Typed object, so unlike LabelRContent and LabelRRContent it accepts any value, not only
        /// strings.
        /// </summary>
        public static readonly DependencyProperty LabelLContentProperty =
            DependencyProperty.Register("LabelLContent", typeof(object), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelLFontSizeProperty =
            DependencyProperty.Register("LabelLFontSize", typeof(double), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(12.0));

        /// <summary>
        /// Defaults to White, while the R and RR foregrounds default to Black.
        /// </summary>
        public static readonly DependencyProperty LabelLForegroundProperty =
           DependencyProperty.Register("LabelLForeground", typeof(object), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata("White"));
        public static readonly DependencyProperty LabelLeftWidthProperty =
            DependencyProperty.Register("LabelLeftWidth", typeof(GridLength), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        /// <summary>
        /// GridLength is a struct, so unlike the object-typed properties the getter always returns
        /// a value. Assigning GridLength.Auto or a pixel length instead of a star changes the part
        /// from proportional sizing to content or fixed sizing.
        /// </summary>
        public static readonly DependencyProperty StatePanelWidthProperty =
            DependencyProperty.Register("StatePanelWidth", typeof(GridLength), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(new GridLength(2, GridUnitType.Star)));

        /// <summary>
        /// Typed object with the string default "Yellow"; no type or callback restricts it, so any
        /// value set here is passed on as given.
        /// </summary>
        public static readonly DependencyProperty LampColorProperty =
            DependencyProperty.Register("LampColor", typeof(object), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata("Yellow"));
        public static readonly DependencyProperty LampWidthProperty =
            DependencyProperty.Register("LampWidth", typeof(GridLength), typeof(LabelLabelSquareLamp),
                                        new PropertyMetadata(new GridLength(2, GridUnitType.Star)));

        public LabelLabelSquareLamp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The string cast matches the registered type, so it fails only if the registration type
        /// is changed without changing this wrapper.
        /// </summary>
        public string LabelRContent
        {
            get { return (string)GetValue(LabelRContentProperty); }
            set { SetValue(LabelRContentProperty, value); }
        }

        public double LabelRFontSize
        {
            get { return (double)GetValue(LabelRFontSizeProperty); }
            set { SetValue(LabelRFontSizeProperty, value); }
        }

        public object LabelRForeground
        {
            get { return GetValue(LabelRForegroundProperty); }
            set { SetValue(LabelRForegroundProperty, value); }
        }

        public GridLength LabelRightWidth
        {
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }

        public string LabelRRContent
        {
            get { return (string)GetValue(LabelRRContentProperty); }
            set { SetValue(LabelRRContentProperty, value); }
        }

        public double LabelRRFontSize
        {
            get { return (double)GetValue(LabelRRFontSizeProperty); }
            set { SetValue(LabelRRFontSizeProperty, value); }
        }

        public object LabelRRForeground
        {
            get { return GetValue(LabelRRForegroundProperty); }
            set { SetValue(LabelRRForegroundProperty, value); }
        }

        public GridLength LabelRightRightWidth
        {
            get { return (GridLength)GetValue(LabelRightRightWidthProperty); }
            set { SetValue(LabelRightRightWidthProperty, value); }
        }

        public object LabelLContent
        {
            get { return GetValue(LabelLContentProperty); }
            set { SetValue(LabelLContentProperty, value); }
        }

        public double LabelLFontSize
        {
            get { return (double)GetValue(LabelLFontSizeProperty); }
            set { SetValue(LabelLFontSizeProperty, value); }
        }

        public object LabelLForeground
        {
            get { return GetValue(LabelLForegroundProperty); }
            set { SetValue(LabelLForegroundProperty, value); }
        }

        public GridLength LabelLeftWidth
        {
            get { return (GridLength)GetValue(LabelLeftWidthProperty); }
            set { SetValue(LabelLeftWidthProperty, value); }
        }

        public GridLength StatePanelWidth
        {
            get { return (GridLength)GetValue(StatePanelWidthProperty); }
            set { SetValue(StatePanelWidthProperty, value); }
        }

        public object LampColor
        {
            get { return GetValue(LampColorProperty); }
            set { SetValue(LampColorProperty, value); }
        }

        public GridLength LampWidth
        {
            get { return (GridLength)GetValue(LampWidthProperty); }
            set { SetValue(LampWidthProperty, value); }
        }
    }
}
