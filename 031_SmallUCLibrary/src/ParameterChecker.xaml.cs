/*
 * A reusable WPF UserControl that exposes a checkbox state and, for each of several labels, its
 * text, font size, colour and column width as dependency properties. A host can set or bind any of
 * these from its own XAML. The constructor loads the control's XAML part. None of these properties
 * registers a change callback, so they only hold values, and any effect on layout comes through
 * bindings to them. The two private handlers take RoutedEventArgs and re-raise them as plain .NET
 * events with the control itself as sender, so a host can subscribe without reaching into the
 * inner elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// ParameterChecker.xaml の相互作用ロジック
    /// </summary>
    public partial class ParameterChecker : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the named child elements from the XAML part. Anything that
        /// touches those elements has to run after this call, not before it.
        /// </summary>
        public ParameterChecker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nullable bool, so the value can carry a third, indeterminate state (null) as well as
        /// true and false. The default is false. BindsTwoWayByDefault means a host binding such as
        /// CboxChecked="{Binding X}" with no Mode writes changes made inside the control back to X.
        /// With plain PropertyMetadata the same binding would resolve to one-way.
        /// </summary>
        public static readonly DependencyProperty CboxCheckedProperty = DependencyProperty.Register("CboxChecked", typeof(bool?), typeof(ParameterChecker),
        new FrameworkPropertyMetadata
        {
            DefaultValue = false,

            BindsTwoWayByDefault = true,
        });


        /// <summary>
        /// This is only a CLR wrapper. XAML and bindings call GetValue/SetValue on the dependency
        /// property directly and skip this setter, so logic added here would not run for them.
        /// </summary>
        public bool? CboxChecked
        {
            get { return (bool?)GetValue(CboxCheckedProperty); }
            set { SetValue(CboxCheckedProperty, value); }
        }

        /// <summary>
        /// チェックボックスカラムの幅
        /// </summary>
        public static readonly DependencyProperty CheckBoxWidthProperty = DependencyProperty.Register(
            "CheckBoxWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(9, GridUnitType.Star)
            )
        );
        /// <summary>
        /// Star weight rather than pixels: star columns share the width left over in proportion to
        /// their weights. For example, star columns of 9 and 10 given 190 px get 90 px and 100 px.
        /// Changing a default changes the ratio, not an absolute size.
        /// </summary>
        public GridLength CheckBoxWidth
        {
            get { return (GridLength)GetValue(CheckBoxWidthProperty); }
            set { SetValue(CheckBoxWidthProperty, value); }
        }



        /// <summary>
        /// 左ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty = DependencyProperty.Register(
            "LabelFirstContent",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                 (object)"XXX"
            )
        );
        /// <summary>
        /// Typed object, so it accepts any content, such as a string or a UIElement. It holds the
        /// text "XXX" until a host assigns something else.
        /// </summary>
        public object LabelFirstContent
        {
            get { return (object)GetValue(LabelFirstContentProperty); }
            set { SetValue(LabelFirstContentProperty, value); }
        }


        /// <summary>
        /// 左ラベルの文字フォントサイズ
        /// </summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty = DependencyProperty.Register(
            "LabelFirstFontSize",
            typeof(double),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (double)12
            )
        );
        public double LabelFirstFontSize
        {
            get { return (double)GetValue(LabelFirstFontSizeProperty); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }


        /// <summary>
        /// 左ラベルの文字フォントの色
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty = DependencyProperty.Register(
            "LabelFirstForeground",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"Black"
            )
        );
        /// <summary>
        /// The default is the string "Black", not a Brush. Code reading this property gets a string
        /// unless a Brush was assigned, so turning it into a brush happens where the value is used,
        /// for example by a binding's type conversion.
        /// </summary>
        public object LabelFirstForeground
        {
            get { return (object)GetValue(LabelFirstForegroundProperty); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }


        /// <summary>
        /// ラベルカラムの幅
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty = DependencyProperty.Register(
            "LabelFirstWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(10, GridUnitType.Star)
                )
        );
        public GridLength LabelFirstWidth
        {
            get { return (GridLength)GetValue(LabelFirstWidthProperty); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }



        /// <summary>
        /// 右ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty = DependencyProperty.Register(
            "LabelRightContent",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"XXX"
            )
        );
        public object LabelRightContent
        {
            get { return (object)GetValue(LabelRightContentProperty); }
            set { SetValue(LabelRightContentProperty, value); }
        }

        /// <summary>
        /// 右ラベルの文字フォントサイズ
        /// </summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty = DependencyProperty.Register(
            "LabelRightFontSize",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)12d
            )
        );
        /// <summary>
        /// Unlike the other font-size properties here, this one is typed object. Its default is a
        /// boxed double 12d, so a reader has to cast, and gets whatever type a host assigned if one
        /// did.
        /// </summary>
        public object LabelRightFontSize
        {
            get { return (object)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }


        /// <summary>
        /// 右ラベルの文字フォントの色
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty = DependencyProperty.Register(
            "LabelRightForeground",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"Black"
            )
        );
        public object LabelRightForeground
        {
            get { return (object)GetValue(LabelRightForegroundProperty); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }

        /// <summary>
        /// ラベルカラムの幅
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty = DependencyProperty.Register(
            "LabelRightWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(6, GridUnitType.Star)
                )
        );
        /// <summary>
        /// The default weight of 6 is the smallest of the GridLength defaults in this control. With
        /// all defaults left in place, a column sized by it is the narrowest of the star columns
        /// that use them.
        /// </summary>
        public GridLength LabelRightWidth
        {
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }


        /// <summary>
        /// 左ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelLeftContentProperty = DependencyProperty.Register(
            "LabelLeftContent",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"XXX"
            )
        );
        public object LabelLeftContent
        {
            get { return (object)GetValue(LabelLeftContentProperty); }
            set { SetValue(LabelLeftContentProperty, value); }
        }


        /// <summary>
        /// 左ラベルの文字フォントサイズ
        /// </summary>
        public static readonly DependencyProperty LabelLeftFontSizeProperty = DependencyProperty.Register(
            "LabelLeftFontSize",
            typeof(double),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (double)12
            )
        );
        public double LabelLeftFontSize
        {
            get { return (double)GetValue(LabelLeftFontSizeProperty); }
            set { SetValue(LabelLeftFontSizeProperty, value); }
        }


        /// <summary>
        /// 左ラベルの文字フォントの色
        /// </summary>
        public static readonly DependencyProperty LabelLeftForegroundProperty = DependencyProperty.Register(
            "LabelLeftForeground",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"Black"
            )
        );
        public object LabelLeftForeground
        {
            get { return (object)GetValue(LabelLeftForegroundProperty); }
            set { SetValue(LabelLeftForegroundProperty, value); }
        }


        /// <summary>
        /// ラベルカラムの幅
        /// </summary>
        public static readonly DependencyProperty LabelLeftWidthProperty = DependencyProperty.Register(
            "LabelLeftWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(8, GridUnitType.Star)
                )
        );
        public GridLength LabelLeftWidth
        {
            get { return (GridLength)GetValue(LabelLeftWidthProperty); }
            set { SetValue(LabelLeftWidthProperty, value); }
        }


        /// <summary>
        /// 中央ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelCenterContentProperty = DependencyProperty.Register(
            "LabelCenterContent",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"XXX"
            )
        );
        public object LabelCenterContent
        {
            get { return (object)GetValue(LabelCenterContentProperty); }
            set { SetValue(LabelCenterContentProperty, value); }
        }


        /// <summary>
        /// 中央ラベルの文字フォントサイズ
        /// </summary>
        public static readonly DependencyProperty LabelCenterFontSizeProperty = DependencyProperty.Register(
            "LabelCenterFontSize",
            typeof(double),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (double)12
            )
        );
        public double LabelCenterFontSize
        {
            get { return (double)GetValue(LabelCenterFontSizeProperty); }
            set { SetValue(LabelCenterFontSizeProperty, value); }
        }

        /// <summary>
        /// 中央ラベルの文字フォントの色
        /// </summary>
        public static readonly DependencyProperty LabelCenterForegroundProperty = DependencyProperty.Register(
            "LabelCenterForeground",
            typeof(object),
            typeof(ParameterChecker),
            new PropertyMetadata(
                (object)"Black"
            )
        );
        public object LabelCenterForeground
        {
            get { return (object)GetValue(LabelCenterForegroundProperty); }
            set { SetValue(LabelCenterForegroundProperty, value); }
        }

        /// <summary>
        /// ラベルカラムの幅
        /// </summary>
        public static readonly DependencyProperty LabelCenterWidthProperty = DependencyProperty.Register(
            "LabelCenterWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(9, GridUnitType.Star)
                )
        );
        public GridLength LabelCenterWidth
        {
            get { return (GridLength)GetValue(LabelCenterWidthProperty); }
            set { SetValue(LabelCenterWidthProperty, value); }
        }

        /// <summary>
        /// ステータスパネルの幅
        /// </summary>
        public static readonly DependencyProperty StatePanelWidthProperty = DependencyProperty.Register(
            "StatePanelWidth",
            typeof(GridLength),
            typeof(ParameterChecker),
            new PropertyMetadata(
                new GridLength(9, GridUnitType.Star)
                )
        );
        /// <summary>
        /// Same star sizing as the other width properties, with a default weight of 9.
        /// </summary>
        public GridLength StatePanelWidth
        {
            get { return (GridLength)GetValue(StatePanelWidthProperty); }
            set { SetValue(StatePanelWidthProperty, value); }
        }


        // すべてのチェックボックス

        // チェックボックスが変更されたときに発生するイベント
        public event EventHandler<RoutedEventArgs> CBoxCheckEvent;

        // チェックボックスが変更されたときの処理（即時更新）
        public event EventHandler<RoutedEventArgs> CBoxClickEvent;

        /// <summary>
        /// Re-raises the routed event as CBoxCheckEvent with this control as sender instead of the
        /// inner element. The RoutedEventArgs pass through unchanged, so e.Source and
        /// e.OriginalSource still identify the element that raised it. With no subscribers, the ?.
        /// makes this a no-op.
        /// </summary>
        private void CBox_Check(object sender, RoutedEventArgs e)
        {
            this.CBoxCheckEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Same forwarding for clicks, through CBoxClickEvent. A host can subscribe to clicks, to
        /// check changes or to both.
        /// </summary>
        private void CBox_Click(object sender, RoutedEventArgs e)
        {
            this.CBoxClickEvent?.Invoke(this, e);
        }

    }
}
