/*
 * Declares three object-typed dependency properties, BackgroundA, BackgroundB and BackgroundL, so
 * that bindings and styles can set them on this control. Each one defaults to a gray brush.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;

namespace RF_SWITCH.UserControls
{
    /// <summary>
    /// Interaction logic for uc_activecontrol.xaml
    /// </summary>
    public partial class UC_ActiveControl : UserControl
    {
        /// <summary>
        /// The property is typed as object rather than Brush, so it accepts any value. Its default
        /// is the shared Brushes.Gray instance, which WPF keeps frozen.
        /// </summary>
        public static readonly DependencyProperty BackgroundAProperty = DependencyProperty.Register("BackgroundA", typeof(object), typeof(UC_ActiveControl), new PropertyMetadata(Brushes.Gray));
        public static readonly DependencyProperty BackgroundBProperty = DependencyProperty.Register("BackgroundB", typeof(object), typeof(UC_ActiveControl), new PropertyMetadata(Brushes.Gray));
        public static readonly DependencyProperty BackgroundLProperty = DependencyProperty.Register("BackgroundL", typeof(object), typeof(UC_ActiveControl), new PropertyMetadata(Brushes.Gray));
        
        public UC_ActiveControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is only a CLR wrapper, because WPF bindings and styles call GetValue and SetValue
        /// directly. Logic added to the getter or setter would be bypassed by them.
        /// </summary>
        public object BackgroundA
        {
            get { return (object)GetValue(BackgroundAProperty); }
            set { SetValue(BackgroundAProperty, value); }
        }
        public object BackgroundB
        {
            get { return (object)GetValue(BackgroundBProperty); }
            set { SetValue(BackgroundBProperty, value); }
        }
        public object BackgroundL
        {
            get { return (object)GetValue(BackgroundLProperty); }
            set { SetValue(BackgroundLProperty, value); }
        }
        
    } 
}
