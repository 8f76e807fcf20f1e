/*
 * User control that exposes an item source, a checked flag, label content and header content as
 * dependency properties for its XAML to bind. It forwards clicks on its inner checkbox to
 * subscribers through the CheckBoxClick event. Apart from the header text, the defaults are null
 * or false.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_ListBoxCB.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ListBoxCB : UserControl
    {
        public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.Register("ItemSource", typeof(IEnumerable), typeof(UC_ListBoxCB), new PropertyMetadata(null));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(UC_ListBoxCB), new PropertyMetadata(false));
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(UC_ListBoxCB), new PropertyMetadata(null));
        /// <summary>
        /// The header shows the literal text "Header" until a host sets or binds HeaderContent.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register("HeaderContent", typeof(object), typeof(UC_ListBoxCB), new PropertyMetadata("Header"));


        public UC_ListBoxCB()
        {
            InitializeComponent();
        }

        public IEnumerable ItemSource
        {
            get { return (IEnumerable)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        /// <summary>
        /// Handlers receive the inner checkbox as sender and the routed event args, so they can
        /// read that checkbox's own state.
        /// </summary>
        public event EventHandler CheckBoxClick;

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers the click is dropped and nothing else reacts to it here.
            if (CheckBoxClick != null)
            {
                CheckBoxClick(sender, e);
            }
        }
    }
}
