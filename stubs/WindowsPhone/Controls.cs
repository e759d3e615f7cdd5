// Stands in for the phone's System.Windows.Controls: the elements that the pages' XAML names.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public class Grid : UIElement
    {
    }

    public class StackPanel : UIElement
    {
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; }
    }

    public class ListBox : Selector
    {
        private IEnumerable itemsSource;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                SelectedIndex = -1;
            }
        }

        public IList Items
        {
            // Each read copies ItemsSource into a new list, so changes made through Items are
            // silently lost here, where the phone's ListBox throws while ItemsSource is set.
            get { return itemsSource == null ? new List<object>() : itemsSource.Cast<object>().ToList(); }
        }

        public object SelectedItem
        {
            get { return SelectedIndex == -1 ? null : Items[SelectedIndex]; }
        }

        // The DataTemplate's XAML, which the console phone applies to each item.
        internal XElement ItemTemplate { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : UIElement
    {
        private int selectedIndex = -1;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
