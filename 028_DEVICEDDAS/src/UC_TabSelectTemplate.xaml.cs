/*
 * Defines two attached boolean properties, IsError and IsDiff, that any WPF element can carry and
 * that read false until set. Each static Get/Set pair reads or writes the value stored on the
 * target element, which is the accessor pattern XAML uses to set or bind attached properties.
 */
using System.Windows;

namespace DEVICE_DDAS
{
    public class TabHelper : DependencyObject
    {
        /// <summary>
        /// RegisterAttached with TabHelper as owner; XAML finds the accessors only because the
        /// method names are "Set"/"Get" plus the registered name "IsError", so renaming either side
        /// breaks markup use.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty =
                    DependencyProperty.RegisterAttached("IsError", typeof(bool),
                    typeof(TabHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDiffProperty =
            DependencyProperty.RegisterAttached("IsDiff", typeof(bool),
            typeof(TabHelper), new PropertyMetadata(false));
        public static void SetIsError(DependencyObject target, bool value)
        {
            target.SetValue(IsErrorProperty, value);
        }
        public static bool GetIsError(DependencyObject target)
        {
            return (bool)target.GetValue(IsErrorProperty);
        }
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
