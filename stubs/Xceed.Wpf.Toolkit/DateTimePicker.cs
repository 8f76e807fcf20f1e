// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which is not served here: written from
// this project's callers, only what they use.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box holding a date and time: Value is shown as text, and typed text that parses as a
    /// date becomes the Value when the box loses focus.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?),
            typeof(DateTimePicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DateTimePicker)d).Text = ((DateTime?)e.NewValue)?.ToString() ?? string.Empty));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            DateTime parsed;
            if (DateTime.TryParse(Text, out parsed))
                Value = parsed;
            else
                Text = Value?.ToString() ?? string.Empty;
        }
    }
}
