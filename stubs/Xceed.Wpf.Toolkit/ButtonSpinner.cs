// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which is not served here: written from
// this project's callers, only what they use.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(RoutedEvent routedEvent, SpinDirection direction) : base(routedEvent)
        {
            Direction = direction;
        }

        public SpinDirection Direction { get; private set; }
    }

    /// <summary>
    /// Its content (a TextBox in this project) beside an up and a down button; each button press
    /// raises Spin with its direction.
    /// </summary>
    public class ButtonSpinner : ContentControl
    {
        public static readonly RoutedEvent SpinEvent = EventManager.RegisterRoutedEvent("Spin", RoutingStrategy.Bubble,
            typeof(EventHandler<SpinEventArgs>), typeof(ButtonSpinner));

        public event EventHandler<SpinEventArgs> Spin
        {
            add { AddHandler(SpinEvent, value); }
            remove { RemoveHandler(SpinEvent, value); }
        }

        static ButtonSpinner()
        {
            var grid = new FrameworkElementFactory(typeof(DockPanel));
            var buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.AppendChild(SpinButton("\u25B2", "PART_IncreaseButton"));
            buttons.AppendChild(SpinButton("\u25BC", "PART_DecreaseButton"));
            grid.AppendChild(buttons);
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            TemplateProperty.OverrideMetadata(typeof(ButtonSpinner),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(ButtonSpinner)) { VisualTree = grid }));
        }

        static FrameworkElementFactory SpinButton(string glyph, string name)
        {
            var button = new FrameworkElementFactory(typeof(RepeatButton), name);
            button.SetValue(ContentControl.ContentProperty, glyph);
            button.SetValue(Control.FontSizeProperty, 7.0);
            button.SetValue(Control.PaddingProperty, new Thickness(2, 0, 2, 0));
            return button;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_IncreaseButton") is RepeatButton up)
                up.Click += (s, e) => RaiseEvent(new SpinEventArgs(SpinEvent, SpinDirection.Increase));
            if (GetTemplateChild("PART_DecreaseButton") is RepeatButton down)
                down.Click += (s, e) => RaiseEvent(new SpinEventArgs(SpinEvent, SpinDirection.Decrease));
        }
    }
}
