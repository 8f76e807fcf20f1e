/*
 * Declares a panel control that exposes two bindable dependency properties: a display index of any
 * type and a ChannelView model. This lets the XAML and the parent bind a channel and its number to
 * the control. The code-behind adds nothing beyond loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DEVICE_BRTL44.BRTL44.Views;

namespace DEVICE_BRTL44
{
    /// <summary>
    /// UC_ChannelOrBandParams.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ChannelOrBandParams : UserControl
    {
        public UC_ChannelOrBandParams()
        {
            InitializeComponent();
        }      
        

        #region Dependency Property

        //通道索引数字
        public static readonly DependencyProperty DisplayIndexProperty =
           DependencyProperty.Register("DisplayIndex", typeof(object), typeof(UC_ChannelOrBandParams), new PropertyMetadata());
        /// <summary>
        /// Typed as object, so an int, a string or any other value can be bound; unset, it is null.
        /// </summary>
        public object DisplayIndex
        {
            get { return GetValue(DisplayIndexProperty); }
            set { SetValue(DisplayIndexProperty, value); }
        }

        //通道实体Model
        public static readonly DependencyProperty ChannelViewProperty =
           DependencyProperty.Register("ChannelView", typeof(ChannelView), typeof(UC_ChannelOrBandParams), new PropertyMetadata());
        /// <summary>
        /// The getter casts the stored value to ChannelView; the empty PropertyMetadata makes the
        /// default null.
        /// </summary>
        public ChannelView ChannelView
        {
            get { return (ChannelView)GetValue(ChannelViewProperty); }
            set { SetValue(ChannelViewProperty, value); }
        }        
        #endregion
    }
}
