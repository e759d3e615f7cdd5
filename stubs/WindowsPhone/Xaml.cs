// Stands in for the phone's XAML loading, resource streams, value converters and HttpUtility.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal static class XamlLoader
    {
        // Fills the component from the XAML's root: its attributes, property elements and children.
        internal static void Load(object component, XElement root)
        {
            Fill(component, root, component);
        }

        private static void Fill(object element, XElement xaml, object component)
        {
            foreach (XAttribute attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                EventInfo handler = element.GetType().GetEvent(name);
                if (handler != null)
                {
                    MethodInfo method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, component, method));
                }
                else if (name == "Name" || name == "Text" || name == "Title" || name == "Header")
                {
                    element.GetType().GetProperty(name).SetValue(element, attribute.Value);
                }
            }
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            foreach (XElement child in xaml.Elements())
            {
                string name = child.Name.LocalName;
                if (name.EndsWith(".Resources"))
                {
                    foreach (XElement resource in child.Elements())
                        ((UIElement)element).Resources[(string)resource.Attribute(x + "Key")] = Create(resource, component);
                }
                else if (name.EndsWith(".ItemTemplate"))
                {
                    ((ListBox)element).ItemTemplate = child.Elements().First();
                }
                else if (name.EndsWith(".ApplicationLifetimeObjects"))
                {
                    // Lifetime objects are created and dropped rather than kept and started as on
                    // the phone; creating PhoneApplicationService is what sets its Current.
                    foreach (XElement lifetimeObject in child.Elements())
                        Create(lifetimeObject, component);
                }
                else if (!name.Contains('.'))
                {
                    ((UIElement)element).Children.Add((UIElement)Create(child, component));
                }
            }
        }

        // The default namespace is System.Windows.Controls; "clr-namespace:X;assembly=Y" is X.
        private static object Create(XElement xaml, object component)
        {
            string ns = xaml.Name.NamespaceName.StartsWith("clr-namespace:")
                ? xaml.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(ns + "." + xaml.Name.LocalName)).First(t => t != null);
            object element = Activator.CreateInstance(type);
            Fill(element, xaml, component);
            return element;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Net
{
    public static class HttpUtility
    {
        public static string HtmlDecode(string html)
        {
            return WebUtility.HtmlDecode(html);
        }
    }
}
