using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace SilverlightMenu.Library
{
    /// <summary>
    /// A node of the menu tree: its Text, its check state and its child items.
    /// An item whose Text is "-" is a separator.
    /// </summary>
    [ContentProperty("Items")]
    public class MenuItem : FrameworkElement
    {
        public MenuItem()
        {
            // Items is never null, and XAML children are added to it.
            Items = new List<MenuItem>();
        }

        public string Text { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }

        public List<MenuItem> Items { get; private set; }
    }
}
