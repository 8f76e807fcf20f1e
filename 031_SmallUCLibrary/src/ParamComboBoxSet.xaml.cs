/*
 * Defines a WPF UserControl that wraps a selector with four sets of label properties (first, left,
 * center, right) and exposes the selector's index, items, value path, display path and command,
 * plus each label's content, font size, colour and star width, as dependency properties.
 * CBSelectedIndex and CBItemSource bind two-way by default, so a selection can flow back to its
 * source without any extra code. Two handlers carry the behaviour. A key-down handler forwards
 * every key to ComboBoxKeyDownEvent and then moves focus to LabelFirst on Return. A
 * selection-changed handler runs CBCommand and then raises ComboBoxSelectionChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SmallUCLibrary
{
    /// <summary>
    /// DataGridで利用するのに便利な Line 1 用のパラメータ set UserControl
    /// </summary>
    /// 220 <remarks>他常設コントロールを壊さない</remarks>
    ///FONTSIZE修正
    public partial class ParamComboBoxSet : UserControl
    {
        /// <summary>
        /// InitializeComponent has to run before any handler, because KeyDown_Event reaches
        /// LabelFirst through the field it assigns.
        /// </summary>
        public ParamComboBoxSet()
        {
            InitializeComponent();
        }

        #region　[ 依存関係プロパティ ]

        /// <summary>
        /// Default -1, the standard no-selection index. It binds two-way by default, so a binding
        /// that gives no Mode writes the user's pick back to its source: choosing the third item
        /// sends 2.
        /// </summary>
        public static readonly DependencyProperty CBSelectedIndexProperty =
            DependencyProperty.Register(
                nameof(CBSelectedIndex),
                typeof(int),
                typeof(ParamComboBoxSet),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// SelectedIndex
        /// <para>型 int</para>
        /// </summary>
        /// <value>SelectedIndex</value>
        /// ComboBox1.SelectedIndex
        public int CBSelectedIndex
        {
            get
            {
                return (int)GetValue(CBSelectedIndexProperty);
            }
            set
            {
                SetValue(CBSelectedIndexProperty, value);
            }
        }


        /// <summary>
        /// Typed as the non-generic IEnumerable, so any list or collection fits. The default is
        /// null, which leaves the list empty until a source is bound. The code here never assigns a
        /// new collection, so the two-way default only matters if a bound target pushes one.
        /// </summary>
        public static readonly DependencyProperty CBItemSourceProperty =
            DependencyProperty.Register(
                nameof(CBItemSource),
                typeof(System.Collections.IEnumerable),
                typeof(ParamComboBoxSet),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// ItemSource
        /// <para>型 System.Collections.IEnumerable</para>
        /// </summary>
        /// <value>ItemSourceプロパティにオブジェクト一覧をセットすることで，一度にコレクション登録する。</value>
        /// 通常，登録先のVMは Collection<nameOfcontent> 型。
        public System.Collections.IEnumerable CBItemSource
        {
            get
            {
                return (System.Collections.IEnumerable)GetValue(CBItemSourceProperty);
            }
            set
            {
                SetValue(CBItemSourceProperty, value);
            }
        }


        /// <summary>
        /// Default 15*, the largest share here. With LabelFirstWidth at 10*, 250 px split between
        /// just those two would give 150 px and 100 px.
        /// </summary>
        public static readonly DependencyProperty ComboBoxWidthProperty =
            DependencyProperty.Register(
                nameof(ComboBoxWidth),
                typeof(GridLength),
                typeof(ParamComboBoxSet),
                new PropertyMetadata(new GridLength(15.0, GridUnitType.Star)));

        /// <summary>
        /// コントロール内で ComboBox が占める幅を登録
        /// </summary>
        public GridLength ComboBoxWidth
        {
            get
            {
                return (GridLength)GetValue(ComboBoxWidthProperty);
            }
            set
            {
                SetValue(ComboBoxWidthProperty, value);
            }
        }


        /// <summary>
        /// Typed object with the default XXX. The same default is used for the left, center and
        /// right label contents.
        /// </summary>
        public static readonly DependencyProperty LabelFirstContentProperty =
            DependencyProperty.Register(
                nameof(LabelFirstContent),
                typeof(object),
                typeof(ParamComboBoxSet),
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
        /// Default 12.0. Code that calls SetValue directly must pass a double, because an int is
        /// rejected by the dependency property's type check.
        /// </summary>
        public static readonly DependencyProperty LabelFirstFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelFirstFontSize),
                typeof(Double),
                typeof(ParamComboBoxSet),
                new PropertyMetadata(12.0));

        /// <summary>
        /// 最初の Lable の Font size を設定
        /// </summary>
        public Double LabelFirstFontSize
        {
            get
            {
                return (Double)GetValue(LabelFirstFontSizeProperty);
            }
            set
            {
                SetValue(LabelFirstFontSizeProperty, value);
            }
        }


        /// <summary>
        /// Typed object, so the default stays the string Black. Any conversion to a brush is left
        /// to whatever reads it.
        /// </summary>
        public static readonly DependencyProperty LabelFirstForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelFirstForeground),
                typeof(object),
                typeof(ParamComboBoxSet),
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
        /// Default 10*, the same as LabelLeftWidth and StatePanelWidth.
        /// </summary>
        public static readonly DependencyProperty LabelFirstWidthProperty =
            DependencyProperty.Register(
                nameof(LabelFirstWidth),
                typeof(GridLength),
                typeof(ParamComboBoxSet),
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
        /// Default XXX, like the other label contents.
        /// </summary>
        public static readonly DependencyProperty LabelRightContentProperty =
            DependencyProperty.Register(
                nameof(LabelRightContent),
                typeof(object),
                typeof(ParamComboBoxSet),
                new PropertyMetadata("XXX"));

        /// <summary>
        /// 右端の Lable の内容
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
                typeof(Double),
                typeof(ParamComboBoxSet),
                new PropertyMetadata(12.0));

        /// <summary>
        /// 右端の Lable の Font size を設定
        /// </summary>
        public Double LabelRightFontSize
        {
            get
            {
                return (Double)GetValue(LabelRightFontSizeProperty);
            }
            set
            {
                SetValue(LabelRightFontSizeProperty, value);
            }
        }


        /// <summary>
        /// Typed object, default Black, mirroring the other foregrounds.
        /// </summary>
        public static readonly DependencyProperty LabelRightForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelRightForeground), 
                typeof(object), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata("Black"));

        /// <summary>
        /// 右端の Lable の前景色を設定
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
        /// The default 0* gives a zero share, so whatever uses this width gets no space unless a
        /// caller sets a positive star or pixel value.
        /// </summary>
        public static readonly DependencyProperty LabelRightWidthProperty =
            DependencyProperty.Register(
                nameof(LabelRightWidth), 
                typeof(GridLength), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(new GridLength(0.0, GridUnitType.Star)));

        /// <summary>
        /// 右端の Lable が何 Star の幅を持つか設定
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
        /// Content for the left label, default XXX, typed object so text or an element both fit.
        /// </summary>
        public static readonly DependencyProperty LabelLeftContentProperty =
            DependencyProperty.Register(
                nameof(LabelLeftContent), 
                typeof(object), 
                typeof(ParamComboBoxSet),
                new PropertyMetadata("XXX"));

        /// <summary>
        /// 左端の Lable の内容
        /// </summary>
        public object LabelLeftContent
        {
            get
            {
                return GetValue(LabelLeftContentProperty);
            }
            set
            {
                SetValue(LabelLeftContentProperty, value);
            }
        }


        public static readonly DependencyProperty LabelLeftFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelLeftFontSize), 
                typeof(Double), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(12.0));

        /// <summary>
        /// 左端の Lable の Font size を設定
        /// </summary>
        public Double LabelLeftFontSize
        {
            get
            {
                return (Double)GetValue(LabelLeftFontSizeProperty);
            }
            set
            {
                SetValue(LabelLeftFontSizeProperty, value);
            }
        }


        /// <summary>
        /// Typed object with the default Black, like the other label colours.
        /// </summary>
        public static readonly DependencyProperty LabelLeftForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelLeftForeground), 
                typeof(object), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata("Black"));

        /// <summary>
        /// 左端の Lable の前景色を設定
        /// </summary>
        public object LabelLeftForeground
        {
            get
            {
                return GetValue(LabelLeftForegroundProperty);
            }
            set
            {
                SetValue(LabelLeftForegroundProperty, value);
            }
        }


        /// <summary>
        /// Default 10*. With CenterWidth at 4*, those two alone would split 140 px into 100 px and
        /// 40 px.
        /// </summary>
        public static readonly DependencyProperty LabelLeftWidthProperty =
            DependencyProperty.Register(
                nameof(LabelLeftWidth), 
                typeof(GridLength), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(new GridLength(10.0, GridUnitType.Star)));

        /// <summary>
        /// 左端の Lable が何 Star の幅を持つか設定
        /// </summary>
        public GridLength LabelLeftWidth
        {
            get
            {
                return (GridLength)GetValue(LabelLeftWidthProperty);
            }
            set
            {
                SetValue(LabelLeftWidthProperty, value);
            }
        }


        /// <summary>
        /// Content for the center label, default XXX, typed object.
        /// </summary>
        public static readonly DependencyProperty LabelCenterContentProperty =
            DependencyProperty.Register(
                nameof(LabelCenterContent), 
                typeof(object), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata("XXX"));

        /// <summary>
        /// 中央の Lable の内容
        /// </summary>
        public object LabelCenterContent
        {
            get
            {
                return GetValue(LabelCenterContentProperty);
            }
            set
            {
                SetValue(LabelCenterContentProperty, value);
            }
        }


        /// <summary>
        /// Default 12.0 as a double, the same as the other label font sizes.
        /// </summary>
        public static readonly DependencyProperty LabelCenterFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelCenterFontSize), 
                typeof(Double), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(12.0));

        /// <summary>
        /// 中央の Lable の Font size を設定
        /// </summary>
        public Double LabelCenterFontSize
        {
            get
            {
                return (Double)GetValue(LabelCenterFontSizeProperty);
            }
            set
            {
                SetValue(LabelCenterFontSizeProperty, value);
            }
        }


        public static readonly DependencyProperty LabelCenterForegroundProperty =
            DependencyProperty.Register(
                nameof(LabelCenterForeground), 
                typeof(object), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata("Black"));

        /// <summary>
        /// 中央の Lable の前景色を設定
        /// </summary>
        public object LabelCenterForeground
        {
            get
            {
                return GetValue(LabelCenterForegroundProperty);
            }
            set
            {
                SetValue(LabelCenterForegroundProperty, value);
            }
        }


        /// <summary>
        /// Default 4*, the narrowest non-zero default share among the widths here.
        /// </summary>
        public static readonly DependencyProperty LabelCenterWidthProperty =
            DependencyProperty.Register(
                nameof(LabelCenterWidth), 
                typeof(GridLength), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(new GridLength(4.0, GridUnitType.Star)));

        /// <summary>
        /// 中央の Lable が何 Star の幅を持つか設定
        /// </summary>
        public GridLength LabelCenterWidth
        {
            get
            {
                return (GridLength)GetValue(LabelCenterWidthProperty);
            }
            set
            {
                SetValue(LabelCenterWidthProperty, value);
            }
        }


        /// <summary>
        /// Default 10*, equal to LabelFirstWidth and LabelLeftWidth, so those three get equal space
        /// when they share it.
        /// </summary>
        public static readonly DependencyProperty StatePanelWidthProperty =
            DependencyProperty.Register(
                nameof(StatePanelWidth), 
                typeof(GridLength), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(new GridLength(10.0, GridUnitType.Star)));

        /// <summary>
        /// StateComboBox が何 Star の幅を持つか設定
        /// </summary>
        public GridLength StatePanelWidth
        {
            get
            {
                return (GridLength)GetValue(StatePanelWidthProperty);
            }
            set
            {
                SetValue(StatePanelWidthProperty, value);
            }
        }


        /// <summary>
        /// Defaults to an empty string. Setting a property name such as Id makes the selected value
        /// that member of the chosen item instead of the item itself.
        /// </summary>
        public static readonly DependencyProperty CBSelectedValuePathProperty =
            DependencyProperty.Register(
                nameof(CBSelectedValuePath), 
                typeof(string), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// SelectedValuePath
        /// <para>型 String</para>
        /// </summary>
        /// <value>SelectedValuePathプロパティにはリソースのプロパティを指定すること。</value>
        /// ComboBox1.SelectedValuePath
        public string CBSelectedValuePath
        {
            get
            {
                return (string)GetValue(CBSelectedValuePathProperty);
            }
            set
            {
                SetValue(CBSelectedValuePathProperty, value);
            }
        }


        /// <summary>
        /// Defaults to an empty string. A property name such as Name makes each item show that
        /// member instead of its ToString text.
        /// </summary>
        public static readonly DependencyProperty CBDisplayMemberPathProperty =
            DependencyProperty.Register(
                nameof(CBDisplayMemberPath), 
                typeof(string), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// DisplayMemberPath
        /// <para>型 String</para>
        /// </summary>
        /// <value>DisplayMemberPathプロパティにはリソースのプロパティを指定すること。</value>
        /// ComboBox1.DisplayMemberPath
        public string CBDisplayMemberPath
        {
            get
            {
                return (string)GetValue(CBDisplayMemberPathProperty);
            }
            set
            {
                SetValue(CBDisplayMemberPathProperty, value);
            }
        }

        /// <summary>
        /// Defaults to null, and while it is null a selection change runs no command and only
        /// raises the .NET event.
        /// </summary>
        public static readonly DependencyProperty CBCommandProperty =
            DependencyProperty.Register(
                nameof(CBCommand),
                typeof(ICommand), 
                typeof(ParamComboBoxSet), 
                new PropertyMetadata(null));

        /// <summary>
        /// コマンド
        /// </summary>
        public ICommand CBCommand
        {
            get { return (ICommand)GetValue(CBCommandProperty); }
            set { SetValue(CBCommandProperty, value); }
        }

        #endregion

        /// <summary>
        /// Raised for every key that reaches KeyDown_Event, before the Return check. The sender is
        /// the event's OriginalSource, not this control.
        /// </summary>
        public event EventHandler<System.Windows.Input.KeyEventArgs> ComboBoxKeyDownEvent;

        /// <summary>
        /// ComboBoxでKeyDownのときの挙動 Return Key を押すと Lable にフォーカス
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">KeyEventArgs</param>
        /// <remarks>ユーザ操作におけるよりフォーカスを伴う動作の省力化を期待する</remarks>
        private void KeyDown_Event(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Subscribers run first, so they see the key before focus moves. The Return branch
            // below does not look at e.Handled, so marking the event handled does not stop the
            // focus change.
            if (this.ComboBoxKeyDownEvent != null)
                ComboBoxKeyDownEvent(e.OriginalSource, e);

            // Only Return moves focus. Key.Return and Key.Enter are the same enum value in WPF, so
            // either name matches.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Moving focus to the first label takes keyboard focus off the selector in one key
                // press. The bool returned by Focus is not used, so a failed focus change goes
                // unnoticed.
                this.LabelFirst.Focus();
            }
        }

        /// <summary>
        /// Raised after CBCommand has run, with OriginalSource as the sender. Subscribers therefore
        /// see any state the command has already changed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> ComboBoxSelectionChangedEvent;

        /// <summary>
        /// ComboBoxで選択が変わったときの挙動 CBCommand を実行
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void ComboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // CanExecute is not checked here, so a non-null command runs on every selection
            // change, including ones caused by the bound index or item source changing.
            if (this.CBCommand != null)
            {
                // The command parameter is the sender, meaning the element whose selection
                // changed, not the newly selected item. A command that needs the value must read
                // it from that element or from its bound source.
                CBCommand.Execute(sender);
            }
            
            // This runs only after the command has returned. If there are no subscribers, the
            // handler ends here with no further effect.
            if (this.ComboBoxSelectionChangedEvent != null)
                ComboBoxSelectionChangedEvent(e.OriginalSource, e);
        }
    }
}
