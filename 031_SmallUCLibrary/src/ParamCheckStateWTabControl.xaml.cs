/*
 * Defines a WPF UserControl that pairs a nullable bool check state with an inner tab control whose
 * visible tab is chosen by index, along with labels, a lamp colour, three image slots and an
 * unsaved-changes icon, all exposed as dependency properties. Most of these properties only hold
 * values in the dependency property system for bindings to use, and the code here never reads them
 * back itself. The one piece of logic is the SelectedIndex change callback, which copies each new
 * index into ValueTabControl. Two private handlers re-raise check and click notifications as plain
 * .NET events with this control as the sender, so a parent window can subscribe without reaching
 * into the inner elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace SmallUCLibrary
{
    /// <summary>
    /// キーを開くような選択肢のある bool 型の値を入れるための UserControl。
    /// 他常設UserControlにはみ出さない。
    /// </summary>
    ///2019 Apr コメントを加筆
    ///2019/06 0.0.3リリース
    ///2019/06 DependencyProperty NotSaveIconSize, NotSavedIconWidth加筆
    ///2019/11 0.0.7リリース
    ///2020/02/17
    ///コントロール自身がチェックイベントを持つように改良(1.0.6) ⇒ 1.1にバージョンアップ
    ///2020/02/18
    ///熱量計用に共通設定パラメータのStateNo. が２桁の場合にも対応
    /// </summary>
    public partial class ParamCheckStateWTabControl : UserControl
    {

        //コントロール自身のチェックイベントを追加
        public event EventHandler<RoutedEventArgs> CBoxClickEvent;

        /// <summary>
        /// Raised from CBox_Check with this control as the sender. Until a parent subscribes, the
        /// event stays null and nothing is raised.
        /// </summary>
        public event EventHandler<RoutedEventArgs> CBoxCheckEvent;

        /// <summary>
        /// InitializeComponent has to run before anything else, because it builds the inner
        /// elements and fills fields such as ValueTabControl, which the SelectedIndex callback uses
        /// every time the index changes.
        /// </summary>
        public ParamCheckStateWTabControl()
        {
            InitializeComponent();

        }

        #region [ 依存関係プロパティ ]

        /// <summary>
        /// Content is typed object, so a string, a number or a whole element can be passed in. The
        /// default is the text XXX, which shows until a caller supplies a real label.
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register(
                nameof(LabelFirstContent),
                typeof(object),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata("XXX"));

        /// <summary>
        /// 最初の Lable の内容
        /// </summary>
        public object LabelFirstContent
        {
            get
            {
                return GetValue(LabelFirstContentProperty);
            }
            set
            {
                SetValue(LabelFirstContentProperty, value);
            }
        }


        /// <summary>
        /// Stored as a double with a default of 12.0. SetValue checks the value's type, so code
        /// that assigns an int through SetValue directly must convert it to double first.
        /// </summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelFirstFontSize),
                typeof(double),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(12.0));

        /// <summary>
        /// 最初の Lable の Font size を設定
        /// </summary>
        public double LabelFirstFontSize
        {
            get
            {
                return (double)GetValue(LabelFirstFontSizeProperty);
            }
            set
            {
                SetValue(LabelFirstFontSizeProperty, value);
            }
        }


        /// <summary>
        /// Typed object rather than Brush, so the default stays the plain string Black. This class
        /// does no conversion, and turning the value into a brush is left to whatever reads it.
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelFirstForeground),
                typeof(object),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata("Black"));

        /// <summary>
        /// 最初の Lable の前景色を設定
        /// </summary>
        public object LabelFirstForeground
        {
            get
            {
                return GetValue(LabelFirstForegroundProperty);
            }
            set
            {
                SetValue(LabelFirstForegroundProperty, value);
            }
        }


        /// <summary>
        /// A star GridLength is a share, not a size. With the defaults of 10* here and 6* for
        /// LabelRightWidth, two columns dividing 160 px between themselves would get 100 px and 60
        /// px.
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register(
                nameof(LabelFirstWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(10.0, GridUnitType.Star)));

        /// <summary>
        /// 最初の Lable が何 Star の幅を持つか設定
        /// </summary>
        public GridLength LabelFirstWidth
        {
            get
            {
                return (GridLength)GetValue(LabelFirstWidthProperty);
            }
            set
            {
                SetValue(LabelFirstWidthProperty, value);
            }
        }

        /// <summary>
        /// Apr 2019 新たに加えた機能。
        /// 2つのインデックス番号は同時極性、周辺のボタンなどではここを参照値にせよ。
        /// </summary>
        public static readonly DependencyProperty CboxCheckedProperty =
            DependencyProperty.Register(
                nameof(CboxChecked),
                typeof(bool?),
                typeof(ParamCheckStateWTabControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// CheckBox が正タグで入ったときチェックが入る
        /// </summary>
        /// <remarks>true, false, nullable<bool> で設定した場合，他NewParamCheckState系列のボタンのチェックボックスを参照</remarks>
        public bool? CboxChecked
        {
            // The value is cast to bool?, so null, the indeterminate state, comes back as null
            // instead of throwing. The stored default is a boxed false, which fits the nullable
            // type. Because the metadata sets BindsTwoWayByDefault, a binding on this property
            // that gives no Mode writes changes back to its source.
            get
            {
                return (bool?)GetValue(CboxCheckedProperty);
            }
            set
            {
                SetValue(CboxCheckedProperty, value);
            }
        }


        /// <summary>
        /// Default 9*, slightly less than the 10* default of LabelFirstWidth, so the two would
        /// split shared space 9 to 10.
        /// </summary>
        public static readonly DependencyProperty CheckBoxWidthProperty =
            DependencyProperty.Register(
                nameof(CheckBoxWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(9.0, GridUnitType.Star)));

        /// <summary>
        /// CheckBox がコントロール内で占める幅を指定
        /// </summary>
        public GridLength CheckBoxWidth
        {
            get
            {
                return (GridLength)GetValue(CheckBoxWidthProperty);
            }
            set
            {
                SetValue(CheckBoxWidthProperty, value);
            }
        }


        /// <summary>
        /// SelectedIndex は 0 - にすること
        /// SelectedIndex を用いる DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                nameof(SelectedIndex),
                typeof(int),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(-1, new PropertyChangedCallback(OnIndexChanged)));

        /// <summary>
        /// TabItem の選択肢を選択するためのインデックス
        /// </summary>
        public int SelectedIndex
        {
            // The default of -1 means no tab is selected. The change callback only fires when the
            // new value differs from the old one, so setting -1 on a fresh control, or setting the
            // same index twice, leaves ValueTabControl untouched.
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            // Setting this from code or from a binding runs OnIndexChanged, which copies the new
            // index into ValueTabControl.SelectedIndex. The copy goes in one direction only: this
            // class never writes a tab picked inside ValueTabControl back into this property.
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }


        /// <summary>
        /// ValueTabControl の SelectedIndex を変更する。
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ParamCheckStateWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
        }


        /// <summary>
        /// Defaults to a pack URI that points at an image resource in this assembly. IniIMG and
        /// FacIMG share the same default, so all three slots show one picture until each is set.
        /// UriKind.RelativeOrAbsolute accepts the absolute pack form as it is given.
        /// </summary>
        public static readonly DependencyProperty MomIMGProperty =
            DependencyProperty.Register(
                nameof(MomIMG),
                typeof(Uri),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new Uri(@"pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)));

        /// <summary>
        /// MomIme の管理画像
        /// </summary>
        public Uri MomIMG
        {
            get
            {
                return (Uri)GetValue(MomIMGProperty);
            }
            set
            {
                SetValue(MomIMGProperty, value);
            }
        }


        /// <summary>
        /// A plain pixel size, default 16, typed int. A double passed straight to SetValue is
        /// rejected, and unlike the GridLength widths the value is not proportional.
        /// </summary>
        public static readonly DependencyProperty MomIMGSizeProperty =
            DependencyProperty.Register(
                nameof(MomIMGSize),
                typeof(int),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(16));

        /// <summary>
        /// MomIme の管理画像のpxサイズ
        /// </summary>
        public int MomIMGSize
        {
            get
            {
                return (int)GetValue(MomIMGSizeProperty);
            }
            set
            {
                SetValue(MomIMGSizeProperty, value);
            }
        }


        /// <summary>
        /// Default 10*, the same share as LabelFirstWidth, so with no overrides the two get equal
        /// space.
        /// </summary>
        public static readonly DependencyProperty MomWidthProperty =
            DependencyProperty.Register(
                nameof(MomIniWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(10.0, GridUnitType.Star)));

        /// <summary>
        /// MomIni の初期ステータスを示す画像登録を行うDepedencyProperty
        /// </summary>
        public GridLength MomIniWidth
        {
            get
            {
                return (GridLength)GetValue(MomWidthProperty);
            }
            set
            {
                SetValue(MomWidthProperty, value);
            }
        }


        /// <summary>
        /// Like the label foregrounds, this is typed object and defaults to the string Yellow. Any
        /// brush or colour object can also be stored, because the type is not checked beyond
        /// object.
        /// </summary>
        public static readonly DependencyProperty LampColorProperty =
            DependencyProperty.Register(
                nameof(LampColor),
                typeof(object),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata("Yellow"));

        /// <summary>
        /// LampRect のランプ色を設定
        /// </summary>
        public object LampColor
        {
            get
            {
                return GetValue(LampColorProperty);
            }
            set
            {
                SetValue(LampColorProperty, value);
            }
        }


        /// <summary>
        /// Star values need not be whole numbers. A 1.2* column next to a 12* column takes 1.2 of
        /// 13.2 shares, about 9 percent of their shared space.
        /// </summary>
        public static readonly DependencyProperty LampWidthProperty =
            DependencyProperty.Register(
                nameof(LampWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(1.2, GridUnitType.Star)));

        /// <summary>
        /// LampRect の幅を設定
        /// </summary>
        public GridLength LampWidth
        {
            get
            {
                return (GridLength)GetValue(LampWidthProperty);
            }
            set
            {
                SetValue(LampWidthProperty, value);
            }
        }


        /// <summary>
        /// Same default resource URI as MomIMG and FacIMG.
        /// </summary>
        public static readonly DependencyProperty IniIMGProperty =
            DependencyProperty.Register(
                nameof(IniIMG),
                typeof(Uri),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new Uri(@"pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)));

        /// <summary>
        /// IniIme の管理画像
        /// </summary>
        public Uri IniIMG
        {
            get
            {
                return (Uri)GetValue(IniIMGProperty);
            }
            set
            {
                SetValue(IniIMGProperty, value);
            }
        }


        /// <summary>
        /// Default 16 pixels, the same as the other image sizes, so all three images match until
        /// one is changed.
        /// </summary>
        public static readonly DependencyProperty IniIMGSizeProperty =
            DependencyProperty.Register(
                nameof(IniIMGSize),
                typeof(int),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(16));

        /// <summary>
        /// IniIme の管理画像のpxサイズを設定
        /// </summary>
        public int IniIMGSize
        {
            get
            {
                return (int)GetValue(IniIMGSizeProperty);
            }
            set
            {
                SetValue(IniIMGSizeProperty, value);
            }
        }

        /// <summary>
        /// Third image slot. It has the same default URI as the other two and is set independently
        /// of them.
        /// </summary>
        public static readonly DependencyProperty FacIMGProperty =
            DependencyProperty.Register(
                nameof(FacIMG),
                typeof(Uri),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new Uri(@"pack://application:,,,/SmallUCLibrary;component/Images/cross.png", UriKind.RelativeOrAbsolute)));

        /// <summary>
        /// FacIme の管理画像
        /// </summary>
        public Uri FacIMG
        {
            get
            {
                return (Uri)GetValue(FacIMGProperty);
            }
            set
            {
                SetValue(FacIMGProperty, value);
            }
        }

        /// <summary>
        /// Default 16 pixels, typed int, matching MomIMGSize and IniIMGSize.
        /// </summary>
        public static readonly DependencyProperty FacIMGSizeProperty =
            DependencyProperty.Register(
                nameof(FacIMGSize),
                typeof(int),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(16));

        /// <summary>
        /// FacIme の管理画像のpxサイズを設定
        /// </summary>
        public int FacIMGSize
        {
            get
            {
                return (int)GetValue(FacIMGSizeProperty);
            }
            set
            {
                SetValue(FacIMGSizeProperty, value);
            }
        }


        /// <summary>
        /// Defaults to XXX like LabelFirstContent, so an unconfigured control shows that text in
        /// both label slots.
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register(
                nameof(LabelRightContent),
                typeof(object),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata("XXX"));

        /// <summary>
        /// 最後の Lable の内容
        /// </summary>
        public object LabelRightContent
        {
            get
            {
                return GetValue(LabelRightContentProperty);
            }
            set
            {
                SetValue(LabelRightContentProperty, value);
            }
        }


        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelRightFontSize),
                typeof(double),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(12.0));

        /// <summary>
        /// 最後の Lable の Font size を設定
        /// </summary>
        public double LabelRightFontSize
        {
            get
            {
                return (double)GetValue(LabelRightFontSizeProperty);
            }
            set
            {
                SetValue(LabelRightFontSizeProperty, value);
            }
        }


        /// <summary>
        /// Typed object with the default Black, mirroring LabelFirstForeground.
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelRightForeground),
                typeof(object),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata("Black"));

        /// <summary>
        /// 最後の Lable の前景色を設定
        /// </summary>
        public object LabelRightForeground
        {
            get
            {
                return GetValue(LabelRightForegroundProperty);
            }
            set
            {
                SetValue(LabelRightForegroundProperty, value);
            }
        }


        /// <summary>
        /// Default 6*, the smallest of the label shares here, so with the defaults it gets 6 parts
        /// against 10 for LabelFirstWidth.
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register(
                nameof(LabelRightWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(6.0, GridUnitType.Star)));

        /// <summary>
        /// 最後の Lable が何 Star の幅を持つか設定
        /// </summary>
        public GridLength LabelRightWidth
        {
            get
            {
                return (GridLength)GetValue(LabelRightWidthProperty);
            }
            set
            {
                SetValue(LabelRightWidthProperty, value);
            }
        }

        /// <summary>
        /// 変更情報未反映アイコンを出すか[GridLength]
        /// </summary> 
        /// <remarks>0.0.3より導入</remarks>
        public static readonly DependencyProperty NotSavedIconWidthProperty =
            DependencyProperty.Register(
                nameof(NotSavedIconWidth),
                typeof(GridLength),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(new GridLength(0.0, GridUnitType.Pixel)));

        /// <summary>
        /// 変更情報がまだ反映されていないときに，コントロール内左上端にアイコンを表示します。
        /// </summary> 
        /// <remarks>[GridLength] 0.0.3より導入 アイコン表示幅 </remarks>              
        public GridLength NotSavedIconWidth
        {
            // Defaults to zero pixels, so whatever width this drives takes no room until a caller
            // gives a non-zero value such as 16 px or 1*.
            get
            {
                return (GridLength)GetValue(NotSavedIconWidthProperty);
            }
            set
            {
                SetValue(NotSavedIconWidthProperty, value);
            }
        }

        /// <summary>
        /// 変更情報未反映アイコンを出すか[px]
        /// </summary> 
        /// <remarks>0.0.3より導入</remarks>
        public static readonly DependencyProperty NotSaveIconSizeProperty =
            DependencyProperty.Register(
                nameof(NotSaveIconSize),
                typeof(int),
                typeof(ParamCheckStateWTabControl),
                new PropertyMetadata(12));

        /// <summary>
        /// A separate pixel size, default 12. It sets how large the icon is, while
        /// NotSavedIconWidth sets how much room it gets, so each can change without the other.
        /// </summary>
        public int NotSaveIconSize
        {
            get
            {
                return (int)GetValue(NotSaveIconSizeProperty);
            }
            set
            {
                SetValue(NotSaveIconSizeProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// CBox_Check[parent window の EventHandlerをフックする]
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void CBox_Check(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the handler does nothing. The routed args are passed on
            // unchanged, so subscribers can still read OriginalSource or set Handled on the same
            // event instance.
            if (CBoxCheckEvent != null)
            {
                // The incoming sender is replaced with this control, so subscribers get the
                // UserControl and can read CboxChecked from it.
                CBoxCheckEvent(this, e);
            }
        }


        /// <summary>
        /// CBox_Click[parent window の EventHandlerをフックする]
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        /// <remarks>TestBoxのClickで呼ぶ関数を登録した。20190221</remarks>
        private void CBox_Click(object sender, RoutedEventArgs e)
        {
            // Same null check as CBox_Check, so an unsubscribed click is ignored quietly.
            if (CBoxClickEvent != null)
            {
                // As with the check event, this control becomes the sender and the original routed
                // args go through untouched.
                CBoxClickEvent(this, e);
            }
        }
    }
}
