// Stands in for the phone's Microsoft.Phone assemblies: pages, the frame, the Pivot, the app's
// lifetime and the web browser task.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Xml.Linq;
using WindowsPhone;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UIElement
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; } = new NavigationContext();

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : UIElement
    {
        // The back stack, the page shown on top.
        private readonly Stack<PhoneApplicationPage> pages = new Stack<PhoneApplicationPage>();

        public object Content
        {
            get { return pages.Peek(); }
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // The page is the x:Class of the XAML at the address's path; its query fills QueryString.
        public bool Navigate(Uri source)
        {
            // Here navigation finishes, with Navigated and OnNavigatedTo raised, before Navigate
            // returns true; on the phone, Navigate only starts it asynchronously.
            string[] parts = source.OriginalString.Split('?');
            Assembly app = Application.Current.GetType().Assembly;
            XElement xaml = XElement.Load(app.GetManifestResourceStream(parts[0].TrimStart('/')));
            string type = (string)xaml.Attribute((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml" + "Class");
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(type));
            foreach (string pair in parts.Skip(1).SelectMany(q => q.Split('&')))
            {
                string[] nameValue = pair.Split('=');
                page.NavigationContext.QueryString[nameValue[0]] = Uri.UnescapeDataString(nameValue[1]);
            }
            page.NavigationService = new NavigationService(this);
            pages.Push(page);
            Show();
            // As on load, a page's Pivot selects its first item.
            Pivot pivot = page.All().OfType<Pivot>().FirstOrDefault();
            if (pivot != null) pivot.SelectedIndex = 0;
            return true;
        }

        public bool CanGoBack
        {
            get { return pages.Count > 1; }
        }

        // Shows the previous page instance again.
        public void GoBack()
        {
            pages.Pop();
            Show();
        }

        private void Show()
        {
            NavigationEventArgs e = new NavigationEventArgs();
            Navigated?.Invoke(this, e);
            pages.Peek().OnNavigatedTo(e);
        }
    }

    public class Pivot : Selector
    {
        public string Title { get; set; }
    }

    public class PivotItem : UIElement
    {
        public string Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    /// <summary>
    /// Activated and Deactivated are never raised here, where the phone raises them when the app
    /// leaves and returns to the foreground.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// Only stored here; on the phone, Disabled keeps the screen from locking when idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        /// <summary>
        /// Prints the address instead of opening the phone's browser.
        /// </summary>
        public void Show()
        {
            ConsolePhone.Out.WriteLine("WebBrowserTask: " + Uri);
        }
    }
}
