// Stand-in for Silverlight's runtime: the application, its XAML loading, and the plug-in's side that starts it and passes input to it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private static readonly Dictionary<string, Type> RuntimeTypes = typeof(UIElement).Assembly.GetExportedTypes().ToDictionary(type => type.Name);

        public event EventHandler<StartupEventArgs> Startup;
        /// <summary>Raised when the page unloads, which the stand-in's page never does.</summary>
        public event EventHandler Exit { add { } remove { } }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        /// <summary>Builds the component's tree from the XAML that the address names: "/Assembly;component/File.xaml".</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] address = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using Stream stream = Assembly.Load(address[0]).GetManifestResourceStream(address[1])
                ?? throw new FileNotFoundException("No XAML resource " + resourceLocator.OriginalString);
            XElement root = XElement.Load(stream);
            SetAttributes(component, root, component);
            foreach (XElement child in root.Elements()) ((FrameworkElement)component).AddChild(Create(child, component));
        }

        private static object Create(XElement node, object component)
        {
            string clrNamespace = node.Name.NamespaceName.StartsWith("clr-namespace:") ? node.Name.NamespaceName.Substring(14).Split(';')[0] : null;
            Type type = clrNamespace == null ? RuntimeTypes[node.Name.LocalName] : component.GetType().Assembly.GetType(clrNamespace + "." + node.Name.LocalName, true);
            object element = Activator.CreateInstance(type);
            SetAttributes(element, node, component);
            foreach (XElement child in node.Elements()) ((FrameworkElement)element).AddChild(Create(child, component));
            return element;
        }

        /// <summary>x:Name, Owner.Property, events hooked to the component's methods, and properties converted from text.</summary>
        private static void SetAttributes(object element, XElement node, object component)
        {
            foreach (XAttribute attribute in node.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration && attribute.Name.LocalName != "Class"))
            {
                string name = attribute.Name.LocalName;
                EventInfo handledEvent = element.GetType().GetEvent(name);
                if (name == "Name")
                {
                    ((FrameworkElement)element).Name = attribute.Value;
                }
                else if (name.Contains('.'))
                {
                    string[] ownerAndProperty = name.Split('.');
                    MethodInfo setter = RuntimeTypes[ownerAndProperty[0]].GetMethod("Set" + ownerAndProperty[1]);
                    setter.Invoke(null, new[] { element, FromText(attribute.Value, setter.GetParameters()[1].ParameterType) });
                }
                else if (handledEvent != null)
                {
                    handledEvent.AddEventHandler(element, Delegate.CreateDelegate(handledEvent.EventHandlerType, component, attribute.Value));
                }
                else
                {
                    PropertyInfo property = element.GetType().GetProperty(name) ?? throw new MissingMemberException(element.GetType().Name, name);
                    property.SetValue(element, FromText(attribute.Value, property.PropertyType));
                }
            }
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Brush)) return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // The plug-in's side.

        /// <summary>The plug-in has loaded the application, with no element holding the mouse: raises Startup.</summary>
        public void Start()
        {
            UIElement.Captured = null;
            Deliver(() => Startup?.Invoke(this, new StartupEventArgs()));
        }

        public void MouseLeftButtonDown(Point point) { Mouse("down", point); }
        public void MouseMove(Point point) { Mouse("move", point); }
        public void MouseLeftButtonUp(Point point) { Mouse("up", point); }

        public void Press(Button button) { Deliver(button.OnClick); }
        public void Scroll(ScrollBar scrollBar, double value) { Deliver(() => scrollBar.OnScroll(value)); }
        public void Select(ComboBox comboBox, int index) { Deliver(() => comboBox.SelectedIndex = index); }

        /// <summary>To the element that has captured the mouse, else the topmost under the point, then up its parents until handled.</summary>
        private void Mouse(string gesture, Point point)
        {
            Deliver(() =>
            {
                MouseButtonEventArgs e = new MouseButtonEventArgs(point);
                UIElement target = UIElement.Captured ?? VisualTreeHelper.FindElementsInHostCoordinates(point, RootVisual).FirstOrDefault();
                for (UIElement element = target; element != null && !e.Handled; element = (element as FrameworkElement)?.Parent as UIElement)
                {
                    element.RaiseMouse(gesture, e);
                }
            });
        }

        /// <summary>A handler's exception goes to UnhandledException; the work given to the dispatcher, then a layout pass, run after the input.</summary>
        private void Deliver(Action input)
        {
            try
            {
                input();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                UnhandledException?.Invoke(this, e);
                if (!e.Handled) throw;
            }
            finally
            {
                Deployment.Current.Dispatcher.RunQueued();
                RootVisual?.Arrange();
            }
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> queued = new Queue<Action>();

        /// <summary>
        /// Returns nothing, and the action runs only when Deliver drains the queue after an input.
        /// Silverlight's BeginInvoke instead returns a DispatcherOperation and runs the work later
        /// on the UI thread.
        /// </summary>
        public void BeginInvoke(Action a) { queued.Enqueue(a); }

        internal void RunQueued()
        {
            while (queued.Count > 0) queued.Dequeue()();
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>The page's script host: the script is written to standard error.</summary>
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            // Always returns null here. Silverlight's Eval returns the result of running the
            // script in the browser.
            return null;
        }
    }
}
