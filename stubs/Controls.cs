// Stand-in for Silverlight's runtime: the controls, panels, shapes and brushes that DatePlannerTest uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>
    /// Imitates the Silverlight controls, panels, shapes and brushes. Child collections and content
    /// properties hand each new element to its owner through Adopt, and removal clears Parent.
    /// ComboBox and ScrollBar raise their events straight from a setter or an internal call.
    /// </summary>
    public enum Orientation { Vertical, Horizontal }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            owner.Adopt(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is FrameworkElement element) element.Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> VisualChildren() { return Children; }
        internal override void AddChild(object child) { Children.Add((UIElement)child); }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty();
        public static readonly DependencyProperty TopProperty = new DependencyProperty();

        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
        public static double GetLeft(UIElement element) { return element.ReadLocalValue(LeftProperty) is double length ? length : 0; }
        public static double GetTop(UIElement element) { return element.ReadLocalValue(TopProperty) is double length ? length : 0; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class UserControl : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set { Adopt(value); content = value; }
        }

        internal override IEnumerable<UIElement> VisualChildren() { return content == null ? new UIElement[0] : new[] { content }; }
        internal override void AddChild(object child) { Content = (UIElement)child; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Button : FrameworkElement
    {
        public event RoutedEventHandler Click;

        internal void OnClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class ComboBoxItem : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ComboBox : FrameworkElement
    {
        private int selectedIndex = -1;

        public event SelectionChangedEventHandler SelectionChanged;

        public List<object> Items { get; } = new List<object>();

        public object SelectedItem { get { return selectedIndex < 0 ? null : Items[selectedIndex]; } }

        /// <summary>Selecting another item raises SelectionChanged.</summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        internal override void AddChild(object child) { Items.Add(child); }
    }

    public static class ToolTipService
    {
        private static readonly DependencyProperty ToolTipProperty = new DependencyProperty();

        public static void SetToolTip(DependencyObject element, object value) { element.SetValue(ToolTipProperty, value); }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set { Adopt(value); child = value; }
        }

        public bool IsOpen { get; set; }
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }

        internal override IEnumerable<UIElement> VisualChildren() { return child == null ? new UIElement[0] : new[] { child }; }
        internal override void AddChild(object child) { Child = (UIElement)child; }
    }

    public class ScrollEventArgs : RoutedEventArgs
    {
        internal ScrollEventArgs(double newValue) { NewValue = newValue; }
        public double NewValue { get; }
    }

    public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);

    public class ScrollBar : FrameworkElement
    {
        public event ScrollEventHandler Scroll;

        public Orientation Orientation { get; set; }
        public double Maximum { get; set; }
        /// <summary>
        /// Value is stored exactly as given, with no clamping to Maximum, unlike Silverlight's
        /// RangeBase, which keeps Value between Minimum and Maximum.
        /// </summary>
        public double Value { get; set; }

        /// <summary>The user moves the thumb to a new value.</summary>
        internal void OnScroll(double newValue)
        {
            Value = newValue;
            Scroll?.Invoke(this, new ScrollEventArgs(newValue));
        }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors
    {
        public static Color Gray { get { return new Color(255, 128, 128, 128); } }
        public static Color LightGray { get { return new Color(255, 211, 211, 211); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Orange { get { return new Color(255, 255, 165, 0); } }
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public class Path : FrameworkElement { }
}
