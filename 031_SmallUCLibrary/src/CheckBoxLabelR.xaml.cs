/*
 * Exposes a check state, a label's content, font size and foreground as dependency properties with
 * defaults. Each click that reaches CheckBox_Click is forwarded to subscribers of CheckBoxClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace SmallUCLibrary
{
    /// <summary>
    /// Logique d'interaction pour CheckBoxLabelR.xaml
    /// </summary>
    public partial class CheckBoxLabelR : UserControl
    {
        public CheckBoxLabelR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false; with plain PropertyMetadata, a binding needs Mode=TwoWay to push
        /// check changes back to its source.
        /// </summary>
        public static readonly DependencyProperty IsCBCheckedProperty =
            DependencyProperty.Register("IsCBChecked", typeof(bool), typeof(CheckBoxLabelR), new PropertyMetadata(false));

        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(CheckBoxLabelR), new PropertyMetadata("XXX"));

        /// <summary>
        /// The default is cast to double to match the registered type; an int default would make
        /// Register throw.
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty =
           DependencyProperty.Register("LabelFontSize", typeof(double), typeof(CheckBoxLabelR), new PropertyMetadata((double)12));

        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(object), typeof(CheckBoxLabelR), new PropertyMetadata("Black"));

        public bool IsCBChecked
        {
            get { return (bool)GetValue(IsCBCheckedProperty); }
            set { SetValue(IsCBCheckedProperty, value); }
        }
        public object LabelContent
        {
            get { return (object)GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }
        public object LabelForeground
        {
            get { return (object)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }


        /// <summary>
        /// Declared as a plain EventHandler, so the RoutedEventArgs travel as EventArgs and
        /// subscribers must cast them to read routing data.
        /// </summary>
        public event EventHandler CheckBoxClick;

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Raised only when there are subscribers, and it passes on the sender the handler
            // received rather than this user control.
            if (CheckBoxClick != null)
            {
                CheckBoxClick(sender, e);
            }
        }
    }
}
