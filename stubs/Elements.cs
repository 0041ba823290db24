// Stand-in for Silverlight's runtime: the element tree, local values, hit testing and mouse input.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class DependencyProperty
    {
        public static readonly object UnsetValue = new object();
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> localValues = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty property, object value) { localValues[property] = value; }

        public object ReadLocalValue(DependencyProperty property)
        {
            return localValues.TryGetValue(property, out object value) ? value : DependencyProperty.UnsetValue;
        }
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        internal static UIElement Captured;

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;

        public bool CaptureMouse() { Captured = this; return true; }

        public void ReleaseMouseCapture() { if (Captured == this) Captured = null; }

        /// <summary>
        /// An empty body in this stub. Silverlight's UpdateLayout runs a layout pass at once; here
        /// sizes are set only by Arrange after each input.
        /// </summary>
        public void UpdateLayout() { }

        /// <summary>The layout pass: the element and its children take their sizes.</summary>
        internal void Arrange()
        {
            if (this is FrameworkElement element) element.LaidOut = true;
            foreach (UIElement child in VisualChildren()) child.Arrange();
        }

        internal virtual IEnumerable<UIElement> VisualChildren() { return Enumerable.Empty<UIElement>(); }

        /// <summary>The sum of Canvas.Left and Canvas.Top up the parents.</summary>
        internal Point Place()
        {
            Point place = new Point();
            for (UIElement element = this; element != null; element = (element as FrameworkElement)?.Parent as UIElement)
            {
                place.X += Canvas.GetLeft(element);
                place.Y += Canvas.GetTop(element);
            }
            return place;
        }

        internal void RaiseMouse(string gesture, MouseButtonEventArgs e)
        {
            if (gesture == "down") MouseLeftButtonDown?.Invoke(this, e);
            else if (gesture == "up") MouseLeftButtonUp?.Invoke(this, e);
            else MouseMove?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        /// <summary>0 until a layout pass has reached the element, as in Silverlight.</summary>
        public double ActualWidth { get { return LaidOut && !double.IsNaN(Width) ? Width : 0; } }
        public double ActualHeight { get { return LaidOut && !double.IsNaN(Height) ? Height : 0; } }
        internal bool LaidOut;
        public DependencyObject Parent { get; internal set; }

        /// <summary>Finds the named element in the tree that this element belongs to.</summary>
        public object FindName(string name)
        {
            FrameworkElement root = this;
            while (root.Parent is FrameworkElement parent) root = parent;
            return Find(root, name);
        }

        private static FrameworkElement Find(UIElement element, string name)
        {
            if (element is FrameworkElement named && named.Name == name) return named;
            return element.VisualChildren().Select(child => Find(child, name)).FirstOrDefault(found => found != null);
        }

        /// <summary>Takes a child element written inside this one in XAML.</summary>
        internal virtual void AddChild(object child) { throw new InvalidOperationException(GetType().Name + " takes no content"); }

        internal void Adopt(UIElement child)
        {
            if (child is FrameworkElement element) element.Parent = this;
        }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point point;

        internal MouseEventArgs(Point point) { this.point = point; }

        public bool Handled { get; set; }

        /// <summary>The point relative to the element, or to the page when it is null.</summary>
        public Point GetPosition(UIElement relativeTo)
        {
            if (relativeTo == null) return point;
            Point place = relativeTo.Place();
            return new Point(point.X - place.X, point.Y - place.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point point) : base(point) { }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        /// <summary>The elements of the subtree whose box holds the point, topmost first.</summary>
        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
        {
            List<UIElement> hits = new List<UIElement>();
            Collect(intersectingPoint, subtree, hits);
            hits.Reverse();
            return hits;
        }

        private static void Collect(Point point, UIElement element, List<UIElement> hits)
        {
            if (element is FrameworkElement box)
            {
                Point place = box.Place();
                // The box is Width and Height as set, so an element left at NaN is never hit here.
                // Silverlight tests the bounds the element was rendered with.
                if (point.X >= place.X && point.X < place.X + box.Width && point.Y >= place.Y && point.Y < place.Y + box.Height)
                {
                    hits.Add(element);
                }
            }
            if (element is Popup popup && !popup.IsOpen) return;
            foreach (UIElement child in element.VisualChildren()) Collect(point, child, hits);
        }
    }
}
