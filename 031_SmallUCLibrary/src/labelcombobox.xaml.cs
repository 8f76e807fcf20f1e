/*
 * Holds the state of a user control that shows a label beside a combo box: dependency properties
 * for the label's content, size, weight, colour and alignment, plus the item collection and the
 * selected index. A private handler forwards selection changes through the public
 * LabelComboBox_SelectionChanged event and names this control as the sender. As in the other
 * controls, the wrappers only call GetValue and SetValue, and no change callbacks are registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelComboBox.xaml 的交互逻辑
    /// </summary>
    public partial class LabelComboBox : UserControl
    {
        /// <summary>
        /// Uses the generic EventHandler, so subscribers receive SelectionChangedEventArgs, with
        /// its AddedItems and RemovedItems, without a cast.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> LabelComboBox_SelectionChanged;

        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelComboBox),
                                        new PropertyMetadata("XXX"));

        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelComboBox),
                                        new PropertyMetadata(12.0));

        public static readonly DependencyProperty LabelFontWeightProperty =
            DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(LabelComboBox),
                                        new PropertyMetadata(FontWeights.Regular));

        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelComboBox),
                                        new PropertyMetadata("Black"));

        /// <summary>
        /// default(HorizontalAlignment) is the enum's zero value, Left, so this matches the
        /// explicit Left default used in LabelAutoTextBox.
        /// </summary>
        public static readonly DependencyProperty LabelContentAlignmentProperty =
            DependencyProperty.Register("LabelContentAlignment", typeof(HorizontalAlignment), typeof(LabelComboBox),
                                        new PropertyMetadata(default(HorizontalAlignment)));

        /// <summary>
        /// An IEnumerable with a null default; a null ItemSource reads back as null from the
        /// wrapper's cast.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof(IEnumerable), typeof(LabelComboBox),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Starts at -1, the value a Selector uses for no selection. No validation callback is
        /// registered, so a value past the item count is stored as given.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LabelComboBox),
                                        new PropertyMetadata(-1));

        public LabelComboBox()
        {
            InitializeComponent();
        }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public FontWeight LabelFontWeight
        {
            get { return (FontWeight)GetValue(LabelFontWeightProperty); }
            set { SetValue(LabelFontWeightProperty, value); }
        }

        public object LabelForeground
        {
            get { return GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }

        public HorizontalAlignment LabelContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(LabelContentAlignmentProperty); }
            set { SetValue(LabelContentAlignmentProperty, value); }
        }

        public IEnumerable ItemSource
        {
            get { return (IEnumerable)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Unlike LabelCheckBox, this passes this control as the sender instead of the inner
        /// element, and the null-conditional call does nothing when no one has subscribed.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LabelComboBox_SelectionChanged?.Invoke(this, e);
        }
    }
}
