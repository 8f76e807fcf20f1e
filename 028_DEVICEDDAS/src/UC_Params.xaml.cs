/*
 * User control with a LastLabelVisible dependency property, which defaults to Visible, so a host
 * can show or hide its last label from XAML or a binding.
 */
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS
{
    /// <summary>
    /// UC_Params.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Params : UserControl
    {
        /// <summary>
        /// In WPF, Collapsed frees the label's layout space, while Hidden keeps that space empty.
        /// </summary>
        public static readonly DependencyProperty LastLabelVisibleProperty = DependencyProperty.Register("LastLabelVisible", typeof(Visibility), typeof(UC_Params), new PropertyMetadata(Visibility.Visible));

        public UC_Params()
        {
            InitializeComponent();
        }

        public Visibility LastLabelVisible
        {
            get { return (Visibility)GetValue(LastLabelVisibleProperty); }
            set { SetValue(LastLabelVisibleProperty, value); }
        }
    }
}
