/*
 * Holds the bindable settings of a composite WPF control and passes its element events on to the
 * host. The settings cover label contents, font sizes, foregrounds and star column widths, plus an
 * item collection, display and value paths, an index and a tag. CBSelectedIndex and CBItemSource
 * bind two-way by default. SelectedIndex is pushed one way into the element ValueTabControl
 * through a change callback. Four private handlers re-raise key-down, selection-changed, mouse-up
 * and drop-down-closed as public events, and the key handler also moves focus to LabelFirst on
 * Return. InitializeComponent must run in the constructor before the callback or handlers touch
 * the named elements.
 */
using System;
using System.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SmallUCLibrary
{
    /// <summary>
    /// ParamComboBoxWTabControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ParamComboBoxWTabControl : UserControl
    {
        /// <summary>
        /// CBSelectedIndexプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CBSelectedIndexProperty
            = DependencyProperty.Register(nameof(CBSelectedIndex), typeof(int), typeof(ParamComboBoxWTabControl), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// CBItemSourceプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CBItemSourceProperty
            = DependencyProperty.Register(nameof(CBItemSource), typeof(System.Collections.IEnumerable), typeof(ParamComboBoxWTabControl), new FrameworkPropertyMetadata((System.Collections.IEnumerable)null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        /// <summary>
        /// ComboBoxWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty ComboBoxWidthProperty
            = DependencyProperty.Register(nameof(ComboBoxWidth), typeof(GridLength), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(new GridLength(15, GridUnitType.Star)));

        /// <summary>
        /// CBSelectedValuePathプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CBSelectedValuePathProperty
            = DependencyProperty.Register(nameof(CBSelectedValuePath), typeof(string), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// CBDisplayMemberPathプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CBDisplayMemberPathProperty
            = DependencyProperty.Register(nameof(CBDisplayMemberPath), typeof(string), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// No metadata options are given, so unlike CBSelectedIndex and CBItemSource, a binding on
        /// CBTag stays one-way unless the binding itself says TwoWay.
        /// </summary>
        public static readonly DependencyProperty CBTagProperty
            = DependencyProperty.Register(nameof(CBTag), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(null));

        #region collection binding機能実装部
        /// <summary>
        /// BindsTwoWayByDefault means a binding on this property with no Mode set writes changes
        /// made on this control back to its source. The default -1 is the usual WPF value for no
        /// selection.
        /// </summary>
        public int CBSelectedIndex
        {
            // The cast from GetValue cannot fail, because the property is registered as int. It
            // returns -1 until a value is set.
            get { return (int)(GetValue(CBSelectedIndexProperty)); }
            set { SetValue(CBSelectedIndexProperty, value); }

        }

        /// <summary>
        /// Typed as the non-generic IEnumerable, so any collection can be assigned, such as an
        /// array, a List or an ObservableCollection. It is null until set, and it binds two-way by
        /// default like CBSelectedIndex.
        /// </summary>
        public System.Collections.IEnumerable CBItemSource
        {
            get { return (System.Collections.IEnumerable)(GetValue(CBItemSourceProperty)); }
            set { SetValue(CBItemSourceProperty, value); }
        }

        /// <summary>
        /// A Star GridLength is a relative weight, not pixels. A 15* column next to a 17* column
        /// splits their shared space 15:17, which is about 47% and 53%.
        /// </summary>
        public GridLength ComboBoxWidth
        {
            get { return (GridLength)(GetValue(ComboBoxWidthProperty)); }
            set { SetValue(ComboBoxWidthProperty, value); }
        }

        /// <summary>
        /// DisplayList Value binding Property
        /// </summary>
        public string CBSelectedValuePath
        {
            // The default is an empty string. On a WPF selector an empty SelectedValuePath makes
            // the selected item itself the selected value.
            get { return (string)(GetValue(CBSelectedValuePathProperty)); }
            set { SetValue(CBSelectedValuePathProperty, value); }
        }

        /// <summary>
        /// DisplayList Name binding Property
        /// </summary>
        public string CBDisplayMemberPath
        {
            // On an ItemsControl an empty DisplayMemberPath makes each item show its ToString()
            // text, so the empty default shows items as they are.
            get { return (string)(GetValue(CBDisplayMemberPathProperty)); }
            set { SetValue(CBDisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Tag binding Property
        /// Tagを利用している場合は、FontSize,Foregroundをbindに対応させること
        /// </summary>
        public object CBTag
        {
            // Returns null until a tag is assigned; the cast to object changes nothing.
            get { return (object)(GetValue(CBTagProperty)); }
            set { SetValue(CBTagProperty, value); }
        }
        #endregion

        #region LabelFirstContentプロパティ
        /// <summary>
        /// LabelFirstContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty
            = DependencyProperty.Register(nameof(LabelFirstContent), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// LabelFirstのContentプロパティ
        /// </summary>
        public object LabelFirstContent
        {
            // Typed object, so a string, a number or a whole element can be assigned as content.
            // There is no change callback, so only bindings pick up new values.
            get { return (object)(GetValue(LabelFirstContentProperty)); }
            set { SetValue(LabelFirstContentProperty, value); }
        }
        #endregion

        #region FontSizeプロパティ
        /// <summary>
        /// FontSizeプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty
            = DependencyProperty.Register(nameof(LabelFirstFontSize), typeof(double), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(12.0));
        /// <summary>
        /// LabelFirstFontSizeプロパティ
        /// </summary>
        public double LabelFirstFontSize
        {
            // The default must be the double literal 12.0, because WPF rejects a default whose
            // type differs from the registered type. An int 12 would throw when the type is first
            // initialised.
            get { return (double)(GetValue(LabelFirstFontSizeProperty)); }
            set { SetValue(LabelFirstFontSizeProperty, value); }
        }
        #endregion

        #region LabelFirstForegroundプロパティ
        /// <summary>
        /// LabelFirstForegroundプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty
            = DependencyProperty.Register(nameof(LabelFirstForeground), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("Black"));
        /// <summary>
        /// LabelFirstForegroundプロパティ
        /// </summary>
        public object LabelFirstForeground
        {
            // Because the property is typed object, its default is the string "Black" and not a
            // Brush. A consumer that binds it to a Brush property depends on conversion from that
            // string.
            get { return (object)(GetValue(LabelFirstForegroundProperty)); }
            set { SetValue(LabelFirstForegroundProperty, value); }
        }
        #endregion

        #region LabelFirstWidthプロパティ
        /// <summary>
        /// LabelFirstWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty
            = DependencyProperty.Register(nameof(LabelFirstWidth), typeof(GridLength), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(new GridLength(17, GridUnitType.Star)));
        /// <summary>
        /// LabelFirstWidthプロパティ
        /// </summary>
        public GridLength LabelFirstWidth
        {
            // The four default star weights in this control are 17, 15, 10 and 6. Only their
            // ratios matter, so doubling all of them changes nothing.
            get { return (GridLength)(GetValue(LabelFirstWidthProperty)); }
            set { SetValue(LabelFirstWidthProperty, value); }
        }
        #endregion

        #region MomContentプロパティ
        /// <summary>
        /// MomContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty MomContentProperty
            = DependencyProperty.Register(nameof(MomContent), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// MomContentのContentプロパティ
        /// </summary>
        public object MomContent
        {
            // MomContent, IniContent and FacContent share one pattern: object-typed content with
            // the default "XXX" and no change callback.
            get { return (object)(GetValue(MomContentProperty)); }
            set { SetValue(MomContentProperty, value); }
        }
        #endregion

        #region IniContentプロパティ
        /// <summary>
        /// IniContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty IniContentProperty
            = DependencyProperty.Register(nameof(IniContent), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// IniContentのContentプロパティ
        /// </summary>
        public object IniContent
        {
            get { return (object)(GetValue(IniContentProperty)); }
            set { SetValue(IniContentProperty, value); }
        }
        #endregion

        #region FacContentプロパティ
        /// <summary>
        /// FacContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty FacContentProperty
            = DependencyProperty.Register(nameof(FacContent), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// FacContentのContentプロパティ
        /// </summary>
        public object FacContent
        {
            get { return (object)(GetValue(FacContentProperty)); }
            set { SetValue(FacContentProperty, value); }
        }
        #endregion

        #region TabControlWidthプロパティ
        /// <summary>
        /// TabControlWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty TabControlWidthProperty
            = DependencyProperty.Register(nameof(TabControlWidth), typeof(GridLength), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(new GridLength(10, GridUnitType.Star)));
        /// <summary>
        /// TabControlWidthプロパティ
        /// </summary>
        public GridLength TabControlWidth
        {
            // The default weight of 10 is compared against the other star widths, not pixels.
            get { return (GridLength)(GetValue(TabControlWidthProperty)); }
            set { SetValue(TabControlWidthProperty, value); }
        }
        #endregion

        #region SelectedIndexプロパティ
        /// <summary>
        /// SelectedIndexプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty
            = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(-1, OnIndexChanged));

        /// <summary>
        /// SelectedIndexプロパティ
        /// </summary>
        public int SelectedIndex
        {
            // Unlike CBSelectedIndex, this property is not two-way by default, and nothing here
            // reads ValueTabControl back. A tab selected inside the control therefore does not
            // update this value.
            get { return (int)(GetValue(SelectedIndexProperty)); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value changes, so the default -1 is never pushed and
        /// ValueTabControl keeps its own first selection until SelectedIndex is set to another
        /// value. For example, setting 2 selects the third tab, and setting 2 again does nothing. d
        /// is always this control type because the property is registered on it. ValueTabControl
        /// exists only after InitializeComponent.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ParamComboBoxWTabControl).ValueTabControl.SelectedIndex = (int)e.NewValue;
        } 
        #endregion

        #region LabelRightContentプロパティ
        /// <summary>
        /// LabelRightContentプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty
            = DependencyProperty.Register(nameof(LabelRightContent), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("XXX"));
        /// <summary>
        /// LabelRightContentのContentプロパティ
        /// </summary>
        public object LabelRightContent
        {
            get { return (object)(GetValue(LabelRightContentProperty)); }
            set { SetValue(LabelRightContentProperty, value); }
        }
        #endregion

        #region FontSizeプロパティ
        /// <summary>
        /// FontSizeプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightFontSizeProperty
            = DependencyProperty.Register(nameof(LabelRightFontSize), typeof(double), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(12.0));
        /// <summary>
        /// FontSizeプロパティ
        /// </summary>
        public double LabelRightFontSize
        {
            get { return (double)(GetValue(LabelRightFontSizeProperty)); }
            set { SetValue(LabelRightFontSizeProperty, value); }
        }
        #endregion

        #region LabelRightForegroundプロパティ
        /// <summary>
        /// LabelRightForegroundプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty
            = DependencyProperty.Register(nameof(LabelRightForeground), typeof(object), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata("Black"));
        /// <summary>
        /// LabelRightForegroundプロパティ
        /// </summary>
        public object LabelRightForeground
        {
            get { return (object)(GetValue(LabelRightForegroundProperty)); }
            set { SetValue(LabelRightForegroundProperty, value); }
        }
        #endregion

        #region LabelRightWidthプロパティ
        /// <summary>
        /// LabelRightWidthプロパティの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty
            = DependencyProperty.Register(nameof(LabelRightWidth), typeof(GridLength), typeof(ParamComboBoxWTabControl),
                new PropertyMetadata(new GridLength(6, GridUnitType.Star)));
        /// <summary>
        /// LabelRightWidthプロパティ
        /// </summary>
        public GridLength LabelRightWidth
        {
            // The default weight of 6 is the smallest of the four star widths, so this column gets
            // the least share of any space they divide.
            get { return (GridLength)(GetValue(LabelRightWidthProperty)); }
            set { SetValue(LabelRightWidthProperty, value); }
        }
        #endregion

        #region ComboBoxKeyDownイベント
        /// <summary>
        /// ComboBoxKeyDownイベント
        /// </summary>
        public event EventHandler<KeyEventArgs> ComboBoxKeyDownEvent;

        /// <summary>
        /// ComboBoxでキーダウンイベントを処理したときに呼ぶ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyDown_Event(object sender, KeyEventArgs e)
        {
            //外部に通知する
            if (ComboBoxKeyDownEvent != null)
            {
                // The sender passed on is e.OriginalSource, the element that first received the
                // key, which may be a part inside the combo box rather than this control.
                // Subscribers run before the Return check below.
                ComboBoxKeyDownEvent(e.OriginalSource, e);
            }
            // Key.Return and Key.Enter are the same enum value. e.Handled is left unchanged, so
            // the key keeps routing after focus moves to LabelFirst.
            if (e.Key == Key.Return)
            {
                this.LabelFirst.Focus();
            }
        }
        #endregion

        #region ComboBoxSelectionChangedイベント
        /// <summary>
        /// ComboBoxSelectionChangedイベント
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> ComboBoxSelectionChangedEvent;

        /// <summary>
        /// ComboBoxでSelectionChanged値を処理したときに呼ぶ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //外部に通知する
            if (ComboBoxSelectionChangedEvent != null)
            {
                // The args reach subscribers as they are, with their AddedItems and RemovedItems
                // lists. The sender is the original source element, not this control.
                ComboBoxSelectionChangedEvent(e.OriginalSource, e);
            }
        }
        #endregion

        #region ComboBoxマウスアップイベント
        /// <summary>
        /// ComboBoxマウスアップイベントイベント
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ComboBoxMouseUp;

        /// <summary>
        /// ComboBoxでマウスアップイベントを処理したときに呼ぶ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseUp_Event(object sender, MouseButtonEventArgs e)
        {
            //外部に通知する
            if (ComboBoxMouseUp != null)
            {
                // No button is checked, so a release of any mouse button is forwarded, with the
                // original source as sender.
                ComboBoxMouseUp(e.OriginalSource, e);
            }
        }
        #endregion

        #region ComboBoxドロップダウンクローズイベント
        /// <summary>
        /// ComboBoxドロップダウンクローズイベントイベント
        /// </summary>
        public event EventHandler<EventArgs> ComboBoxDropDownClosed;

        /// <summary>
        /// ComboBoxでドロップダウンクローズイベントを処理したときに呼ぶ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_Closed(object sender, EventArgs e)
        {
            //外部に通知する
            if (ComboBoxDropDownClosed != null)
            {
                // Plain EventArgs has no OriginalSource, so this handler passes on its own sender
                // instead, unlike the three handlers above.
                ComboBoxDropDownClosed(sender, e);
            }
        }
        #endregion

        public ParamComboBoxWTabControl()
        {
            // Builds the element tree from the XAML and assigns the named fields ValueTabControl
            // and LabelFirst. OnIndexChanged and KeyDown_Event rely on these fields being set.
            InitializeComponent();
        }
    }
}
