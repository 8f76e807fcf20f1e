/*
 * A WPF UserControl that pairs label and checkbox settings with an inner element named
 * ValueTabControl, whose tabs the comments describe as showing status images. It exposes text,
 * font, colour, widths, image URIs and icon sizes as dependency properties for a host to set or
 * bind. Most of these only store values for bindings to read. SelectedIndex is the only one that
 * acts in code: its change callback copies each new value into ValueTabControl, which depends on
 * the constructor having already run InitializeComponent. Checkbox routed events are re-raised as
 * .NET events with the control as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// ParameterCheckerWTabControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ParameterCheckerWTabControl : UserControl
    {
        #region 構成する上の要素の変更用
        /// <summary>
        /// 左ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty = DependencyProperty.Register(
            "LabelFirstContent",
            typeof(object),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                 (object)"XXX"
            )
        );
        /// <summary>
        /// Typed object, so any content is accepted. It holds the text "XXX" until a host assigns
        /// something else.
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
            typeof(ParameterCheckerWTabControl),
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
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                (object)"Black"
            )
        );
        /// <summary>
        /// The default is the string "Black", not a Brush. A reader gets a string unless a Brush
        /// was assigned.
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
            typeof(ParameterCheckerWTabControl),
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
        /// Nullable bool, so null can stand for an indeterminate state alongside true and false.
        /// The default is false. BindsTwoWayByDefault lets a host binding with no Mode receive
        /// changes made inside the control.
        /// </summary>
        public static readonly DependencyProperty CboxCheckedProperty = DependencyProperty.Register("CboxChecked", typeof(bool?), typeof(ParameterCheckerWTabControl),
        new FrameworkPropertyMetadata
        {
            DefaultValue = false,

            BindsTwoWayByDefault = true,
        });
        /// <summary>
        /// This is only a CLR wrapper. XAML and bindings use GetValue/SetValue directly and bypass
        /// this setter.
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
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                new GridLength(9, GridUnitType.Star)
            )
        );
        /// <summary>
        /// Star weight: star columns split the leftover width by ratio. For example, weights 9 and
        /// 10 across 190 px give 90 px and 100 px.
        /// </summary>
        public GridLength CheckBoxWidth
        {
            get { return (GridLength)GetValue(CheckBoxWidthProperty); }
            set { SetValue(CheckBoxWidthProperty, value); }
        }

        /// <summary>
        /// 指定インデックスによるタブを表示する（初期表示タブ）
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
       "SelectedIndex",
       typeof(int),
       typeof(ParameterCheckerWTabControl),
       new PropertyMetadata(
           -1, OnIndexChanged
       ));

        /// <summary>
        /// WPF calls this only when the value actually changes, so the default -1 never triggers
        /// it. For example, SelectedIndex="2" in host XAML sets ValueTabControl.SelectedIndex to 2,
        /// which selects the third tab. The copy goes one way, from this property into
        /// ValueTabControl. It runs after construction, so the element created by
        /// InitializeComponent already exists. d is cast with as, and the property is registered on
        /// this control type.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ParameterCheckerWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
        }
        /// <summary>
        /// This wrapper is bypassed by XAML and bindings, so the callback above, not this setter,
        /// is what reaches the tab control.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }


        /// <summary>
        /// MomIMG～FacIMGSize＝TabControlタブに表示する状態イメージ、イメージアイコンのサイズ
        /// </summary>
        public static readonly DependencyProperty MomIMGProperty = DependencyProperty.Register(
            "MomIMG",
            typeof(Uri),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                new Uri("pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)
            )
        );
        /// <summary>
        /// The default is a pack URI for Images/cross.png built as a resource into the
        /// SmallUCLibrary assembly. IniIMG and FacIMG have the same default, so all three show the
        /// same image until a host assigns others.
        /// </summary>
        public Uri MomIMG
        {
            get { return (Uri)GetValue(MomIMGProperty); }
            set { SetValue(MomIMGProperty, value); }
        }

        /// <summary>
        /// Icon size with a default of 16. IniIMGSize and FacIMGSize have the same default.
        /// </summary>
        public static readonly DependencyProperty MomIMGSizeProperty = DependencyProperty.Register(
            "MomIMGSize",
            typeof(int),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(16)
        );
        public int MomIMGSize
        {
            get { return (int)GetValue(MomIMGSizeProperty); }
            set { SetValue(MomIMGSizeProperty, value); }
        }

        /// <summary>
        /// The field is named MomWidthProperty, but the property is registered as "MomIniWidth",
        /// matching the CLR wrapper below. XAML attributes and bindings therefore refer to it as
        /// MomIniWidth.
        /// </summary>
        public static readonly DependencyProperty MomWidthProperty = DependencyProperty.Register(
            "MomIniWidth",
            typeof(GridLength),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                new GridLength(10, GridUnitType.Star)
                )
        );
        public GridLength MomIniWidth
        {
            get { return (GridLength)GetValue(MomWidthProperty); }
            set { SetValue(MomWidthProperty, value); }
        }


        /// <summary>
        /// Star weight of 10, the same default as MomIniWidth. Left at their defaults, two columns
        /// sized by these two properties split their space evenly.
        /// </summary>
        public static readonly DependencyProperty ImgColumnWidthProperty = DependencyProperty.Register(
            "ImgColumnWidth",
            typeof(GridLength),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                new GridLength(10, GridUnitType.Star)
                 )
        );
        public GridLength ImgColumnWidth
        {
            get { return (GridLength)GetValue(ImgColumnWidthProperty); }
            set { SetValue(ImgColumnWidthProperty, value); }
        }


        /// <summary>
        /// Same pack URI default as MomIMG. A host replaces it with its own URI, which can be
        /// absolute or relative because of UriKind.RelativeOrAbsolute.
        /// </summary>
        public static readonly DependencyProperty IniIMGProperty = DependencyProperty.Register(
"IniIMG",
typeof(Uri),
typeof(ParameterCheckerWTabControl),
new PropertyMetadata(
  new Uri("pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)
)
);
        public Uri IniIMG
        {
            get { return (Uri)GetValue(IniIMGProperty); }
            set { SetValue(IniIMGProperty, value); }
        }

        public static readonly DependencyProperty IniIMGSizeProperty = DependencyProperty.Register(
            "IniIMGSize",
            typeof(int),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(16)
        );
        public int IniIMGSize
        {
            get { return (int)GetValue(IniIMGSizeProperty); }
            set { SetValue(IniIMGSizeProperty, value); }
        }


        /// <summary>
        /// Same pack URI default as the other two image properties.
        /// </summary>
        public static readonly DependencyProperty FacIMGProperty = DependencyProperty.Register(
            "FacIMG",
            typeof(Uri),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
              new Uri("pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)
            )
        );
        public Uri FacIMG
        {
            get { return (Uri)GetValue(FacIMGProperty); }
            set { SetValue(FacIMGProperty, value); }
        }

        public static readonly DependencyProperty FacIMGSizeProperty = DependencyProperty.Register(
            "FacIMGSize",
            typeof(int),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(16)
        );
        public int FacIMGSize
        {
            get { return (int)GetValue(FacIMGSizeProperty); }
            set { SetValue(FacIMGSizeProperty, value); }
        }


        /// <summary>
        /// 右ラベルの表示文字
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty = DependencyProperty.Register(
            "LabelRightContent",
            typeof(object),
            typeof(ParameterCheckerWTabControl),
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
            typeof(double),
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                (double)12
            )
        );
        /// <summary>
        /// Typed double, with a default of 12 like the other font sizes here.
        /// </summary>
        public double LabelRightFontSize
        {
            get { return (double)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }


        /// <summary>
        /// 右ラベルの文字フォントの色
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty = DependencyProperty.Register(
            "LabelRightForeground",
            typeof(object),
            typeof(ParameterCheckerWTabControl),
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
            typeof(ParameterCheckerWTabControl),
            new PropertyMetadata(
                new GridLength(6, GridUnitType.Star)
                )
        );
        public GridLength LabelRightWidth
        {
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }


        #region ＜未保存保護機能の追加** 




        /// <summary>
        /// The default is 0 pixels rather than a star weight. A column sized by this property takes
        /// no space until a host assigns a width, such as 16 or "16" in XAML.
        /// </summary>
        public static readonly DependencyProperty NotSavedIconWidthProperty = DependencyProperty.Register(
         "NotSavedIconWidth",
         typeof(GridLength),
         typeof(ParameterCheckerWTabControl),
         new PropertyMetadata(
             new GridLength(0, GridUnitType.Pixel)
             )
     );
        public GridLength NotSavedIconWidth
        {
            get { return (GridLength)GetValue(NotSavedIconWidthProperty); }
            set { SetValue(NotSavedIconWidthProperty, value); }
        }


        /// <summary>
        /// Default size 12. It is kept separate from NotSavedIconWidth, so the icon and the space
        /// around it can be set independently.
        /// </summary>
        public static readonly DependencyProperty NotSaveIconSizeProperty = DependencyProperty.Register(
         "NotSaveIconSize",
         typeof(int),
         typeof(ParameterCheckerWTabControl),
         new PropertyMetadata(12)
     );
        public int NotSaveIconSize
        {
            get { return (int)GetValue(NotSaveIconSizeProperty); }
            set { SetValue(NotSaveIconSizeProperty, value); }
        }

        #endregion
        #endregion


        // チェックボックスが変更されたときに発生するイベント（イベントハンドラ）
        public event EventHandler<RoutedEventArgs> CBoxCheckEvent;

        // チェックボックスが変更されたときの処理（即時更新）
        public event EventHandler<RoutedEventArgs> CBoxClickEvent;
        /// <summary>
        /// Re-raises the routed event as CBoxCheckEvent with this control as sender. The
        /// RoutedEventArgs pass through, so e.Source still identifies the inner element. With no
        /// subscribers, the ?. makes this a no-op.
        /// </summary>
        private void CBox_Check(object sender, RoutedEventArgs e)
        {
            this.CBoxCheckEvent?.Invoke(this, e);
        }
        /// <summary>
        /// Same forwarding for clicks, through CBoxClickEvent.
        /// </summary>
        private void CBox_Click(object sender, RoutedEventArgs e)
        {
            this.CBoxClickEvent?.Invoke(this, e);

        }
        public ParameterCheckerWTabControl()
        {
            // This creates ValueTabControl and the other named elements. A host's property values,
            // including SelectedIndex, are applied after the constructor returns, so
            // OnIndexChanged finds ValueTabControl in place.
            InitializeComponent();
            
        }

    }
}
