/*
 * Provides a composite control whose dependency properties feed a combo box, a tab control and
 * left and right labels, and turns integer codes into display text. Setting CBItemSource stores
 * the list in ContentCollection, the lookup table that every value callback reads. CBSelectedValue
 * is parsed as an integer and turned into a list position for CBSelectedIndex. MomContent,
 * IniContent and FacContent are parsed the same way and mapped to the matching item's DisplayValue
 * in their label properties. These lookups run only when a value changes, so CBItemSource must be
 * set before the values it has to resolve. Combo box input events are re-raised as public events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

namespace SmallUCLibrary
{
    public partial class ParamComboBoxWTabControlWCollection : UserControl
    {
        /// <summary>
        /// Takes no arguments; all configuration arrives later through the dependency properties.
        /// </summary>
        public ParamComboBoxWTabControlWCollection()
        {
            // Builds the elements declared in the paired XAML, including ValueTabControl and
            // LabelFirst, which OnIndexChanged and KeyDown_Event use; their generated fields are
            // null before this call.
            InitializeComponent();
        }

        #region Dependency Properties

        #region ComboBoxControl

        /// <summary>バインディングするComboBox要素</summary>
        public static readonly DependencyProperty CBSelectedIndexProperty =
            DependencyProperty.Register("CBSelectedIndex", typeof(int), typeof(ParamComboBoxWTabControlWCollection),
                new FrameworkPropertyMetadata(
                    -1,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
            );

        /// <summary>バインディングするComboBox要素</summary>
        public int CBSelectedIndex
        {
            // Starts at -1 and binds two-way by default, so a bound source receives the position
            // that CBSelectedValue_PropertyChanged writes here.
            get { return (int)GetValue(CBSelectedIndexProperty); }
            set { SetValue(CBSelectedIndexProperty, value); }
        }

        /// <summary>バインディングするComboBox要素</summary>
        public static readonly DependencyProperty CBSelectedValueProperty =
            DependencyProperty.Register("CBSelectedValue", typeof(string), typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata(string.Empty, CBSelectedValue_PropertyChanged)
            );

        /// <summary>バインディングするComboBox要素</summary>
        public string CBSelectedValue
        {
            // The empty-string default never runs the change callback; only assigning a different
            // value does, so setting the same value twice does not repeat the lookup.
            get { return (string)GetValue(CBSelectedValueProperty); }
            set { SetValue(CBSelectedValueProperty, value); }
        }

        /// <summary>
        /// Turns a selected value into a list position. For example, with items whose SelectValue
        /// are 10, 20 and 30, the string "20" gives position 1, while "99" matches nothing and
        /// gives position 0.
        /// </summary>
        private static void CBSelectedValue_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ParamComboBoxWTabControlWCollection c)
            {
                // Null or non-numeric text leaves newSelectIndex at 0, so it matches an item whose
                // SelectValue is 0 if one exists.
                int.TryParse(e.NewValue?.ToString(), out int newSelectIndex);
                // ContentCollection stays null until CBItemSource is set; in that case the result
                // falls back to 0, and the lookup is not repeated when items arrive later.
                var ci = c.ContentCollection;
                // ToList makes a List so FindIndex can be used. FindIndex returns -1 when no item
                // matches, and the trailing 0 covers a null collection.
                var selectindex = ci?.ToList().FindIndex(x => x.SelectValue.Equals(newSelectIndex)) ?? 0;
                // Clamps the not-found result -1 to 0, so an unknown value selects the first item
                // instead of leaving no selection.
                if (selectindex <= 0) { selectindex = 0; }
                // Writing here reaches any two-way binding on CBSelectedIndex.
                c.CBSelectedIndex = (int)selectindex;
            }
        }

        /// <summary>コンボボックスで選択する要素</summary>
        public static readonly DependencyProperty CBItemSourceProperty =
            DependencyProperty.Register("CBItemSource", typeof(IList<ICustomItem>),
                typeof(ParamComboBoxWTabControlWCollection),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, CBItemSource_PropertyChanged)
            );

        /// <summary>コンボボックスで選択する要素</summary>
        public IList<ICustomItem> CBItemSource
        {
            // Each item must implement the nested ICustomItem, because every lookup reads its
            // SelectValue and DisplayValue.
            get { return (IList<ICustomItem>)GetValue(CBItemSourceProperty); }
            set { SetValue(CBItemSourceProperty, value); }
        }

        /// <summary>
        /// Runs only when a different list reference is assigned. Items added to the same list stay
        /// visible, because ContentCollection holds that same reference.
        /// </summary>
        private static void CBItemSource_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ParamComboBoxWTabControlWCollection c)
            {
                // Shares the reference rather than copying the items. Labels and the index that
                // were already resolved are not recomputed here; they update only when their own
                // values change.
                c.ContentCollection = c.CBItemSource;
            }
        }

        #region ComboBoxの要素の幅


        /// <summary>Comboboxの要素の幅</summary>
        public static readonly DependencyProperty ComboBoxWidthProperty =
            DependencyProperty.Register("ComboBoxWidth", typeof(GridLength),
                typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata(new GridLength(15, GridUnitType.Star))
            );

        /// <summary>Comboboxの要素の幅　整数を渡せばpix</summary>
        public GridLength ComboBoxWidth
        {
            // A plain number given in XAML becomes a pixel width, while the default of 15 star is
            // a proportional share.
            get { return (GridLength)GetValue(ComboBoxWidthProperty); }
            set { SetValue(ComboBoxWidthProperty, value); }
        }

        #endregion

        #region コンボボックスの要素のパス

        /// <summary>要素選択時の値の拾い方</summary>
        public static readonly DependencyProperty CBSelectedValuePathProperty =
            DependencyProperty.Register("CBSelectedValuePath", typeof(string), typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata(string.Empty)
            );

        /// <summary>要素選択時の値の拾い方</summary>
        public string CBSelectedValuePath
        {
            // Empty by default, and only stored; no callback is registered for it in this class.
            get { return (string)GetValue(CBSelectedValuePathProperty); }
            set { SetValue(CBSelectedValuePathProperty, value); }
        }

        #endregion

        #region コンボボックスの表示要素名のパス
        /// <summary>要素表示をパス指定する場合に記入</summary>
        public static readonly DependencyProperty CBDisplayMemberPathProperty =
            DependencyProperty.Register("CBDisplayMemberPath", typeof(string),
                typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata(string.Empty)
            );

        /// <summary>要素表示をパス指定する場合に記入　
        /// 複数の要素の中から表示する名前を指定する</summary>
        public string CBDisplayMemberPath
        {
            // Empty by default, and only stored, with no callback.
            get { return (string)GetValue(CBDisplayMemberPathProperty); }
            set { SetValue(CBDisplayMemberPathProperty, value); }
        }

        #endregion

        /// <summary>コンボボックスのタグ</summary>
        public static readonly DependencyProperty CBTagProperty =
            DependencyProperty.Register(
                "CBTag",
                typeof(object),
                typeof(ParamComboBoxWTabControlWCollection),
                new PropertyMetadata()
            );

        public object CBTag
        {
            // Any object, null by default, stored without a callback.
            get { return (object)GetValue(CBTagProperty); }
            set { SetValue(CBTagProperty, value); }
        }
        #endregion

        #region Left Content

        #region Content

        /// <summary>左側のラベルに表示する文章</summary>
        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register("LabelFirstContent", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("XXX"));

        /// <summary>左側のラベルに表示する文章</summary>
        public object LabelFirstContent
        {
            // Defaults to the string XXX, as the other label contents do.
            get { return (object)GetValue(LabelFirstContentProperty); }
            set { SetValue(LabelFirstContentProperty, value); }
        }

        #endregion

        #region FontSize

        /// <summary>左側のラベルに表示する文章の文字サイズ</summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register("LabelFirstFontSize", typeof(double),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata(12.0));

        /// <summary>左側のラベルに表示する文章の文字サイズ</summary>
        public double LabelFirstFontSize
        {
            // The default must be the double literal 12.0 to match the registered type; an int
            // default would make registration throw.
            get { return (double)GetValue(LabelFirstFontSizeProperty); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }

        #endregion

        ///フォント色を変える

        #region LabelForeground

        /// <summary>左側のラベルに表示する文章の文字色</summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register("LabelFirstForeground", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("Black"));

        /// <summary>左側のラベルに表示する文章の文字色</summary>
        public object LabelFirstForeground
        {
            // Typed as object, with the string Black as its default rather than a Brush.
            get { return (object)GetValue(LabelFirstForegroundProperty); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }

        #endregion

        #region ContentWidth

        /// <summary>左側のラベルに表示する文章の幅</summary>
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register("LabelFirstWidth", typeof(GridLength),
            typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata(new GridLength(17, GridUnitType.Star)));
        /// <summary>左側のラベルに表示する文章の幅</summary>
        public GridLength LabelFirstWidth
        {
            // Defaults to 17 star, a proportional share.
            get { return (GridLength)GetValue(LabelFirstWidthProperty); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }

        #endregion

        #endregion

        #region CenterTabControl

        /// <summary>まもりの初期値に表示するContent名をラベルで指定</summary>
        public static readonly DependencyProperty MomContentLabelProperty =
            DependencyProperty.Register("MomContentLabel", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("XXX"));

        /// <summary>まもりの初期値を表示したContent名のラベル</summary>
        public object MomContentLabel
        {
            // Written by MomContent_PropertyChanged with the matched DisplayValue or an empty
            // string; it keeps XXX until MomContent changes.
            get { return (object)GetValue(MomContentLabelProperty); }
            set { SetValue(MomContentLabelProperty, value); }
        }

        /// <summary>まもりのValue</summary>
        public static readonly DependencyProperty MomContentProperty =
            DependencyProperty.Register("MomContent", typeof(object), typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata("XXX", MomContent_PropertyChanged));
        /// <summary>まもりの初期値のValue</summary>
        public object MomContent
        {
            // Holds an integer code in any object form whose ToString parses as int; changing it
            // refreshes MomContentLabel.
            get { return (object)GetValue(MomContentProperty); }
            set { SetValue(MomContentProperty, value); }
        }

        /// <summary>
        /// Maps a code to display text. For example, with items (1, "A") and (2, "B"), setting 2
        /// gives MomContentLabel "B", and setting 5 gives an empty string.
        /// </summary>
        private static void MomContent_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ParamComboBoxWTabControlWCollection c)
            {
                // Null or non-numeric values parse to 0.
                int.TryParse(e.NewValue?.ToString(), out int newSelectIndex);
                var ci = c.ContentCollection;
                // When several items share a SelectValue, the first match wins; a null
                // ContentCollection makes the whole expression null.
                var selectstr = ci?.Where(y => y.SelectValue.Equals(newSelectIndex)).Select(x => x.DisplayValue).FirstOrDefault();
                // Writes an empty string rather than null when nothing matches or no list is set.
                if (selectstr == null) { selectstr = string.Empty; }
                c.MomContentLabel = selectstr;
            }
        }
        /// <summary>上と同じにしている</summary>
        public static readonly DependencyProperty IniContentLabelProperty =
            DependencyProperty.Register("IniContentLabel", typeof(object), typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata("XXX"));
        /// <summary>上と同じにしている</summary>
        public object IniContentLabel
        {
            // Filled by IniContent_PropertyChanged in the same way MomContentLabel is filled.
            get { return (object)GetValue(IniContentLabelProperty); }
            set { SetValue(IniContentLabelProperty, value); }
        }

        public static readonly DependencyProperty IniContentProperty =
            DependencyProperty.Register("IniContent", typeof(object), typeof(ParamComboBoxWTabControlWCollection),
                    new PropertyMetadata("XXX", IniContent_PropertyChanged));

        /// <summary>
        /// Integer code resolved into IniContentLabel. Its XXX default is never resolved, because
        /// default values skip the callback.
        /// </summary>
        public object IniContent
        {
            get { return (object)GetValue(IniContentProperty); }
            set { SetValue(IniContentProperty, value); }
        }
        /// <summary>
        /// Runs the same lookup as MomContent_PropertyChanged but writes IniContentLabel; the three
        /// copies must be changed together to stay consistent.
        /// </summary>
        private static void IniContent_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ParamComboBoxWTabControlWCollection c)
            {
                int.TryParse(e.NewValue?.ToString(), out int newSelectIndex);
                var ci = c.ContentCollection;
                var selectstr = ci?.Where(y => y.SelectValue.Equals(newSelectIndex)).Select(x => x.DisplayValue).FirstOrDefault();
                // An empty string marks a missing match or a missing list.
                if (selectstr == null) { selectstr = string.Empty; }
                c.IniContentLabel = selectstr;
            }
        }
        /// <summary>上と同じにしている</summary>
        public static readonly DependencyProperty FacContentLabelProperty =
            DependencyProperty.Register("FacContentLabel", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("XXX"));
        /// <summary>上と同じにしている</summary>
        public object FacContentLabel
        {
            // Filled by FacContent_PropertyChanged with the matched DisplayValue, or an empty
            // string.
            get { return (object)GetValue(FacContentLabelProperty); }
            set { SetValue(FacContentLabelProperty, value); }
        }

        public static readonly DependencyProperty FacContentProperty =
            DependencyProperty.Register("FacContent", typeof(object), typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata("XXX", FacContent_PropertyChanged));

        /// <summary>
        /// Integer code resolved into FacContentLabel whenever it changes.
        /// </summary>
        public object FacContent
        {
            get { return (object)GetValue(FacContentProperty); }
            set { SetValue(FacContentProperty, value); }
        }

        /// <summary>
        /// Third copy of the code-to-text lookup, writing FacContentLabel; for example, with item
        /// (3, "C") present, setting "3" yields "C".
        /// </summary>
        private static void FacContent_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ParamComboBoxWTabControlWCollection c)
            {
                int.TryParse(e.NewValue?.ToString(), out int newSelectIndex);
                var ci = c.ContentCollection;
                var selectstr = ci?.Where(y => y.SelectValue.Equals(newSelectIndex)).Select(x => x.DisplayValue).FirstOrDefault();
                // An empty string stands for no match or a null ContentCollection.
                if (selectstr == null) { selectstr = string.Empty; }
                c.FacContentLabel = selectstr;
            }
        }

        #region TabControlの横幅

        /// <summary>TabControlの横幅</summary>
        public static readonly DependencyProperty TabControlWidthProperty =
            DependencyProperty.Register("TabControlWidth", typeof(GridLength),
            typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata(new GridLength(10, GridUnitType.Star)));

        /// <summary>TabControlの横幅</summary>
        public GridLength TabControlWidth
        {
            // Defaults to 10 star, a proportional share.
            get { return (GridLength)GetValue(TabControlWidthProperty); }
            set { SetValue(TabControlWidthProperty, value); }
        }

        #endregion

        /// <summary>タブのインデックス値を操作する</summary>
        public static readonly DependencyProperty SelectedIndexProperty =
        DependencyProperty.Register(
           "SelectedIndex",
           typeof(int),
           typeof(ParamComboBoxWTabControlWCollection),
           new PropertyMetadata(-1, new PropertyChangedCallback(OnIndexChanged))
            );

        /// <summary>タブのインデックス値を操作する</summary>
        public int SelectedIndex
        {
            // Defaults to -1. That default is never pushed to the tab control, because default
            // values do not run OnIndexChanged.
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Copies each new index onto ValueTabControl, so the tab control follows this property.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ParamComboBoxWTabControlWCollection;
            sender.ValueTabControl.SelectedIndex = (int)e.NewValue;
        }
        #endregion

        #region RightContent

        /// <summary>右側のラベルに表示する文章</summary>
        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register("LabelRightContent", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("XXX"));

        /// <summary>右側のラベルに表示する文章</summary>
        public object LabelRightContent
        {
            // Defaults to the string XXX.
            get { return (object)GetValue(LabelRightContentProperty); }
            set { SetValue(LabelRightContentProperty, value); }
        }

        #endregion

        #region FontSize

        /// <summary>右側のラベルに表示する文章の文字サイズ</summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty =
            DependencyProperty.Register("LabelRightFontSize", typeof(double),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata(12.0));

        /// <summary>右側のラベルに表示する文章の文字サイズ</summary>
        public double LabelRightFontSize
        {
            // Must stay a double literal to match the registered type.
            get { return (double)GetValue(LabelRightFontSizeProperty); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }

        #endregion

        ///フォント色を変える

        #region LabelForeground

        /// <summary>右側のラベルに表示する文章の文字色</summary>
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register("LabelRightForeground", typeof(object),
            typeof(ParamComboBoxWTabControlWCollection), new PropertyMetadata("Black"));

        /// <summary>右側のラベルに表示する文章の文字色</summary>
        public object LabelRightForeground
        {
            // Typed as object, with the string Black as its default.
            get { return (object)GetValue(LabelRightForegroundProperty); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }

        #endregion

        #region ContentWidth

        /// <summary>右側のラベルに表示する文章の幅</summary>
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register("LabelRightWidth", typeof(GridLength),
            typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata(new GridLength(6, GridUnitType.Star)));
        /// <summary>右側のラベルに表示する文章の幅</summary>
        public GridLength LabelRightWidth
        {
            // Defaults to 6 star, a proportional share.
            get { return (GridLength)GetValue(LabelRightWidthProperty); }
            set { SetValue(LabelRightWidthProperty, value); }
        }

        #endregion

        /// <summary>ボタンが表示される大きさをいじる</summary>
        public static readonly DependencyProperty NotSavedIconWidthProperty =
            DependencyProperty.Register("NotSavedIconWidth", typeof(GridLength),
            typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata(new GridLength(0, GridUnitType.Pixel)));

        /// <summary>ボタンが表示される大きさをいじる</summary>
        public GridLength NotSavedIconWidth
        {
            // Defaults to a width of zero pixels.
            get { return (GridLength)GetValue(NotSavedIconWidthProperty); }
            set { SetValue(NotSavedIconWidthProperty, value); }
        }

        /// <summary>ボタンのフォントサイズ</summary>
        public static readonly DependencyProperty NotSaveIconSizeProperty =
            DependencyProperty.Register("NotSaveIconSize", typeof(int), typeof(ParamComboBoxWTabControlWCollection),
            new PropertyMetadata(12));

        /// <summary>ボタンのフォントサイズ</summary>
        public int NotSaveIconSize
        {
            // Typed as int, unlike the double label font sizes, so only whole numbers fit.
            get { return (int)GetValue(NotSaveIconSizeProperty); }
            set { SetValue(NotSaveIconSizeProperty, value); }
        }

        #endregion

        #region Method

        #region Event

        #region ComboBox

        /// <summary>
        /// Subscribers receive the key event's OriginalSource as sender, not this control.
        /// </summary>
        public event EventHandler<KeyEventArgs> ComboBoxKeyDownEvent;
        /// <summary>
        /// Forwards the key first and then, on Enter, asks LabelFirst for focus, so subscribers run
        /// before the focus request.
        /// </summary>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            // The null check skips raising the event when nobody has subscribed.
            if (ComboBoxKeyDownEvent != null) { ComboBoxKeyDownEvent.Invoke(e.OriginalSource, e); }
            if (e.Key == Key.Return)
            {
                LabelFirst.Focus();
            }
        }

        /// <summary>
        /// Receives the selection change with the event's OriginalSource as sender.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> ComboBoxSelectionChangedEvent;
        private void ComboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only forwards the event; the dependency properties are not touched here.
            if (ComboBoxSelectionChangedEvent != null) { ComboBoxSelectionChangedEvent.Invoke(e.OriginalSource, e); }
        }

        /// <summary>
        /// Re-raises mouse-up with the event's OriginalSource as sender.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ComboBoxMouseUp;

        private void MouseUp_Event(object sender, MouseButtonEventArgs e)
        {
            if (ComboBoxMouseUp != null) { ComboBoxMouseUp.Invoke(e.OriginalSource, e); }
        }

        /// <summary>
        /// Plain EventArgs has no OriginalSource, so the handler's own sender is passed on instead.
        /// </summary>
        public event EventHandler<EventArgs> ComboBoxDropDownClosed;

        private void DropDown_Closed(object sender, EventArgs e)
        {
            if (ComboBoxDropDownClosed != null) { ComboBoxDropDownClosed.Invoke(sender, e); }
        }

        #endregion

        #endregion

        /// <summary>コンボボックスの項目のインターフェース</summary>
        public interface ICustomItem
        {
           //属性　タブ名、値
           /// <summary>表示名</summary>

            string DisplayValue{get;set;}
            /// <summary>番地的な値</summary>
            int SelectValue{get;set;}
        }

        /// <summary>
        /// Shared lookup table for all four value callbacks. In this class it is set only by
        /// CBItemSource_PropertyChanged, and it is null until then.
        /// </summary>
        internal IList<ICustomItem> ContentCollection { get; set; }
        #endregion
    }
}
