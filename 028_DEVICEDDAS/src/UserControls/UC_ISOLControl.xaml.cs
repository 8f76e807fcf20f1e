/*
 * A WPF user control that exposes two string dependency properties, Status and ValidCount, so a
 * host can bind text into it. It also passes its own start and stop handlers, wired from its XAML,
 * to the host through the StartClick and StopClick events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DEVICE_DDAS.UserControls
{
    /// <summary>
    /// UC_ISOLControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_ISOLControl : UserControl
    {
        public UC_ISOLControl()
        {
            InitializeComponent();
        }
        public string Status
        {
            get { return (string)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }
        /// <summary>
        /// Until a value is set or bound, Status reads "IsolStatus".
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(string),
            typeof(UC_ISOLControl), new PropertyMetadata("IsolStatus"));

        public string ValidCount
        {
            get { return (string)GetValue(ValidCountProperty); }
            set { SetValue(ValidCountProperty, value); }
        }
        /// <summary>
        /// ValidCount is a string, not a number, and reads "000" until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty ValidCountProperty =
            DependencyProperty.Register("ValidCount", typeof(string),
            typeof(UC_ISOLControl), new PropertyMetadata("000"));

        public event EventHandler StartClick;
        /// <summary>
        /// This passes on the original sender and routed args, so subscribers see the XAML element
        /// that raised the event as sender, not this control.
        /// </summary>
        private void Start_ISOL(object sender, RoutedEventArgs e)
        {
            // With no subscribers the event is null, so the click is ignored.
            if (StartClick != null)
            {
                // Call registered event handlers.
                StartClick(sender, e);
            }
        }
        public event EventHandler StopClick;
        private void Stop_ISOL(object sender, RoutedEventArgs e)
        {
            if (StopClick != null)
            {
                // Call registered event handlers.
                StopClick(sender, e);
            }
        }

    }
}
