/*
 * Holds the settable state of a user control that pairs a label with a list of items: a label
 * text, a label font size and an item collection. Each value is a WPF dependency property, so
 * markup can set, style or bind it. The CLR properties only forward to GetValue and SetValue, so
 * each returns a local value if one was set and otherwise the registered default.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// ComboBoxLabelR.xaml 的交互逻辑
    /// </summary>
    public partial class ComboBoxLabelR : UserControl
    {
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(ComboBoxLabelR),
                                        new PropertyMetadata("XXX"));

        /// <summary>
        /// The default is written 12.0 because Register checks it against typeof(double); an int
        /// literal 12 would make the type's static initialisation throw.
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(ComboBoxLabelR),
                                        new PropertyMetadata(12.0));

        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof(IEnumerable), typeof(ComboBoxLabelR),
                                        new PropertyMetadata(null));

        public ComboBoxLabelR()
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

        public IEnumerable ItemSource
        {
            get { return (IEnumerable)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }
    }
}
