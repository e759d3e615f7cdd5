// Stands in for the phone's screen and touch: runs the app on one thread, prints each screen and
// takes taps from a text input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class ConsolePhone
    {
        // Where MessageBox, WebBrowserTask and the screens print.
        public static TextWriter Out = Console.Out;

        private static Dispatcher dispatcher;
        private static ListBox visibleList;

        // Runs start, then each command of the input: a number taps that item of the visible list,
        // "pivot N" swipes to pivot item N, "back" goes back and on the first page closes the app.
        public static void Run(TextReader input, TextWriter output, Action start)
        {
            Out = output;
            dispatcher = new Dispatcher();
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            for (Action command = start; command != null; command = Read(input))
            {
                if (!Do(command)) return;
                PrintScreen();
            }
            PhoneApplicationService.Current.OnClosing();
        }

        private static PhoneApplicationFrame Frame
        {
            get { return (PhoneApplicationFrame)Application.Current.RootVisual; }
        }

        private static Action Read(TextReader input)
        {
            string line = input.ReadLine();
            if (line == null || line == "back" && !Frame.CanGoBack) return null;
            if (line == "back") return Frame.GoBack;
            Pivot pivot = ((UIElement)Frame.Content).All().OfType<Pivot>().FirstOrDefault();
            if (line.StartsWith("pivot ") && pivot != null) return () => pivot.SelectedIndex = int.Parse(line.Substring(6));
            if (int.TryParse(line, out int index) && visibleList != null && index < visibleList.Items.Count) return () => visibleList.SelectedIndex = index;
            return () => { };
        }

        // An exception that escapes the app raises UnhandledException; unhandled, it ends the run.
        private static bool Do(Action command)
        {
            while (true)
            {
                try
                {
                    dispatcher.Run(command);
                    return true;
                }
                catch (Exception e)
                {
                    ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs();
                    Application.Current.OnUnhandledException(args);
                    if (!args.Handled)
                    {
                        Out.WriteLine(e);
                        return false;
                    }
                    command = () => { };
                }
            }
        }

        private static void PrintScreen()
        {
            UIElement page = (UIElement)Frame.Content;
            Out.WriteLine("== " + page.GetType().FullName);
            visibleList = null;
            Print(page, page);
        }

        // Prints an element's texts, a Pivot's headers with the selected one in brackets and only
        // that item, and a list's items numbered from 0.
        private static void Print(UIElement element, UIElement page)
        {
            if (element is TextBlock text) Out.WriteLine(text.Text);
            if (element is Pivot pivot)
            {
                Out.WriteLine(pivot.Title);
                Out.WriteLine(string.Join(" ", pivot.Children.Select((item, i) =>
                    i == pivot.SelectedIndex ? "[" + ((PivotItem)item).Header + "]" : ((PivotItem)item).Header)));
                if (pivot.SelectedIndex >= 0) Print(pivot.Children[pivot.SelectedIndex], page);
                return;
            }
            if (element is ListBox list)
            {
                visibleList = list;
                for (int i = 0; i < list.Items.Count; i++)
                    Out.WriteLine(i + " " + PrintItem(list, list.Items[i], page));
            }
            foreach (UIElement child in element.Children) Print(child, page);
        }

        // An item through its list's ItemTemplate: each TextBlock's Text, a binding evaluated on the item.
        private static string PrintItem(ListBox list, object item, UIElement page)
        {
            if (list.ItemTemplate == null) return item.ToString();
            return string.Join("\n   ", list.ItemTemplate.Descendants().Where(e => e.Name.LocalName == "TextBlock").Select(e =>
            {
                Match binding = Regex.Match((string)e.Attribute("Text"), @"^\{Binding (\w+)(, Converter=\{StaticResource (\w+)\})?\}$");
                if (!binding.Success) return (string)e.Attribute("Text");
                object value = item.GetType().GetProperty(binding.Groups[1].Value).GetValue(item);
                if (binding.Groups[3].Success)
                    value = ((IValueConverter)page.Resources[binding.Groups[3].Value]).Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
                return value as string;
            }));
        }

        // Stands in for the phone's dispatcher: callbacks posted to the app's thread run in turn.
        private class Dispatcher : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            private int pending;

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add(() => d(state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref pending);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref pending);
                queue.Add(() => { });
            }

            // Runs the command, then every callback, until each operation started has completed.
            public void Run(Action command)
            {
                queue.Add(command);
                while (Volatile.Read(ref pending) > 0 || queue.Count > 0) queue.Take()();
            }
        }
    }
}
