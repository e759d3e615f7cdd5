// Stands in for the phone's System.Windows: the application, its resources and elements, MessageBox.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Xml.Linq;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }

        // "/Assembly;component/path" names the resource "path" embedded in that assembly.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            return new StreamResourceInfo(assembly.GetManifestResourceStream(parts[1]));
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, XElement.Load(GetResourceStream(resourceLocator).Stream));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        /// <summary>
        /// Only stored here; on the phone, true shows frame rate counters.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Writes the text to the console phone's output and returns nothing, where the phone's
        /// MessageBox shows a dialog and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            ConsolePhone.Out.WriteLine("MessageBox: " + messageBoxText);
        }
    }

    // An element of a page: its name, resources and the elements it holds.
    public class UIElement
    {
        internal readonly List<UIElement> Children = new List<UIElement>();

        public string Name { get; set; }

        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();

        public object FindName(string name)
        {
            return All().FirstOrDefault(e => e.Name == name);
        }

        internal IEnumerable<UIElement> All()
        {
            return Children.SelectMany(c => c.All()).Prepend(this);
        }
    }
}
