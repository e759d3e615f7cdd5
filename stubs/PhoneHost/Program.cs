// Stands in for the phone's start of the app: creates App, raises Launching, navigates RootFrame to
// the manifest's default page and runs the console phone.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using BaiduRSS;
using Microsoft.Phone.Shell;
using WindowsPhone;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main()
        {
            Run(Console.In, Console.Out);
        }

        public static void Run(TextReader input, TextWriter output)
        {
            ConsolePhone.Run(input, output, () =>
            {
                App app = new App();
                PhoneApplicationService.Current.OnLaunching();
                XElement manifest = XElement.Load(Application.GetResourceStream(new Uri("/BaiduRSS;component/Properties/WMAppManifest.xml", UriKind.Relative)).Stream);
                string page = (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage");
                app.RootFrame.Navigate(new Uri("/" + page, UriKind.Relative));
            });
        }
    }
}
