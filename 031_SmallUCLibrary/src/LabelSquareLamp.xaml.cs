/*
 * Defines a user control with a label and a lamp color, with all four settings held as dependency
 * properties whose wrappers only forward to GetValue and SetValue, so a host can set or bind them
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SmallUCLibrary
{
    /// <summary>
    /// LabelSquareLamp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LabelSquareLamp : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Other controls register a property with this same name without conflict, because a name
        /// only has to be unique per owner type.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty = DependencyProperty.Register("LabelContent", typeof(object), typeof(LabelSquareLamp), new PropertyMetadata("XXX"));
        /// <summary>
        /// The default is 14.0 here, while the sibling controls default their label size to 12.0.
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(LabelSquareLamp), new PropertyMetadata(14.0d));
        /// <summary>
        /// LabelForeground and LampColor are typed object with string defaults, so unset values
        /// read back as the strings "Black" and "Yellow", not as brushes.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register("LabelForeground", typeof(object), typeof(LabelSquareLamp), new PropertyMetadata("Black"));
        public static readonly DependencyProperty LampColorProperty = DependencyProperty.Register("LampColor", typeof(object), typeof(LabelSquareLamp), new PropertyMetadata("Yellow"));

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

        public object LampColor
        {
            get { return (object)GetValue(LampColorProperty); }
            set { SetValue(LampColorProperty, value); }
        }
        #endregion

        public LabelSquareLamp()
        {
            InitializeComponent();
        }


    }
}
