/*
 * Defines two attached boolean properties, IsError and IsDiff, that any WPF element can carry;
 * each defaults to false and is read and written through static Get and Set pairs that XAML finds
 * by name.
 */
using System.Windows;

namespace DEVICE_BRTL44
{
    public class TabHelper : DependencyObject
    {
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.RegisterAttached("IsError", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));
        public static void SetIsError(DependencyObject target, bool value)
        {
            target.SetValue(IsErrorProperty, value);
        }

        public static bool GetIsError(DependencyObject target)
        {
            // The unboxing cast also works on an element where the property was never set, because
            // the metadata default is false.
            return (bool)target.GetValue(IsErrorProperty);
        }

        public static readonly DependencyProperty IsDiffProperty =
            DependencyProperty.RegisterAttached("IsDiff", typeof(bool), typeof(TabHelper), new PropertyMetadata(false));
        public static void SetIsDiff(DependencyObject target, bool value)
        {
            target.SetValue(IsDiffProperty, value);
        }

        public static bool GetIsDiff(DependencyObject target)
        {
            return (bool)target.GetValue(IsDiffProperty);
        }
    }
}
